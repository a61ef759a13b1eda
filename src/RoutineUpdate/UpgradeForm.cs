/*
 * A small modal dialog built in code. The caller sets sNewVersion before showing it, OnLoad writes
 * that version into the message, and the answer comes back as the DialogResult of the Yes or No
 * button. bDontRemind is copied from the check box when the form closes, so the caller reads it
 * after ShowDialog returns.
 */
using System.Windows.Forms;

using FileOrganiser.Cultures;

namespace FileOrganiser.RoutineUpdate
{
    /// <summary>
    /// Offers a newer version. Yes means the user wants it; bDontRemind asks not to be told of this
    /// version again.
    /// </summary>
    public class UpgradeForm : Form
    {
        public string sNewVersion = "";
        public bool bDontRemind = false;

        /// <summary>
        /// Top-docked controls added later take the outer edge, so this label, added last, sits
        /// above the check box.
        /// </summary>
        private Label lbMessage = new Label() { Dock = DockStyle.Top, Height = 60, Padding = new Padding(12) };
        private CheckBox cbDontRemind = new CheckBox() { Dock = DockStyle.Top, Text = "Don't remind me of this version", Padding = new Padding(12, 0, 0, 0) };

        public UpgradeForm()
        {
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 140);

            Button btnYes = new Button() { Text = Texts.MsgBox_Yes, DialogResult = DialogResult.Yes, Left = 180, Top = 104 };
            Button btnNo = new Button() { Text = Texts.MsgBox_No, DialogResult = DialogResult.No, Left = 270, Top = 104 };
            Controls.AddRange(new Control[] { btnYes, btnNo, cbDontRemind, lbMessage });
            AcceptButton = btnYes;
            CancelButton = btnNo;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            // Filled on load rather than in the constructor because sNewVersion is assigned after
            // construction.
            lbMessage.Text = string.Format(Texts.UpgradeForm_Message, sNewVersion);
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Read on every close, whichever button or key closed the form, so the choice counts
            // even when No is chosen.
            bDontRemind = cbDontRemind.Checked;
            base.OnFormClosed(e);
        }
    }
}
