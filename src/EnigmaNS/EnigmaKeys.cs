/*
 * Turns byte arrays (16 bytes from the MD5 and GUID callers) into dash-grouped keys and back.
 * ConstructKeyV1 overwrites the first byte with a header, key type in the high nibble and key
 * version in the low nibble, then cuts the bits most significant first into 5-bit slices, each
 * picking a character of chKeySymbols. GetKeyTypeVersion recovers that header from the first two
 * symbols, and DeconstructKey uses its version to choose DeconstructKeyV1, which ORs the slices
 * back into bytes. Hex and TripleDES key XML helpers serve the Enigma class.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Security.Cryptography;
using System.Xml;
using System.Text.RegularExpressions;

namespace EnigmaNS
{
    public static class EnigmaExt
    {
        #region Constants
        /// <summary>
        /// Element name that Enigma.GetLicenseRequestVersion reads under /LicenseRequest/System.
        /// </summary>
        public const string VERSION = "Version";

        // Element names
        public const string APPNAME = "ANAME";
        public const string APPVERSION = "AVER";
        public const string HARDWAREID = "HID";
        public const string HIDTYPE = "HIDT";
        public const string KEYVERSION = "KVER";
        public const string PRODUCTKEY = "PID";
        public const string STATUS = "STA";
        public const string NOTE = "TXT";

        // Status element values
        public const string OK = "ok";
        public const string EXPIREDATE = "EXPIRE";
        public const string EXPIREALERT = "ALERT";


        //Royalty Free Key Types
        public const string NONHARDWAREID = "NONHARDWAREID";

        //Symbols used for building the key string
        public static string chKeySymbols = "ABCDEFGHIJKLMNPQRSTUVWXYZ2345678";

        #endregion


        /// <summary>
        /// Validates the key format.
        /// </summary>
        /// <param name="sKey">The key.</param>
        /// <returns>Returns true if matching format.</returns>
        public static bool ValidateKey(string sKey)
        {
            // Requires five groups of five chKeySymbols characters joined by four dashes, the
            // 29-character shape ConstructKeyV1 gives for 16 bytes; matching is case-sensitive,
            // and a null key makes Regex.IsMatch throw.
            return Regex.IsMatch(sKey, "^([" + chKeySymbols + "]{5}-){4}[" + chKeySymbols + "]{5}$");
        }

        public static string ConstructKey(string sKey, EKeyTypes eType, int iKeyVersion)
        {
            // ToMD5 yields 32 hex digits, converted back to 16 raw bytes; if it fails it returns
            // an empty string, giving an empty array and an empty key.
            return ConstructKey(StringToBytes(Enigma.ToMD5(sKey)), eType, iKeyVersion);
        }

        private static string ConstructKey(byte[] arBytes, EKeyTypes eType, int iKeyVersion)
        {
            // Only version 1 has an encoder; any other version gives null, unlike the empty string
            // ConstructKeyV1 returns on failure.
            if (iKeyVersion == 1)
                return ConstructKeyV1(arBytes, eType);

            return null;
        }

        private static string ConstructKeyV1(byte[] arBytes, EKeyTypes eType)
        {
            try
            {
                if (arBytes.Length > 0)
                {
                    byte bVersion = 1;
                    // Modifies the caller's array in place; GUID with version 1 gives 0x11, and
                    // type values must stay below 16 to fit the nibble.
                    arBytes[0] = (byte)(((byte)eType << 4) | bVersion);

                    List<byte> lstbtSplitBytes = new List<byte>();

                    //Build the key
                    StringBuilder strKey = new StringBuilder();
                    byte btGroupCount = 5; //5 letters per group
                    //bit count per letter
                    byte btSplitLen = (byte)Math.Log(chKeySymbols.Length, 2); 

                    byte btSplitIndex = 0;
                    byte btBitIndex = 0;
                    // For 128 bits the slices start at bits 0, 5, ..., 125, giving 26 symbols, the
                    // last holding only the 3 remaining bits.
                    while (btBitIndex < arBytes.Length * 8)
                    {
                        byte btBitIndex2 = Math.Min((byte)((arBytes.Length * 8) - 1), ((byte)(((btSplitIndex + 1) * btSplitLen) - 1)));
                        byte byteIndex = (byte)(btBitIndex / 8);
                        byte byteIndex2 = (byte)(btBitIndex2 / 8);
                        byte bitIndex = (byte)(btBitIndex % 8);
                        byte bitIndex2 = (byte)(btBitIndex2 % 8);
                        byte btSplitByte = 0;
                        // Slice inside one byte: slice 0 covers bits 0-4 of byte 0, so the mask is
                        // 255 >> 3 = 31 and the value is byte0 >> 3, which is 2 for header 0x11.
                        if (byteIndex == byteIndex2)
                        {
                            btSplitByte = (byte)(255 >> (bitIndex + (8 - bitIndex2 - 1)));
                            btSplitByte = (byte)((arBytes[byteIndex] >> (8 - bitIndex2 - 1)) & btSplitByte);
                        }
                        else
                        {
                            //Get the first bits in byteIndex
                            byte first = (byte)(255 >> bitIndex);
                            // Slice spanning two bytes, e.g. slice 1 covers bits 5-9: the low 3
                            // bits of byte 0 (mask 7) are shifted left by bitIndex2 + 1 = 2 and
                            // joined with the top 2 bits of byte 1 (byte1 >> 6, mask 3).
                            first = (byte)(arBytes[byteIndex] & first);

                            //Get the last bits in byteIndex2
                            byte last = (byte)(255 >> (8 - bitIndex2 - 1));
                            last = (byte)((arBytes[byteIndex2] >> (8 - bitIndex2 - 1)) & last);

                            //Construct the split byte
                            btSplitByte = (byte)((first << (bitIndex2 + 1)) | last);
                        }
                        lstbtSplitBytes.Add(btSplitByte);

                        // Adds a dash once the key holds 5, 11, 17... characters, so symbols form
                        // groups of five.
                        if ((strKey.Length + 1) % (btGroupCount + 1) == 0)
                            strKey.Append("-");

                        strKey.Append(chKeySymbols[btSplitByte]);

                        btSplitIndex++;
                        btBitIndex = (byte)(btSplitIndex * btSplitLen);
                    }

                    //Remove the trailing chars from key 
                    //to fill the last group with all 5 symbols.
                    strKey.Remove(strKey.Length - (strKey.Length % 6 + 1), strKey.Length % 6 + 1);

                    // For 16 bytes the loop builds 31 characters ending in a dash and the 26th
                    // symbol; 31 % 6 + 1 = 2 are removed, leaving 29 characters, so the last 3
                    // input bits are not in the key.
                    return strKey.ToString();
                }
            }
            catch
            {
            }
            return "";
        }

        public static byte[] DeconstructKey(string sKey)
        {
            EKeyTypes eType = EKeyTypes.NONHARDWAREID;
            int iVersion = 0;
            // An empty key or one under two symbols gives null; a character outside chKeySymbols
            // throws from GetKeyTypeVersion.
            if (GetKeyTypeVersion(sKey, ref eType, ref  iVersion) == false)
                return null;

            if (iVersion == 1)
                return DeconstructKeyV1(sKey);

            return null;
        }

        public static byte[] DeconstructKeyV1(string sKey)
        {
            //Remove the dashes '-'
            sKey = sKey.Replace("-", "");
            byte btSplitLen = (byte)Math.Log(chKeySymbols.Length, 2); //bit count per symbol
            // A 25-symbol key gives 125 bits, rounded up to 16 bytes; the last 3 bits stay zero
            // and byte 0 holds the header, not the first encoded byte.
            int iByteCount = (int)Math.Ceiling(sKey.Length * btSplitLen / 8.0);
            byte[] arBytes = new byte[iByteCount];
            for (int iKeyIndex = 0; iKeyIndex < sKey.Length; iKeyIndex++)
            {
                byte btBitIndex = (byte)(iKeyIndex * btSplitLen);
                byte btBitIndex2 = (byte)(((iKeyIndex + 1) * btSplitLen) - 1);
                byte byteIndex = (byte)(btBitIndex / 8);
                byte byteIndex2 = (byte)(btBitIndex2 / 8);
                byte bitIndex = (byte)(btBitIndex % 8);
                byte bitIndex2 = (byte)(btBitIndex2 % 8);

                // A character not in chKeySymbols makes IndexOf return -1, and Convert.ToByte then
                // throws OverflowException.
                byte btSplitByte = Convert.ToByte(chKeySymbols.IndexOf(sKey[iKeyIndex]));
                if (byteIndex == byteIndex2)
                {
                    btSplitByte = (byte)(btSplitByte << (8 - bitIndex2 - 1));
                    arBytes[byteIndex] |= btSplitByte;
                }
                else
                {
                    //get first bits
                    byte first = (byte)(btSplitByte >> (bitIndex2 + 1));
                    // ORing works because the array starts zeroed and each bit is written by one
                    // slice only.
                    arBytes[byteIndex] |= first;

                    //get last bits
                    byte last = (byte)(btSplitByte << (8 - bitIndex2 - 1));
                    arBytes[byteIndex2] |= last;
                }
            }
            return arBytes;
        }

        public static bool GetKeyTypeVersion(string sKey, ref EKeyTypes eType, ref int iKeyVer)
        {
            if (string.IsNullOrEmpty(sKey))
                return false;

            //Remove the dashes '-'
            sKey = sKey.Replace("-", "");

            if (sKey.Length < 2)
                return false;

            byte btSplitLen = (byte)Math.Log(chKeySymbols.Length, 2); //bit count per symbol
            byte btLetter1 = Convert.ToByte(chKeySymbols.IndexOf(sKey[0]));
            byte btLetter2 = Convert.ToByte(chKeySymbols.IndexOf(sKey[1]));
            // Symbol 0's 5 bits shifted left by 3, plus symbol 1's top 3 bits (shifted right by
            // 2), rebuild byte 0: indices 2 and 4 to 7 give 16 | 1 = 0x11, type 1 (GUID), version
            // 1.
            byte btCombi = (byte)((btLetter1 << (8 - btSplitLen)) | (btLetter2 >> (btSplitLen - (8 - btSplitLen))));
            eType = (EKeyTypes)(btCombi >> 4);
            iKeyVer = btCombi & 15;
            return true;
        }

        public static string GenRegKey(int iKeyVersion)
        {
            return ConstructKey(Guid.NewGuid().ToByteArray(), EKeyTypes.GUID, iKeyVersion);
        }

        /// <summary>
        /// Held in a 4-bit nibble, so values must stay within 0-15; GetKeyTypeVersion casts the
        /// nibble back without a range check.
        /// </summary>
        public enum EKeyTypes
        {
            //0 is reserved
            NONHARDWAREID = 0, //No hardware associated
            GUID = 1,
            MACADDRESS = 2,  //Network Card
            HDDID = 3,
            VOLUMEID = 4,
            PROCESSORID = 5,
        }

        #region Utils

        /// <summary>
        /// Writes key and IV as uppercase hex under DESKeyValue/P and DESKeyValue/IV, the layout
        /// FromXMLString reads; any failure returns an empty string.
        /// </summary>
        public static string ToXMLString(this TripleDESCryptoServiceProvider TDES)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();

                XmlNode xmlNodeRoot = xmlDoc.AppendChild(xmlDoc.CreateElement("DESKeyValue"));

                XmlNode xmlNodeKey = xmlNodeRoot.AppendChild(xmlDoc.CreateElement("P"));
                xmlNodeKey.InnerText = EnigmaExt.BytesToString(TDES.Key);

                XmlNode xmlNodeIV = xmlNodeRoot.AppendChild(xmlDoc.CreateElement("IV"));
                xmlNodeIV.InnerText = EnigmaExt.BytesToString(TDES.IV);

                return xmlDoc.InnerXml;
            }
            catch
            {
            }
            return "";
        }

        public static void FromXMLString(this TripleDESCryptoServiceProvider TDES, string sXML)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(sXML);

                XmlNode xmlNodeKey = xmlDoc.SelectSingleNode("/DESKeyValue/P");
                // Exceptions are swallowed, so a missing P or IV element leaves the provider's
                // existing key or IV in place without telling the caller.
                TDES.Key = EnigmaExt.StringToBytes(xmlNodeKey.InnerText);

                XmlNode xmlNodeIV = xmlDoc.SelectSingleNode("/DESKeyValue/IV");
                TDES.IV = EnigmaExt.StringToBytes(xmlNodeIV.InnerText);
            }
            catch
            {
            }
        }

        public static byte[] StringToBytes(string sData)
        {
            try
            {
                // "0AFF" becomes {0x0A, 0xFF}; odd-length, non-hex or null input yields an empty
                // array.
                if (sData.Length % 2 == 0)
                {
                    byte[] arrHex = new byte[sData.Length / 2];
                    for (int i = 0; i < sData.Length; i += 2)
                    {
                        string hex = sData.Substring(i, 2);
                        arrHex[i / 2] = Convert.ToByte(hex, 16);
                    }
                    return arrHex;
                }
            }
            catch
            {
            }
            return new byte[0];
        }

        public static string BytesToString(byte[] abtData)
        {
            try
            {
                // BitConverter gives "0A-FF"; removing dashes gives the form StringToBytes parses,
                // and null input returns an empty string.
                return BitConverter.ToString(abtData).Replace("-", "");
            }
            catch
            {
            }
            return "";
        }

        #endregion
    }
}
