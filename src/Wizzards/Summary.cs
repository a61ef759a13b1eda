/*
 * Final wizard page that shows a read-only tree of the choices held in the wizard's shared Info:
 * the mask, the chosen files and folders, the filter and the filter's formatter. Init creates one
 * tagged heading per section, separated by untagged spacer nodes. OnInfoChange then fills each
 * heading's children according to the EInfo flags it receives. The static MaskFactory and
 * FormatterFactory events refresh the mask and formatter children when the object currently in use
 * is edited or selected. Double-clicking a node jumps to the wizard tab or main-form view for its
 * section, which is found by walking up to the tagged heading. Collapsing is cancelled, so every
 * section stays open.
 */
using System;
using System.Windows.Forms;
using System.IO;
using FileOrganiser.Controls;
using System.ComponentModel;
using FileOrganiser.Cultures;

namespace FileOrganiser.Wizzards
{
    /// <summary>
    /// Summary wizzard
    /// </summary>
    public class Summary : Controls.UIControl
    {
        public Summary()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            this.Tag = Texts.Wizzard_S;

            // These are static events, so the factories keep a reference to this page until Dispose
            // unsubscribes it.
            Masks.MaskFactory.OnMaskChange += new Masks.MaskFactory.OnMaskChangeDelegate(OnMaskChange);
            Formatters.FormatterFactory.OnFormatterChange += new Formatters.FormatterFactory.OnFormatterChangeDelegate(OnFormatterChange);

            // Sorted is true in the designer, so the order of headings and children comes from
            // ItemSorter rather than from the order nodes are added.
            tvSummary.TreeViewNodeSorter = new ItemSorter();
        }

        private IContainer components;
        private TreeViewFilesFolders tvSummary;

