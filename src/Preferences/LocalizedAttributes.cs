/*
 * Three subclasses of the standard designer attributes, each passing its string unchanged to the
 * base constructor, so DisplayName, Description and Category return the resource|key text exactly
 * as given.
 */
using System.ComponentModel;

namespace FileOrganiser.Preferences
{
    // Designer metadata of the preference tabs, named as "resource|key".

    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizedDisplayNameAttribute(string sName) : base(sName) { }
    }

    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        public LocalizedDescriptionAttribute(string sDescription) : base(sDescription) { }
    }

    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string sCategory) : base(sCategory) { }
    }
}
