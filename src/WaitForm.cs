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
        // The main window whose close has had its wait stand aside.
        private static IWin32Window closingOwner = null;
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
            if (!whatToDo(ref oResult))
                Finish(DialogResult.Cancel);
            else if (bDone)
                Finish(DialogResult.OK);
            else
                timer.Start();
        }

        /// <summary>
        /// The close's own wait (the first one over the main window once it is closing) is not
        /// shown, and its work starts from the main loop: Windows takes an owned dialog down with
        /// its closing owner, while Mono refuses to close a window that a modal dialog disables,
        /// and a call back to close that came inside the dialog's modal loop left Mono's main loop
        /// running. Any later wait, such as the end check of the organise pass that the close
        /// stops, is shown as usual, so its caller reads the work's result; the close waits for
        /// those workers and comes only after that wait has ended.
        /// </summary>
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            if (owner != Program.MainForm || !Program.MainForm.IsClosing() || closingOwner == owner)
                return base.ShowDialog(owner);
            closingOwner = owner;
            Program.MainForm.BeginInvoke(new MethodInvoker(() => whatToDo(ref oResult)));
            return DialogResult.OK;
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
