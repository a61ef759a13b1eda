/*
 * Wizard page where the user picks the items to process: a folder, a set of files, a file list
 * pasted from the clipboard, or files dropped on a button. Each choice replaces wz.Info.Items and
 * loads the next tab, and Valid keeps the wizard on this page while Info has no items. Init
 * subscribes to Info changes so that the folder and file buttons show icons for the current mask.
 * Init and every handler cast TabControl to Wizzard, so the page must sit inside a Wizzard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using FileOrganiser.Classes;
using FileOrganiser.Data;
using FileOrganiser.Controls;

namespace FileOrganiser.Wizzards
{
    public class ChooseItems : UIControl
    {
        private System.ComponentModel.IContainer components = null;
        public Button btnLoadFolder;
        private Panel pnlButtons;
        public Button btnLoadFiles;
        public Button btnLoadPaste;
        private Button btnDrop;

        private UIUpdate uiUpdate = new UIUpdate();
        /// <summary>
        /// Code of the mask the button icons were last set for. No mask and a null Code both count
        /// as the empty string.
        /// </summary>
        string MaskCode = "";
        public ChooseItems()
        {
            InitializeComponent(); 
            // Kept so that UICultureChanged can put the panel back where it was.
            pnlButtonsLication = pnlButtons.Location;
            Tag = Cultures.Texts.Wizzard_CI;
            uiUpdate.Set(this, OnUpdateUI);
        }
        public override bool Valid()
        {
            Wizzard wz = (Wizzard)TabControl;
            if (wz.Info == null || wz.Info.ItemsCount <= 0)
            {
                MsgBox.Show(null, Cultures.Texts.Wizzard_CI_Text1, Cultures.Texts.MsgBox_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return base.Valid();
        }

        public void OnInfoChange(SInfo sInfo, EChange eChange, EInfo eInfo)
        {
            // EInfo is tested as flags, and only changes that include MASKS matter here.
            if ((eInfo & EInfo.MASKS) == EInfo.MASKS)
            {
                Wizzard wz = (Wizzard)TabControl;
                string code = "";
                if (wz.Info.Mask != null)
                {
                    code = wz.Info.Mask.Code ?? "";
                }
                // Icons are reloaded only when the code changes, for example from "" to a mask's
                // code, not on every mask notice.
                if (MaskCode != code)
                {
                    MaskCode = code;
                    btnLoadFolder.Image = wz.imageList32x32.Images[MainForm.GetMaskFolderImageIndex(wz.Info.Mask)];
                    btnLoadFiles.Image = wz.imageList32x32.Images[MainForm.GetMaskFileImageIndex(wz.Info.Mask)];
                }
            }
        }

        public override void Init()
        {
            Wizzard wz = (Wizzard)TabControl;
            // Removing the handler first keeps exactly one subscription when Init runs again, as
            // it does after a culture change. Removing an absent handler does nothing.
            wz.Info.OnInfoChange -= new DataO.OnInfoChangeDelegate(OnInfoChange);
            wz.Info.OnInfoChange += new DataO.OnInfoChangeDelegate(OnInfoChange);
        }

        private void OnUpdateUI(object sender, EventArgs e)
        {
            // Paste is offered only while the clipboard holds a file drop list.
            btnLoadPaste.Enabled = Clipboard.ContainsFileDropList();
        }

        Point pnlButtonsLication;
        protected override void BeforeUICultureChange()
        {
            // Captured before the switch so that the position can be restored once the new culture
            // is in place.
            pnlButtonsLication = pnlButtons.Location;
        }
        protected override void UICultureChanged(CultureInfo newCulture)
        {
            pnlButtons.Location = pnlButtonsLication;
            Tag = Cultures.Texts.Wizzard_CI;
            Init();
        }

        private void btnLoadFolder_Click(object sender, EventArgs e)
        {
            Wizzard wz = (Wizzard)TabControl;
            string sFolder = Extensions.BrowseFolder(wz.Info.Mask);
            if (!String.IsNullOrEmpty(sFolder))
            {
                // The folder becomes the only item, replacing any earlier choice.
                wz.Info.Items = new List<string>() { sFolder };
                wz.LoadTab(wz.GetNext());
            }
        }

        private void btnLoadFiles_Click(object sender, EventArgs e)
        { 
            Wizzard wz = (Wizzard)TabControl;
            List<string> sFiles = Extensions.BrowseFiles(wz.Info.Mask);
            
            // A cancelled or empty choice leaves the items and the page unchanged.
            if (sFiles != null && sFiles.Count > 0)
            {
                wz.Info.Items = sFiles;
                wz.LoadTab(wz.GetNext());
            }
        }

        private void btnLoadPaste_Click(object sender, EventArgs e)
        {
            // A list that can't be read (under Mono, one from another program) is nothing to paste.
            if (!ClipbioardListener.FileData)
                return;
            System.Collections.Specialized.StringCollection scFiles = Clipboard.GetFileDropList();
            // An empty list gives an empty array, which LoadItems ignores.
            string[] asFiles = new string[scFiles.Count];
            scFiles.CopyTo(asFiles, 0);
            LoadItems(asFiles);
        }

        private void btnDrop_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; any other data gets no drop effect.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void btnDrop_DragDrop(object sender, DragEventArgs e)
        {
            // The as cast yields null for other data, and LoadItems ignores null.
            LoadItems(e.Data.GetData(DataFormats.FileDrop) as string[]);
        }

        /// <summary>
        /// Pasted or dropped files replace the items and move on, like a choice of files.
        /// </summary>
        private void LoadItems(string[] asItems)
        {
            // Null or empty input leaves the current items in place and stays on this page.
            if (asItems != null && asItems.Length > 0)
            {
                Wizzard wz = (Wizzard)TabControl;
                wz.Info.Items = new List<string>(asItems);
                wz.LoadTab(wz.GetNext());
            }
        }

        private void ChooseItems_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // Focus lands on the folder button each time the page is shown.
                btnLoadFolder.Focus();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Texts, sizes and positions are applied from the resources for the
        /// current UI culture.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChooseItems));
            this.btnLoadFolder = new Button();
            this.pnlButtons = new Panel();
            this.btnLoadFiles = new Button();
            this.btnLoadPaste = new Button();
            this.btnDrop = new Button();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnLoadFolder
            // 
            resources.ApplyResources(this.btnLoadFolder, "btnLoadFolder");
            this.btnLoadFolder.BackColor = Color.FromArgb(238, 242, 251);
            this.btnLoadFolder.FlatAppearance.BorderColor = Color.FromArgb(127, 157, 185);
            this.btnLoadFolder.Name = "btnLoadFolder";
            this.btnLoadFolder.UseVisualStyleBackColor = false;
            this.btnLoadFolder.Click += new EventHandler(this.btnLoadFolder_Click);
            // 
            // pnlButtons
            // 
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Controls.Add(this.btnLoadFiles);
            this.pnlButtons.Controls.Add(this.btnLoadPaste);
            this.pnlButtons.Controls.Add(this.btnLoadFolder);
            this.pnlButtons.Controls.Add(this.btnDrop);
            this.pnlButtons.Name = "pnlButtons";
            // 
            // btnLoadFiles
            // 
            resources.ApplyResources(this.btnLoadFiles, "btnLoadFiles");
            this.btnLoadFiles.BackColor = Color.FromArgb(238, 242, 251);
            this.btnLoadFiles.FlatAppearance.BorderColor = Color.FromArgb(127, 157, 185);
            this.btnLoadFiles.Name = "btnLoadFiles";
            this.btnLoadFiles.UseVisualStyleBackColor = false;
            this.btnLoadFiles.Click += new EventHandler(this.btnLoadFiles_Click);
            // 
            // btnLoadPaste
            // 
            resources.ApplyResources(this.btnLoadPaste, "btnLoadPaste");
            this.btnLoadPaste.BackColor = Color.FromArgb(238, 242, 251);
            this.btnLoadPaste.FlatAppearance.BorderColor = Color.FromArgb(127, 157, 185);
            this.btnLoadPaste.Name = "btnLoadPaste";
            this.btnLoadPaste.UseVisualStyleBackColor = false;
            this.btnLoadPaste.Click += new EventHandler(this.btnLoadPaste_Click);
            // 
            // btnDrop
            // 
            resources.ApplyResources(this.btnDrop, "btnDrop");
            this.btnDrop.BackColor = Color.FromArgb(238, 242, 251);
            this.btnDrop.FlatAppearance.BorderColor = Color.FromArgb(127, 157, 185);
            this.btnDrop.Name = "btnDrop";
            this.btnDrop.UseVisualStyleBackColor = false;
            this.btnDrop.AllowDrop = true;
            this.btnDrop.DragEnter += new DragEventHandler(this.btnDrop_DragEnter);
            this.btnDrop.DragDrop += new DragEventHandler(this.btnDrop_DragDrop);
            // 
            // ChooseItems
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(227, 239, 255);
            this.Controls.Add(this.pnlButtons);
            this.Name = "ChooseItems";
            this.VisibleChanged += new EventHandler(this.ChooseItems_VisibleChanged);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
