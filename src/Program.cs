/*
 * Starts the application: it shows a splash screen, reads command-line options into shared static
 * fields, loads settings and sets the culture they name, checks the license, runs the main form
 * and saves settings once that form closes. The static Mode property with its two events is how
 * other code learns of a change of file kind, and Licensed and TryLicense let the user re-check
 * the license later.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;
using System.Threading;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

using Infralution.Localization;

using FileOrganiser.Cultures;
using FileOrganiser.Classes;
using FileOrganiser.Licenses;
using FileOrganiser.MetaData;
using FileOrganiser.RoutineUpdate;
using FileOrganiser.Splash;

namespace FileOrganiser
{
    public static class Program
    {
        /// <summary>
        /// ModeString and StringMode map the same four modes in opposite directions, and
        /// StringMode's keys are lower case only.
        /// </summary>
        public static Dictionary<EMode, string> ModeString = new Dictionary<EMode, string>
        {
            { EMode.All, "all" },
            { EMode.Image, "image" },
            { EMode.Video, "video" },
            { EMode.Audio, "audio" },
        };
        public static Dictionary<string, EMode> StringMode = new Dictionary<string, EMode>
        {
            { "all", EMode.All },
            { "image", EMode.Image },
            { "video", EMode.Video },
            { "audio", EMode.Audio },
        };
        public static String Unknown = "(...)";

        /// <summary>
        /// The mode picks which kind of file is handled, and All is the start value until an option
        /// or a setter changes it.
        /// </summary>
        public enum EMode { All, Image, Video, Audio };
        private static EMode eMode = EMode.All;

        public static String Path;
        public static CultureInfo DefaultCultureInfo;
        public static String WritePath;
        public static String Mask = "";
        public static String Filter = "";
        public static bool Default = false;

        /// <summary>
        /// Arguments that do not start with a slash are collected here in the order given.
        /// </summary>
        public static List<String> Items = new List<String>();

        public static String AppName = "FileFormation";

        /// <summary>
        /// The {0}, {1} and {2} slots in these templates are filled by callers, and ReportVer needs
        /// three values while the others need one.
        /// </summary>
        public static String BaseURL = "http://www.app-service.example";
        public static String HelpURL = BaseURL + "/howto/ANAME/{0}";
        public static String VersionURL = BaseURL + "/version/ANAME/{0}";
        public static String UpgradeURL = BaseURL + "/download/ANAME/{0}";
        public static String ReportVer = BaseURL + "/version/method/set/ANAME/{0}/AVER/{1}/HID/{2}";
        public static String LicenseURL = BaseURL + "/license/method/generate/data/{0}";
        public static String PaymentURL = BaseURL + "/license/method/validate/data/{0}";

        public static License License;
        public static ConfigEx Config = new ConfigEx();
        public static MainForm MainForm;
        public static SplashScreen SplashScreen;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] sArgs)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SplashScreen = new SplashScreen();
            SplashScreen.Display();

            // Each argument is cut at double quotes, and each non-empty trimmed piece counts on
            // its own as an option or an item.
            foreach (String sArgument in sArgs)
            {
                foreach (String sPiece in sArgument.Replace("\"", "\\\"").Split('"'))
                    if (!String.IsNullOrEmpty(sPiece))
                    {
                        String sArg = sPiece.Trim();
                        if (sArg.Length > 0)
                        {
                            if (sArg[0] == '/')
                            {
                                if (sArg.StartsWith("/mode:", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // The value is lower-cased before lookup because StringMode
                                    // only has lower-case keys, so "/MODE:Video" selects Video and
                                    // an unknown name leaves the mode as it was.
                                    String sMode = sArg.Substring("/mode:".Length).ToLower();
                                    if (StringMode.ContainsKey(sMode))
                                        Mode = StringMode[sMode];
                                }
                                else if (sArg.StartsWith("/mask:", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Mask and Filter are stored in lower case, and a later option
                                    // of the same kind overwrites an earlier one.
                                    Mask = sArg.Substring("/mask:".Length).ToLower();
                                }
                                else if (sArg.StartsWith("/filter:", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    Filter = sArg.Substring("/filter:".Length).ToLower();
                                }
                                else if (sArg.Equals("/default", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    Default = true;
                                }
                            }
                            else
                            {
                                Items.Add(sArg);
                            }
                        }
                    }
            }

            // The folder of the running executable is found by cutting the last segment off the
            // assembly path at backslashes or slashes. For example, C:\Apps\Tool\x.exe gives C:\Apps\Tool.
            List<String> Paths = Assembly.GetExecutingAssembly().Location.Split('\\', '/').ToList();
            // String.Join puts the pieces back with the platform separator, so a path with forward
            // slashes comes back with backslashes on Windows.
            Paths.RemoveAt(Paths.Count - 1);
            Program.Path = String.Join(System.IO.Path.DirectorySeparatorChar.ToString(), Paths.ToArray());
            // Settings and the license file share this folder under the common application data
            // location.
            Program.WritePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + Program.AppName;

            // The config file is looked up by the name "FileFormation.exe.config" inside
            // WritePath.
            Program.Config.Load(Program.WritePath, Program.AppName + ".exe.config");

            Program.DefaultCultureInfo = CultureInfo.GetCultureInfo("en-GB");

            CultureInfo CI = DefaultCultureInfo;
            // The culture named in the saved settings wins, and en-GB is used when none is set.
            if (!String.IsNullOrEmpty(Program.Config.sCulture))
            {
                CI = CultureInfo.GetCultureInfo(Program.Config.sCulture);
                if (CI == null)
                    CI = DefaultCultureInfo;
            }

            // Both thread cultures and CultureManager get the same culture, so the text shown and
            // the number and date formats match.
            Thread.CurrentThread.CurrentUICulture = CI;
            Thread.CurrentThread.CurrentCulture = CI;

            CultureManager.ApplicationUICulture = CI;

            Program.License = new License();
            Program.License.sAppName = Program.AppName;
            Program.License.sAppVer = Application.ProductVersion;
            Program.License.sAppFolderLocation = Program.WritePath;
            Program.License.sAppLicenseFile = Program.WritePath + @"\app.lic";
            Program.License.sLicenseURL = LicenseURL;
            Program.License.sPaymentURL = PaymentURL;

            // Check must run after all the fields above are set, because it reads the license file
            // path and the URLs from them.
            Program.License.Check();

            if (!Program.License.Licensed)
                Program.License.Licensed = Debugger.IsAttached;

            Program.MainForm = new MainForm();
            Application.Run(Program.MainForm);

            // This runs only after Application.Run returns, which happens when the main form
            // closes.
            Config.Save(false);
        }

        public delegate bool OnBeforeModeChangeHandler(EMode eNewMode);
        private static OnBeforeModeChangeHandler onBeforeModeChange;
        public static event OnBeforeModeChangeHandler OnBeforeModeChange
        {
            // Synchronized add and remove on a static event lock on the type, so threads that
            // subscribe at the same time cannot lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onBeforeModeChange += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onBeforeModeChange -= value; }
        }

        public delegate void OnModeChangedHandler();
        private static OnModeChangedHandler onModeChanged;
        public static event OnModeChangedHandler OnModeChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onModeChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onModeChanged -= value; }
        }

        public static EMode Mode
        {
            get { return eMode; }
            set
            {
                if (onBeforeModeChange != null)
                    if (!onBeforeModeChange(value))
                        return;

                eMode = value;
                // OnModeChanged fires only after eMode is stored, so handlers read the new value,
                // and it fires even when the value did not change.
                if (onModeChanged != null)
                    onModeChanged();
            }
        }

        public static bool Licensed()
        {
            if (License.Licensed)
                return true;

            // When the user answers Yes a new license check runs, but this call still returns
            // false, so the caller must ask again.
            if (MsgBox.Show(MainForm, Texts.NotLicensed, Texts.MsgBox_Error, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                TryLicense();
                
            return false;
        }

        public static bool TryLicense()
        {
            bool a = License.Licensed;
            License.Check();
            // OnLicenseChange fires only if the check changed the licensed state, for example from
            // false to true.
            if (a != License.Licensed && License.OnLicenseChange != null)
                License.OnLicenseChange();

            return License.Licensed;
        }
    }
}
