/*
 * Holds the program's shared factories and organisers, plus four string settings kept between
 * runs. Load must run first: it creates every shared object and sets the file path that Save
 * writes to. The settings are stored as add elements, each with a key and a value attribute, under
 * configuration/appSettings. Read and Write both work on that layout, so they must use the same
 * key names. Dirty marks unsaved changes, and Save clears it after writing.
 */
using System;
using System.IO;
using System.Xml;

using FileOrganiser.Actions;
using FileOrganiser.Data;
using FileOrganiser.Filters;
using FileOrganiser.Formatters;
using FileOrganiser.Masks;

namespace FileOrganiser.MetaData
{
    /// <summary>
    /// The program's state: its factories and organisers, and the settings kept between runs in
    /// the appSettings of a config file.
    /// </summary>
    public class ConfigEx
    {
        public FormatterFactory formatterFactory;
        public MaskFactory maskFactory;
        public FilterFactory filterFactory;
        public ActionFactory actionFactory;
        public DataO dataOrganiser;
        public FileO fileOrganiser;

        /// <summary>
        /// Save skips writing while this is false unless it is forced, and sets it back to false
        /// after a write.
        /// </summary>
        public bool Dirty = false;

        /// <summary>
        /// Empty means not set: a missing file or a missing key leaves these settings empty.
        /// </summary>
        public String sCulture = "";
        public String sReportedVer = "";
        public String sDontRemindVer = "";
        public String sCheckerDate = "";

        /// <summary>
        /// The full path is built by Load and reused by Save.
        /// </summary>
        private String sFile;

        /// <summary>
        /// Builds the factories, the formatters first because every filter takes its formatter
        /// from them, then reads the saved settings from folder\fileName if it exists.
        /// </summary>
        public void Load(String sFolder, String sFileName)
        {
            formatterFactory = new FormatterFactory();
            maskFactory = new MaskFactory();
            filterFactory = new FilterFactory();
            actionFactory = new ActionFactory();
            dataOrganiser = new DataO();
            fileOrganiser = new FileO();

            // The path is set before the existence check, so on a first run Save can still create
            // the file later.
            sFile = Path.Combine(sFolder, sFileName);
            if (!File.Exists(sFile))
                return;
            // A file that is not well-formed XML fails in doc.Load before any Read, so every
            // setting keeps its empty default.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(sFile);
                sCulture = Read(doc, "Culture");
                sReportedVer = Read(doc, "ReportedVer");
                sDontRemindVer = Read(doc, "DontRemindVer");
                sCheckerDate = Read(doc, "CheckerDate");
            }
            catch (XmlException) { }
        }

        /// <summary>
        /// Writes the settings when they changed, or always when forced.
        /// </summary>
        public void Save(bool bForce)
        {
            if (!Dirty && !bForce)
                return;

            // The document is rebuilt from scratch on each save, so no key other than these four
            // survives a save.
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement settings = doc.CreateElement("appSettings");
            doc.AppendChild(doc.CreateElement("configuration")).AppendChild(settings);
            Write(settings, "Culture", sCulture);
            Write(settings, "ReportedVer", sReportedVer);
            Write(settings, "DontRemindVer", sDontRemindVer);
            Write(settings, "CheckerDate", sCheckerDate);

            // Creates the folder when it is missing and does nothing when it exists, so the first
            // save works too.
            Directory.CreateDirectory(Path.GetDirectoryName(sFile));
            doc.Save(sFile);
            Dirty = false;
        }

        private static String Read(XmlDocument doc, String sKey)
        {
            // Selects the first add element whose key attribute equals sKey, e.g. the key Culture.
            // A missing element gives empty, and GetAttribute also gives empty when the value
            // attribute is absent.
            XmlElement add = doc.SelectSingleNode("/configuration/appSettings/add[@key='" + sKey + "']") as XmlElement;
            return add != null ? add.GetAttribute("value") : "";
        }

        private static void Write(XmlElement settings, String sKey, String sValue)
        {
            XmlElement add = settings.OwnerDocument.CreateElement("add");
            add.SetAttribute("key", sKey);
            // A null value is written as empty and Read gives it back as empty, so null does not
            // survive a save and load.
            add.SetAttribute("value", sValue ?? "");
            settings.AppendChild(add);
        }
    }
}
