/*
 * Keeps one shared set of files that callers add, check and remove. Each method locks the set
 * before it touches it, so the three methods can be called from different threads.
 */
using FileOrganiser.Data;
using System.IO;
using System.Linq;

namespace FileOrganiser.Classes
{
    public static class UsedFiles
    {
        /// <summary>
        /// FileInfoComparer matches files by FullName after ToLowerInvariant, so C:\Data\A.txt and
        /// c:\data\a.TXT count as one entry.
        /// </summary>
        static HashSetEx<FileInfo> lsFiles = new HashSetEx<FileInfo>(new FileInfoComparer());
        public static void Add(FileInfo fi)
        {
            lock (lsFiles)
            {
                if (!lsFiles.Contains(fi))
                {
                    lsFiles.Add(fi);
                }
            }
        }
        public static bool Check(FileInfo fi)
        {
            lock (lsFiles)
            {
                return (lsFiles.Contains(fi));
            }
        }
        public static void Remove(FileInfo fi)
        {
            lock (lsFiles)
            {
                if (lsFiles.Contains(fi))
                {
                    lsFiles.Remove(fi);
                }
            }
        }

    }
}
