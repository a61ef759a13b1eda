using System;
using System.Drawing;
using System.Windows.Forms;

using FileOrganiser.Cultures;

namespace FileOrganiser
{
    /// <summary>
    /// Message box whose buttons carry the program's own texts. A call from a worker thread is
    /// shown on the UI thread of its owner (or of the main window).
    /// </summary>
    public class MsgBox : Form
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(null, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Control c = (owner as Control) ?? Program.MainForm;
            if (c != null && c.IsHandleCreated && c.InvokeRequired)
                return (DialogResult)c.Invoke(new Func<DialogResult>(() => Show(owner, text, caption, buttons, icon)));

            using (MsgBox box = new MsgBox(text, caption, buttons, icon))
                return box.ShowDialog(owner);
        }

        private MsgBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            FlowLayoutPanel pnlButtons = new FlowLayoutPanel() { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(8) };
            switch (buttons)
            {
                case MessageBoxButtons.YesNo: AddButtons(pnlButtons, DialogResult.No, Texts.MsgBox_No, DialogResult.Yes, Texts.MsgBox_Yes); break;
                case MessageBoxButtons.YesNoCancel: AddButtons(pnlButtons, DialogResult.Cancel, Texts.MsgBox_Cancel, DialogResult.No, Texts.MsgBox_No, DialogResult.Yes, Texts.MsgBox_Yes); break;
                case MessageBoxButtons.OKCancel: AddButtons(pnlButtons, DialogResult.Cancel, Texts.MsgBox_Cancel, DialogResult.OK, Texts.MsgBox_OK); break;
                default: AddButtons(pnlButtons, DialogResult.OK, Texts.MsgBox_OK); break;
            }

            FlowLayoutPanel pnlMessage = new FlowLayoutPanel() { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(12) };
            Icon sysIcon = GetIcon(icon);
            if (sysIcon != null)
                pnlMessage.Controls.Add(new PictureBox() { Image = sysIcon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize });
            pnlMessage.Controls.Add(new Label() { Text = text, AutoSize = true, MaximumSize = new Size(480, 0), Padding = new Padding(8, 8, 0, 0) });

            Controls.Add(pnlMessage);
            Controls.Add(pnlButtons);
        }

        /// <summary>
        /// Adds the buttons right to left from (result, text) pairs; the last one added is the
        /// default button and the first one the cancel button.
        /// </summary>
        private void AddButtons(FlowLayoutPanel pnl, params object[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
            {
                Button btn = new Button() { DialogResult = (DialogResult)pairs[i], Text = (string)pairs[i + 1] };
                pnl.Controls.Add(btn);
                if (i == 0)
                    CancelButton = btn;
                AcceptButton = btn;
            }
        }

        private static Icon GetIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error;
                case MessageBoxIcon.Warning: return SystemIcons.Warning;
                case MessageBoxIcon.Question: return SystemIcons.Question;
                case MessageBoxIcon.Information: return SystemIcons.Information;
            }
            return null;
        }
    }
}
