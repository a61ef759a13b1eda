using System;
using System.Collections.Generic;
using System.Text;

using System.Security.Cryptography;
using System.Xml;

using System.Resources;

namespace EnigmaNS
{
    /// <summary>
    /// Enigma class.
    /// </summary>
    public class Enigma
    {
        #region Symmetric Key
        /// <summary>
        /// Create symmetric key and initialise vector
        /// </summary>
        /// <param name="strKeyIV">Symmetric key and initialisation vector</param>
        /// <returns>True for success, otherwise false</returns>
        public bool CreateSymmetricKey(out string strKeyIV)
        {
            // Out values are set before the try, so this is what the caller sees on failure. Every
            // method in this class catches all exceptions and reports them only as false or an
            // empty result.
            strKeyIV = "";
            try
            {
                // A new provider generates a random key and IV; both are written as hex into the
                // XML that the symmetric methods read back.
                TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
                // Padding must be PKCS7 on both the encrypting and the decrypting side.
                TDES.Padding = PaddingMode.PKCS7;
                strKeyIV = TDES.ToXMLString();
                return true;
            }
            catch
            {
            }
            return false;
        }
        #endregion


        #region Asymmetric Keys

        /// <summary>
        /// Create Asymmetric keys
        /// </summary>
        /// <param name="strPublicKey">Public key</param>
        /// <param name="strPrivateKey">Private key</param>
        /// <returns>True for success, otherwise false</returns>
        public bool CreateAsymmetricKeys(out string strPublicKey, out string strPrivateKey)
        {
            strPublicKey="";
            strPrivateKey="";
            try
            {
                // A new provider makes a fresh key pair. ToXmlString(false) exports only the
                // public parameters, and true adds the private ones.
                RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
                strPublicKey = RSA.ToXmlString(false);
                strPrivateKey = RSA.ToXmlString(true);
                return true;
            }
            catch
            {
            }
            return false;
        }


        #endregion

        #region MD5

        /// <summary>
        /// Hashes the UTF-8 bytes of the text and returns 16 bytes as 32 uppercase hex characters,
        /// or an empty string on any error.
        /// </summary>
        public static string ToMD5(string sText)
        {
            try
            {
                MD5CryptoServiceProvider MD5CSP = new MD5CryptoServiceProvider();
                byte[] abtData = Encoding.UTF8.GetBytes(sText);
                abtData = MD5CSP.ComputeHash(abtData);
                return EnigmaExt.BytesToString(abtData);
            }
            catch
            {
            }
            return "";
        }

        #endregion

        #region License Request

