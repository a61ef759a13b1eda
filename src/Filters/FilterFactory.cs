/*
 * Builds and holds the filters that turn a FileInfo into grouping levels, and defines the built-in
 * filters plus a reflection wrapper for filters loaded from DLLs. FilterFactory fills its list in
 * its constructor: built-in date, name, size, type, folder and attribute filters, one filter per
 * media tag and codec property, and one wrapper per DLL found in the subfolders of the program's
 * filters folder. It then runs an Initialise pass over the list and selects the default filter.
 * Each Add, Remove and selection change is reported through the static OnFilterChange delegate,
 * which all factories share. A filter's GetLevels hands its GetValue result to the formatter
 * picked by GetFormatterType.
 */
#define EVENTSON
using System;
using System.Collections.Generic;
using System.IO;
using FileOrganiser.Formatters;
using System.Collections;
using FileOrganiser.Data;
using Infralution.Localization;
using System.Windows.Forms;
using FileOrganiser.Cultures;
using FileOrganiser.Classes;

namespace FileOrganiser.Filters
{
    /// <summary>
    /// Enumerating a factory walks the live filter list, so adding or removing filters during a
    /// foreach over it makes the List enumerator throw InvalidOperationException.
    /// </summary>
    public class FilterFactory : IEnumerable
    {
        /// <summary>
        /// Receives the filter concerned and the kind of change: NEW from Add, DELETE from Remove,
        /// SELECT from the Filter setter.
        /// </summary>
        public delegate void OnFilterChangeDelegate(IFilter filter, EChange e);
        /// <summary>
        /// Static, so one subscriber hears the events of every factory, including the NEW and
        /// SELECT events raised while a constructor is still running.
        /// </summary>
        public static OnFilterChangeDelegate OnFilterChange = null;
        /// <summary>
        /// Order here is the order filters are enumerated in: built-ins first, then tag filters,
        /// codec-property filters and DLL filters.
        /// </summary>
        List<IFilter> Filters = new List<IFilter>();

        /// <summary>
        /// Set in the constructor to the last-write-time filter, which is also the first selection.
        /// </summary>
        public IFilter DefaultFilter;
        IFilter iFilter = null;
        /// <summary>
        /// The setter raises SELECT on every assignment, even when the same filter is assigned
        /// again.
        /// </summary>
        public IFilter Filter
        {
            get
            {
                return iFilter;
            }

            set
            {
                iFilter = value;
                if (OnFilterChange != null)
                    OnFilterChange(iFilter, EChange.SELECT);
            }
        }

        /// <summary>
        /// A tag filter or codec-property filter maps its media kind to the matching program mode
        /// (image, video or audio). Any other filter, or any other media kind, gives All.
        /// </summary>
        public static Program.EMode Mode(IFilter f)
        {
            Program.EMode m = Program.EMode.All;
            if (f is FilterMediaTags)
                switch (((FilterMediaTags)f).Tag.eMedia)
                {
                    case FilterMediaUtil.EMedia.eImage:
                        m = Program.EMode.Image;
                        break;
                    case FilterMediaUtil.EMedia.eVideo:
                        m = Program.EMode.Video;
                        break;
                    case FilterMediaUtil.EMedia.eAudio:
                        m = Program.EMode.Audio;
                        break;
                }
            if (f is FilterMediaCodecProperties)
                switch (((FilterMediaCodecProperties)f).Property.eMedia)
                {
                    case FilterMediaUtil.EMedia.eImage:
                        m = Program.EMode.Image;
                        break;
                    case FilterMediaUtil.EMedia.eVideo:
                        m = Program.EMode.Video;
                        break;
                    case FilterMediaUtil.EMedia.eAudio:
                        m = Program.EMode.Audio;
                        break;
                }
            return m;
        }

