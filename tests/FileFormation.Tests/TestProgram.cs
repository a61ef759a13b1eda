using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FileOrganiser;
using FileOrganiser.Filters;
using FileOrganiser.Formatters;
using FileOrganiser.Licenses;
using FileOrganiser.Masks;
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
            Program.License = new License() { sAppName = Program.AppName, sAppFolderLocation = Program.WritePath, sAppLicenseFile = Program.WritePath + "/app.lic", sLicenseURL = Program.LicenseURL, sPaymentURL = Program.PaymentURL };
            bLoaded = true;
        }

        /// <summary>
        /// Starts a main window as Program.Main does, on its own UI thread, runs the job on another
        /// thread once the window is shown, then closes the window through File > Close and waits
        /// for its message loop to end.
        /// </summary>
        public static void WithMainForm(Action<MainForm> job)
        {
            Load();
            Exception error = null;
            Thread ui = new Thread(() =>
            {
                Program.SplashScreen = new FileOrganiser.Splash.SplashScreen();
                Program.SplashScreen.Display();
                MainForm form = Program.MainForm = new MainForm();
                form.Shown += (s, e) => new Thread(() =>
                {
                    try { job(form); }
                    catch (Exception ex) { error = ex; }
                    Do(f => Field<ToolStripMenuItem>(f, "closeToolStripMenuItem").PerformClick());
                }).Start();
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(120000), "the main window did not close");
            // A closed window stays subscribed to the program-wide events: let the next one be alone.
            MaskFactory.OnMaskChange = null;
            FilterFactory.OnFilterChange = null;
            FormatterFactory.OnFormatterChange = null;
            Program.License.OnLicenseChange = null;
            foreach (string sEvent in new[] { "onModeChanged", "onBeforeModeChange" })
                typeof(Program).GetField(sEvent, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            if (error != null)
                throw new Exception("job failed", error);
        }

        /// <summary>Runs a call on the main window's UI thread.</summary>
        public static T Do<T>(Func<MainForm, T> call)
        {
            return (T)Program.MainForm.Invoke(call, Program.MainForm);
        }

        public static void Do(Action<MainForm> call)
        {
            Program.MainForm.Invoke(call, Program.MainForm);
        }

        /// <summary>Queues a call on the UI thread without waiting, for calls that open a dialog.</summary>
        public static void Post(Action<MainForm> call)
        {
            Program.MainForm.BeginInvoke(call, Program.MainForm);
        }

        /// <summary>Waits for the program's message box and answers it.</summary>
        public static string Answer(DialogResult result)
        {
            Form box = null;
            WaitFor(f => (box = FindOpen<MsgBox>()) != null);
            return Do(f => { string sText = box.Controls.OfType<Label>().First().Text; box.DialogResult = result; return sText; });
        }

        public static T FindOpen<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(o => o.Visible);
        }

        /// <summary>Calls a private method of an object.</summary>
        public static object Call(object o, string sName, params object[] args)
        {
            return o.GetType().GetMethod(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);
        }

        /// <summary>The paths of the tree's leaves, such as "2020/05/14".</summary>
        public static List<string> Leaves(TreeNodeCollection nodes)
        {
            List<string> lsLeaves = new List<string>();
            foreach (TreeNode tn in nodes)
                if (tn.Nodes.Count == 0)
                    lsLeaves.Add(tn.Text);
                else
                    lsLeaves.AddRange(Leaves(tn.Nodes).Select(s => tn.Text + "/" + s));
            return lsLeaves;
        }

        /// <summary>Waits until the condition, checked on the UI thread, holds.</summary>
        public static void WaitFor(Func<MainForm, bool> condition, [System.Runtime.CompilerServices.CallerLineNumber] int iLine = 0)
        {
            for (int i = 0; i < 300 && !Do(condition); i++)
                Thread.Sleep(100);
            Assert.True(Do(condition), "timed out waiting at line " + iLine);
        }

        /// <summary>A private field of the main window, such as a menu item.</summary>
        public static T Field<T>(object o, string sName)
        {
            return (T)o.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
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