        /// <summary>
        /// Pack a license request containing public information
        /// </summary>
        /// <param name="dcSystem">System info dictionary</param>
        /// <param name="dcData">User define data</param>
        /// <param name="sLicenseRequest">Return License Request XML</param>
        /// <returns>True for success, false otherwise</returns>
        public bool PackLicenseRequest(Dictionary<string, string> dcSystem, Dictionary<string, string> dcData, out string sLicenseRequest)
        {
            // dcSystem must not be null. Each dictionary key becomes an element name, so it must
            // be a valid XML name or CreateElement throws and the result is false.
            sLicenseRequest = "";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlNode xmlNodeRoot = xmlDoc.AppendChild(xmlDoc.CreateElement("LicenseRequest"));
                XmlNode xmlNodeSystem = xmlNodeRoot.AppendChild(xmlDoc.CreateElement("System"));
                foreach (KeyValuePair<string, string> kvp in dcSystem)
                {
                    XmlNode xmlNode = xmlNodeSystem.AppendChild(xmlDoc.CreateElement(kvp.Key));
                    xmlNode.InnerText = kvp.Value;
                }
                // With no user data, no Data element is written at all.
                if (dcData != null)
                {
                    XmlNode xmlNodeData = xmlNodeRoot.AppendChild(xmlDoc.CreateElement("Data"));
                    foreach (KeyValuePair<string, string> kvp in dcData)
                    {
                        XmlNode xmlNode = xmlNodeData.AppendChild(xmlDoc.CreateElement(kvp.Key));
                        xmlNode.InnerText = kvp.Value;
                    }
                }
                // No declaration was added, so the result is just the root element.
                sLicenseRequest = xmlDoc.InnerXml;
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Get System Version from request
        /// </summary>
        /// <param name="sLicenseRequest">License request to parse</param>
        /// <param name="sVer">Version string</param>
        /// <returns>True for success, false otherwise</returns>
        public bool GetLicenseRequestVersion(string sLicenseRequest, out string sVer)
        {
            sVer = "";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver keeps the parser from fetching external resources while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(sLicenseRequest);
                XmlNode xmlNode = xmlDoc.SelectSingleNode("/LicenseRequest/System/Version");
                // A missing Version element throws here, and the method returns false.
                sVer = xmlNode.InnerText;
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Unpack license request
        /// </summary>
        /// <param name="sLicenseRequest">License request to parse</param>
        /// <param name="dcSystem">System info dictionary</param>
        /// <param name="dcData">Data dictionary</param>
        /// <returns>True for success, false otherwise</returns>
        public bool UnpackLicenseRequest(string sLicenseRequest, out Dictionary<string, string> dcSystem, out Dictionary<string, string> dcData)
        {
            // Both dictionaries exist before parsing, so callers always get non-null dictionaries,
            // which may be partly filled when parsing fails.
            dcSystem = new Dictionary<string, string>();
            dcData = new Dictionary<string, string>();            
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(sLicenseRequest);

                XmlNode xmlNode = xmlDoc.SelectSingleNode("/LicenseRequest/System");
                if (xmlNode != null && xmlNode.HasChildNodes)
                {
                    foreach (XmlNode xmlNodeChild in xmlNode.ChildNodes)
                    {
                        // Indexer assignment means a repeated element name overwrites the earlier
                        // value instead of throwing.
                        dcSystem[xmlNodeChild.Name] = xmlNodeChild.InnerText;
                    }
                }

                xmlNode = xmlDoc.SelectSingleNode("/LicenseRequest/Data");
                if (xmlNode != null && xmlNode.HasChildNodes)
                {
                    foreach (XmlNode xmlNodeChild in xmlNode.ChildNodes)
                    {
                        dcData[xmlNodeChild.Name] = xmlNodeChild.InnerText;
                    }
                }
                return true;
            }
            catch
            {
            }
            return false;
        }

        #endregion

        #region Asymmetric Encrypt/Decrypt

        /// <summary>
        /// Asymmetric encrypt a string. Must be used with the 
        /// public key.
        /// </summary>
        /// <param name="strPublicKey">Public key</param>
        /// <param name="strData">String to encrypt</param>
        /// <param name="strEcnryptedData">Return encrypted string</param>
        /// <returns>True for success, otherwise false</returns>
        public bool AsymmetricEncrypt(string strPublicKey, string strData, out string strEcnryptedData)
        {
            strEcnryptedData = "";
            try
            {
                RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
                // Only the public parameters are needed to encrypt.
                RSA.FromXmlString(strPublicKey);
                byte[] abtData = System.Text.Encoding.UTF8.GetBytes(strData);
                // true selects OAEP padding. This caps the input length by the key size, and
                // longer input throws and gives false.
                strEcnryptedData = EnigmaExt.BytesToString(RSA.Encrypt(abtData, true));
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Asymmetric decrept a string. Needs private key.
        /// </summary>
        /// <param name="strPublicPrivateKey">Public and Private keys</param>
        /// <param name="strData">Data to decrypt</param>
        /// <param name="strDecryptedData">Return decrypted data</param>
        /// <returns>True for success, otherwise false</returns>
        public bool AsymmetricDecrypt(string strPublicPrivateKey, string strData, out string strDecryptedData)
        {
            strDecryptedData = "";
            try
            {
                RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
                RSA.FromXmlString(strPublicPrivateKey);
                // Expects the hex text from AsymmetricEncrypt. Odd-length or non-hex text becomes
                // an empty array, so decryption fails.
                byte[] abtData = EnigmaExt.StringToBytes(strData);
                // true must match the OAEP setting used in AsymmetricEncrypt.
                strDecryptedData = System.Text.Encoding.UTF8.GetString(RSA.Decrypt(abtData, true));
                return true;
            }
            catch
            {
            }
            return false;
        }
        #endregion

        #region Symmetric Encrypt/Decrypt

        /// <summary>
        /// Symmetric encrypt byte
        /// </summary>
        /// <param name="strKeyIV">Key and Initialistation Vector</param>
        /// <param name="abtData">Byte data to encrypt</param>
        /// <param name="abtEncData">Return encrypted byte data</param>
        /// <returns>True for success, otherwise false</returns>
        public bool SymmetricEncrypt(string strKeyIV, byte[] abtData, out byte[] abtEncData)
        {
            // On failure this stays null, not an empty array.
            abtEncData=null;
            try
            {
                TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
                TDES.Padding = PaddingMode.PKCS7;
                // FromXMLString swallows its own errors. A key string that cannot be read is not
                // reported here, and the provider keeps the key and IV it generated.
                TDES.FromXMLString(strKeyIV);
                ICryptoTransform TDES_Enc = TDES.CreateEncryptor();
                // PKCS7 rounds the length up to the next multiple of 8 and always adds at least
                // one byte. For example, 10 bytes give 16, and 16 bytes give 24.
                abtEncData = TDES_Enc.TransformFinalBlock(abtData, 0, abtData.Length);
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Symmetric encrypt a string
        /// </summary>
        /// <param name="strKeyIV">Key and Initialistation Vector</param>
        /// <param name="strData">Data to encrypt</param>
        /// <param name="strEcnryptedData">Return encrypted data</param>
        /// <returns>True for success, otherwise false</returns>
        public bool SymmetricEncrypt(string strKeyIV, string strData, out string strEcnryptedData)
        {
            strEcnryptedData="";
            try
            {
                TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
                TDES.Padding = PaddingMode.PKCS7;
                TDES.FromXMLString(strKeyIV);
                ICryptoTransform TDES_Enc = TDES.CreateEncryptor();
                byte[] abtData = System.Text.Encoding.UTF8.GetBytes(strData);
                // The result is uppercase hex, two characters per encrypted byte.
                strEcnryptedData = EnigmaExt.BytesToString(TDES_Enc.TransformFinalBlock(abtData, 0, abtData.Length));
                return true;
            }
            catch
            {
            }
            return false;
        }

        #endregion

        #region Signing
        
        /// <summary>
        /// Sign data 
        /// </summary>
        /// <param name="strPublicPrivateKey">Public Private Key</param>
        /// <param name="sData">Data to sign</param>
        /// <param name="sSignature">Signature data</param>
        /// <returns>True for success, otherwise false</returns>
        public bool SignData(string strPublicPrivateKey, string sData, out string sSignature)
        {
            sSignature = "";
            try
            {
                RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
                RSA.FromXmlString(strPublicPrivateKey);
                // sData is parsed as hex, not as text, so it must be a BytesToString result.
                // VerifySignature reads it the same way. The hash is SHA-1 on both sides.
                sSignature = EnigmaExt.BytesToString(RSA.SignData(EnigmaExt.StringToBytes(sData), new System.Security.Cryptography.SHA1CryptoServiceProvider()));
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Sign data 
        /// </summary>
        /// <param name="strPublicPrivateKey">Public Private Key</param>
        /// <param name="btaData">bytes to sign</param>
        /// <param name="btaSignature">Signature data</param>
        /// <returns>True for success, otherwise false</returns>
        public bool SignData(string strPublicPrivateKey, byte[] btaData, out byte[] btaSignature)
        {
            btaSignature = null;
            try
            {
                RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
                RSA.FromXmlString(strPublicPrivateKey);
                // Must use the same hash as VerifySignature.
                btaSignature = RSA.SignData(btaData, new System.Security.Cryptography.SHA1CryptoServiceProvider());
                return true;
            }
            catch
            {
            }
            return false;
        }

        #endregion

        #region License Response

        /// <summary>
        /// Pack a license respsonse containing public information
        /// </summary>
        /// <param name="dcSystem">System info dictionary</param>
        /// <param name="dcData">User define data</param>
        /// <param name="sLicenseResponse">Return License response XML</param>
        /// <returns>True for success, false otherwise</returns>
        public bool PackLicenseResponse(Dictionary<string, string> dcSystem, Dictionary<string, string> dcData, out string sLicenseResponse)
        {
            // Same layout as PackLicenseRequest, under a LicenseResponse root. The same rules on
            // null dictionaries and valid element names apply.
            sLicenseResponse = "";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlNode xmlNodeRoot = xmlDoc.AppendChild(xmlDoc.CreateElement("LicenseResponse"));
                XmlNode xmlNodeSystem = xmlNodeRoot.AppendChild(xmlDoc.CreateElement("System"));
                foreach (KeyValuePair<string, string> kvp in dcSystem)
                {
                    XmlNode xmlNode = xmlNodeSystem.AppendChild(xmlDoc.CreateElement(kvp.Key));
                    xmlNode.InnerText = kvp.Value;
                }
                if (dcData != null)
                {
                    XmlNode xmlNodeData = xmlNodeRoot.AppendChild(xmlDoc.CreateElement("Data"));
                    foreach (KeyValuePair<string, string> kvp in dcData)
                    {
                        XmlNode xmlNode = xmlNodeData.AppendChild(xmlDoc.CreateElement(kvp.Key));
                        xmlNode.InnerText = kvp.Value;
                    }
                }
                sLicenseResponse = xmlDoc.InnerXml;
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Unpack license response
        /// </summary>
        /// <param name="sLicenseResponse">License response to parse</param>
        /// <param name="dcSystem">System info dictionary</param>
        /// <param name="dcData">Data dictionary</param>
        /// <returns>True for success, false otherwise</returns>
        public bool UnpackLicenseResponse(string sLicenseResponse, out Dictionary<string, string> dcSystem, out Dictionary<string, string> dcData)
        {
            // Both dictionaries are created before parsing; a repeated element name overwrites the
            // earlier value.
            dcSystem = new Dictionary<string, string>();
            dcData = new Dictionary<string, string>();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(sLicenseResponse);

                XmlNode xmlNode = xmlDoc.SelectSingleNode("/LicenseResponse/System");
                if (xmlNode != null && xmlNode.HasChildNodes)
                {
                    foreach (XmlNode xmlNodeChild in xmlNode.ChildNodes)
                    {
                        dcSystem[xmlNodeChild.Name] = xmlNodeChild.InnerText;
                    }
                }

                xmlNode = xmlDoc.SelectSingleNode("/LicenseResponse/Data");
                if (xmlNode != null && xmlNode.HasChildNodes)
                {
                    foreach (XmlNode xmlNodeChild in xmlNode.ChildNodes)
                    {
                        dcData[xmlNodeChild.Name] = xmlNodeChild.InnerText;
                    }
                }
                return true;
            }
            catch
            {
            }
            return false;
        }

        #endregion

        #region License

        /// <summary>
        /// Pack the license
        /// </summary>
        /// <param name="strEcnryptedData">Encrypted data</param>
        /// <param name="sSignature">Signature of encypted data</param>
        /// <param name="sXML">License XML</param>
        /// <returns>True for success, false otherwise</returns>
        public bool PackLicense(string strEcnryptedData, string sSignature, out string sXML)
        {
            sXML = "";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlNode xmlNodeRoot = xmlDoc.AppendChild(xmlDoc.CreateElement("License"));

                XmlNode xmlEncData = xmlNodeRoot.AppendChild(xmlDoc.CreateElement("Data"));
                // InnerText escapes the value, so any string can be stored and comes back
                // unchanged from UnpackLicense.
                xmlEncData.InnerText = strEcnryptedData;

                XmlNode xmlEncSignature = xmlNodeRoot.AppendChild(xmlDoc.CreateElement("Signature"));
                xmlEncSignature.InnerText = sSignature;
                sXML = xmlDoc.InnerXml;
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Unpack the license and return the encrypted string and signature
        /// </summary>
        /// <param name="sXML">License XML</param>
        /// <param name="strEcnryptedData">Encrypted data</param>
        /// <param name="sSignature">Signature of encypted data</param>
        /// <returns>True for success, false otherwise</returns>
        public bool UnpackLicense(string sXML, out string strEcnryptedData, out string sSignature)
        {
            strEcnryptedData = "";
            sSignature = "";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(sXML);

                // A missing Data or Signature element throws and gives false; any value already
                // read stays in its out parameter.
                XmlNode xmlEncData = xmlDoc.SelectSingleNode("/License/Data");
                strEcnryptedData = xmlEncData.InnerText;

                XmlNode xmlEncSignature = xmlDoc.SelectSingleNode("/License/Signature");
                sSignature = xmlEncSignature.InnerText;

                return true;
            }
            catch
            {
            }
            return false;
        }

        #endregion

        #region Verify Signature

        /// <summary>
        /// Verify signature
        /// </summary>
        /// <param name="strPublicKey">Public key</param>
        /// <param name="sData">Data that has sSignature</param>
        /// <param name="sSignature">Signature data</param>
        /// <returns>True for success, otherwise false</returns>
        public bool VerifySignature(string strPublicKey, string sData, string sSignature)
        {
            try
            {
                RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
                RSA.FromXmlString(strPublicKey);
                // Any failure, including bad hex or an unreadable key, counts as not verified.
                // sData must be the same hex string that was signed.
                return RSA.VerifyData(EnigmaExt.StringToBytes(sData), new System.Security.Cryptography.SHA1CryptoServiceProvider(), EnigmaExt.StringToBytes(sSignature));
            }
            catch
            {
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Symmetric decrypt string
        /// </summary>
        /// <param name="strKeyIV">Key and Initialistation Vector</param>
        /// <param name="strData">Data to decrypt</param>
        /// <param name="strDecryptedData">Return decrypted data</param>
        /// <returns>True for success, otherwise false</returns>
        public bool SymmetricDecrypt(string strKeyIV, string strData, out string strDecryptedData)
        {
            strDecryptedData = "";
            try
            {
                // Key, IV and PKCS7 padding must match the encrypting side.
                TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
                TDES.Padding = PaddingMode.PKCS7;
                TDES.FromXMLString(strKeyIV);
                ICryptoTransform TDES_Dec = TDES.CreateDecryptor();

                byte[] abtDes = EnigmaExt.StringToBytes(strData);
                byte[] abtData = TDES_Dec.TransformFinalBlock(abtDes, 0, abtDes.Length);
                // The bytes are read as UTF-8, matching the string overload of SymmetricEncrypt.
                strDecryptedData = System.Text.Encoding.UTF8.GetString(abtData);
                return true;
            }
            catch
            {
            }
            return false;
        }
    }
}