        /// <summary>
        /// A filter fits the current mode if the program is in All mode, if the filter's own mode
        /// is All, or if the two modes match. For example, a video codec-property filter fits only
        /// when Program.Mode is All or Video.
        /// </summary>
        public static bool Valid(IFilter f)
        {
            if (Program.Mode == Program.EMode.All)
                return true;
            Program.EMode m = Mode(f);
            if (m == Program.EMode.All)
                return true;
            return Program.Mode == m;
        }

        /// <summary>
        /// Each Add raises NEW before the filter's Initialise has run, so subscribers may see
        /// filters that the pass further down removes again.
        /// </summary>
        public FilterFactory()
        {
            // The date filters come first, and the last-write-time filter is kept as DefaultFilter
            // while being added.
            Add(new LastAccessTimeFilter());
            DefaultFilter = new LastWriteTimeFilter();
            Add(DefaultFilter);
            Add(new CreationTimeFilter());
            Add(new FilesFilter());
            Add(new LengthFilter());
            Add(new TypesFilter());
            Add(new FoldersFilter());
            Add(new AttribsFilter());

            // Tags filters
            foreach (FilterMediaTags.STag ptag in FilterMediaTags.Tags.Values)
                Add(new FilterMediaTags(ptag));
            // After one filter per entry in FilterMediaTags.Tags comes one per entry in the codec
            // property list, each wrapping its own descriptor.
            foreach (FilterMediaCodecProperties.SProperty ptag in FilterMediaCodecProperties.lsProperties)
                Add(new FilterMediaCodecProperties(ptag));

            // Load filter libraries
            if (Directory.Exists(Program.Path + "\\filters\\"))
            {
                // Only the immediate subfolders of the filters folder are scanned. DLLs placed
                // directly in that folder are not loaded.
                string[] sDirs = Directory.GetDirectories(Program.Path + "\\filters\\");
                foreach (string sDir in sDirs)
                {
                    // GetFiles with only a pattern searches the top level of each subfolder, and
                    // every matching DLL becomes its own CLFilter.
                    string[] sLibs = Directory.GetFiles(sDir, "*.dll");
                    foreach (string sLib in sLibs)
                        Add(new CLFilter(sLib));
                }
            }

            // Remove filters not valid
            for (int i = Filters.Count - 1; i > 0; i--)
                if (!Filters[i].Initialise())
                    Remove(Filters[i]);
            
            // Runs after the Initialise pass above, which walks from the end toward the front so
            // that removing an entry doesn't shift the ones it has yet to check. The assignment
            // raises SELECT for the default filter.
            Filter = DefaultFilter;
        }

        /// <summary>
        /// For each tag filter, swaps its Tag for the entry in FilterMediaTags.Tags that has the
        /// same uiProp. The dictionary indexer throws KeyNotFoundException if that key is missing.
        /// Other filters are left untouched.
        /// </summary>
        public void OnChangeLanguage()
        {
            System.Collections.Generic.Dictionary<uint, FilterMediaTags.STag> dic = FilterMediaTags.Tags;
            foreach (IFilter f in Filters)
            {
                FilterMediaTags tag = f as FilterMediaTags;
                if (tag != null)
                    tag.Tag = dic[tag.Tag.uiProp];
            }
        }

        /// <summary>
        /// Appends without checking for duplicates, so the same instance can appear twice. Returns
        /// the argument so calls can be chained.
        /// </summary>
        public IFilter Add(IFilter filter)
        {
            Filters.Add(filter);
            if (OnFilterChange != null)
                OnFilterChange(filter, EChange.NEW);
            return filter;
        }
        /// <summary>
        /// Compares by reference and removes only the first match. DELETE is raised only when
        /// something was removed. An unknown filter returns false with no event.
        /// </summary>
        public bool Remove(IFilter filter)
        {
            for (int i = 0; i < Filters.Count; i++)
                if (filter == Filters[i])
                {
                    Filters.RemoveAt(i);
                    if (OnFilterChange != null)
                        OnFilterChange(filter, EChange.DELETE);
                    return true;
                }
            return false;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Filters.GetEnumerator();
        }
    }

