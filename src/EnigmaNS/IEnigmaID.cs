/*
 * Builds machine identity keys from hardware values read through WMI. The abstract base asks each
 * subclass for a lazy sequence of candidate identifiers and its KeyType. Text and Key use only the
 * first value in that sequence, and Match accepts any of them. The four subclasses read the
 * processor ID, the serial of the Windows volume, the serial of the physical disk holding the
 * Windows drive, and the MAC addresses of PCI network adapters. The queries run only when a
 * sequence is enumerated, so every call to Text, Key or Match queries WMI again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace EnigmaNS
{
    public abstract class IEnigmaID
    {
        /// <summary>
        /// Passed with each identifier to EnigmaExt.ConstructKey in Key and Match, so each subclass
        /// ties its values to its own key type.
        /// </summary>
        public abstract EnigmaExt.EKeyTypes KeyType { get; }

        /// <summary>
        /// Subclasses yield values lazily; when nothing is yielded, Text returns "" and Key returns
        /// null.
        /// </summary>
        public abstract IEnumerable<String> Enum();

        public String Text
        {
            get
            {
                // The loop returns on its first pass, so only the first identifier is ever
                // produced and later ones are never queried.
                foreach (String s in Enum())
                {
                    return (s);
                }

                return ("");
            }
        }

        /// <summary>
        /// The key comes from the first identifier alone, built for the requested key version.
        /// </summary>
        public String Key(int iKeyVersion)
        {
            foreach (String s in Enum())
            {
                return (EnigmaExt.ConstructKey(s, KeyType, iKeyVersion));
            }

            return (null);
        }

        /// <summary>
        /// Unlike Key, this tries every identifier, so on a machine with two network cards a key
        /// built from either MAC matches.
        /// </summary>
        public bool Match(String sKey, int iKeyVersion)
        {
            foreach (String s in Enum())
            {
                if (sKey == EnigmaExt.ConstructKey(s, KeyType, iKeyVersion))
                {
                    return (true);
                }
            }
            return (false);
        }
    }

    internal class EnigmaProcessorID : IEnigmaID
    {
        public override EnigmaExt.EKeyTypes KeyType
        {
            get { return (EnigmaExt.EKeyTypes.PROCESSORID); }
        }

        public override IEnumerable<String> Enum()
        {
            // A new searcher is built on each enumeration; nothing is cached between calls.
            ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
            ManagementObjectCollection queryCollection = query.Get();

            foreach (ManagementObject mo in queryCollection)
            {
                // Processors that report no processorID are skipped rather than yielding an empty
                // entry.
                if (mo["processorID"] != null)
                {
                    yield return (mo["processorID"].ToString());
                }
            }
        }
    }

    internal class EnigmaVolumeID : IEnigmaID
    {
        public override EnigmaExt.EKeyTypes KeyType
        {
            get { return (EnigmaExt.EKeyTypes.VOLUMEID); }
        }

        public override IEnumerable<String> Enum()
        {
            // Backslashes in the drive letter are doubled and single quotes escaped before it goes
            // inside the quoted DeviceID filter.
            ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDisk where DeviceID = '" + EnigmaID.GetWinDriveLetter().Replace("\\", "\\\\").Replace("'", "\\'") + "'");
            ManagementObjectCollection queryCollection = query.Get();

            foreach (ManagementObject mo in queryCollection)
            {
                if (mo["VolumeSerialNumber"] != null)
                {
                    yield return (mo["VolumeSerialNumber"].ToString());
                }
            }
        }
    }

    public class EnigmaHDDID : IEnigmaID
    {
        public override EnigmaExt.EKeyTypes KeyType
        {
            get { return (EnigmaExt.EKeyTypes.HDDID); }
        }

        public override IEnumerable<String> Enum()
        {
            // Walks from disk drive to partition to logical disk, and yields the drive's serial
            // when one of its logical disks is the Windows drive.
            ManagementObjectSearcher s = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");

            foreach (ManagementObject drive in s.Get())
            {
                foreach (ManagementObject part in drive.GetRelated("Win32_DiskPartition"))
                {
                    foreach (ManagementObject mapping in part.GetRelated("Win32_LogicalDisk"))
                    {
                        if (mapping["DeviceID"].ToString() == EnigmaID.GetWinDriveLetter())
                        {
                            if (drive["SerialNumber"] != null)
                            {
                                yield return drive["SerialNumber"].ToString();
                            }
                        }
                    }
                }
            }
        }
    }

    public class EnigmaMACID : IEnigmaID
    {
        public override EnigmaExt.EKeyTypes KeyType
        {
            get { return (EnigmaExt.EKeyTypes.MACADDRESS); }
        }

        public override IEnumerable<String> Enum()
        {
            // Adapters are sorted into two lists so that non-wireless MACs come out first, which
            // makes Text and Key prefer them.
            List<String> lsHIDWireless = new List<String>();
            List<String> lsHIDNotWireless = new List<String>();

            // Any WMI failure is swallowed, and the adapters gathered before it are still yielded.
            try
            {
                ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter WHERE MACAddress IS NOT NULL AND PNPDeviceID IS NOT NULL");
                ManagementObjectCollection queryCollection = query.Get();

                foreach (ManagementObject mo in queryCollection)
                {
                    String sPNP = mo["PNPDeviceID"].ToString();

                    // Only adapters whose PNP device ID contains "PCI\" are kept.
                    if (sPNP.Contains("PCI\\"))
                    {
                        String sName = mo["Caption"].ToString();

                        // An adapter counts as wireless when its caption contains "wireless" or
                        // "wlan", ignoring case.
                        if ((sName.IndexOf("wireless", StringComparison.InvariantCultureIgnoreCase) >= 0) || (sName.IndexOf("wlan", StringComparison.InvariantCultureIgnoreCase) >= 0))
                        {
                            // Colons are removed from the MAC before it is stored.
                            lsHIDWireless.Add(mo["MACAddress"].ToString().Replace(":", ""));
                        }
                        else
                        {
                            lsHIDNotWireless.Add(mo["MACAddress"].ToString().Replace(":", ""));
                        }
                    }
                }
            }
            catch
            {
            }


            foreach (string s in lsHIDNotWireless)
            {
                yield return s;
            }
            foreach (string s in lsHIDWireless)
            {
                yield return s;
            }
        }
    }
}
