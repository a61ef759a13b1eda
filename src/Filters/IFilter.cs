using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;

using FileOrganiser.Data;
using FileOrganiser.Formatters;

namespace FileOrganiser.Filters
{
    /// <summary>
    /// Must be clonable because SInfo stores a clone of each filter it is given when cloning is on.
    /// </summary>
    public interface IFilter : ICloneable
    {
        // Load an image from a resource (as long as the resource's name ends in the specified suffix)
        System.Drawing.Image GetImage(bool bSmall);

        EFormatter GetFormatterType();
        /// <summary>
        /// DataO.OnChangeLanguage calls Refresh on the formatter returned here for every stored
        /// info.
        /// </summary>
        IFormatter GetFormatter();
        object GetValue(FileInfo fi);

        List<List<ISortValue>> GetLevels(FileInfo fi);
        string GetName();
        string GetDescription();

        List<string> GetCategories();

        bool Initialise();

        bool ShowOwnLevel();

        bool Deinitialise();
    }
}