        #region Mask
        /// <summary>
        /// Triggered when a mask change
        /// </summary>
        /// <param name="mask">Mask changed</param>
        /// <param name="e">Type of change</param>
        public void OnMaskChange(Masks.IMask mask, EChange e)
        {
            Wizzard wizzard = ((Wizzard)this.TabControl);

            switch (e)
            {
                default:
                    break;
                case EChange.EDIT:
                case EChange.SELECT:
                    // Only the mask currently held by Info matters; interface operands compare by
                    // reference, so edits to any other mask object are ignored, and so are NEW and
                    // DELETE changes.
                    if ((null == wizzard.Info) || (wizzard.Info.Mask != mask))
                    {
                        break;
                    }
                    // The loop searches the headings for the one tagged masks; spacer nodes have
                    // no Tag and are skipped.
                    foreach (TreeNode tn in tvSummary.Nodes)
                    {
                        if (null != tn.Tag)
                        {
                            switch (tn.Tag.ToString())
                            {
                                case "masks":
                                    {
                                        // If OnInfoChange has not yet added the mask child, one is
                                        // created with the heading's icon; otherwise only its text
                                        // and tooltip are refreshed, keeping the existing node.
                                        if (0 == tn.Nodes.Count)
                                        {
                                            tn.Nodes.Add("", wizzard.Info.Mask.ToString(), tn.ImageIndex, tn.ImageIndex).ToolTipText =
                                                wizzard.Info.Mask.Data;
                                        }
                                        else
                                        {
                                            tn.Nodes[0].Text = wizzard.Info.Mask.ToString();
                                            tn.Nodes[0].ToolTipText = wizzard.Info.Mask.Data;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    break;

                case EChange.NEW:
                case EChange.DELETE:
                    break;
            }
        }
        #endregion

        #region Formatter
        /// <summary>
        /// Triggered when a formatter change
        /// </summary>
        /// <param name="formatter">Formatter changed</param>
        /// <param name="e">Type of change</param>
        public void OnFormatterChange(Formatters.IFormatter formatter, EChange e)
        {
            Wizzard wizzard = ((Wizzard)this.TabControl);

            switch (e)
            {
                default:
                    break;
                case EChange.EDIT:
                case EChange.SELECT:
                    // Reacts only when the changed formatter is the one the current filter
                    // returns; a missing Info or Filter ends the case before any node is touched.
                    if ((null == wizzard.Info) || (null == wizzard.Info.Filter) || (wizzard.Info.Filter.GetFormatter() != formatter))
                    {
                        break;
                    }

                    foreach (TreeNode tn in tvSummary.Nodes)
                    {
                        if (null != tn.Tag)
                        {
                            switch (tn.Tag.ToString())
                            {
                                case "formatters":
                                    {
                                        // A DateFormatterFactory is shown as a chain in which each
                                        // level is nested inside the previous one, for example
                                        // levels A, B, C give formatters > A > B > C; after each
                                        // Add, tnc moves to the new node's children so the next
                                        // level goes one deeper. The old level nodes are cleared
                                        // first, so a changed level list is rebuilt from scratch.
                                        if (wizzard.Info.Filter.GetFormatter() is Formatters.DateFormatterFactory)
                                        {
                                            TreeNodeCollection tnc;

                                            tn.Nodes.Clear();

                                            Formatters.DateFormatterFactory df =
                                                (wizzard.Info.Filter.GetFormatter() as Formatters.DateFormatterFactory);

                                            tnc = tn.Nodes;
                                            foreach (string level in df.GetLevelNames())
                                            {
                                                tnc = tnc.Add("", level,
                                                    MainForm.GetImageIndex("folder"), MainForm.GetImageIndex("folder")).Nodes;
                                            }

                                        }
                                        else

                                            if (0 == tn.Nodes.Count)
                                            {
                                                // Any other formatter appears as a single child
                                                // showing its name; the child is created on first
                                                // use and only renamed afterwards.
                                                tn.Nodes.Add("", wizzard.Info.Filter.GetFormatter().GetName(),
                                                    tn.ImageIndex, tn.ImageIndex);
                                            }
                                            else
                                            {
                                                tn.Nodes[0].Text = wizzard.Info.Filter.GetFormatter().GetName();
                                            }

                                        // Nested level nodes are added collapsed, so the heading
                                        // is expanded fully after either branch.
                                        tn.ExpandAll();
                                    }
                                    break;
                            }
                        }
                    }
                    break;

                case EChange.NEW:
                case EChange.DELETE:
                    break;
            }
        }
        #endregion

        #region Info
        public override bool Valid()
        {
            Wizzard wizzard = ((Wizzard)this.TabControl);

            // Leaving the summary needs a mask, a filter and at least one item; an ItemsCount of
            // zero or less is refused with the same warning as a missing Info.
            if ((null == wizzard.Info) || (null == wizzard.Info.Mask) ||
                (0 >= wizzard.Info.ItemsCount) || (null == wizzard.Info.Filter))
            {
                MsgBox.Show(Texts.Wizzard_S_Text1, Texts.MsgBox_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return base.Valid();
        }

        /// <summary>
        /// Triggered when a info change
        /// </summary>
        /// <param name="sInfo">Data changed</param>
        /// <param name="eChange">Descripption of the change</param>
        public void OnInfoChange(Data.SInfo sInfo, EChange eChange, Data.EInfo eInfo)
        {
            // Each heading is matched by its Tag string and is cleared and refilled only when its
            // section's flag is set, so an event carrying just MASKS leaves the filter and
            // formatter children untouched.
            foreach (TreeNode tn in tvSummary.Nodes)
            {
                if (null != tn.Tag)
                {
                    switch (tn.Tag.ToString())
                    {
                        case "actions":
                            break;
                        case "masks":
                            {
                                if ((eInfo & Data.EInfo.MASKS) != Data.EInfo.MASKS)
                                {
                                    break;
                                }
                                // The heading icon is taken from the mask through
                                // MainForm.GetMaskFileImageIndex; the old child is removed before
                                // the null check, so clearing the mask empties the section.
                                tn.ImageIndex = MainForm.GetMaskFileImageIndex(sInfo.Mask);
                                tn.SelectedImageIndex = MainForm.GetMaskFileImageIndex(sInfo.Mask);

                                tn.Nodes.Clear();

                                if ((null == sInfo) || (null == sInfo.Mask))
                                {
                                    break;
                                }

                                // A single child shows the mask text, with the mask's Data as its
                                // tooltip.
                                tn.Nodes.Add("", sInfo.Mask.ToString(), tn.ImageIndex, tn.ImageIndex).ToolTipText = sInfo.Mask.Data;
                            }
                            break;
                        case "items":
                            {
                                // The items heading icon also depends on the mask, so it is
                                // refreshed on the MASKS bit even when the item list itself did
                                // not change.
                                if ((eInfo & Data.EInfo.MASKS) == Data.EInfo.MASKS)
                                {
                                    tn.ImageIndex = MainForm.GetMaskFolderImageIndex(sInfo.Mask);
                                    tn.SelectedImageIndex = MainForm.GetMaskFolderImageIndex(sInfo.Mask);
                                }

                                if ((eInfo & Data.EInfo.ITEMS) != Data.EInfo.ITEMS)
                                {
                                    break;
                                }
                                tn.Nodes.Clear();

                                if (null == sInfo)
                                {
                                    break;
                                }

                                // Info enumerates item paths as strings; a path that is an
                                // existing directory is shown as a folder, and every other path,
                                // including one that no longer exists, is shown as a file.
                                foreach (string fp in sInfo)
                                {
                                    if (Directory.Exists(fp))
                                    {
                                        TreeNode tnF = new TreeNode(fp, MainForm.GetImageIndex("folder"), MainForm.GetImageIndex("folder"));
                                        tnF.Tag = "folder";
                                        tvSummary.Ellipsis(tnF);
                                        tn.Nodes.Add(tnF);
                                    }
                                    else
                                    {
                                        TreeNode tnF = new TreeNode(fp, MainForm.GetImageIndex("file"), MainForm.GetImageIndex("file"));
                                        tnF.Tag = "file";
                                        tvSummary.Ellipsis(tnF);
                                        tn.Nodes.Add(tnF);
                                    }
                                }

                            }
                            break;
                        case "filters":
                            {
                                if ((eInfo & Data.EInfo.FILTERS) != Data.EInfo.FILTERS)
                                {
                                    break;
                                }
                                // Only the filter's name is shown here; its formatter belongs to
                                // the formatters case, which also listens to FILTERS because the
                                // formatter is obtained from the filter.
                                tn.Nodes.Clear();

                                if ((null == sInfo) || (null == sInfo.Filter))
                                {
                                    break;
                                }

                                tn.Nodes.Add("", sInfo.Filter.GetName(), tn.ImageIndex, tn.ImageIndex);
                            }
                            break;
                        case "formatters":
                            {
                                if ((eInfo & Data.EInfo.FILTERS) != Data.EInfo.FILTERS)
                                {
                                    break;
                                }
                                tn.Nodes.Clear();

                                // Same layout as in OnFormatterChange: a nested chain of level
                                // names for a date formatter, otherwise one child with the
                                // formatter's name.
                                if ((null != sInfo) && (null != sInfo.Filter) && (null != sInfo.Filter.GetFormatter()))
                                {
                                    if (sInfo.Filter.GetFormatter() is Formatters.DateFormatterFactory)
                                    {
                                        tn.Nodes.Clear();

                                        Formatters.DateFormatterFactory df =
                                            (sInfo.Filter.GetFormatter() as Formatters.DateFormatterFactory);

                                        TreeNodeCollection tnc = tn.Nodes;
                                        foreach (string level in df.GetLevelNames())
                                        {
                                            tnc = tnc.Add("", level, MainForm.GetImageIndex("folder"), MainForm.GetImageIndex("folder")).Nodes;
                                        }
                                    }
                                    else
                                    {
                                        tn.Nodes.Add("", sInfo.Filter.GetFormatter().GetName(),
                                            tn.ImageIndex, tn.ImageIndex);
                                    }
                                }

                                // The heading advertises double-click only for a date formatter,
                                // matching tvSummary_NodeMouseDoubleClick, which acts on the
                                // formatters section only in that case; the heading text is
                                // rebuilt from Texts each time so it also follows culture changes.
                                if ((null != sInfo.Filter) && (null != sInfo.Filter.GetFormatter()))
                                {
                                    if ((sInfo.Filter.GetFormatter() is Formatters.DateFormatterFactory) ||
                                        (sInfo.Filter.GetFormatter() is Formatters.DateFormatterFactory))
                                    {
                                        tn.Text = Texts.Wizzard_S_Formatters + " " + Texts.General_DblClick;
                                    }
                                    else
                                    {
                                        tn.Text = Texts.Wizzard_S_Formatters;
                                    }
                                }
                                else
                                {
                                    tn.Text = Texts.Wizzard_S_Formatters;
                                }
                            }
                            break;
                    }

                }

            }

            // Children added above start collapsed, and the tree shows no plus/minus buttons, so
            // everything is expanded after each refresh to keep every section's content visible.
            tvSummary.ExpandAll();
        }
        #endregion

        #region gui
        /// <summary>
        /// Init gui
        /// </summary>
        public override void Init()
        {
            Wizzard cWizzard = ((Wizzard)this.TabControl);
            
            // Removing before adding keeps exactly one subscription when Init is called again on a
            // culture change; delegate removal matches by target and method.
            cWizzard.Info.OnInfoChange -= new Data.DataO.OnInfoChangeDelegate(OnInfoChange);
            cWizzard.Info.OnInfoChange += new Data.DataO.OnInfoChangeDelegate(OnInfoChange);

            tvSummary.ImageList = cWizzard.imageList16x16;
            // The headings are recreated with the current culture's texts, and their children stay
            // empty until OnInfoChange runs, which UICultureChanged does immediately after Init.
            tvSummary.Nodes.Clear();

            TreeNode tn = null;

            #region Mask
            tn = tvSummary.Nodes.Add(Texts.Wizzard_S_Masks);
            tn.ImageIndex = MainForm.GetImageIndex("file");
            tn.SelectedImageIndex = tn.ImageIndex;
            tn.Tag = "masks";

            // Add fake node
            tn = tvSummary.Nodes.Add("");
            // Spacer nodes carry no Tag, so OnInfoChange skips them and GetNodeSection returns an
            // empty string, making a double-click on them do nothing.
            tn.ImageIndex = 99;
            tn.SelectedImageIndex = tn.ImageIndex;
            #endregion

            #region Items
            tn = tvSummary.Nodes.Add(Texts.Wizzard_S_Items);
            tn.ImageIndex = MainForm.GetImageIndex("folder");
            tn.SelectedImageIndex = tn.ImageIndex;
            tn.Tag = "items";

            // Add fake node
            tn = tvSummary.Nodes.Add("");
            tn.ImageIndex = 99;
            tn.SelectedImageIndex = tn.ImageIndex;
            #endregion

            #region Filter
            tn = tvSummary.Nodes.Add(Texts.Wizzard_S_Filters);
            tn.ImageIndex = MainForm.GetImageIndex("filter");
            tn.SelectedImageIndex = tn.ImageIndex;
            tn.Tag = "filters";

            // Add fake node
            tn = tvSummary.Nodes.Add("");
            tn.ImageIndex = 99;
            tn.SelectedImageIndex = tn.ImageIndex;
            #endregion

            #region Formatter
            tn = tvSummary.Nodes.Add(Texts.Wizzard_S_Formatters);
            tn.ImageIndex = MainForm.GetImageIndex("formatter");
            tn.SelectedImageIndex = tn.ImageIndex;
            tn.Tag = "formatters";

            // Add fake node
            tn = tvSummary.Nodes.Add("");
            tn.ImageIndex = 99;
            tn.SelectedImageIndex = tn.ImageIndex;
            #endregion
        }

        protected override void UICultureChanged(System.Globalization.CultureInfo newCulture)
        {
            this.Tag = Texts.Wizzard_S;

            Init();

            // EInfo.ALL sets every section's flag, so all four headings are refilled after the
            // rebuild.
            OnInfoChange(((Wizzard)this.TabControl).Info, EChange.EDIT, Data.EInfo.ALL);
        }
        #endregion

        #region Events
        private void tvSummary_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Every collapse is cancelled, whether started by the user or by code, so no section
            // can be hidden.
            e.Cancel = true;
        }

        /// <summary>
        /// Returns the Tag of the top-level ancestor, so a file node under items gives "items"; a
        /// null node or an untagged root such as a spacer gives an empty string.
        /// </summary>
        private string GetNodeSection(TreeNode tn)
        {
            if (null == tn)
            {
                return "";
            }

            while (null != tn.Parent)
            {
                tn = tn.Parent;
            }

            if (null == tn.Tag)
            {
                return "";
            }

            return tn.Tag.ToString();
        }

        private void tvSummary_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            string sSection = GetNodeSection(e.Node);
            
            if (string.IsNullOrEmpty(sSection))
            {
                return;
            }

            Wizzard tab = (Wizzard)this.TabControl;

            switch (sSection)
            {
                default:
                    break;
                case "masks":
                    {
                        // Only the masks heading itself returns to the wizard's MASKS tab; the
                        // mask child calls the main form's radioRightToolStripButton for the MASKS
                        // preferences tab instead.
                        if (null == e.Node.Parent)
                        {
                            tab.LoadTab((uint)Wizzard.ETab.MASKS);
                        }
                        else
                        {
                            Program.MainForm.radioRightToolStripButton(Preferences.Preferences.ETab.MASKS, false);
                        }
                    }
                    break;
                case "items":
                    // Any node in the items or filters sections, whether heading or child, returns
                    // to the matching wizard tab.
                    tab.LoadTab((uint)Wizzard.ETab.ITEMS);
                    break;

                case "filters":
                    tab.LoadTab((uint)Wizzard.ETab.FILTERS);
                    break;

                case "formatters":
                    // Only a date formatter has an action here, matching the double-click hint
                    // placed on the heading in OnInfoChange.
                    if ((null != tab.Info.Filter) && (null != tab.Info.Filter.GetFormatter()))
                    {
                        if ((tab.Info.Filter.GetFormatter() is Formatters.DateFormatterFactory) ||
                            (tab.Info.Filter.GetFormatter() is Formatters.DateFormatterFactory))
                        {
                            Program.MainForm.radioRightToolStripButton(Preferences.Preferences.ETab.FORMATTERS, false);
                        }
                    }
                    break;
            }
        }
        #endregion

        private void Summary_VisibleChanged(object sender, EventArgs e)
        {
            // Visible is not tested, so focus is requested when the page is hidden as well as when
            // it is shown.
            this.tvSummary.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Removing with a new delegate instance matches the handler added in the constructor
            // by target and method; it runs whatever the value of disposing, ending the factories'
            // reference to this page.
            Masks.MaskFactory.OnMaskChange -= new Masks.MaskFactory.OnMaskChangeDelegate(OnMaskChange);
            Formatters.FormatterFactory.OnFormatterChange -= new Formatters.FormatterFactory.OnFormatterChangeDelegate(OnFormatterChange);
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tvSummary = new FileOrganiser.Controls.TreeViewFilesFolders();
            this.SuspendLayout();
            // 
            // tvSummary
            // 
            this.tvSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvSummary.InvalidChars = null;
            this.tvSummary.Location = new System.Drawing.Point(15, 15);
            this.tvSummary.Name = "tvSummary";
            this.tvSummary.ShowPlusMinus = false;
            this.tvSummary.ShowRootLines = false;
            this.tvSummary.Size = new System.Drawing.Size(270, 270);
            this.tvSummary.Sorted = true;
            this.tvSummary.TabIndex = 0;
            this.tvSummary.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvSummary_NodeMouseDoubleClick);
            this.tvSummary.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvSummary_BeforeCollapse);
            // 
            // Summary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.tvSummary);
            this.Name = "Summary";
            this.Size = new System.Drawing.Size(300, 300);
            this.VisibleChanged += new System.EventHandler(this.Summary_VisibleChanged);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
