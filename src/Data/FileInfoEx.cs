/*
 * FileInfoEx wraps a FileInfo together with a display name, a selection value and a FileStructure
 * level. Both comparers call two files equal when their FullName values match after
 * ToLowerInvariant. They also hash that same lowered string, so equal files always get equal hash
 * codes.
 */
using System.Collections.Generic;
using System.IO;

namespace FileOrganiser.Data
{
    public class FileInfoEx
    {
        static FileInfoExComparer comparer = new FileInfoExComparer();
        public FileStructure level;

        public FileInfo fi
        {
            get; set;
        }
        public string DisplayName
        {
            get; set;
        }
        public int selection
        {
            get; set;
        }

        /// <summary>
        /// Uses the shared comparer, so a null argument or a null fi throws a
        /// NullReferenceException.
        /// </summary>
        public bool Equal(FileInfoEx fi)
        {
            return comparer.Equals(this, fi);
        }
    }
    public class FileInfoExComparer : IEqualityComparer<FileInfoEx>
    {
        public bool Equals(FileInfoEx fi1, FileInfoEx fi2)
        {
            return fi1.fi.FullName.ToLowerInvariant() == fi2.fi.FullName.ToLowerInvariant();
        }
        public int GetHashCode(FileInfoEx fi1)
        {
            return fi1.fi.FullName.ToLowerInvariant().GetHashCode();
        }
    }
    public class FileInfoComparer : IEqualityComparer<FileInfo>
    {
        public bool Equals(FileInfo fi1, FileInfo fi2)
        {
            // Two nulls are equal, and one null against a file is unequal.
            if (fi1 == null && fi2 == null)
            {
                return true;
            }
            if (fi1 == null || fi2 == null)
            {
                return false;
            }
            return (fi1.FullName.ToLowerInvariant() == fi2.FullName.ToLowerInvariant());
        }
        public int GetHashCode(FileInfo fi)
        {
            return fi.FullName.ToLowerInvariant().GetHashCode();
        }
    }
}
