/*
 * Manages the application's licence. At construction it takes a MAC-based machine ID and loads two
 * embedded keys. Check first reads a stored licence file and validates it. Failing that, it
 * fetches a licence from the licence URL, and if that also fails it shows RegistrationForm and
 * then tries once more. A licence is decrypted with the symmetric key, its signature is verified
 * with the public key, and its request fields are compared with this application and machine. The
 * constructor does not fill the public settings such as sAppName, sAppLicenseFile and the URLs;
 * they keep "" until a caller sets them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using FileOrganiser.Cultures;
using FileOrganiser.Classes;

namespace FileOrganiser.Licenses
{
    public class License
    {
        public delegate void OnLicenseChangeDelegate();
        public OnLicenseChangeDelegate OnLicenseChange;

        private EnigmaNS.EnigmaExt.EKeyTypes eType;
        private bool bLicensed;
        public bool Licensed
        {
            get { return bLicensed; }
            set { bLicensed = value; }
        }

        /// <summary>
        /// The feature name is not consulted; every feature is allowed exactly when Licensed is
        /// true.
        /// </summary>
        public bool CanUseFeature(string sFeature)
        {
            return (Licensed);
        }

        public string sMachineID = "";

        /// <summary>
        /// Manifest resource names; the constructor reads each resource in full into sSymetricKey
        /// and sPublicKey.
        /// </summary>
        private string sSymKey = "FileOrganiser.Licenses.Sym.key";
        private string sSymetricKey = "";
        private string sPubKey = "FileOrganiser.Licenses.Pub.key";
        private string sPublicKey = "";
        public string sAppName = "";
        public string sAppVer = "";
        public string sAppFolderLocation = "";
        public string sAppLicenseFile = "";
        public string sLicenseURL = "";
        public string sPaymentURL = "";

        public License()
        {
            OnLicenseChange = null;

            eType = EnigmaNS.EnigmaExt.EKeyTypes.MACADDRESS;

            sMachineID = EnigmaNS.EnigmaID.GetMachineID(eType, 1); // Key version 1

            // If the resource is absent, GetManifestResourceStream returns null and the
            // StreamReader constructor throws, so the License constructor fails.
            var stream = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(sPubKey));
            sPublicKey = stream.ReadToEnd();
            stream.Close();

            var stream2 = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(sSymKey));
            sSymetricKey = stream2.ReadToEnd();
            stream2.Close();
        }
/// <summary>
/// sPaymentURL is a format string whose {0} receives the encrypted request carrying the product key
/// and the caller's data.
/// </summary>
public bool GoTo(string sProductKey, Dictionary<string, string> dcData)
{
 	return Web.OpenURL(String.Format(sPaymentURL, LicenseRequestString(sProductKey, dcData)));
}
/// <summary>
/// Packs HID, PID, ANAME and AVER together with the caller's data, then encrypts the result with
/// the symmetric key. It returns "" when packing fails, because sCripted keeps its initial value.
/// </summary>
private string LicenseRequestString(string sProductKey, Dictionary<string, string> dcData)
{
	string sDecrypted = "";
	string sCripted = "";
	EnigmaNS.Enigma e = new EnigmaNS.Enigma();
	Dictionary<string, string> dcSystem = new Dictionary<string, string>();

	dcSystem["HID"] = sMachineID;
	dcSystem["PID"] = sProductKey;
	dcSystem["ANAME"] = sAppName;
	dcSystem["AVER"] = sAppVer;

	if (e.PackLicenseRequest(dcSystem, dcData, out sDecrypted))
	{
		e.SymmetricEncrypt(sSymetricKey, sDecrypted, out sCripted);
	}
	return (sCripted);
}
private bool CheckForLicense()
{
	// Without a machine ID no licence can match, so neither the file nor the server is tried.
	if (String.IsNullOrEmpty(sMachineID))
	{
		return (false);
	}

	// Try to read the license file

	if (File.Exists(sAppLicenseFile))
	{
		// A licence file that cannot be read or does not validate is passed over silently, and the
		// server is asked instead.
		try
		{
			var stream = new StreamReader(sAppLicenseFile);
			string sLicense = stream.ReadToEnd();
			stream.Close();

			if (ValidateLicense(sLicense))
			{
				return (true);
			}
		}
		catch
		{
		}
	}

	// We don't have license, so send to our WebSite

	string sRequest = String.Format(sLicenseURL, LicenseRequestString(null, null));
	string sData = "";
	if (Web.Request(sRequest, out sData))
	{
		// In this step we don't need signature nor request data, just the license data
		if (ValidateLicense(sData))
		{
			// A valid server answer grants the licence even when saving it fails; the user is only
			// warned, and the next start has to ask the server again.
			if (!StoreLicense(sData))
			{
				MsgBox.Show(Texts.License_Message, Texts.MsgBox_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			return (true);
		}
	}

	return (false);
}

	/// <summary>
	/// Accepts only when the decrypted request names this app, its HID passes CheckMachineID and
	/// its STA is "ok". Licensed is set to the outcome either way.
	/// </summary>
	public bool ValidateLicense(string sLicense)
	{
		Dictionary<string, string> dcSystem = GetSystem(sLicense);

		if (dcSystem != null)
		{
			if ((dcSystem["ANAME"] == sAppName) && EnigmaNS.EnigmaID.CheckMachineID(dcSystem["HID"]) && (dcSystem["STA"] == "ok"))
			{
				Licensed = true;
				return (true);
			}
		}

		Licensed = false;
		return (false);
	}

	public bool StoreLicense(string sLicense)
	{
		// The folder is created outside the try, so an error there propagates instead of returning
		// false.
		if (!Directory.Exists(sAppFolderLocation))
		{
			Directory.CreateDirectory(sAppFolderLocation);
		}

		try
		{
			StreamWriter sw = new StreamWriter(sAppLicenseFile);
			sw.Write(sLicense);
			sw.Close();
		}
		catch
		{
			return (false);
		}

		return (true);
	}

    /// <summary>
    /// Reads the stored licence file and returns null when the file is missing, cannot be read, or
    /// fails decryption or verification.
    /// </summary>
    public Dictionary<string, string> GetSystem()
    {
        if (File.Exists(sAppLicenseFile))
        {
            try
            {
                var stream = new StreamReader(sAppLicenseFile);
                string sLicense = stream.ReadToEnd();
                stream.Close();

                return (GetSystem(sLicense));
            }
            catch
            {
            }
        }

        return (null);
    }

    /// <summary>
    /// A licence is an encrypted envelope holding a request and a signature. The signature is
    /// checked over the still-encrypted request, which is then decrypted again and unpacked. Only
    /// the request fields are returned, and the data dictionary is dropped.
    /// </summary>
    private Dictionary<string, string> GetSystem(string sLicense)
    {
        string sDecrypted = "";
        EnigmaNS.Enigma e = new EnigmaNS.Enigma();

        if (e.SymmetricDecrypt(sSymetricKey, sLicense, out sDecrypted))
        {
            string sRequest;
            string sSignature;
            e.UnpackLicense(sDecrypted, out sRequest, out sSignature);

            if (e.VerifySignature(sPublicKey, sRequest, sSignature))
            {
                string sResponse;
                e.SymmetricDecrypt(sSymetricKey, sRequest, out sResponse);

                Dictionary<string, string> dcRequest;
                Dictionary<string, string> dcData;
                e.UnpackLicenseResponse(sResponse, out dcRequest, out dcData);

                return (dcRequest);
            }
        }

        return (null);
    }

	/// <summary>
	/// There are at most two attempts, the second after the user has closed the registration
	/// dialog, which receives this instance.
	/// </summary>
	public bool Check()
	{
		if (CheckForLicense())
		{
			return (true);
		}

		RegistrationForm rf = new RegistrationForm(this);

		rf.ShowDialog();

		return (CheckForLicense());
	}
}
}
