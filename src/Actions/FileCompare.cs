/*
 * Asks how to handle a file that already exists at the destination, showing name, folder, times
 * and a 96 by 96 preview of both the incoming and the existing file. The caller sets SrcFile and
 * DstFile, calls Initialize, then shows the form as a dialog. The answers live in static fields:
 * Initialize loads the previous ones into the radio buttons, btnOK_Click writes the new ones back,
 * and Cancel leaves them as they were. rbBC and rbDC share a panel and pick a mode; EnableRadios
 * turns on only that mode's sub-options, and DoFonts bolds each radio that is both enabled and
 * checked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using FileOrganiser.Cultures;
using FileOrganiser.Classes;
using FileOrganiser.Previews;

namespace FileOrganiser.Actions
{
    public partial class FileCompare : Form
    {
        /// <summary>
        /// The two answers each sub-option can hold; each rb...Rename / rb...Skip pair maps to one
        /// of these values.
        /// </summary>
        public enum EFileAction
        {
            Rename,
            Skip
        };

        /// <summary>
        /// Static, so the last answers carry over to the next dialog instance for the life of the
        /// process.
        /// </summary>
        public static bool bApplyToAll = false;
        /// <summary>
        /// True for rbBC and false for rbDC; Initialize checks exactly one of the two from it.
        /// </summary>
        public static bool bBC = false;
        public static EFileAction eBCIS = EFileAction.Skip;
        public static EFileAction eBCID = EFileAction.Rename;
        public static EFileAction eDC = EFileAction.Rename;

        public FileCompare()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds four CRLF-ended lines, each a caption text followed by its value; times use the
        /// current culture's default format.
        /// </summary>
        private string FileInfoText(string sFile)
        {
            StringBuilder sb = new StringBuilder();
            FileInfo fi = new FileInfo(sFile);
            sb.Append(Texts.FileCompare_Name);
            sb.Append(fi.Name);
            sb.Append("\r\n");
            sb.Append(Texts.FileCompare_Folder);
            // The folder is passed through Ellipsis with labelD's font and a 200 by 25 size before
            // it is appended.
            sb.Append(labelD.Font.Ellipsis(new Size(200, 25), fi.DirectoryName));
            sb.Append("\r\n");
            sb.Append(Texts.FileCompare_Created);
            sb.Append(fi.CreationTime.ToString());
            sb.Append("\r\n");
            sb.Append(Texts.FileCompare_Modified);
            sb.Append(fi.LastWriteTime.ToString());
            sb.Append("\r\n");
            return sb.ToString();
        }

        private Imaging imaging = new Imaging();

        public string SrcFile; // File of the file coming in.
        public string DstFile; // File of the file already in the destination.

        /// <summary>
        /// SrcFile and DstFile must be set first, since both are read here. Checking rbBC or rbDC
        /// fires its CheckedChanged handler, which runs EnableRadios, so the enabled state and the
        /// fonts follow the loaded mode.
        /// </summary>
        public void Initialize()
        {
            cbApplyToAll.Checked = bApplyToAll;
            rbBC.Checked = bBC;
            rbISRename.Checked = eBCIS == EFileAction.Rename;
            rbISSkip.Checked = eBCIS == EFileAction.Skip;
            rbIDRename.Checked = eBCID == EFileAction.Rename;
            rbIDSkip.Checked = eBCID == EFileAction.Skip;
            rbDC.Checked = !bBC;
            rbDCRename.Checked = eDC == EFileAction.Rename;
            rbDCSkip.Checked = eDC == EFileAction.Skip;
            labelD.Text = FileInfoText(DstFile);
            labelS.Text = FileInfoText(SrcFile);

            // Any failure while making a preview is swallowed; the boxes then stay empty and the
            // dialog still opens.
            try
            {
                // Cleared first, so an image from an earlier call does not remain when this
                // preview is null or throws.
                pictureBoxD.Image = null;
                using (Image image = imaging.GetFilePreview(new FileInfo(DstFile)))
                {
                    if (image != null)
                    {
                        // The using block disposes the image from GetFilePreview, so the box keeps
                        // only the resized copy.
                        pictureBoxD.Image = Imaging.ResizeImage(image, 96, 96);
                    }
                }

                pictureBoxS.Image = null;
                using (Image image = imaging.GetFilePreview(new FileInfo(SrcFile)))
                {
                    if (image != null)
                    {
                        pictureBoxS.Image = Imaging.ResizeImage(image, 96, 96);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Regular font for unchecked or disabled radios, so a sub-option of the mode that is not
        /// chosen never looks selected.
        /// </summary>
        private void DoFonts()
        {
            List<RadioButton> l = new List<RadioButton>()
            {
                rbBC,
                rbISRename,
                rbISSkip,
                rbIDRename,
                rbIDSkip,
                rbDC,
                rbDCRename,
                rbDCSkip
            };

            foreach (RadioButton rb in l)
            {
                if (rb.Checked == true && rb.Enabled == true)
                {
                    rb.Font = new System.Drawing.Font(rb.Font, System.Drawing.FontStyle.Bold);
                }
                else
                {
                    rb.Font = new System.Drawing.Font(rb.Font, System.Drawing.FontStyle.Regular);
                }
            }
        }

        private void EnableRadios()
        {
            // The IS and ID pairs can only be used under rbBC, and the DC pair only under rbDC.
            rbISRename.Enabled = rbBC.Checked;
            rbISSkip.Enabled = rbBC.Checked;
            rbIDRename.Enabled = rbBC.Checked;
            rbIDSkip.Enabled = rbBC.Checked;
            rbDCRename.Enabled = rbDC.Checked;
            rbDCSkip.Enabled = rbDC.Checked;

            DoFonts();
        }

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            DoFonts();
        }

        private void rbBC_CheckedChanged(object sender, EventArgs e)
        {
            EnableRadios();
        }

        private void rbDC_CheckedChanged(object sender, EventArgs e)
        {
            EnableRadios();
        }

        /// <summary>
        /// Each Rename/Skip pair shares a panel, so at most one assignment per field runs.
        /// Sub-options of the mode that was not chosen are saved as they stand.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            bApplyToAll = cbApplyToAll.Checked;
            bBC = rbBC.Checked;

            if (rbISRename.Checked == true) eBCIS = EFileAction.Rename;
            if (rbISSkip.Checked == true) eBCIS = EFileAction.Skip;
            if (rbIDRename.Checked == true) eBCID = EFileAction.Rename;
            if (rbIDSkip.Checked == true) eBCID = EFileAction.Skip;
            if (rbDCRename.Checked == true) eDC = EFileAction.Rename;
            if (rbDCSkip.Checked == true) eDC = EFileAction.Skip;

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void FileCompare_Load(object sender, EventArgs e)
        {

        }
    }
}
