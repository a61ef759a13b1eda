using System;
using System.IO;
using FileOrganiser;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FileFormation.Tests
{
    /// <summary>
    /// Loads the program's configuration once, as Program.Main does, and makes scratch folders.
    /// </summary>
    static class TestProgram
    {
        private static bool bLoaded = false;

        public static void Load()
        {
            if (bLoaded)
                return;
            Program.Path = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
            Program.WritePath = NewFolder();
            Program.Config.Load(Program.WritePath, Program.AppName + ".exe.config");
            bLoaded = true;
        }

        public static string NewFolder()
        {
            string sFolder = Path.Combine(Path.GetTempPath(), "ff-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sFolder);
            return sFolder;
        }

        public static string NewFile(string sFolder, string sName, DateTime dtWrite)
        {
            string sFile = Path.Combine(sFolder, sName);
            Directory.CreateDirectory(Path.GetDirectoryName(sFile));
            File.WriteAllText(sFile, sName);
            File.SetLastWriteTime(sFile, dtWrite);
            return sFile;
        }
    }
}
