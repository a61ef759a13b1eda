/*
 * Shows each formation (SInfo) as a top-level tree node with four fixed sections under it: masks,
 * items, filters and formatters. The data organiser's change events drive OnInfoChange. NEW builds
 * a node, EDIT finds the existing one, and then only the sections whose EInfo flags are set are
 * rebuilt. DELETE removes one node or clears the whole tree. Sections are recognised by string
 * tags, which UICultureChanged also uses to translate their labels again. Collapsing is cancelled
 * and the tree is expanded after every change, so it always shows fully open.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

using FileOrganiser.Controls;
using FileOrganiser.Data;
using FileOrganiser.Cultures;
using System.IO;
using System.ComponentModel;
using FileOrganiser.Formatters;

namespace FileOrganiser.Preferences
{
    [ToolboxItem(true)]		
    [LocalizedDisplayName("Preferences|FORMATIONS")]	
    [LocalizedDescription("Preferences|FORMATIONS_DESC")]	
    [LocalizedCategory("Preferences|CATEGORY")]	
    [DesignerCategory("UserControl")]
    public class FormationsPref : UIControl
    {
        private System.ComponentModel.IContainer components;
        private FileOrganiser.Controls.TreeViewFilesFolders tvData;

        public FormationsPref()
        {
            InitializeComponent();
            // Sets the sort order before any node exists, so nodes are placed in sorted order as
            // they are added.
            tvData.TreeViewNodeSorter = new ItemSorter();    
            this.Tag = Texts.PreferencesTab_Formations;
            // The event holds a reference to this control until Dispose removes the handler.
            Program.Config.dataOrganiser.OnInfoChange += OnInfoChange;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The handler is removed whatever the value of disposing, so the shared organiser
            // stops calling into a disposed tree.
            Program.Config.dataOrganiser.OnInfoChange -= OnInfoChange;
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormationsPref));
            this.tvData = new FileOrganiser.Controls.TreeViewFilesFolders();
            this.SuspendLayout();
            // 
            // tvData
            // 
            resources.ApplyResources(this.tvData, "tvData");
            this.tvData.Name = "tvData";
            this.tvData.ShowPlusMinus = false;
            this.tvData.ShowRootLines = false;
            this.tvData.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvData_BeforeCollapse);
            // 
            // FormationsPref
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.tvData);
            this.Name = "FormationsPref";
            this.VisibleChanged += new System.EventHandler(this.DataPref_VisibleChanged);
            this.ResumeLayout(false);

        }

        #endregion

        public override void Init()
        {
            // TabControl must be a Preferences instance, or the cast throws InvalidCastException.
            // The tree's ImageList comes from it, so the ImageIndex values set in OnInfoChange
            // take effect only after Init.
            Preferences pref = (Preferences)TabControl;

            tvData.ImageList = pref.imageList16x16;
        }

        // actualiza el controlador al detectar un cambio en la configuracion
        public void OnInfoChange(SInfo sInfo, EChange eChange, EInfo eInfo)
        {
            // eInfo is a set of flags that says which parts of sInfo changed; sections whose flag
            // is missing keep their current children.
            switch (eChange)
            {
                case EChange.NEW:
                case EChange.EDIT:
                    //element
                    TreeNode nodeItem = null;

                    if (eChange == EChange.NEW)
                    {
                        // The top-level node has empty text and is found later only through its
                        // Tag, by reference.
                        nodeItem = new TreeNode();
                        nodeItem.Text = "";
                        nodeItem.Tag = sInfo;
                        nodeItem.ImageIndex = MainForm.GetImageIndex("formation");
                        nodeItem.SelectedImageIndex = nodeItem.ImageIndex;
                        tvData.Nodes.Add(nodeItem);


                        TreeNode nodeElem = null;
                        //masks
                        nodeElem = nodeItem.Nodes.Add(Texts.Wizzard_S_Masks);
                        nodeElem.ImageIndex = MainForm.GetImageIndex("file");
                        nodeElem.SelectedImageIndex = nodeElem.ImageIndex;
                        // The string tags are the keys the section switch below and
                        // UICultureChanged depend on; changing one means changing all three
                        // places.
                        nodeElem.Tag = "masks";
                        //items
                        nodeElem = nodeItem.Nodes.Add(Texts.Wizzard_S_Items);
                        nodeElem.ImageIndex = MainForm.GetImageIndex("folder");
                        nodeElem.SelectedImageIndex = nodeElem.ImageIndex;
                        nodeElem.Tag = "items";

                        //filters
                        nodeElem = nodeItem.Nodes.Add(Texts.Wizzard_S_Filters);
                        nodeElem.ImageIndex = MainForm.GetImageIndex("filter");
                        nodeElem.SelectedImageIndex = nodeElem.ImageIndex;
                        nodeElem.Tag = "filters";

                        //formatters
                        nodeElem = nodeItem.Nodes.Add(Texts.Wizzard_S_Formatters);
                        nodeElem.ImageIndex = MainForm.GetImageIndex("formatter");
                        nodeElem.SelectedImageIndex = nodeElem.ImageIndex;
                        nodeElem.Tag = "formatters";

                        // Each NEW also adds a blank top-level node with no Tag and no children
                        // after the formation node.
                        nodeElem = tvData.Nodes.Add("");
                        nodeElem.ImageIndex = 99;
                        nodeElem.SelectedImageIndex = nodeElem.ImageIndex;
                    }
                    else
                    {
                        foreach (TreeNode node in tvData.Nodes)
                        {
                            // Tag is typed object, so == compares references: only the exact SInfo
                            // instance sent with NEW matches. An equal copy would not match, and
                            // nodeItem would stay null.
                            if (node.Tag == sInfo)
                            {
                                nodeItem = node;
                                break;
                            }
                        }
                    }

                    if (nodeItem != null)
                    {
                        // The loop walks only the four section nodes. Inside the switch, continue
                        // moves on to the next section, while break just leaves the switch.
                        foreach (TreeNode node in nodeItem.Nodes)
                        {
                            switch (node.Tag.ToString())
                            {
                                case "masks":
                                    if ((eInfo & EInfo.MASKS) != EInfo.MASKS) continue;

                                    node.ImageIndex = MainForm.GetMaskFileImageIndex(sInfo.Mask);
                                    node.SelectedImageIndex = MainForm.GetMaskFileImageIndex(sInfo.Mask);

                                    // Old children are cleared before the null check, so a missing
                                    // mask leaves the section empty instead of stale.
                                    node.Nodes.Clear();
                                    if (sInfo == null || sInfo.Mask == null) continue;
                                        
                                    TreeNode nodeMask = node.Nodes.Add("", sInfo.Mask.ToString(), node.ImageIndex, node.ImageIndex);
                                    nodeMask.ToolTipText = sInfo.Mask.Data;
                                    break;
                                case "items":
                                    // The folder icon follows the mask even when the item list
                                    // itself is unchanged, so this step runs before the ITEMS flag
                                    // check.
                                    if ((eInfo & EInfo.MASKS) == EInfo.MASKS)
                                    {
                                        node.ImageIndex = MainForm.GetMaskFolderImageIndex(sInfo.Mask);
                                        node.SelectedImageIndex = MainForm.GetMaskFolderImageIndex(sInfo.Mask);
                                    }

                                    if ((eInfo & EInfo.ITEMS) != EInfo.ITEMS) continue;

                                    node.Nodes.Clear();
                                    if (sInfo == null) continue;

                                    // sInfo is enumerated as path strings. A path that is an
                                    // existing directory becomes a folder node, and anything else,
                                    // including a path that no longer exists, becomes a file node.
                                    foreach (string item in sInfo)
                                    {
                                        if (Directory.Exists(item))
                                        {
                                            TreeNode nodeF = new TreeNode(item, MainForm.GetImageIndex("folder"), MainForm.GetImageIndex("folder"));
                                            nodeF.Tag = "folder";
                                            tvData.Ellipsis(nodeF);
                                            node.Nodes.Add(nodeF);
                                        }
                                        else
                                        {
                                            FileInfo fileInfo = new FileInfo(item);
                                            TreeNode nodeFile = new TreeNode(item, MainForm.GetImageIndex("file"), MainForm.GetImageIndex("file"));
                                            nodeFile.Tag = "file";
                                            tvData.Ellipsis(nodeFile);
                                            node.Nodes.Add(nodeFile);
                                        }
                                    }

                                    break;
                                case "filters":
                                    if ((eInfo & EInfo.FILTERS) != EInfo.FILTERS) continue;
                                    node.Nodes.Clear();
                                    if (sInfo == null) continue;
                                    if (sInfo.Filter == null) continue;
                                    node.Nodes.Add("", sInfo.Filter.GetName(), node.ImageIndex, node.ImageIndex);
                                    break;
                                case "formatters":
                                    // Formatters hang off the filter, so this section is rebuilt
                                    // on the FILTERS flag; no flag of its own is checked.
                                    if ((eInfo & EInfo.FILTERS) != EInfo.FILTERS) continue;
                                    node.Nodes.Clear();
                                    if (sInfo == null) continue;
                                    if (sInfo.Filter == null) continue;

                                    if (sInfo.Filter.GetFormatter() == null) continue;

                                    if (sInfo.Filter.GetFormatter() is DateFormatter)
                                    {
                                        node.Nodes.Clear();
                                        var formatter = sInfo.Filter.GetFormatter() as DateFormatter;
                                        var levelNodes = node.Nodes;
                                        // Each level is added under the previous one, so levels A,
                                        // B and C give the chain A > B > C instead of three
                                        // siblings.
                                        foreach (var levelName in formatter.GetLevelNames())
                                            levelNodes = levelNodes.Add("", levelName, MainForm.GetImageIndex("folder"), MainForm.GetImageIndex("folder")).Nodes;
                                    }
                                    else
                                        node.Nodes.Add("", sInfo.Filter.GetFormatter().GetName(), node.ImageIndex, node.ImageIndex);
                                    break;
                             }
                        }
                    }
                    break;

                case EChange.DELETE:
                    // A null sInfo on DELETE means remove every formation.
                    if (sInfo == null)
                        tvData.Nodes.Clear();
                    else foreach (TreeNode node in tvData.Nodes)
                        {
                            if (node.Tag == sInfo)
                            {
                                tvData.Nodes.Remove(node);
                                break;
                            }
                        }
                    break;
            }

            // Runs after every change type so that newly added children are visible; collapsing is
            // blocked anyway.
            tvData.ExpandAll();
        }

        protected override void UICultureChanged(CultureInfo newCulture)
        {
            this.Tag = Texts.PreferencesTab_Formations;

            // Only the section labels are retranslated. Formation nodes have empty text, and child
            // entries show data such as paths, mask text or names.
            foreach (TreeNode node in tvData.Nodes)
                foreach (TreeNode nodeChild in node.Nodes)
                {
                    switch (nodeChild.Tag.ToString())
                    {
                        case "masks":
                            nodeChild.Text = Texts.Wizzard_S_Masks;
                            break;
                        case "items":
                            nodeChild.Text = Texts.Wizzard_S_Items;
                            break;
                        case "filters":
                            nodeChild.Text = Texts.Wizzard_S_Filters;
                            break;
                        case "formatters":
                            nodeChild.Text = Texts.Wizzard_S_Formatters;
                            break;
                    }
                }
        }

        private void DataPref_VisibleChanged(object sender, EventArgs e)
        {
             // Focuses the tree whenever the page is shown.
             if (this.Visible) tvData.Focus();
        }

        private void tvData_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Cancelling every collapse keeps the tree fully expanded.
            e.Cancel = true;
        }
    }
}