    /// <summary>
    /// Wraps an object created from a DLL and calls its methods by name through reflection. Each
    /// call looks the method up again with GetMethod, so the add-in type must expose public methods
    /// named GetCategories, Initialise, GetImage, GetName, GetDescription, ShowOwnLevel,
    /// GetFormatterType, GetValue, GetLevels and Deinitialise.
    /// </summary>
    public class CLFilter : IFilter, ICloneable
    {
        /// <summary>
        /// The library path kept so that Clone can load it again.
        /// </summary>
        String sClassLibrary = "";
        /// <summary>
        /// The add-in class found by its attribute; methods are looked up on it.
        /// </summary>
        Type oType;
        /// <summary>
        /// The add-in instance. While it is null, every member returns its empty default (null, "",
        /// false or EFormatter.None).
        /// </summary>
        Object oFilter;
        IFormatter Formatter;


        public IFormatter GetFormatter()
        {
            return Formatter;
        }


        public object Clone()
        {
            // Cloning loads the library path again and creates a new add-in instance. Only the
            // formatter is copied from this object; an add-in without one stays without.
            return new CLFilter(sClassLibrary) { Formatter = Formatter == null ? null : (IFormatter)Formatter.Clone() };
        }

        /// <summary>
        /// Scans every type in the assembly and matches the attribute by its simple type name, not
        /// by type identity, so the add-in may declare its own FilterAttribute. Each match
        /// overwrites oType, oFilter and Formatter, so with several matches the last one found
        /// wins. With none, oFilter stays null and Initialise returns false.
        /// </summary>
        public CLFilter(String sCL)
        {
            sClassLibrary = sCL;
            System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(sCL);
            if (assembly != null)
            {
                foreach (Type classe in assembly.GetTypes())
                {
                    Object[] oAtts = classe.GetCustomAttributes(typeof(System.Attribute), false);
                    foreach (Attribute att in oAtts)
                    {
                        if (att.GetType().Name == "FilterAttribute")
                        {
                            oType = classe;
                            oFilter = Activator.CreateInstance(classe);
                            // Runs after oFilter is set, because GetFormatterType calls into the
                            // new instance.
                            Formatter = Program.Config.formatterFactory.GetFormatter(GetFormatterType());
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Puts the localized user-defined category in front of whatever the add-in returns. If the
        /// add-in returns null, the result is a list holding only that entry.
        /// </summary>
        public List<String> GetCategories()
        {
            if (oFilter == null)
                return null;
            List<String> ls = (List<String>)oType.GetMethod("GetCategories").Invoke(oFilter, new Object[0]);
            if (ls == null)
                ls = new List<String>();
            ls.Insert(0, Texts.Filters_UserDefined);
            return ls;
        }

        public bool Initialise()
        {
            if (oFilter == null)
                return false;
            // The add-in must return a bool; the boxed result is cast straight to bool.
            return (bool)oType.GetMethod("Initialise").Invoke(oFilter, new Object[0]);
        }

        public System.Drawing.Image GetImage(bool bSmall)
        {
            if (oFilter == null)
                return null;
            return (System.Drawing.Image)oType.GetMethod("GetImage").Invoke(oFilter, new Object[] { bSmall });
        }

        public String GetName()
        {
            if (oFilter == null)
                return "";
            return (String)oType.GetMethod("GetName").Invoke(oFilter, new Object[0]);
        }

        public String GetDescription()
        {
            if (oFilter == null)
                return "";
            return (String)oType.GetMethod("GetDescription").Invoke(oFilter, new Object[0]);
        }

        public bool ShowOwnLevel()
        {
            if (oFilter == null)
                return false;
            return (bool)oType.GetMethod("ShowOwnLevel").Invoke(oFilter, new Object[0]);
        }

        /// <summary>
        /// The add-in's result is unboxed as UInt32 before the enum cast, and unboxing needs the
        /// exact type, so the add-in method must return uint.
        /// </summary>
        public EFormatter GetFormatterType()
        {
            if (oFilter == null)
                return EFormatter.None;
            return (EFormatter)(UInt32)oType.GetMethod("GetFormatterType").Invoke(oFilter, new Object[0]);
        }

        public Object GetValue(System.IO.FileInfo fi)
        {
            if (oFilter == null)
                return null;
            return oType.GetMethod("GetValue").Invoke(oFilter, new Object[] { fi });
        }

        /// <summary>
        /// Without a formatter, the add-in supplies the levels itself as lists of strings,
        /// converted here. A null inner list becomes a single Unknown value, and a null or empty
        /// string becomes Unknown. For example, [["A", ""], null] becomes [[A, Unknown],
        /// [Unknown]]. With a formatter, the add-in's GetValue result goes through that formatter.
        /// </summary>
        public List<List<ISortValue>> GetLevels(FileInfo fi)
        {
            if (oFilter == null)
                return null;
            if (Formatter == null)
            {
                List<List<String>> lls = (List<List<String>>)oType.GetMethod("GetLevels").Invoke(oFilter, new Object[] { fi });
                List<List<ISortValue>> r = new List<List<ISortValue>>();
                foreach (List<String> ls in lls)
                {
                    if (ls == null)
                    {
                        // Value and Sort both take Program.Unknown, so unknown entries sort
                        // together.
                        r.Add(new List<ISortValue>() { new Data.StringValue() { Value = Program.Unknown, Sort = Program.Unknown } });
                        continue;
                    }
                    List<ISortValue> lr = new List<ISortValue>();
                    foreach (String s in ls)
                    {
                        if (s == null || s.ToString() == "")
                            lr.Add(new Data.StringValue() { Value = Program.Unknown, Sort = Program.Unknown });
                        else
                            lr.Add(new Data.StringValue() { Value = s.ToString(), Sort = s.ToString() });
                    }
                    r.Add(lr);
                }
                return r;
            }
            else
                return Formatter.GetLevels(GetValue(fi));
        }

        public bool Deinitialise()
        {
            if (oFilter == null)
                return false;
            return (bool)oType.GetMethod("Deinitialise").Invoke(oFilter, new Object[0]);
        }
    }

    /// <summary>
    /// Base for the built-in filters. Subclasses supply the value and the formatter kind, and this
    /// class turns the value into levels through the formatter.
    /// </summary>
    public abstract class CGeneralFilter : IFilter, ICloneable
    {
        /// <summary>
        /// Fetched once in the constructor from the type that GetFormatterType reports. It may be
        /// null if the factory has no formatter for that type.
        /// </summary>
        protected FileOrganiser.Formatters.IFormatter Formatter;

        public abstract System.Drawing.Image GetImage(bool bSmall);

        public abstract FileOrganiser.Formatters.EFormatter GetFormatterType();
        public abstract Object GetValue(System.IO.FileInfo fi);
        public abstract String GetName();
        public abstract String GetDescription();
        public abstract bool Initialise();
        public abstract bool ShowOwnLevel();
        public abstract bool Deinitialise();

        public IFormatter GetFormatter()
        {
            return Formatter;
        }

        /// <summary>
        /// Calls the abstract GetFormatterType before the subclass constructor body runs. An
        /// override must therefore not depend on fields that the subclass sets itself; the
        /// overrides in this file return constants.
        /// </summary>
        public CGeneralFilter()
        {
            Formatter = Program.Config.formatterFactory.GetFormatter(GetFormatterType());
        }

        /// <summary>
        /// Returns two entries: the localized general category and an empty string.
        /// </summary>
        public virtual List<String> GetCategories()
        {
            return new List<String>() { Texts.Filters_General, "" };
        }

        /// <summary>
        /// Returns null when there is no formatter, rather than an empty list.
        /// </summary>
        public virtual List<List<ISortValue>> GetLevels(FileInfo fi)
        {
            if (Formatter == null)
                return null;
            else
                return Formatter.GetLevels(GetValue(fi));
        }

        /// <summary>
        /// Needs a public parameterless constructor on the concrete type. The new instance's
        /// constructor fetches a formatter of its own, which is then replaced by a clone of this
        /// one.
        /// </summary>
        public virtual Object Clone()
        {
            CGeneralFilter o = (CGeneralFilter)Activator.CreateInstance(GetType());
            if (o == null)
                return null;
            o.Formatter = (IFormatter)Formatter.Clone();
            return o;
        }
    }

    /// <summary>
    /// Groups by creation time through a Date formatter. It always initialises and has no image.
    /// </summary>
    public class CreationTimeFilter : CGeneralFilter
    {
        public override bool Initialise()
        {
            return true;
        }

        public override System.Drawing.Image GetImage(bool bSmall)
        {
            return null;
        }

        public override String GetName()
        {
            return Texts.Filters_CT;
        }

        public override String GetDescription()
        {
            return Texts.Filters_CTD;
        }

        public override bool ShowOwnLevel()
        {
            return false;
        }

        public override EFormatter GetFormatterType()
        {
            return EFormatter.Date;
        }

        public override Object GetValue(System.IO.FileInfo fi)
        {
            return fi.CreationTime;
        }

        public override bool Deinitialise()
        {
            return true;
        }
    }

    /// <summary>
    /// Same shape as the creation-time filter, reading the last access time instead.
    /// </summary>
    class LastAccessTimeFilter : CGeneralFilter
    {
        public override bool Initialise()
        {
            return true;
        }

        public override System.Drawing.Image GetImage(bool bSmall)
        {
            return null;
        }

        public override String GetName()
        {
            return Texts.Filters_LAT;
        }

        public override String GetDescription()
        {
            return Texts.Filters_LATD;
        }

        public override bool ShowOwnLevel()
        {
            return false;
        }

        public override EFormatter GetFormatterType()
        {
            return EFormatter.Date;
        }

        public override Object GetValue(System.IO.FileInfo fi)
        {
            return fi.LastAccessTime;
        }

        public override bool Deinitialise()
        {
            return true;
        }
    }

    /// <summary>
    /// Same shape again, reading the last write time; the factory uses it as its default filter.
    /// </summary>
    class LastWriteTimeFilter : CGeneralFilter
    {
        public override bool Initialise()
        {
            return true;
        }

        public override System.Drawing.Image GetImage(bool bSmall)
        {
            return null;
        }

        public override String GetName()
        {
            return Texts.Filters_LWT;
        }

        public override String GetDescription()
        {
            return Texts.Filters_LWTD;
        }

        public override bool ShowOwnLevel()
        {
            return false;
        }

        public override EFormatter GetFormatterType()
        {
            return EFormatter.Date;
        }

        public override Object GetValue(System.IO.FileInfo fi)
        {
            return fi.LastWriteTime;
        }

        public override bool Deinitialise()
        {
            return true;
        }
    }

    /// <summary>
    /// Groups by extension through a plain String formatter. For example, "a.txt" gives ".txt", and
    /// a file with no extension gives "".
    /// </summary>
    class TypesFilter : CGeneralFilter
    {
        public override bool Initialise()
        {
            return true;
        }

        public override System.Drawing.Image GetImage(bool bSmall)
        {
            return null;
        }

        public override String GetName()
        {
            return Texts.Filters_T;
        }

        public override String GetDescription()
        {
            return Texts.Filters_TD;
        }

        public override bool ShowOwnLevel()
        {
            return false;
        }

        public override EFormatter GetFormatterType()
        {
            return EFormatter.String;
        }

        public override Object GetValue(System.IO.FileInfo fi)
        {
            return fi.Extension;
        }

        public override bool Deinitialise()
        {
            return true;
        }
    }

    /// <summary>
    /// Produces a list of size levels, ordered from the coarsest unit down to the exact byte count.
    /// </summary>
    class LengthFilter : CGeneralFilter
    {
        public override bool Initialise()
        {
            return true;
        }

        public override System.Drawing.Image GetImage(bool bSmall)
        {
            return null;
        }

        public override String GetName()
        {
            return Texts.Filters_L;
        }

        public override String GetDescription()
        {
            return Texts.Filters_LD;
        }

        public override bool ShowOwnLevel()
        {
            return false;
        }

        public override EFormatter GetFormatterType()
        {
            return EFormatter.StringCollectionSubLevels;
        }

        public override Object GetValue(System.IO.FileInfo fi)
        {
            List<String> l = new List<String>();
            // Cloned because the current culture's NumberFormat can be read-only. Zero decimal
            // digits make the "n" format print whole numbers with the culture's group separators.
            System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)Application.CurrentCulture.NumberFormat.Clone();
            nfi.NumberDecimalDigits = 0;
            int i = 0;
            // Each pass divides by 1024 (truncating) and records the size in the next unit,
            // inserting at the front. For 1,500,000 bytes: "1,500,000 Bytes", then "1,464 KB",
            // then "1 MB"; the loop stops when the value reaches 0, leaving i at 3. The cap i <= 4
            // stops after TB, so larger files end with i at 5.
            for (long lengh = fi.Length; lengh != 0 && i <= 4; lengh /= 1024, i++)
            {
                switch (i)
                {
                    case 0: l.Insert(0, lengh.ToString("n", nfi) + " Bytes"); break;
                    case 1: l.Insert(0, lengh.ToString("n", nfi) + " KB"); break;
                    case 2: l.Insert(0, lengh.ToString("n", nfi) + " MB"); break;
                    case 3: l.Insert(0, lengh.ToString("n", nfi) + " GB"); break;
                    case 4: l.Insert(0, lengh.ToString("n", nfi) + " TB"); break;
                }
            }
            // Puts the name of the largest unit reached at the front. The example above gives
            // ["MB", "1 MB", "1,464 KB", "1,500,000 Bytes"]. An empty file skips the loop, so i -
            // 1 is -1 and the list is just ["0 Bytes"]. An i of 5 falls to default, giving TB.
            switch (i-1)
            {
                case -1: l.Insert(0, "0 Bytes"); break;
                case 0: l.Insert(0, "Bytes"); break;
                case 1: l.Insert(0, "KB"); break;
                case 2: l.Insert(0, "MB"); break;
                case 3: l.Insert(0, "GB"); break;
                default: l.Insert(0, "TB"); break;
            }
            return l;
        }

        public override bool Deinitialise()
        {
            return true;
        }
    }

    /// <summary>
    /// Two levels: the name without its extension, then the extension. "report.txt" gives
    /// ["report", ".txt"], and "README" gives ["README", ""].
    /// </summary>
    class FilesFilter : CGeneralFilter
    {
        public override bool Initialise()
        {
            return true;
        }

        public override System.Drawing.Image GetImage(bool bSmall)
        {
            return null;
        }

        public override String GetName()
        {
            return Texts.Filters_F;
        }

        public override String GetDescription()
        {
            return Texts.Filters_FD;
        }

        public override bool ShowOwnLevel()
        {
            return false;
        }

        public override EFormatter GetFormatterType()
        {
            return EFormatter.StringCollectionSubLevels;
        }

        public override Object GetValue(System.IO.FileInfo fi)
        {
            List<String> l = new List<String>();
            l.Add(fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length));
            l.Add(fi.Extension);
            return l;
        }

        public override bool Deinitialise()
        {
            return true;
        }
    }

    /// <summary>
    /// One level per folder in the path, and ShowOwnLevel returns true for this filter only.
    /// </summary>
    class FoldersFilter : CGeneralFilter
    {
        public override bool Initialise()
        {
            return true;
        }

        public override System.Drawing.Image GetImage(bool bSmall)
        {
            return null;
        }

        public override String GetName()
        {
            return Texts.Filters_D;
        }

        public override String GetDescription()
        {
            return Texts.Filters_DD;
        }

        public override bool ShowOwnLevel()
        {
            return true;
        }

        public override EFormatter GetFormatterType()
        {
            return EFormatter.StringCollectionSubLevels;
        }

        public override Object GetValue(System.IO.FileInfo fi)
        {
            // Splits on both separators and drops empty parts, so a leading or doubled separator
            // adds no empty level. "C:\Users\Docs" gives ["C:", "Users", "Docs"].
            return fi.DirectoryName.Split(new char[]{'\\','/'}, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public override bool Deinitialise()
        {
            return true;
        }
    }

    /// <summary>
    /// Lists every attribute flag set on the file as localized text, all on one level through the
    /// StringCollectionSameLevel formatter.
    /// </summary>
    class AttribsFilter : CGeneralFilter
    {
        public override bool Initialise()
        {
            return true;
        }

        public override System.Drawing.Image GetImage(bool bSmall)
        {
            return null;
        }

        public override String GetName()
        {
            return Texts.Filters_A;
        }

        public override String GetDescription()
        {
            return Texts.Filters_AD;
        }

        public override bool ShowOwnLevel()
        {
            return false;
        }

        public override EFormatter GetFormatterType()
        {
            return EFormatter.StringCollectionSameLevel;
        }

        public override Object GetValue(System.IO.FileInfo fi)
        {
            // Flags are tested in a fixed order, so the list order depends only on which flags are
            // set. A file with none of these flags gives an empty list.
            List<String> l = new List<String>();
 
            if ((fi.Attributes & System.IO.FileAttributes.Archive) == System.IO.FileAttributes.Archive)
                l.Add(Texts.Filters_A_Archive);

            if ((fi.Attributes & System.IO.FileAttributes.Compressed) == System.IO.FileAttributes.Compressed) 
                l.Add(Texts.Filters_A_Compressed);

            if ((fi.Attributes & System.IO.FileAttributes.Device) == System.IO.FileAttributes.Device) 
                l.Add(Texts.Filters_A_Device);

            if ((fi.Attributes & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory) 
                l.Add(Texts.Filters_A_Directory);

            if ((fi.Attributes & System.IO.FileAttributes.Encrypted) == System.IO.FileAttributes.Encrypted) 
                l.Add(Texts.Filters_A_Encrypted);

            if ((fi.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden) 
                l.Add(Texts.Filters_A_Hidden);

            if ((fi.Attributes & System.IO.FileAttributes.Normal) == System.IO.FileAttributes.Normal) 
                l.Add(Texts.Filters_A_Normal);

            if ((fi.Attributes & System.IO.FileAttributes.NotContentIndexed) == System.IO.FileAttributes.NotContentIndexed) 
                l.Add(Texts.Filters_A_NotContentIndexed);

            if ((fi.Attributes & System.IO.FileAttributes.Offline) == System.IO.FileAttributes.Offline) 
                l.Add(Texts.Filters_A_Offline);

            if ((fi.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) 
                l.Add(Texts.Filters_A_ReadOnly);

            if ((fi.Attributes & System.IO.FileAttributes.ReparsePoint) == System.IO.FileAttributes.ReparsePoint) 
                l.Add(Texts.Filters_A_ReparsePoint);

            if ((fi.Attributes & System.IO.FileAttributes.SparseFile) == System.IO.FileAttributes.SparseFile) 
                l.Add(Texts.Filters_A_SparseFile);

            if ((fi.Attributes & System.IO.FileAttributes.System) == System.IO.FileAttributes.System) 
                l.Add(Texts.Filters_A_System);

            if ((fi.Attributes & System.IO.FileAttributes.Temporary) == System.IO.FileAttributes.Temporary) 
                l.Add(Texts.Filters_A_Temporary);

            return l;
        }

        public override bool Deinitialise()
        {
            return true;
        }
    }
}
