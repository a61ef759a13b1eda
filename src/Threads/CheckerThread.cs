/*
 * Runs a background STA thread that reports the running version to a web endpoint once per product
 * version and fetches the latest available version once per calendar day. When the fetched version
 * differs from the running one and has not been dismissed, the thread marshals to the main form's
 * UI thread, where OnNewVer shows an upgrade dialog. Results are stored in Program.Config fields
 * that are marked dirty for saving. Join waits for the thread to finish.
 */
using System;
using System.Threading;
using FileOrganiser.Classes;
using EnigmaNS;
using FileOrganiser.RoutineUpdate;
using System.Xml;
using System.Management;
using System.Windows.Forms;

namespace FileOrganiser.Threads
{
    class CheckerThread
    {
        private Thread checkerThread;

        public delegate void OnNewVersionDelegate(String sVer);
        /// <summary>
        /// The constructor adds OnNewVer first, so the upgrade dialog runs before any handler added
        /// through OnNewVersion.
        /// </summary>
        private OnNewVersionDelegate newVersionHandler;
        public CheckerThread()
        {
            newVersionHandler += OnNewVer;
        }
        public void Start()
        {
            checkerThread = new Thread(() =>
            {
                String sResponse = "";
                // Only a reply equal to the running version stores it as reported; a failed or
                // different reply leaves the report to be retried on the next Start.
                if (Program.Config.sReportedVer != Application.ProductVersion && Web.Request(String.Format(Program.ReportVer, Program.AppName, Application.ProductVersion, EnigmaID.GetMachineID(EnigmaExt.EKeyTypes.MACADDRESS, 1)), out sResponse))
                    if(Application.ProductVersion==sResponse)
                    {
                        Program.Config.sReportedVer = Application.ProductVersion;
                        Program.Config.Dirty = true;
                    }
                
                // Check once daily
                if (Program.Config.sCheckerDate != DateTime.Now.ToString("yyyyMMdd"))
                {
                    // The date stamp is written before the request, so a failed check is not
                    // retried until the local date changes.
                    Program.Config.sCheckerDate = DateTime.Now.ToString("yyyyMMdd");
                    Program.Config.Dirty = true;

                    // Check for new version
                    sResponse = "";
                    if (Classes.Web.Request(String.Format(Program.VersionURL, Program.AppName), out sResponse))
                    {
                        try
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.LoadXml(sResponse);
                            // Expects a Data root element with an AVER child; malformed XML is
                            // ignored by the empty catch.
                            XmlNode node = doc.SelectSingleNode("/Data/AVER");
                            if (node != null)
                            {
                                String sVer = node.InnerText;
                                // Nothing is shown when the fetched version equals the running one
                                // or is the version the user chose not to be reminded of.
                                if (Application.ProductVersion != sVer && Program.Config.sDontRemindVer != sVer)
                                    ThreadOnOnNewVersion(sVer);
                            }
                        }
                        catch { }
                    }
                }
            });
            // Copies the caller's cultures so text and formatting on this thread match the UI
            // thread.
            checkerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            checkerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            checkerThread.SetApartmentState(ApartmentState.STA);
            checkerThread.Start();
        }

        public void Join()
        {
            if(checkerThread!=null)
                checkerThread.Join();
        }

        private void ThreadOnOnNewVersion(String sVer)
        {
            // Invoke blocks this thread until the dialog closes, so Join also waits for the user's
            // answer.
            Program.MainForm.Invoke(new OnNewVersionDelegate(newVersionHandler), new Object[] { sVer });
        }

        public event OnNewVersionDelegate OnNewVersion
        {
            // Synchronized locks the instance while the handler list changes.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                newVersionHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                newVersionHandler -= value;
            }
        }

        public void OnNewVer(String sVer)
        {
            UpgradeForm f = new UpgradeForm();
            f.sNewVersion = sVer;

            // Yes opens the upgrade page in the browser.
            if (f.ShowDialog(Program.MainForm) == DialogResult.Yes)
                Web.OpenURL(String.Format(Program.UpgradeURL, Program.AppName));

            // The don't-remind choice applies whichever button closed the dialog and silences only
            // this version.
            if (f.bDontRemind)
            {
                Program.Config.sDontRemindVer = sVer;
                Program.Config.Dirty = true;
            }
        }
    }
}
