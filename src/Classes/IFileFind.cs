using System.Collections.Generic;
using System.IO;
using FileOrganiser.Masks;

namespace FileOrganiser.Classes
{
    /// <summary>
    /// None is the first member and so the default value; a FileType that was never set reads as
    /// None.
    /// </summary>
    enum eFileType
    {
        None,
        File,
        Folder
    }

    // This abstraction is used to allow the files to be read in from different locations 
    // and possibly in a different thread
    interface IFileFind
    {
        string Path { get; set; }
        eFileType FileType { get; set; }
        IEnumerable<FileInfo> GetFiles(IMask mask);
        IEnumerable<DirectoryInfo> GetFolders();
    }
}
