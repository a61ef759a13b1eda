using System;
using System.Windows.Forms;

using FileOrganiser.Cultures;

namespace FileOrganiser
{
    /// <summary>
    /// Modal wait dialog. Once shown it runs WhatToDo; it closes with OK when CloseMe is called or
    /// when CanClose turns true, and with Cancel when WhatToDo returns false. A cancel delegate
    /// adds a Cancel button that calls it and then waits for the work to end.
    /// </summary>
    public class WaitForm : Form
    {
        public delegate bool WhatToDoDelegate(ref object oResult);
        public delegate void CancelDelegate();
        public delegate bool CanCloseDelegate();

        public object oResult = null;

        private WhatToDoDelegate whatToDo;
        private CancelDelegate cancel;
        private CanCloseDelegate canClose;
        private bool bDone = false;
        private bool bStepAside = false;
        private Button btnCancel;
        private Timer timer = new Timer() { Interval = 100 };

        public WaitForm(WhatToDoDelegate whatToDo, CancelDelegate cancel, CanCloseDelegate canClose)
        {
            this.whatToDo = whatToDo;
            this.cancel = cancel;
            this.canClose = canClose;

            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(300, cancel != null ? 80 : 44);

            Controls.Add(new ProgressBar() { Style = ProgressBarStyle.Marquee, Left = 12, Top = 12, Width = 276, Height = 20 });
            if (cancel != null)
            {
                btnCancel = new Button() { Text = Texts.General_Cancel, Left = 106, Top = 44, Width = 88 };
                btnCancel.Click += new EventHandler(btnCancel_Click);
                Controls.Add(btnCancel);
            }
            timer.Tick += new EventHandler(timer_Tick);
            Shown += new EventHandler(WaitForm_Shown);
        }

        public void CloseMe()
        {
            bDone = true;
            if (Visible)
                Finish(DialogResult.OK);
        }

        private void WaitForm_Shown(object sender, EventArgs e)
        {
            // Over a closing main window the wait steps aside before the work starts, and the work
            // starts from the main loop once this dialog is gone (OnFormClosed): run from within the
            // dialog, the work's call back to close the main window came inside the dialog's modal
            // loop or the close in progress, and Mono's main loop then never ended.
            bStepAside = OwnerClosing;
            if (bStepAside)
                Finish(DialogResult.OK);
            else if (!whatToDo(ref oResult))
                Finish(DialogResult.Cancel);
            else if (bDone)
                Finish(DialogResult.OK);
            else
                timer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (bStepAside)
                Owner.BeginInvoke(new MethodInvoker(() => whatToDo(ref oResult)));
        }

        /// <summary>
        /// A wait over the main window ends as soon as that window is closing: Windows takes an
        /// owned dialog down with its closing owner, while Mono refuses to close a window that a
        /// modal dialog disables, so the wait steps aside for the close to go through.
        /// </summary>
        private bool OwnerClosing
        {
            get { return Owner != null && Owner == Program.MainForm && Program.MainForm.IsClosing(); }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (canClose != null && canClose())
                Finish(DialogResult.OK);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            btnCancel.Text = Texts.General_Canceling;
            btnCancel.Enabled = false;
            cancel();
        }

        private void Finish(DialogResult result)
        {
            timer.Stop();
            DialogResult = result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
