/*
 * A modal dialog laid out in code in place of the standard message box, so the button labels come
 * from Texts. Both Show overloads lead into one method. That method first moves the call onto the
 * UI thread when needed, then builds a MsgBox, shows it and disposes it. The private constructor
 * makes the buttons with AddButtons and adds an icon when GetIcon returns one. It then sizes the
 * form from the measured text and the number of buttons.
 */
using System;
using System.Collections.Generic;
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
            // With no owner, or with an owner that is not a Control, the main form is used only to
            // find the UI thread; the dialog itself is still shown with the given owner.
            Control c = (owner as Control) ?? Program.MainForm;
            // Invoke needs a created handle, so before the handle exists the call runs on the
            // current thread. The invoked lambda calls Show again, and on the UI thread that call
            // needs no invoke and builds the box.
            if (c != null && c.IsHandleCreated && c.InvokeRequired)
                return (DialogResult)c.Invoke(new Func<DialogResult>(() => Show(owner, text, caption, buttons, icon)));

            // A form shown with ShowDialog is hidden rather than disposed when it closes, so the
            // using block disposes it.
            using (MsgBox box = new MsgBox(text, caption, buttons, icon))
                return box.ShowDialog(owner);
        }

        private MsgBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;

            List<Button> lsButtons = new List<Button>();
            switch (buttons)
            {
                // Pairs are listed from the rightmost button leftward, so Yes ends up on the left
                // and No on the right.
                case MessageBoxButtons.YesNo: AddButtons(lsButtons, DialogResult.No, Texts.MsgBox_No, DialogResult.Yes, Texts.MsgBox_Yes); break;
                case MessageBoxButtons.YesNoCancel: AddButtons(lsButtons, DialogResult.Cancel, Texts.MsgBox_Cancel, DialogResult.No, Texts.MsgBox_No, DialogResult.Yes, Texts.MsgBox_Yes); break;
                case MessageBoxButtons.OKCancel: AddButtons(lsButtons, DialogResult.Cancel, Texts.MsgBox_Cancel, DialogResult.OK, Texts.MsgBox_OK); break;
                // Every other button set, OK included, gets one OK button that is both the default
                // and the cancel button.
                default: AddButtons(lsButtons, DialogResult.OK, Texts.MsgBox_OK); break;
            }

            int iLeft = 16;
            Icon sysIcon = GetIcon(icon);
            if (sysIcon != null)
            {
                Controls.Add(new PictureBox() { Image = sysIcon.ToBitmap(), Bounds = new Rectangle(16, 16, 32, 32) });
                // The text then starts right of the 32-pixel icon placed at 16, instead of at 16.
                iLeft = 64;
            }
            // The width is capped at 480, and a height of 0 means no height limit, so long text
            // wraps onto more lines.
            Label lbText = new Label() { Text = text, AutoSize = true, MaximumSize = new Size(480, 0), Location = new Point(iLeft, 20) };
            Controls.Add(lbText);

            // The text and the buttons decide the size: the buttons sit below it, on the right.
            Size szText = lbText.GetPreferredSize(Size.Empty);
            // Example with an icon, three buttons and text 200 wide: max(64 + 200, 3 * 88 = 264) +
            // 16 = 280. For text 15 high the top is max(35, 48) + 16 = 64, so short text still
            // clears the icon, which ends at 48.
            int iWidth = Math.Max(iLeft + szText.Width, lsButtons.Count * 88) + 16;
            int iTop = Math.Max(20 + szText.Height, 48) + 16;
            for (int i = 0; i < lsButtons.Count; i++)
                lsButtons[i].Bounds = new Rectangle(iWidth - (i + 1) * 88, iTop, 80, 26);
            Controls.AddRange(lsButtons.ToArray());
            // The extra 34 gives room for the 26-pixel buttons and an 8-pixel margin below them.
            ClientSize = new Size(iWidth, iTop + 34);
        }

        /// <summary>
        /// Makes the buttons right to left from (result, text) pairs; the last one is the default
        /// button and the first one the cancel button.
        /// </summary>
        private void AddButtons(List<Button> lsButtons, params object[] pairs)
        {
            // Each step by two reads a result and its text, so pairs must have an even length.
            for (int i = 0; i < pairs.Length; i += 2)
            {
                Button btn = new Button() { DialogResult = (DialogResult)pairs[i], Text = (string)pairs[i + 1] };
                lsButtons.Add(btn);
                if (i == 0)
                    CancelButton = btn;
                // Set on every pass, so the last button made becomes the default.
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
            // Any other value, None included, gives no icon, and the text then starts further
            // left.
            return null;
        }
    }
}
