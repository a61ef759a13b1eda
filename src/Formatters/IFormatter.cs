/*
 * Contract for turning a raw object into nested lists of ISortValue, plus the uint-backed
 * EFormatter kinds.
 */
using FileOrganiser.Data;
using System.Collections.Generic;

namespace FileOrganiser.Formatters
{
    public enum EFormatter : uint { None = 0, Date = 1, String = 2, StringCollectionSameLevel = 3, StringCollectionSubLevels=4, StringDictionary = 5 };

    public interface IFormatter : System.ICloneable
    {   
        /// <summary>
        /// DataO.OnChangeLanguage calls this on each entry's filter formatter.
        /// </summary>
        void Refresh();
        
        string GetName();

        List<List<ISortValue>> GetLevels(object oData);
    }
}
