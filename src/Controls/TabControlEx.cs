/*
 * Hosts a set of UIControl pages inside a bordered panel and shows one page at a time under a
 * title bar with close, extend and restore buttons. AddTab registers pages by numeric id in Menu,
 * LoadTab swaps the visible page, and Display switches between hidden, docked-to-fill and centred
 * modes. In centred mode the outer size comes from MaxSize, computed once from the largest
 * registered page plus the panel's margins, and it is shrunk to the parent's client area whenever
 * the parent resizes. After any mode, tab or panel size change, the current page is told to fit
 * itself to the panel. Close, Extend and Restore events let the owner react to the buttons, which
 * Escape and Shift+O also trigger.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace FileOrganiser.Controls
{
    public partial class TabControlEx : UIControl
    {
        /// <summary>
        /// Outer size used in CENTERED mode; while it is empty, Display fills it from the pages in
        /// Menu, and after that it is kept as is.
        /// </summary>
        public Size MaxSize;

        /// <summary>
        /// NONE hides the control, DOCKED fills the parent, CENTERED sizes to MaxSize in the middle
        /// of the parent.
        /// </summary>
        public enum EMode
        {
            NONE,
            DOCKED,
            CENTERED
        }

        /// <summary>
        /// Set on the first Display that shows the control, so Parent.SizeChanged is subscribed
        /// once however often Display runs.
        /// </summary>
        bool bSizeEventSet = false;

        /// <summary>
        /// LoadTab and OnPanelSizeChanged treat id 0 as no page, so a page added under id 0 is
        /// never shown.
        /// </summary>
        public Dictionary<uint, UIControl> Menu { get; set; }
        public EMode Mode { get; set; }
        public uint Tab { get; set; }
        public String Title
        {
            get
            {
                return lbTitle.Text;
            }
            set
            {
                lbTitle.Text = value;
            }
        }
        public TabControlEx()
            : base()
        {
            InitializeComponent();

            Tab = 0;
            Mode = EMode.NONE;
            // Lets a page larger than the panel scroll; LoadTab sets AutoScrollMinSize to each
            // page's MinSize.
            panel.AutoScroll = true;
            // Repaints the whole control on resize, so the border drawn in OnPaint follows the new
            // edges.
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Shift+O toggles extend and restore, Escape without Shift closes; returning true stops
        /// the key from reaching the page controls.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData & Keys.Shift) == Keys.Shift)
            {
                if ((keyData & Keys.KeyCode) == Keys.O)
                {
                    TriggerExtendRestore();
                    return true;
                }
            }
            else if ((keyData & Keys.KeyCode) == Keys.Escape)
            {
                btnClose_Click(null, null);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Color c = Color.FromArgb(127, 157, 185);

            ControlPaint.DrawBorder(e.Graphics, ClientRectangle,
                                     c, 1, ButtonBorderStyle.Solid,//left
                                     c, 1, ButtonBorderStyle.Solid,//top
                                     c, 1, ButtonBorderStyle.Solid,//right
                                     c, 1, ButtonBorderStyle.Solid);//bottom
        }

        /// <summary>
        /// Images are taken by position (0 close, 1 restore, 2 extend); a button whose image is
        /// missing keeps its designer background.
        /// </summary>
        public override void Init()
        {
            // Image list
            if (imageList.Images.Count>0)
                btnClose.BackgroundImage = imageList.Images[0];
            if (imageList.Images.Count > 1)
                btnRestore.BackgroundImage = imageList.Images[1];
            if (imageList.Images.Count > 2)
                btnExtend.BackgroundImage = imageList.Images[2];

            btnClose.FlatAppearance.BorderSize = 0;
            btnExtend.FlatAppearance.BorderSize = 0;
            btnRestore.FlatAppearance.BorderSize = 0;

            // Extend and restore share one spot and only one is visible at a time, starting with
            // extend.
            btnExtend.Location = btnRestore.Location;
            btnRestore.Visible = false;
            btnExtend.Visible = true;
        }

        public void Display(EMode mode)
        {
            // A repeated call with the current mode does nothing, so Close is not raised twice for
            // an already hidden control.
            if (Mode == mode)
                return;
            if (mode == EMode.NONE)
            {
                Mode = mode;
                Hide();
                if (Close != null)
                    Close();
                return;
            }

            // Parent must be set by now, since its SizeChanged event is subscribed here.
            Show();
            if (!bSizeEventSet)
            {
                bSizeEventSet = true;
                Parent.SizeChanged += Parent_SizeChanged;
            }

            // Calculate the MaxSize required for the tab controls
            if (MaxSize.IsEmpty && (Menu != null))
                foreach (var c in Menu.Values)
                {
                    // Example: panel.Left 5, right margin (Width - panel.Right) 5 and a page 400
                    // wide give MaxSize.Width 410; width and height are maximised separately, so
                    // they may come from different pages.
                    if (MaxSize.Width < panel.Left + c.Width + (Width - panel.Right)) 
                        MaxSize.Width = panel.Left + c.Width + (Width - panel.Right);
                    if (MaxSize.Height < panel.Top + c.Height + (Height - panel.Bottom))
                        MaxSize.Height = panel.Top + c.Height + (Height - panel.Bottom);
                }

            Mode = mode;
            Anchor = AnchorStyles.None;
            if (Mode == EMode.DOCKED)
                Dock = DockStyle.Fill;
            else
            {
                Dock = DockStyle.None;
                BringToFront();
            }

            // Lays out for the current parent size first, then lets the current page fit the
            // panel.
            OnParentSizeChanged();
            OnPanelSizeChanged();
        }

        public void Parent_SizeChanged(Object sender, EventArgs e)
        {
            OnParentSizeChanged();
        }
        /// <summary>
        /// Only CENTERED mode is laid out here; DOCKED relies on Dock.Fill.
        /// </summary>
        public void OnParentSizeChanged()
        {
            if (Mode == EMode.CENTERED)
            {
                // Example: parent 800x600, MaxSize 500x700: width fits, so Width 500 and Left 150;
                // height does not, so Height 600, Top 0 and the control is anchored to the top
                // edge.
                if ((Parent.ClientSize.Width < MaxSize.Width) || (Parent.ClientSize.Height < MaxSize.Height))
                {
                    AnchorStyles anchor = AnchorStyles.None;
                    if (Parent.ClientSize.Width < MaxSize.Width)
                    {
                        Width = Parent.ClientSize.Width;
                        Left = 0;
                        anchor |= AnchorStyles.Left;
                    }
                    else
                    {
                        Width = MaxSize.Width;
                        Left = (Parent.ClientSize.Width - Width) / 2;
                    }
                    if (Parent.ClientSize.Height < MaxSize.Height)
                    {
                        Height = Parent.ClientSize.Height;
                        Top = 0;
                        anchor |= AnchorStyles.Top;
                    }
                    else
                    {
                        Height = MaxSize.Height;
                        Top = (Parent.ClientSize.Height - Height) / 2;
                    }
                    Anchor = anchor;   
                }
                else
                {
                    // Both dimensions fit, so the control is centred at MaxSize; integer division
                    // drops an odd leftover pixel.
                    Anchor = AnchorStyles.None;
                    Width = MaxSize.Width;
                    Height = MaxSize.Height;
                    Location = new Point((Parent.ClientSize.Width - Width) / 2, (Parent.ClientSize.Height - Height) / 2);
                }
            }
        }

        public void AddTab(uint uiID, UIControl c)
        {
            // Records the page's size before docking changes it, so LoadTab can use it as the
            // panel's scroll minimum.
            c.MinSize = c.Size;

            c.Dock = DockStyle.Fill;

            if (Menu == null)
                Menu = new Dictionary<uint, UIControl>();

            c.TabControl = this;
            panel.Controls.Add(c);
            c.Anchor = AnchorStyles.None;
            c.Dock = DockStyle.Fill;
            // Dictionary.Add throws ArgumentException for an id that is already registered.
            Menu.Add(uiID, c);
            
            c.Hide();
        }

        public delegate void OnNotifyDelegate();

        public event OnNotifyDelegate Close;
        public event OnNotifyDelegate Extend;
        public event OnNotifyDelegate Restore;

        /// <summary>
        /// Example: with Tab 3, LoadTab(5) hides page 3, clears the title, shows page 5 titled with
        /// its Tag and sets Tab to 5; LoadTab(3) instead only resets the buttons, and LoadTab(0)
        /// hides page 3 and shows nothing.
        /// </summary>
        public virtual void LoadTab(uint uiTab)
        {
            if (Menu == null)
                return;
            // Hide previous
            if (Tab != 0 && Tab != uiTab)
            {
                Menu[Tab].Hide();
                lbTitle.Text = "";
            }
            else
            {
                btnRestore.Visible = false;
                btnExtend.Visible = true;
            }

            // Set current
            if (uiTab != 0 && Tab != uiTab)
            {
                // Each switch to a different page marks the configuration as changed.
                Program.Config.Dirty = true;

                lbTitle.Text = Menu[uiTab].Tag.ToString();

                panel.AutoScrollMinSize = Menu[uiTab].MinSize;
                
                Menu[uiTab].Show();
            }

            Tab = uiTab;
            OnPanelSizeChanged();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Also reached from Escape with null arguments; the buttons are reset even when the
            // control was already hidden.
            Display(EMode.NONE);
            btnRestore.Visible = false;
            btnExtend.Visible = true;
        }

        private void TriggerExtendRestore()
        {
            // Picks the action from whichever button is visible, so the keyboard follows the same
            // state as the mouse.
            if (btnRestore.Visible)
                btnRestore_Click(null, null);
            else
                btnExtend_Click(null, null);
        }
        private void btnExtend_Click(object sender, EventArgs e)
        {
            // Extend is raised before the buttons swap, so the handler still sees the extend
            // button showing.
            if (Extend != null)
                Extend();
            btnRestore.Visible = true;
            btnExtend.Visible = false;
        }

        public void btnRestore_Click(object sender, EventArgs e)
        {
            if (Restore != null)
                Restore();
            btnRestore.Visible = false;
            btnExtend.Visible = true;
        }
        #region abstract UIControl

        protected override void UICultureChanged(System.Globalization.CultureInfo newCulture)
        {
            // Pages such as LicensePref reset their Tag to localised text in their own
            // UICultureChanged; the title is re-read from it here.
            if (Tab!=0)
                Title = Menu[Tab].Tag.ToString();
        }
        protected override void BeforeUICultureChange()
        {
        }

        protected override void ModeChange()
        {
        }
        #endregion

        private void OnPanelSizeChanged()
        {
            if (Menu == null)
                return;
            // OnPanelSizeChanged call OnSizeChanged on tab
            if (Tab != 0)
                Menu[Tab].OnPanelSizeChanged(panel);
        }

        private void panel_SizeChanged(object sender, EventArgs e)
        {
            OnPanelSizeChanged();
        }
    }
}
