using System;
using System.Collections.Generic;
using System.IO;

using FileOrganiser.Masks;

namespace FileOrganiser.Classes
{
    /// <summary>
    /// Reads a file, or the direct files and subfolders of a folder, from the local disk. A path
    /// that cannot be read gives no files and no folders.
    /// </summary>
    internal class FileFindWin32 : IFileFind
    {
        public FileFindWin32(string path)
        {
            Path = path;
            FileType = File.Exists(path) ? eFileType.File : Directory.Exists(path) ? eFileType.Folder : eFileType.None;
        }

        public string Path { get; set; }
        public eFileType FileType { get; set; }

        /// <summary>
        /// The file itself, or the folder's files, that the mask takes; a null mask takes all.
        /// </summary>
        public IEnumerable<FileInfo> GetFiles(IMask mask)
        {
            List<FileInfo> lsFiles = new List<FileInfo>();
            try
            {
                if (FileType == eFileType.File)
                    lsFiles.Add(new FileInfo(Path));
                else if (FileType == eFileType.Folder)
                    lsFiles.AddRange(new DirectoryInfo(Path).GetFiles());
            }
            catch (Exception) { }
            OSMaskBase osMask = mask as OSMaskBase;
            if (osMask != null)
                lsFiles.RemoveAll(fi => !osMask.In(fi));
            return lsFiles;
        }

        public IEnumerable<DirectoryInfo> GetFolders()
        {
            try
            {
                if (FileType == eFileType.Folder)
                    return new DirectoryInfo(Path).GetDirectories();
            }
            catch (Exception) { }
            return new DirectoryInfo[0];
        }
    }
}
