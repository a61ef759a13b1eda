using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using FileOrganiser.Classes;
using FileOrganiser.Data;

namespace FileOrganiser.Actions
{
    public partial class ExportForm : Form, IAction
    {
        public delegate bool OnCompareDlgDelegate(string sSource, string sDest);
        public delegate void OnStartDelegate(long lCount);
        public delegate void OnEndDelegate();
        public delegate void OnFileCompareBeginDelegate();
        public delegate void OnFileCompareDelegate(long iPos, long iSize);
        public delegate void OnFileCompareEndDelegate();
        private delegate void OnCloseDelegate();
        public delegate void OnUpdateDelegate(List<ISortValue> sLevels, FileInfo fi);

        private IContainer components = null;
        private Button btnCancel;
        private ProgressBar pbAll;
        private Label lbFile;
        private Label lbDest;
        private Label lbStats;
        private Button btnStop;
        private ProgressBar pbProgress;
        private Label lbComp;
        public string sExportDir;
        public bool ExportMove { get; set; }
        private ActionEngine.RunDelegate masterRun;    //Master thread method
        private ActionEngine.JoinDelegate masterJoin;  //Master thread cancel method
        private long lPosition;                              //Current item
        private long lCount;                                 //Total number of items
        private bool bClosing;                               //User closing dialog during thread cancel
        private bool bCancel;                                //User canceling during thread run
        private bool bCancelCompare;
        private Infralution.Localization.CultureManager cultureManager;

        /// <summary>
        /// Event raised when master thread requests work
        /// </summary>
        private event ActionEngine.RunDelegate run
        {
            // Synchronized add and remove lock the instance, so concurrent subscriptions cannot
            // lose a delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                masterRun += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                masterRun -= value;
            }
        }

