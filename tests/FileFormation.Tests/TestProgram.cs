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

        private static Control uiHost;
        private static Exception uiError;

        /// <summary>
        /// One UI thread, with one message loop, serves every main window of the run: Mono does
        /// not always end a message loop whose window closed, nor start a new one cleanly after it.
        /// </summary>
        private static void StartUI()
        {
            if (uiHost != null)
                return;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                Application.ThreadException += (s, e) => uiError = e.Exception;
                // A worker thread's failure, such as one raised through its Invoke, counts too.
                AppDomain.CurrentDomain.UnhandledException += (s, e) => uiError = e.ExceptionObject as Exception;
                uiHost = new Control();
                uiHost.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.WaitOne();
        }

        /// <summary>
        /// Starts a main window as Program.Main does, runs the job on another thread once the
        /// window is shown, then closes the window through File > Close and waits until it is gone.
        /// </summary>
        public static void WithMainForm(Action<MainForm> job)
        {
            Load();
            StartUI();
            // Each window starts as the program does: nothing organised, default mask and filter.
            Program.Config.dataOrganiser.Clear();
            Program.Config.fileOrganiser.Clear();
            Program.Config.maskFactory.Mask = Program.Config.maskFactory.AllMask;
            Program.Config.filterFactory.Filter = Program.Config.filterFactory.DefaultFilter;
            Exception error = null;
            uiError = null;
            ManualResetEvent closed = new ManualResetEvent(false);
            Thread worker = new Thread(() =>
            {
                try { job(Program.MainForm); }
                catch (Exception ex) { error = ex; }
                Post(f => Field<ToolStripMenuItem>(f, "closeToolStripMenuItem").PerformClick());
            });
            uiHost.Invoke(new Action(() =>
            {
                Program.SplashScreen = new FileOrganiser.Splash.SplashScreen();
                Program.SplashScreen.Display();
                MainForm form = Program.MainForm = new MainForm();
                form.Shown += (s, e) => worker.Start();
                form.Disposed += (s, e) => { DropIdleUpdates(); closed.Set(); };
                form.Show();
            }));
            bool bClosed = closed.WaitOne(120000);
            // The closed window's panels leave the program-wide events they heard.
            bool bPanelsLeft = new Delegate[] { MaskFactory.OnMaskChange, FormatterFactory.OnFormatterChange, Program.Config.dataOrganiser.OnInfoChange }.Where(d => d != null).SelectMany(d => d.GetInvocationList()).All(d => d.Target is MainForm);
            // A closed window stays subscribed to the program-wide events: let the next one be alone.
            MaskFactory.OnMaskChange = null;
            FilterFactory.OnFilterChange = null;
            FormatterFactory.OnFormatterChange = null;
            Program.License.OnLicenseChange = null;
            foreach (string sEvent in new[] { "onModeChanged", "onBeforeModeChange" })
                typeof(Program).GetField(sEvent, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            if (error != null)
                throw new Exception("job failed", error);
            if (uiError != null)
                throw new Exception("the main window failed", uiError);
            Assert.True(bClosed, "the main window did not close");
            Assert.True(bPanelsLeft, "a closed panel stays on a program-wide event");
        }

        /// <summary>
        /// Mono keeps one Idle event for all windows, and it still runs after a window is
        /// disposed: the disposed window's UI updates leave it.
        /// </summary>
        private static void DropIdleUpdates()
        {
            object driver = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetField("driver", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            FieldInfo idle = driver.GetType().GetField("Idle", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (Delegate handler in ((Delegate)idle.GetValue(driver))?.GetInvocationList() ?? new Delegate[0])
                if (handler.Target != null && handler.Target.GetType().Name == "UIUpdate")
                    idle.SetValue(driver, Delegate.Remove((Delegate)idle.GetValue(driver), handler));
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
            // Parameters passed by reference, such as ProcessCmdKey's message, match their type too.
            return o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).First(m => m.Name == sName && m.GetParameters().Length == args.Length && m.GetParameters().Select(p => p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType).Zip(args, (t, a) => a == null || t.IsInstanceOfType(a)).Count(b => b) == args.Length).Invoke(o, args);
        }

        /// <summary>Drops the folder on the main window and finishes the wizard it opens.</summary>
        public static void DropAndFinish(string sFolder)
        {
            Do(f => Call(f, "Paste", (object)new[] { sFolder }));
            Button btnFinish = Do(f => Field<Button>(Field<Control>(f, "Wizz"), "btnFinish"));
            WaitFor(f => btnFinish.Visible);
            Do(f => btnFinish.PerformClick());
        }

        /// <summary>The sorted paths of the main window's tree leaves.</summary>
        public static List<string> Tree()
        {
            return Do(f => Leaves(Field<TreeView>(f, "tvFolders").Nodes)).OrderBy(s => s).ToList();
        }

        /// <summary>
        /// Waits until the tree holds these leaves and the organise pass has ended, its end
        /// handler's check included (a later job started under that check's wait form would
        /// cross it).
        /// </summary>
        public static void WaitForTree(params string[] asLeaves)
        {
            List<string> lsTree = null;
            Func<MainForm, bool> done = f => (lsTree = Tree()).SequenceEqual(asLeaves.OrderBy(s => s)) && !Field<Panel>(f, "pnlOrganiseStatus").Visible && Field<WaitForm>(f, "wf") == null && Field<WaitForm>(f, "wfCheck") == null;
            for (int i = 0; i < 300 && !Do(done); i++)
                Thread.Sleep(100);
            Assert.True(Do(done), "the tree holds " + string.Join(", ", lsTree));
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

        /// <summary>A folder with a.txt written on 2020-05-14 and sub/b.txt on 2021-01-02.</summary>
        public static string NewMedia()
        {
            string sFolder = NewFolder();
            NewFile(sFolder, "a.txt", new DateTime(2020, 5, 14, 10, 0, 0));
            NewFile(sFolder, "sub/b.txt", new DateTime(2021, 1, 2, 10, 0, 0));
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
