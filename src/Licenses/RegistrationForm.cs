/*
 * Builds a fixed-size licence dialog in code and offers two ways to register, both through the
 * License passed in. btnKey_Click sends a trimmed product key to license.GoTo. btnFile_Click reads
 * a chosen file, checks it with ValidateLicense and then keeps it with StoreLicense. The form
 * closes itself only after a licence is stored; each failure shows an error or a warning and
 * leaves the form open for another try.
 */
using System;
using System.IO;
using System.Windows.Forms;

using FileOrganiser.Cultures;

namespace FileOrganiser.Licenses
{
    /// <summary>
    /// Shown when no valid licence is found: shows the machine ID, sends a product key on to the
    /// licence page, or loads a licence file. Closing it goes on unlicensed.
    /// </summary>
    public class RegistrationForm : Form
    {
        private License license;
        /// <summary>
        /// Kept as a field, unlike the other controls, because btnKey_Click reads its text.
        /// </summary>
        private TextBox tbKey = new TextBox() { Left = 12, Top = 80, Width = 250 };

        public RegistrationForm(License license)
        {
            this.license = license;

            Text = Application.ProductName + " - " + Texts.DemoVersion;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(380, 160);

            Button btnKey = new Button() { Text = "Register", Left = 270, Top = 78, Width = 98 };
            Button btnFile = new Button() { Text = Texts.RegistrationForm_File, Left = 12, Top = 120, Width = 160 };
            // Its DialogResult of Cancel closes the modal form without a handler, and making it
            // the CancelButton below lets Escape do the same.
            Button btnClose = new Button() { Text = Texts.MsgBox_Cancel, DialogResult = DialogResult.Cancel, Left = 270, Top = 120, Width = 98 };
            btnKey.Click += new EventHandler(btnKey_Click);
            btnFile.Click += new EventHandler(btnFile_Click);
            Controls.AddRange(new Control[] {
                new Label() { Text = Texts.LicensePref_MachineID, Left = 12, Top = 12, AutoSize = true },
                new TextBox() { Text = license.sMachineID, ReadOnly = true, Left = 12, Top = 32, Width = 356 },
                new Label() { Text = "Product key:", Left = 12, Top = 60, AutoSize = true },
                tbKey, btnKey, btnFile, btnClose });
            CancelButton = btnClose;
        }

        private void btnKey_Click(object sender, EventArgs e)
        {
            // Trim makes a key of only spaces count as empty, and GoTo gets the same trimmed text.
            // When GoTo returns false the second error is shown; when it succeeds the form stays
            // open.
            if (tbKey.Text.Trim() == "")
                MsgBox.Show(this, Texts.RegistrationForm_Error1, Texts.MsgBox_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            else if (!license.GoTo(tbKey.Text.Trim(), null))
                MsgBox.Show(this, Texts.RegistrationForm_Error2, Texts.MsgBox_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void btnFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // A cancelled file dialog returns without any message.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                string sLicense;
                // Any read failure, such as a missing or locked file, shows the third error and
                // stops before validation.
                try
                {
                    sLicense = File.ReadAllText(dlg.FileName);
                }
                catch (Exception)
                {
                    MsgBox.Show(this, Texts.RegistrationForm_Error3, Texts.MsgBox_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The text is checked before it is stored. A valid licence that could not be
                // stored gives a warning rather than an error and keeps the form open; only when
                // both steps succeed does the form close.
                if (!license.ValidateLicense(sLicense))
                    MsgBox.Show(this, Texts.RegistrationForm_Error4, Texts.MsgBox_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (!license.StoreLicense(sLicense))
                    MsgBox.Show(this, Texts.License_Message, Texts.MsgBox_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    Close();
            }
        }
    }
}
