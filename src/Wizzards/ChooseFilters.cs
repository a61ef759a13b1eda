/*
 * Wizard page where the user picks one filter from an accordion list grouped by category.
 * ModeChange fills the list from the configured filter factory. Selecting an item writes it into
 * the wizard's shared Info, and changes made to Info elsewhere come back through OnInfoChange,
 * which opens the mask's group and selects the filter. Double-clicking moves the wizard to the
 * next tab, and Valid blocks leaving the page without a filter. Every handler casts TabControl to
 * Wizzard, so the page only works when hosted in one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FileOrganiser.Controls;
using FileOrganiser.Cultures;
using System;

namespace FileOrganiser.Wizzards
{
    /// <summary>
    /// Choice of filter wizzard
    /// </summary>
    public class ChooseFilters : UIControl
    {
        public ChooseFilters()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            acLocation = ac.Location;

            // Accordion events are wired once here; Info events are wired in Init, because Info
            // belongs to the hosting wizard.
            ac.OnSelectionChange += new Accordeon.OnSelectionChangeDelegate(OnSelectionChange);
            ac.OnDblClick += new Accordeon.OnDblClickDelegate(OnDblClick);

            this.Tag = Texts.Wizzard_CF;
        }

        private IContainer components;
        private Accordeon ac;

        #region Info
        public override bool Valid()
        {
            Wizzard cWizzard = ((Wizzard)this.TabControl);

            // Info is checked before Filter, so a missing Info produces the warning instead of an
            // exception.
            if ((null == cWizzard.Info) || (null == cWizzard.Info.Filter))
            {
                MsgBox.Show(Texts.Wizzard_CF_Text1, Texts.MsgBox_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return base.Valid();
        }

        public void OnDblClick(Accordeon a)
        {
            Wizzard cWizzard = ((Wizzard)this.TabControl);

            // Double-click acts as a shortcut for moving on to whatever tab GetNext returns.
            cWizzard.LoadTab(cWizzard.GetNext());
        }

        public void OnSelectionChange(Accordeon a)
        {
            Wizzard cWizzard = ((Wizzard)this.TabControl);

            // The cast relies on each item added in ModeChange carrying its IFilter as the item
            // object.
            cWizzard.Info.Filter = (Filters.IFilter)ac.GetSelection();
        }

        /// <summary>
        /// Triggered when a info change
        /// </summary>
        /// <param name="sInfo">Data changed</param>
        /// <param name="eChange">Descripption of the change</param>
        public void OnInfoChange(Data.SInfo sInfo, EChange eChange, Data.EInfo eInfo)
        {
            // EInfo is a flag set, and each part reacts only when its own bit is present, so a
            // single event can reposition the group and also select the filter.
            if ((eInfo & Data.EInfo.MASKS) == Data.EInfo.MASKS && sInfo.Mask != null)
            {
                // A cleared mask leaves the open group as it is.
                ac.SetGroup(sInfo.Mask.Code);
            }

            if ((eInfo & Data.EInfo.FILTERS) == Data.EInfo.FILTERS)
            {
                ac.SetSelection(sInfo.Filter);
            }
        }
        #endregion

        #region gui
        protected override void ModeChange()
        {
            Wizzard cWizzard = ((Wizzard)this.TabControl);

            // The current filter is captured before the list is cleared and written back
            // afterwards only if Info.Filter changed in the meantime, so rebuilding the list keeps
            // the wizard's choice.
            Filters.IFilter filter = cWizzard.Info.Filter;

            ac.Clear();

            foreach (Filters.IFilter f in Program.Config.filterFactory)
            {
                // Filters rejected by FilterFactory.Valid, or reporting no categories, are left
                // out; only the first category becomes the group, so each filter appears once.
                if (Filters.FilterFactory.Valid(f))
                {
                    List<string> lsCategories = f.GetCategories();
                    if ((null != lsCategories) && (lsCategories.Count > 0))
                    {
                        // The item's second text is the mode name, looked up in Program.ModeString
                        // by the filter's mode.
                        ac.Add(lsCategories[0], Program.ModeString[Filters.FilterFactory.Mode(f)],
                            f.GetName(), f, MainForm.GetImageIndex("filter"));
                    }
                }
            }

            // Group icons are set after the loop, once ac.Groups holds every group the items
            // created.
            foreach (string sGroup in ac.Groups)
            {
                ac.SetGroupImage(sGroup, MainForm.GetImageIndex("filter"));
            }
            
            if (cWizzard.Info.Filter != filter)
            {
                cWizzard.Info.Filter = filter;
            }
        }

        /// <summary>
        /// Init gui
        /// </summary>
        public override void Init()
        {
            Wizzard cWizzard = ((Wizzard)this.TabControl);

            // Removing before adding keeps exactly one subscription when Init runs again, as it
            // does on each culture change; delegate removal matches by target and method, so a new
            // instance removes the earlier one.
            cWizzard.Info.OnInfoChange -= new Data.DataO.OnInfoChangeDelegate(OnInfoChange);
            cWizzard.Info.OnInfoChange += new Data.DataO.OnInfoChangeDelegate(OnInfoChange);

            ac.imageList = cWizzard.imageList16x16;

            ModeChange();
        }

        private System.Drawing.Point acLocation = new System.Drawing.Point();
        protected override void BeforeUICultureChange()
        {
            acLocation = ac.Location;
        }

        protected override void UICultureChanged(System.Globalization.CultureInfo newCulture)
        {
            this.Tag = Texts.Wizzard_CF;

            // Init rebuilds the list without a selection, so the current filter is replayed with
            // only the FILTERS bit to select it again.
            Init();

            OnInfoChange(((Wizzard)this.TabControl).Info, EChange.EDIT, Data.EInfo.FILTERS);
        }
        #endregion

        private void ChooseFilters_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // The accordion receives focus each time the page is shown.
                ac.SetFocus();   
            }
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ac = new FileOrganiser.Controls.Accordeon();
            this.SuspendLayout();
            // 
            // ac
            // 
            this.ac.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.ac.BackColor = System.Drawing.Color.Transparent;
            this.ac.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ac.Location = new System.Drawing.Point(15, 15);
            this.ac.Name = "ac";
            this.ac.Size = new System.Drawing.Size(270, 270);
            this.ac.TabIndex = 9;
            // 
            // ChooseFilters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.ac);
            this.Name = "ChooseFilters";
            this.Size = new System.Drawing.Size(300, 300);
            this.VisibleChanged += new System.EventHandler(this.ChooseFilters_VisibleChanged);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