        /// <summary>
        /// Event raised when cancelling and waiting for master thread cancel
        /// </summary>
        private event ActionEngine.JoinDelegate join
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                masterJoin += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                masterJoin -= value;
            }
        }

        public ExportForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.pbAll = new System.Windows.Forms.ProgressBar();
            this.lbFile = new System.Windows.Forms.Label();
            this.lbDest = new System.Windows.Forms.Label();
            this.lbStats = new System.Windows.Forms.Label();
            this.btnStop = new System.Windows.Forms.Button();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.lbComp = new System.Windows.Forms.Label();
            this.cultureManager = new Infralution.Localization.CultureManager(this.components);
            this.SuspendLayout();
            //
            // btnCancel
            //
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // pbAll
            //
            resources.ApplyResources(this.pbAll, "pbAll");
            this.pbAll.Name = "pbAll";
            //
            // lbFile
            //
            resources.ApplyResources(this.lbFile, "lbFile");
            this.lbFile.AutoEllipsis = true;
            this.lbFile.Name = "lbFile";
            //
            // lbDest
            //
            this.lbDest.AutoEllipsis = true;
            resources.ApplyResources(this.lbDest, "lbDest");
            this.lbDest.Name = "lbDest";
            //
            // lbStats
            //
            resources.ApplyResources(this.lbStats, "lbStats");
            this.lbStats.AutoEllipsis = true;
            this.lbStats.Name = "lbStats";
            //
            // btnStop
            //
            this.btnStop.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            //
            // pbProgress
            //
            resources.ApplyResources(this.pbProgress, "pbProgress");
            this.pbProgress.Name = "pbProgress";
            //
            // lbComp
            //
            resources.ApplyResources(this.lbComp, "lbComp");
            this.lbComp.Name = "lbComp";
            //
            // ExportForm
            //
            this.cultureManager.ManagedControl = this;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.Controls.Add(this.lbComp);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.lbStats);
            this.Controls.Add(this.lbDest);
            this.Controls.Add(this.lbFile);
            this.Controls.Add(this.pbAll);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.Export_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Form load event - starts worker thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Export_Load(object sender, EventArgs e)
        {
            // The apply-to-all choice is shared by every run, so it is reset here and a choice
            // from an earlier export does not carry into this one.
            FileCompare.bApplyToAll = false;
            lbStats.Text = Cultures.Texts.ExportForm_Preparing;
            lbFile.Text = "...";
            lbDest.Text = "...";
            // Compare controls stay hidden until a content comparison starts for a file that
            // already exists.
            ShowCompare(false);
            bClosing = false;
            //Start master thread
            if (masterRun != null)
            {
                // Load runs once the dialog is shown, so the master thread only starts when the
                // form can receive Invoke calls.
                masterRun();
            }
        }

        /// <summary>
        /// Show or hide second progress bar during comparison
        /// </summary>
        /// <param name="bShow"></param>
        private void ShowCompare(bool bShow)
        {
            lbComp.Visible = bShow;
            pbProgress.Visible = bShow;
            btnStop.Visible = bShow;
        }

        /// <summary>
        /// Returns the next destination filename for this directory, unique to this action
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="fi"></param>
        /// <returns></returns>
        private string MakeUniquePath(string sPath, FileInfo fi)
        {
            string sDst = "";
            int iCount = 1;
            do
            {
                // The counter restarts at 1 on each call and rises until a free name is found. For
                // example, "photo.jpg" in "D:\Out" gives "D:\Out\photo(1).jpg", then
                // "photo(2).jpg". A name with no extension gives "name(1)".
                sDst = sPath + "\\" + fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length) + "(" + iCount + ")" + fi.Extension;
                iCount++;
            } while (File.Exists(sDst));
            return sDst;
        }

        /// <summary>
        /// Strip out OS illegal characters from string
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public string MakeOSName(string sName)
        {
            // The \| pair escapes the pipe, so the class removes < > : " / | ? * but keeps
            // backslash. For example, "a/b:c?" becomes "abc".
            return Regex.Replace(sName, "[<>:\"/\\|?*]", "");
        }

        #region IAction interface methods
        public Image GetImage(bool bSmall)
        {
            return null;
        }

        public string GetName()
        {
            if (ExportMove)
            {
                return Cultures.Texts.ExportForm_Move;
            }
            else
            {
                return Cultures.Texts.ExportForm_Copy;
            }
        }

        public string GetDescription()
        {
            if (ExportMove)
            {
                return Cultures.Texts.ExportForm_MoveD;
            }
            else
            {
                return Cultures.Texts.ExportForm_CopyD;
            }
        }

        /// <summary>
        /// First method called when action sype is selected
        /// </summary>
        /// <returns></returns>
        public bool Initialise()
        {
            if (ExportMove)
            {
                // Any answer other than Yes aborts the action before a folder is chosen.
                if (MsgBox.Show(Parent, Cultures.Texts.ExportForm_WarningMove, Cultures.Texts.General_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }
            }
            FolderBrowserDialog fbDlg = new FolderBrowserDialog();
            fbDlg.SelectedPath = this.sExportDir;
            // Only an existing folder can be picked. The previous export folder is preselected.
            fbDlg.ShowNewFolderButton = false;
            if (fbDlg.ShowDialog(this.Parent) == DialogResult.OK)
            {
                this.sExportDir = fbDlg.SelectedPath;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Last method called when action type is deselected
        /// </summary>
        /// <returns></returns>
        public bool Deinitialise()
        {
            return true;
        }

        /// <summary>
        /// Gets or sets a boolean indicating whether the action should cancel
        /// </summary>
        public bool Cancel
        {
            get
            {
                // Once closing has begun, this reads true even if bCancel was never set, so the
                // master thread also stops on a dialog close.
                return bClosing || this.bCancel;
            }
            set
            {
                bCancel = value;
            }
        }

        /// <summary>
        /// Method called when action type should run. Sets up delegates to master thread and shows dialog
        /// </summary>
        /// <param name="run"></param>
        /// <param name="join"></param>
        /// <returns></returns>
        public bool Run(ActionEngine.RunDelegate run, ActionEngine.JoinDelegate join)
        {
            masterRun = run;
            masterJoin = join;
            //Show dialog - Export_Load() will start master thread
            ShowDialog(Parent);
            return true;
        }
  
        /// <summary>
        /// Called by worker thread for each item
        /// </summary>
        /// <param name="sLevels"></param>
        /// <param name="fi"></param>
        /// <param name="oParam"></param>
        public void ThreadOnItem(List<ISortValue> sLevels, FileInfo fi, object oParam)
        {
            // The update is shown before lPosition is incremented, so the first item reads "0 of
            // N" and pbAll never passes lCount.
            ThreadOnUpdate(sLevels, fi);
            lPosition++;
            string sPath = this.sExportDir;
            foreach(ISortValue value in sLevels)
            {
                // Each sort level adds one nested folder. For example, levels "2019" and "Holiday"
                // give sExportDir\2019\Holiday.
                sPath = sPath + "\\" + MakeOSName(value.ToString());
                if (!Directory.Exists(sPath))
                {
                    // A folder that can't be made, e.g. where the user may not write, is shown
                    // and the file skipped.
                    try
                    {
                        Directory.CreateDirectory(sPath);
                    }
                    catch (Exception ex)
                    {
                        MsgBox.Show(this, ex.Message, Cultures.Texts.MsgBox_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            bool bEqual;
            string sSrc = fi.FullName;
            string sDst = sPath + "\\" + fi.Name;
            // The file already sits at its sorted place. Going on would compare it with itself.
            if (sSrc.Equals(sDst, StringComparison.InvariantCultureIgnoreCase)) return;
            if (File.Exists(sDst))
            {
                // A dismissed compare dialog sets Cancel for the whole run and skips this file.
                if(!FileCompare.bApplyToAll && !ThreadOnCompareDlg(sSrc, sDst))return;
                // With content comparison, eBCIS applies when the files match (true) and eBCID
                // when they differ. Any other action leaves sDst unchanged.
                if (FileCompare.bBC)
                {
                    ThreadOnFileCompareBegin();
                    bEqual = FCThread.DoCompare(sSrc, sDst, ThreadOnFileCompare, CancelCompare);
                    ThreadOnFileCompareEnd();
                    if (bEqual)
                    {
                        if (FileCompare.eBCIS == FileCompare.EFileAction.Rename)
                        {
                            sDst = MakeUniquePath(sPath, fi);
                        }
                        else if (FileCompare.eBCIS == FileCompare.EFileAction.Skip)
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (FileCompare.eBCID == FileCompare.EFileAction.Rename)
                        {
                            sDst = MakeUniquePath(sPath, fi);
                        }
                        else if (FileCompare.eBCID == FileCompare.EFileAction.Skip)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    if (FileCompare.eDC == FileCompare.EFileAction.Rename)
                    {
                        sDst = MakeUniquePath(sPath, fi);
                    }
                    else if (FileCompare.eDC == FileCompare.EFileAction.Skip)
                    {
                        return;
                    }
                }
            }
            // Up to three attempts are made. After the third failed attempt the error is shown
            // and the method returns without raising.
            for (int i = 3; i > 0; i--)
            {
                //Run in seperate try/catch block, to ensure both operations are performed in sequence
                try
                {
                    if (ExportMove)
                    {
                        File.Move(sSrc, sDst);
                        //Tell main program that the file has been moved
                        Program.MainForm.removeThread.RemoveItem(sLevels, new List<FileInfoEx> { new FileInfoEx { fi = fi } }, true);
                    }
                    else
                    {
                        File.Copy(sSrc, sDst, false);
                    }
                    // A successful operation ends the retries.
                    return;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // A source reported as in use gets 500 ms before the next attempt. Any other
                    // failure is retried at once.
                    if (UsedFiles.Check(new FileInfo(sSrc)))
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                    if (i == 1)
                    {
                        MsgBox.Show(this, ex.Message, Cultures.Texts.MsgBox_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Called by worker thread just before item run loop is entered (and showen also)
        /// </summary>
        /// <param name="lCount"></param>
        /// <returns></returns>
        public bool ThreadInitialise(long lCount)
        {
            Invoke(new OnStartDelegate(OnStart), new object[] { lCount });
            return true;
        }

        /// <summary>
        /// called by worker thread for each run loop
        /// </summary>
        /// <param name="lCount"></param>
        private void OnStart(long lCount)
        {
            this.lCount = lCount;
            this.lPosition = 0;
            lbStats.Text = string.Format(Cultures.Texts.ExportForm_Progress, lPosition.ToString(), lCount.ToString());
            lbFile.Text = "...";
            lbDest.Text = "...";
            // The position restarts at 0 for each run loop, so progress never carries over from a
            // previous loop.
            pbAll.Maximum = (int)lCount;
        }

        /// <summary>
        /// Called by worker thread after item run loop has ended (and hiding dialog also)
        /// </summary>
        /// <returns></returns>
        public bool ThreadDeinitialise()
        {
            Invoke(new OnEndDelegate(OnEnd));
            return true;
        }

        /// <summary>
        /// called by worker thread after run loop ends
        /// </summary>
        private void OnEnd()
        {
            lbStats.Text = Cultures.Texts.ExportForm_Completed;
            lbFile.Text = "";
            lbDest.Text = "";
            // While closing, the close thread calls Close itself after the join returns. A Close
            // here still passes through FormClosing, which joins the master thread before the form
            // goes.
            if (!bClosing)
            {
                Close();
            }
        }
        #endregion

        /// <summary>
        /// Show a dialog comparing two files
        /// </summary>
        /// <param name="sSource"></param>
        /// <param name="sDest"></param>
        /// <returns></returns>
        private bool ThreadOnCompareDlg(string sSource, string sDest)
        {
            // The compare dialog must run on the UI thread. Invoke blocks the worker until the
            // user answers and returns the result boxed.
            return (bool)Invoke(new OnCompareDlgDelegate(OnCompareDlg), new object[] { sSource, sDest });
        }

        /// <summary>
        /// show a dialog comparing two files. This is a surpress open dialog for all files situation
        /// </summary>
        /// <param name="sSrc"></param>
        /// <param name="sDst"></param>
        /// <returns></returns>
        private bool OnCompareDlg(string sSrc, string sDst)
        {
            FileCompare frm = new FileCompare();
            frm.SrcFile = sSrc;
            frm.DstFile = sDst;
            frm.Initialize();
            if (frm.ShowDialog(this) != DialogResult.OK)
            {
                frm.Dispose();
                Cancel = true;
                return false;
            }
            frm.Dispose();
            return true;
        }

        /// <summary>
        /// Called by worker thread to update iteration stats
        /// </summary>
        /// <param name="fi"></param>
        private void ThreadOnUpdate(List<ISortValue> sLevels, FileInfo fi)
        {
            Invoke(new OnUpdateDelegate(OnUpdate), new object[] { sLevels, fi });
        }

        /// <summary>
        /// Called by worker thread to update iteration stats
        /// </summary>
        /// <param name="fi"></param>
        private void OnUpdate(List<ISortValue> sLevels, FileInfo fi)
        {
            lbStats.Text = string.Format(Cultures.Texts.ExportForm_Progress, lPosition.ToString(), lCount.ToString());
            lbFile.Text = fi.Name;

            // Both folder names are shortened to fit a 150 by 25 area so the label keeps one line.
            string sSourceDir = Extensions.Ellipsis(lbDest.Font, new Size(150, 25), fi.Directory.Name);
            string sDestPath = "";
            foreach (ISortValue value in sLevels)
            {
                sDestPath = sDestPath + "\\" + MakeOSName(value.ToString());
            }
            sDestPath = Extensions.Ellipsis(lbDest.Font, new Size(150, 25), sDestPath);
            lbDest.Text = string.Format(Cultures.Texts.ExportForm_Folders, sSourceDir, sDestPath);
            
            pbAll.Value = (int)lPosition;
        }

        /// <summary>
        /// Cancel is called
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Cancel or close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!bClosing)
            {
                // The first close is refused. A separate thread waits in masterJoin() so the UI thread
                // stays free for the worker's Invoke calls. Waiting on the UI thread would
                // deadlock them. Once bClosing is set, the next close goes through.
                e.Cancel = true;
                //Allow datapopulator to update GUI while it cancels
                bClosing = true;
                Thread t = new Thread(() => { masterJoin(); ThreadOnClose(); return; });
                t.Start();
            }
        }

        /// <summary>
        /// Called by thread to close form - used if closing
        /// </summary>
        private void ThreadOnClose()
        {
            Invoke(new OnCloseDelegate(OnClose));
        }

        /// <summary>
        /// called by worker thread after run loop ends, and to close form after thread has ended properly if cancelling
        /// </summary>
        private void OnClose()
        {
            Close();
        }

        /// <summary>
        /// Called by the file CompareForm form to find out whether it should cancel
        /// </summary>
        /// <returns></returns>
        public bool CancelCompare()
        {
            return bCancelCompare;
        }

        /// <summary>
        /// Show progress bar
        /// </summary>
        private void ThreadOnFileCompareBegin()
        {
            Invoke(new OnFileCompareBeginDelegate(OnFileCompareBegin));
        }

        public void OnFileCompareBegin()
        {
            // A Stop pressed during an earlier comparison must not end this one.
            this.bCancelCompare = false;
            pbProgress.Minimum = 0;
            // Maximum stays 0 until the first progress callback supplies the size.
            pbProgress.Maximum = 0;
            ShowCompare(true);
        }

        /// <summary>
        /// Update progress bar
        /// </summary>
        /// <param name="iPos">Current progress value</param>
        /// <param name="iSize">Maximum possible progress value</param>
        private void ThreadOnFileCompare(long iPos, long iSize)
        {
            Invoke(new FCThread.OnFileCompareDelegate(OnFileCompare), new object[] { iPos, iSize });
        }

        public void OnFileCompare(long iPos, long iSize)
        {
            // Maximum is set before Value so Value stays inside the range.
            pbProgress.Maximum = (int)iSize;
            pbProgress.Value = (int)iPos;
        }

        /// <summary>
        /// Hide progress bar
        /// </summary>
        private void ThreadOnFileCompareEnd()
        {
            Invoke (new OnFileCompareEndDelegate(OnFileCompareEnd));
        }

        public void OnFileCompareEnd()
        {
            ShowCompare(false);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Only the current comparison is stopped, through CancelCompare. The export run itself
            // continues.
            bCancelCompare = true;
        }
    }
}
