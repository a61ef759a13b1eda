/*
 * Wizard page that lists the masks of Program.Config.maskFactory and lets the user pick one.
 * Selecting a row stores its mask in wz.Info.Mask, a double-click moves to the next tab, and Valid
 * keeps the wizard here until a mask is set. Each row is a CBItem whose Data is the IMask,
 * labelled with the mask's Name, or with its Data when Name is empty. Two listeners keep the list
 * current: OnInfoChange selects the row of a mask chosen elsewhere, and OnMaskChange follows
 * additions, edits and deletions in the factory. Init fills the list and must run after the page
 * is inside a Wizzard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using FileOrganiser.Classes;
using FileOrganiser.Masks;
using FileOrganiser.Data;
using FileOrganiser.Controls;
namespace FileOrganiser.Wizzards
{
    public class ChooseMasks : UIControl
    {
        private System.ComponentModel.IContainer components = null;
        private ListBoxEx lbMasks;
        private UIUpdate uiUpdate = new UIUpdate();

        public ChooseMasks()
        {
            InitializeComponent();
            Tag = Cultures.Texts.Wizzard_CM;
            uiUpdate.Set(this, OnUpdateUI);
            // A static event. It is removed again in Dispose; otherwise the factory would keep a
            // reference to this page and keep calling it.
            MaskFactory.OnMaskChange += OnMaskChange;
        }
        public override bool Valid()
        {
            Wizzard wz = (Wizzard)TabControl;
            if (wz.Info == null || wz.Info.Mask == null)
            {
                MsgBox.Show(Cultures.Texts.Wizzard_CM_Text1, Cultures.Texts.MsgBox_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return base.Valid();
        }

        public void OnInfoChange(SInfo sInfo, EChange eChange, EInfo eInfo)
        {
            if ((eInfo & EInfo.MASKS) != EInfo.MASKS)
                return;
            // Rows match by reference. When no row holds sInfo.Mask, the selection stays as it
            // was.
            for (int i = 0; i < lbMasks.Items.Count; ++i)
            {
                IMask m = ((CBItem)lbMasks.Items[i]).Data as IMask;
                if (m == sInfo.Mask)
                {
                    lbMasks.SelectedIndex = i;
                }
            }
        }
        /// <summary>
        /// Keeps the list in step with factory changes. EDIT renames the matching row and DELETE
        /// removes it. NEW goes before the first row that is neither SYSTEM type nor the new mask, so
        /// it lands after the leading SYSTEM rows; if there is no such row, it is appended.
        /// </summary>
        public void OnMaskChange(IMask mask, EChange e)
        {
            // Example: with rows SYSTEM a, SYSTEM b and user c, and a NEW mask d, rows a and b are
            // passed over and d is inserted at index 2, giving a, b, d, c.
            for (int i = 0; i < lbMasks.Items.Count; ++i)
            {
                IMask m = ((CBItem)lbMasks.Items[i]).Data as IMask;
                // A row whose Data is not an IMask counts as a non-SYSTEM row, so a new mask goes
                // ahead of it.
                if (m != null)
                {
                    if (mask == m)
                    {
                        switch (e)
                        {
                            case EChange.EDIT:
                                string name = mask.Name;
                                if (String.IsNullOrEmpty(name)) name = mask.Data;
                                ((CBItem)lbMasks.Items[i]).Text = name;
                                // Refresh redraws the owner-drawn row with its new text.
                                lbMasks.Refresh();
                                return;
                            case EChange.DELETE:
                                Wizzard wz = (Wizzard)TabControl;
                                // If the selected row is the one going, Info.Mask falls back to
                                // the factory's AllMask before the row is removed.
                                if (lbMasks.SelectedIndex == i)
                                { wz.Info.Mask = Program.Config.maskFactory.AllMask; }
                                lbMasks.Items.RemoveAt(i);
                                return;
                            case EChange.NEW:
                                // The new mask is already listed, so nothing is inserted.
                                return;
                            default:
                                return;
                        }
                    }
                    else
                    {
                        switch (e)
                        {
                            case EChange.NEW:
                                if (m.Type == MaskFactory.EType.SYSTEM)
                                {
                                    // SYSTEM-type rows are passed over so the new mask is not placed
                                    // ahead of them.
                                    break;
                                }
                                else
                                {
                                    InsertMask(i, mask);
                                    return;
                                }
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    switch (e)
                    {
                        case EChange.NEW:
                            InsertMask(i, mask);
                            return;

                        default:
                            break;
                    }
                }
            }
            // Reached only when no row ended the loop. A NEW mask is appended when the list is
            // empty or holds only SYSTEM rows of other masks. EDIT or DELETE of an unlisted mask
            // does nothing.
            switch (e)
            {
                case EChange.NEW:
                    InsertMask(lbMasks.Items.Count, mask);
                    break;
            }
        }
        /// <summary>
        /// Takes the row icon from MainForm.GetMaskFileImageIndex and returns the index it was
        /// given, unchanged.
        /// </summary>
        private int InsertMask(int iIndex, IMask m)
        {
            Wizzard wz = (Wizzard)TabControl;
            String name = m.Name;
            if (String.IsNullOrEmpty(name)) name = m.Data;
            lbMasks.Insert(iIndex, name, wz.imageList32x32.Images[MainForm.GetMaskFileImageIndex(m)], m);
            return iIndex;
        }

        /// <summary>
        /// Rebuilds the list from scratch in the factory's enumeration order, so repeated calls do
        /// not duplicate rows. The handler is removed before it is added for the same reason.
        /// </summary>
        public override void Init()
        {
            Wizzard wz = (Wizzard)TabControl;
            wz.Info.OnInfoChange -= new DataO.OnInfoChangeDelegate(OnInfoChange);
            wz.Info.OnInfoChange += new DataO.OnInfoChangeDelegate(OnInfoChange);
            lbMasks.Clear();
            foreach (IMask m in Program.Config.maskFactory)
            {
                InsertMask(lbMasks.Items.Count, m);
            }
        }
        protected override void UICultureChanged(CultureInfo newCulture)
        {
            Tag = Cultures.Texts.Wizzard_CM;
        }
        private void OnUpdateUI(object sender, EventArgs e)
        {
        }
        private void lbMasks_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and that case changes nothing.
            if (lbMasks.SelectedIndex < 0 || lbMasks.SelectedIndex >= lbMasks.Items.Count)
                return;
            Wizzard wz = (Wizzard)TabControl;
            wz.Info.Mask = ((CBItem)lbMasks.Items[lbMasks.SelectedIndex]).Data as IMask;
        }

        private void lbMasks_DoubleClick(object sender, EventArgs e)
        {
            if (lbMasks.SelectedIndex < 0 || lbMasks.SelectedIndex >= lbMasks.Items.Count)
                return;
            Wizzard wz = (Wizzard)TabControl;
            // Only a double-click with a row selected moves on.
            wz.LoadTab(wz.GetNext());
        }

        private void ChooseMasks_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                lbMasks.Focus();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Unsubscribed even when disposing is false, because the factory's static event would
            // otherwise still reference this page.
            MaskFactory.OnMaskChange -= OnMaskChange;
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbMasks = new ListBoxEx();
            this.SuspendLayout();
            // 
            // lbMasks
            // 
            this.lbMasks.Anchor = AnchorStyles.None;
            this.lbMasks.DrawMode = DrawMode.OwnerDrawVariable;
            this.lbMasks.FormattingEnabled = true;
            this.lbMasks.Location = new Point(15, 15);
            this.lbMasks.Name = "lbMasks";
            this.lbMasks.Size = new Size(270, 270);
            this.lbMasks.TabIndex = 0;
            this.lbMasks.SelectedIndexChanged += new EventHandler(this.lbMasks_SelectedIndexChanged);
            this.lbMasks.DoubleClick += new EventHandler(this.lbMasks_DoubleClick);
            // 
            // ChooseMasks
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(227, 239, 255);
            this.Controls.Add(this.lbMasks);
            this.Name = "ChooseMasks";
            this.Size = new Size(300, 300);
            this.VisibleChanged += new EventHandler(this.ChooseMasks_VisibleChanged);
            this.ResumeLayout(false);
        }
    }
}
