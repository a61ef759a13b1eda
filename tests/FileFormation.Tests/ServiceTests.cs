/*
 * Covers the services around the main window: the licence dialog and licence validation, the daily
 * update check, the about box and help link, switching the interface language, and items, mask and
 * filter set as from the command line. WithService starts AppService.Program.Main once per process
 * on a free loopback port, and points http_proxy at it only while each call runs. Tests that set
 * static Program or Program.Config values restore them in finally blocks, so the next test sees
 * the defaults.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using FileOrganiser;
using FileOrganiser.Licenses;
using FileOrganiser.MetaData;
using FileOrganiser.RoutineUpdate;
using Infralution.Localization;
using Xunit;
using static FileFormation.Tests.TestProgram;

namespace FileFormation.Tests
{
    /// <summary>
    /// Licence, update check against the web service stand-in, help, about, languages, command line.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Null until the first WithService call starts the service; every later call reuses the
        /// same port.
        /// </summary>
        private static string sProxy;

        /// <summary>The stand-in service offering 9.9.9.9, reached as the proxy while the call runs.</summary>
        private static void WithService(Action call)
        {
            if (sProxy == null)
            {
                // Port 0 lets the system pick a free port. The listener is stopped right away so
                // that the service can bind that port.
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                string sPort = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
                free.Stop();
                // The service runs on a background thread, so it does not keep the test process
                // alive.
                new Thread(() => AppService.Program.Main(new[] { "9.9.9.9", sPort })) { IsBackground = true }.Start();
                sProxy = "http://127.0.0.1:" + sPort;
            }
            // The variable is cleared in finally, so later tests run without a proxy even if the
            // call failed.
            Environment.SetEnvironmentVariable("http_proxy", sProxy);
            try { call(); }
            finally { Environment.SetEnvironmentVariable("http_proxy", null); }
        }

        private static void JoinChecker(MainForm form)
        {
            // Joins the private checkerThread so the update check has finished before anything is
            // asserted.
            Call(Field<object>(form, "checkerThread"), "Join");
        }

        [Fact]
        public void Help_License_shows_the_machine_ID_refuses_an_empty_key_and_closes_to_the_demo()
        {
            WithMainForm(form =>
            {
                Post(f => Field<ToolStripMenuItem>(f, "licenseToolStripMenuItem").PerformClick());
                RegistrationForm rf = null;
                WaitFor(f => (rf = FindOpen<RegistrationForm>()) != null);
                // The read-only box must show the machine ID, or an empty string when it is null.
                Assert.Equal(Program.License.sMachineID ?? "", Do(f => rf.Controls.OfType<TextBox>().First(t => t.ReadOnly).Text));
                Post(f => rf.Controls.OfType<Button>().First(b => b.Text == "Register").PerformClick());
                // Register with no key must raise a message box with this prompt, which is
                // answered with OK.
                Assert.Equal("Please enter a product key.", Answer(DialogResult.OK));
                Do(f => rf.Close());
                WaitFor(f => FindOpen<RegistrationForm>() == null);
                Assert.EndsWith(" - Demo version", Do(f => f.Text));
            });
        }

        [Fact]
        public void A_foreign_licence_does_not_validate()
        {
            TestProgram.Load();
            // A licence with made-up data and signature must be rejected and leave Licensed false.
            Assert.False(Program.License.ValidateLicense("<License><Data>made up</Data><Signature>none</Signature></License>"));
            Assert.False(Program.License.Licensed);
        }

        [Fact]
        public void The_update_check_offers_the_service_version_and_dont_remind_keeps_it_away_on_the_next_start()
        {
            WithService(() =>
            {
                // Clearing the check date and both stored versions makes the check run at startup
                // and offer 9.9.9.9.
                Program.Config.sCheckerDate = Program.Config.sDontRemindVer = Program.Config.sReportedVer = "";
                WithMainForm(form =>
                {
                    UpgradeForm up = null;
                    WaitFor(f => (up = FindOpen<UpgradeForm>()) != null);
                    Assert.Contains("9.9.9.9", Do(f => up.Controls.OfType<Label>().First().Text));
                    // Ticking the box and answering No takes the don't-remind path. The thread is
                    // joined so the saved values are final.
                    Do(f => { up.Controls.OfType<CheckBox>().First().Checked = true; up.DialogResult = DialogResult.No; });
                    JoinChecker(form);
                });
                // The offered version is remembered, the running assembly's version is reported,
                // and today's date is stored as yyyyMMdd.
                Assert.Equal("9.9.9.9", Program.Config.sDontRemindVer);
                Assert.Equal(typeof(Program).Assembly.GetName().Version.ToString(), Program.Config.sReportedVer);
                Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), Program.Config.sCheckerDate);

                Program.Config.sCheckerDate = "";
                WithMainForm(form =>
                {
                    JoinChecker(form);
                    Assert.Null(FindOpen<UpgradeForm>());
                });
                Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), Program.Config.sCheckerDate);
            });
        }

        [Fact]
        public void The_update_check_runs_at_most_once_a_day()
        {
            WithService(() =>
            {
                Program.Config.sDontRemindVer = "";
                // With today's date already stored and no version held back, no upgrade dialog
                // must appear.
                Program.Config.sCheckerDate = DateTime.Now.ToString("yyyyMMdd");
                WithMainForm(form =>
                {
                    JoinChecker(form);
                    Assert.Null(FindOpen<UpgradeForm>());
                });
            });
        }

        [Fact]
        public void About_shows_name_and_version_and_Help_opens_the_help_address()
        {
            string sFolder = NewFolder();
            // HelpURL becomes help-{0} in the temp folder, where {0} becomes FileFormation. The
            // script it names creates help-FileFormation.opened, which the test waits for; this
            // relies on sh and chmod.
            File.WriteAllText(Path.Combine(sFolder, "help-FileFormation"), "#!/bin/sh\ntouch \"$0.opened\"\n");
            Process.Start("chmod", "+x " + Path.Combine(sFolder, "help-FileFormation")).WaitForExit();
            string sHelpURL = Program.HelpURL;
            Program.HelpURL = Path.Combine(sFolder, "help-{0}");
            try
            {
                WithMainForm(form =>
                {
                    Post(f => Field<ToolStripMenuItem>(f, "aboutToolStripMenuItem").PerformClick());
                    string sAbout = Answer(DialogResult.OK);
                    Assert.Contains("FileFormation", sAbout);
                    Assert.Contains(typeof(Program).Assembly.GetName().Version.ToString(), sAbout);
                    Do(f => Field<ToolStripMenuItem>(f, "helpWebToolStripMenuItem").PerformClick());
                    WaitFor(f => File.Exists(Path.Combine(sFolder, "help-FileFormation.opened")));
                });
            }
            finally { Program.HelpURL = sHelpURL; }
        }

        [Fact]
        public void A_culture_folder_is_offered_and_choosing_it_reapplies_the_forms_and_is_saved()
        {
            TestProgram.Load();
            string sCulture = Path.Combine(Program.Path, "fr");
            // The fr folder is deleted at the end only if this test created it.
            bool bMade = !Directory.Exists(sCulture);
            Directory.CreateDirectory(sCulture);
            // Main sets the default language, which the menu offers beside the folders.
            Program.DefaultCultureInfo = System.Globalization.CultureInfo.GetCultureInfo("en-GB");
            System.Globalization.CultureInfo ciBefore = null;
            try
            {
                WithMainForm(form =>
                {
                    ciBefore = Do(f => CultureManager.ApplicationUICulture);
                    ToolStripMenuItem languages = Field<ToolStripMenuItem>(form, "langiagesToolStripMenuItem");
                    Func<string, ToolStripItem> item = s => Do(f => languages.DropDownItems.Cast<ToolStripItem>().First(i => (string)i.Tag == s));
                    ToolStripMenuItem close = Field<ToolStripMenuItem>(form, "closeToolStripMenuItem");
                    // Close's text is set to x, so seeing Close again shows that the forms were
                    // reapplied.
                    Do(f => close.Text = "x");
                    Do(f => item("fr").PerformClick());
                    Assert.Equal("fr", Program.Config.sCulture);
                    Assert.Equal("Close", Do(f => close.Text));
                    // Choosing en-GB and restoring the UI culture must leave en-GB saved. A fresh
                    // ConfigEx loaded from the written file must read it back.
                    Do(f => item("en-GB").PerformClick());
                    Do(f => CultureManager.ApplicationUICulture = ciBefore);
                });
                Program.Config.Save(false);
                ConfigEx next = new ConfigEx();
                next.Load(Program.WritePath, Program.AppName + ".exe.config");
                Assert.Equal("en-GB", next.sCulture);
            }
            finally
            {
                if (bMade)
                    Directory.Delete(sCulture);
                // Clears the default culture that was set for this test.
                Program.DefaultCultureInfo = null;
            }
        }

        [Fact]
        public void Command_line_mask_filter_and_default_organise_the_items_at_once()
        {
            string sFolder = NewFolder();
            NewFile(sFolder, "a.jpg", new DateTime(2020, 1, 14));
            NewFile(sFolder, "b.txt", new DateTime(2020, 1, 14));
            // With these values set before the window opens, the folder is organised at once with
            // the image mask and the types filter. Only .jpg appears, and the wizard stays hidden.
            Program.Items.Add(sFolder);
            Program.Mask = "image files";
            Program.Filter = "types";
            Program.Default = true;
            try
            {
                WithMainForm(form =>
                {
                    WaitForTree(".jpg");
                    Assert.False(Do(f => Field<Control>(f, "Wizz").Visible));
                });
            }
            finally
            {
                // Resets the items, mask, filter and Default flag so later windows start normally.
                Program.Items.Clear();
                Program.Mask = Program.Filter = "";
                Program.Default = false;
            }
        }
    }
}
