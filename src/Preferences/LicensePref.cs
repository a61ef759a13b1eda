/*
 * Preferences page that lists the machine ID and license details as read-only text, rebuilt
 * whenever the license or the UI culture changes.
 */
using System;
using System.Collections.Generic;
using FileOrganiser.Controls;
using System.Windows.Forms;
using FileOrganiser.Licenses;
using FileOrganiser.Cultures;
using System.Globalization;

namespace FileOrganiser.Preferences
{
    public partial class LicensePref : UIControl
    {
        public LicensePref()
        {
            InitializeComponent();

            // The Tag holds the localised tab title that TabControlEx shows for this page.
            Tag = Texts.PreferencesTab_License;

            SetText();
            // Keeps the text in step with license changes after construction.
            Program.License.OnLicenseChange += SetText;
        }

        private void SetText()
        {
            lbText.Text = Texts.LicensePref_MachineID + "\r\n";
            lbText.Text += "\t" + Program.License.sMachineID + "\r\n";
            lbText.Text += "\r\n";
            lbText.Text += Texts.LicensePref_License + "\r\n";

            Dictionary<String, String> d = Program.License.GetSystem();
            // Each license entry is listed as "key : value"; with no entries, the demo notice
            // appears only if the program is unlicensed.
            if (d != null)
                foreach (var knv in d)
                    lbText.Text += "\t" + knv.Key + " : " + knv.Value + "\r\n";
            else
                if(!Program.License.Licensed)
                    lbText.Text += "\t" + Texts.DemoVersion + "\r\n";

            // Indents are written as tabs and turned into four spaces for display.
            lbText.Text = lbText.Text.Replace("\t", "    ");
            // Leaves no text highlighted in the box.
            lbText.DeselectAll();
        }

        protected override void UICultureChanged(CultureInfo newCulture)
        {
            Tag = Texts.PreferencesTab_License;

            SetText();
        }

        private void LicPref_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                Focus();
        }
    }
}
