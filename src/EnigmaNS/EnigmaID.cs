using System.Text.RegularExpressions;
using System.IO;
using System;

using System.Management;
using VW = System.Management.ManagementObjectSearcher;

namespace EnigmaNS
{
    /// <summary>
    /// Enigma class.
    /// </summary>
    public static class EnigmaID
    {
        static EnigmaID()
        {
        }

        /// <summary>
        /// Get drive letter where Win is installed
        /// </summary>
        public static string GetWinDriveLetter()
        {
            string sPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
            // For a system folder under C:\ this gives "C:".
            string sDriveLetter = Path.GetPathRoot(sPath).TrimEnd('\\', '/');
            return sDriveLetter;
        }

        /// <summary>
        /// Get the ID object for defined type
        /// </summary>
        /// <param name="eType">Machine ID type</param>
        /// <returns>ID object</returns>
        private static IEnigmaID GetEnigmaID(EnigmaExt.EKeyTypes eType)
        {
            // Only the four hardware types have an ID object. NONHARDWAREID and GUID give null,
            // and the public methods below then throw when they use it.
            switch (eType)
            {
                case EnigmaExt.EKeyTypes.MACADDRESS:
                    return new EnigmaMACID();
                case EnigmaExt.EKeyTypes.HDDID:
                    return new EnigmaHDDID();
                case EnigmaExt.EKeyTypes.VOLUMEID:
                    return new EnigmaVolumeID();
                case EnigmaExt.EKeyTypes.PROCESSORID:
                    return new EnigmaProcessorID();
            }
            return null;
        }

        /// <summary>
        /// Get a description of the machine ID of type eType
        /// </summary>
        /// <param name="eType">Machine ID type</param>
        /// <returns>Description</returns>
        public static string GetMachineText(EnigmaExt.EKeyTypes eType)
        {
            IEnigmaID obj = GetEnigmaID(eType);
            return obj.Text;
        }

        /// <summary>
        /// Get ID
        /// </summary>
        public static string GetMachineID(EnigmaExt.EKeyTypes eType, int KeyVersion)
        {
            IEnigmaID obj = GetEnigmaID(eType);
            return obj.Key(KeyVersion);
        }

        /// <summary>
        /// Check that ID matches
        /// </summary>
        /// <param name="sKey">Key to check</param>
        /// <returns>True if key matches, otherwise false</returns>
        /// <remarks>Throw exceptions</remarks>
        public static bool CheckMachineID(string sKey)
        {
            EnigmaExt.EKeyTypes eType = EnigmaExt.EKeyTypes.NONHARDWAREID;
            int iVersion = 0;
            // Type and version come from the first two key symbols. Returns false for a null,
            // empty or too-short key.
            if(!EnigmaExt.GetKeyTypeVersion(sKey, ref eType, ref iVersion) == true)
                return false;

            IEnigmaID obj = GetEnigmaID(eType);
            // A key whose header names GUID or NONHARDWAREID throws here, as the remarks state.
            return obj.Match(sKey, iVersion);
        }
    }
}
