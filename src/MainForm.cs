/*
 * Main window of a file organiser: the left tree shows the grouping levels built by the current
 * filter, the right virtual list shows the files under the selected node, and optional preview,
 * preferences and wizard panels share the window. Long work runs on worker thread objects built in
 * the constructor (organise, display, thumbnails, select, remove, transfer), which call back into
 * handlers here to add tree nodes, fill the list, swap in thumbnails or drop removed rows. A tree
 * node is addressed by the list of ISortValue tags from the root down to it, and that path,
 * optionally with chosen list items, is what the threads receive. Commands on a selection (copy,
 * cut, drag, open folder, remove, transfer) show a modal WaitForm whose start delegate configures
 * and signals a thread, and the thread's end callback closes the form, so the command's collected
 * results are ready once ShowDialog returns. Menu and toolbar enabled and checked states are
 * recomputed by handlers registered with uiUpdate.
 */
namespace FileOrganiser
{
    using Classes;
    using Cultures;
    using Data;
    using Masks;
    using Filters;
    using Controls;
    using Previews;
    using Actions;
    using Preferences;
    using FileOrganiser.Threads;
    using FileOrganiser.Wizzards;
    using Infralution.Localization;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using System.IO;
    using System.Diagnostics;
    using System.Collections.Specialized;
    using System.Threading;
    using System.Timers;

    /// <summary>
    /// Each tree node's Tag holds one ISortValue, and GetLevelAtNode, GetNodeAtLevel and
    /// GetLevelRelation convert between nodes and root-first value paths; every exchange with the
    /// worker threads about "which part of the tree" uses such a path, compared level by level on
    /// the Value string.
    /// </summary>
    public class MainForm : Form
    {
        #region constants
        /// <summary>
        /// Used by OnDisplayItem to throttle list refreshes: the first 50 items each update
        /// VirtualListSize and the status text, after that only items whose running count is a
        /// multiple of 10 do, so counts 50, 60, 70 refresh and 51 to 59 do not.
        /// </summary>
        private const int    BatchCount = 10;
        #endregion
        #region globals
        /// <summary>
        /// Four size lists (96, 48, 32 and 16 pixels) added in the constructor; SetView picks the
        /// large and small lists the view shows, and a row has a single ImageIndex read against
        /// whichever list is in use, which is why OnDisplayItem and OnThumb add an image to every
        /// size they are given.
        /// </summary>
        public ImageLs imageLists = new ImageLs();
        /// <summary>
        /// Holds the per-control refresh handlers registered in the constructor; the enabled and
        /// checked states of menus and buttons are set there, not in the click handlers.
        /// </summary>
        private UIUpdate uiUpdate = new UIUpdate();

        /// <summary>
        /// Full paths gathered by the select callbacks of copy, cut and drag; this is what goes on
        /// the clipboard or into the drag data object.
        /// </summary>
        private StringCollection scCBFiles = new StringCollection();
        /// <summary>
        /// FileInfoEx objects gathered by the drag and copy callbacks; TransferNode passes this
        /// list as the source items of a tree-to-tree transfer, and DragDropItems empties it after
        /// the drag ends.
        /// </summary>
        private List<FileInfoEx> lsCBItems = new List<FileInfoEx>();
        /// <summary>
        /// Folders already opened during one "open containing folder" run, so each folder is opened
        /// once; cleared at the start and at the end of the run.
        /// </summary>
        private HashSetEx<string> hsCFolders = new HashSetEx<string>(null);

        /// <summary>
        /// The wizard panel; its Mode is NONE while hidden, and several handlers test that to
        /// decide whether to reflow it, show it or leave it.
        /// </summary>
        private Wizzard Wizz = null;

        /// <summary>
        /// Wait form of the current modal command; CloseWaitForm closes it from the threads' end
        /// callbacks, and it is set back to null after ShowDialog returns.
        /// </summary>
        private WaitForm wf = null;
        /// <summary>
        /// Separate wait form for the empty check and the clear of the file organiser, closed by
        /// CloseWaitFormCheck, so those short jobs can run while wf belongs to another command.
        /// </summary>
        private WaitForm wfCheck = null;

        /// <summary>
        /// Started in MainForm_Load and joined by the closing thread before the form really closes.
        /// </summary>
        private CheckerThread checkerThread = null;

        /// <summary>
        /// Worker created on the first close request that signals and joins every other thread,
        /// then asks the UI thread to close again.
        /// </summary>
        private static Thread closingThread = null;
        /// <summary>
        /// Set on the first close request and not reset; it lets the second FormClosing through.
        /// </summary>
        private bool   bClosing    = false;

        /// <summary>
        /// Worker threads, each created, wired to its callbacks and started in the constructor, and
        /// joined in turn when the form closes.
        /// </summary>
        private OrganiseThread organiseThread = null;
        private DisplayThread displayThread = null;
        private ThumbThread thumbThread = null;
        private SelectThread selectThread = null;
        /// <summary>
        /// Public, unlike its siblings; its removal callbacks OnRemoveItemBegin, OnRemoveItem and
        /// OnRemoveItemEnd update the tree and list.
        /// </summary>
        public RemoveThread removeThread = null;
        private TransferThread transferThread = null;

        /// <summary>
        /// Column sets for the Details view (seven columns) and the Tile view (two); built with
        /// localized headers by ReloadColumns and swapped in by SetColumns.
        /// </summary>
        private ColumnHeader[] chcFull = null;
        private ColumnHeader[] chcTile = null;

        /// <summary>
        /// While true, tvFolders_AfterSelect does not reload the file list; set when the tree
        /// selection is moved only for a context menu or a drag, and cleared by
        /// contextMenuStrip_Closed or DragDropItems.
        /// </summary>
        private bool bFakeNodeSelect = false;
        /// <summary>
        /// Node the context menu acts on; GetActiveNode returns it when the command came from the
        /// context menu.
        /// </summary>
        private TreeNode tnRClickedNode = null;
        /// <summary>
        /// Node whose files are in the list; GetActiveNode returns it for main menu, toolbar and
        /// keyboard commands.
        /// </summary>
        private TreeNode tnSelectedNode = null;
        /// <summary>
        /// Flag set combined with |= during one removal run; OnRemoveItemBegin resets it to STAY
        /// and OnRemoveItemEnd tests it for REDO.
        /// </summary>
        private ESelectionState eTVSelectionState = ESelectionState.STAY;

        /// <summary>
        /// Splitter positions stored before a culture switch and written back by OnChangeLanguage,
        /// so the panes keep their size across the switch.
        /// </summary>
        private int splitContainerMainSplitterDistance = 0;
        private int splitContainerHSplitterDistance = 0;
        private int splitContainerVSplitterDistance = 0;

        /// <summary>
        /// List position the thumbnail scan has reached; OnThumbFI and OnThumb advance it,
        /// OnRemoveItem moves it back when an earlier row disappears, and ClearFilesList resets it
        /// to 0.
        /// </summary>
        private int iThumbIndex = 0;
        /// <summary>
        /// Start of the list view's cached range when the scan last began; a different iCacheStart
        /// restarts the scan from the new range.
        /// </summary>
        private int iThumbFirstIndex = 0;

        /// <summary>
        /// Clears the preview one second after the list loses its selection; configured on first
        /// use in lsFilesSelectedIndexChanged.
        /// </summary>
        private System.Timers.Timer imgTimer = new System.Timers.Timer();
        /// <summary>
        /// Number of fixed View menu items, recorded by the first ReloadFiltersMenu call; -1 until
        /// then, and filter menus are kept above those fixed items.
        /// </summary>
        private int iFiltersCount = -1;
        /// <summary>
        /// Combo selection when its drop-down opened in editable mode, compared on close to see
        /// whether the user picked another entry.
        /// </summary>
        private int iOpenIndex = -1;
        /// <summary>
        /// Combo selection after the last change, used to step back off the "edit" entry.
        /// </summary>
        private int iLastSelection = -1;
        #endregion
        #region controls
        private System.ComponentModel.IContainer components = null;
        private MenuStrip menuStrip;
        private StatusStrip statusStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem addFolderToolStripMenuItem;
        private ToolStripMenuItem addFilesToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem thumbToolStripMenuItem;
        private ToolStripMenuItem tilesToolStripMenuItem;
        private ToolStripMenuItem iconsToolStripMenuItem;
        private ToolStripMenuItem listToolStripMenuItem;
        private ToolStripMenuItem detailsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripStatusLabel toolStripStatusLabel;
        private SplitContainerEx splitContainerH;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripMenuItem cutToolStripMenuItem1;
        private ToolStripMenuItem copyToolStripMenuItem1;
        private ToolStripMenuItem pasteToolStripMenuItem1;
        private ToolStripMenuItem openContainingFolderToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ImageList imageList16x16;
        private ToolStripMenuItem viewToolStripMenuItem1;
        private ToolStripMenuItem thumbnailToolStripMenuItem;
        private ToolStripMenuItem tileToolStripMenuItem;
        private ToolStripMenuItem iconsToolStripMenuItem1;
        private ToolStripMenuItem listToolStripMenuItem1;
        private ToolStripMenuItem detailsToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem removeToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem toolsToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem9;
        private SplitContainerEx splitContainerV;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem langiagesToolStripMenuItem;
        private CultureManager cultureManager;
        private ImageList imageList32x32;
        private ListViewEx lsFiles;
        private TreeViewISortValue tvFolders;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private ToolStripMenuItem clearToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem exportCopyToolStripMenuItem;
        private ToolStripMenuItem exportMoveToolStripMenuItem;
        private ToolStripMenuItem exportCopyToolStripMenuItem1;
        private ToolStripMenuItem exportMoveToolStripMenuItem1;
        private ToolStrip toolStrip;
        private ToolStripComboBoxEx toolStripComboBoxExts;
        private ToolStripButton toolStripButtonAddFiles;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonClear;
        private ToolStripButton toolStripButtonRefresh;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonCut;
        private ToolStripButton toolStripButtonCopy;
        private ToolStripButton toolStripButtonPaste;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonRemove;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripButtonECopy;
        private ToolStripButton toolStripButtonEMove;
        private ToolStripSeparator toolStripButton1;
        private ToolStripButton toolStripButtonAbout;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton toolStripButtonAddFolder;
        private SplitContainerEx splitContainerMain;
        private ToolStrip toolStripRight;
        private ToolStripButton toolStripButtonDate;
        private ToolStripButton toolStripButtonExt;
        private ToolStripButton toolStripButtonLic;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripButtonPrv;
        private Preferences.Preferences preferencesTab;
        private ToolStripButton toolStripButtonFilters;
        private ToolStripMenuItem profilesToolStripMenuItem;
        private ToolStripMenuItem imageModeToolStripMenuItem;
        private ToolStripMenuItem videoModeToolStripMenuItem;
        private ToolStripMenuItem audioModeToolStripMenuItem;
        private ToolStripMenuItem allModeToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ImageList imageListGM;
        private ToolStripMenuItem helpWebToolStripMenuItem;
        private ToolStripButton toolStripButtonHelp;
        private ToolStripMenuItem wizzardToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripButton toolStripButtonWizzard;
        private ToolStripSeparator toolStripSeparator7;
        private PreviewTab previewTab;
        private Button btnCancelOrganise;
        private Button btnCancelSelect;
        private Label lbOrganiseProgress;
        private Label lbSelectProgress;
        private Panel pnlOrganiseStatus;
        private Panel pnlSelectStatus;
        private ToolStripMenuItem licenseToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem renameToolStripMenuItem;
        private ToolStripMenuItem restoreToolStripMenuItem;
        #endregion
        #region image lists validation

        /// <summary>
        /// Signature for marshalling CloseWaitFormCheck onto the UI thread through Invoke.
        /// </summary>
        private delegate void CloseWaitFormDelegate();
        /// <summary>
        /// Start delegate of the wait form shown by IsOrganiserEmpty: it returns at once and leaves
        /// the work to a new thread, which stores the answer in wfCheck.oResult and then closes the
        /// form; the oResult parameter is not written here.
        /// </summary>
        private bool CheckOrganiserEmpty(ref object oResult)
        {
            // The thread reads wfCheck at run time, so IsOrganiserEmpty assigns the field before
            // ShowDialog starts this delegate.
            Thread threadCheck = new Thread(new ThreadStart(delegate 
                {
                    wfCheck.oResult = Program.Config.fileOrganiser.IsEmpty();
                    // Invoke blocks this worker until the UI thread has run CloseWaitFormCheck;
                    // that can happen because ShowDialog keeps the UI thread pumping messages.
                    this.Invoke(new CloseWaitFormDelegate(CloseWaitFormCheck));                    
                }
             ));
             threadCheck.Start();
             return true;
        }
        /// <summary>
        /// Same pattern as CheckOrganiserEmpty, but the worker empties the file organiser and
        /// stores no result.
        /// </summary>
        private bool ClearOrganiserData(ref object oResult)
        {
            Thread threadCheck = new Thread(new ThreadStart(delegate
            {
                Program.Config.fileOrganiser.Clear();
                this.Invoke(new CloseWaitFormDelegate(CloseWaitFormCheck));
            }
             ));
            threadCheck.Start();
            return true;
        }
        /// <summary>
        /// Key to position table for the designer's 16x16 list and the first positions of the 32x32
        /// list; the image index helpers below and CheckImageList use it, so a key added to the
        /// designer list needs an entry here at the same position. For example "fimage" maps to 1
        /// and "folderalias" to 14.
        /// </summary>
        private static Dictionary<string, int> dcImageKeyPos = new Dictionary<string, int>
	    {
	        {"folder"   ,0},
	        {"fimage"   ,1}, 
	        {"fvideo"   ,2},
            {"faudio"   ,3},
	        {"file"     ,4},
	        {"image"    ,5},
	        {"video"    ,6},
            {"audio"    ,7},
            {"filter"   ,8},
            {"action"   ,9},
            {"usflag"   ,10},
            {"stop"     ,11},
            {"formatter",12},
            {"formation",13},
            {"folderalias",14}
	    };
        /// <summary>
        /// Walks the keys of an image list and compares each key's index with the position in
        /// dcImageKeyPos; a mismatch or a key absent from the table adds a line to the message.
        /// Keys in the table that the list does not name are not reported, so the shorter 32x32
        /// list passes with positions 0 to 7 only.
        /// </summary>
        private bool CheckImageList(ImageList il)
        {
            string sMessage = "";
            for (int i = 0; i < il.Images.Keys.Count; i++)
            {
                if (dcImageKeyPos.ContainsKey(il.Images.Keys[i]))
                {
                    // Both numbers go into the message: the table's position first, then the index
                    // the key actually has in the list.
                    if (dcImageKeyPos[il.Images.Keys[i]]!=i)
                    {
                        sMessage = sMessage + "Wrong position " + dcImageKeyPos[il.Images.Keys[i]] + " for key " + il.Images.Keys[i] + ". Should be " + i + "\r\n";
                    }
                }
                else
                {
                    sMessage = sMessage + "Missing key " + il.Images.Keys[i] + "\r\n";
                }
            }
            // All problems of one list are shown together in a single warning box.
            if (sMessage!="")
            {
                MsgBox.Show(sMessage, "Image Dictionary", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // True when every key of the list matched; the constructor ignores the result, so a
            // mismatch only warns.
            return (sMessage == "");
        }
        #endregion

        /// <summary>
        /// Reports whether the first close request has been received.
        /// </summary>
        public bool IsClosing()
        {
            return bClosing;
        }
      
        #region events

        /// <summary>
        /// The context menu is shared by the tree and the list, so its items are shown, hidden or
        /// enabled from which of the two has focus: view choices only for the list, rename for a
        /// right-clicked tree node.
        /// </summary>
        private void contextMenuStrip_UpdateUI(object sender, EventArgs e)
        {
            viewToolStripMenuItem1.Visible = !tvFolders.Focused;
            toolStripMenuItem6.Visible     = !tvFolders.Focused;
           
            // Restore is offered only for a node carrying the alias icon, which SetNodeAlias sets
            // when a node gets an alias.
            restoreToolStripMenuItem.Visible = (tvFolders.Focused && tnRClickedNode!=null && tnRClickedNode.ImageIndex == GetImageIndex("folderalias"));
            renameToolStripMenuItem.Visible = (tvFolders.Focused && tnRClickedNode!=null);
            toolStripMenuItem12.Visible = (tvFolders.Focused && tnRClickedNode!=null);
           
            // A command target exists when the focused list has selected rows, or the focused tree
            // has a right-clicked node.
            bool bFileActive = (lsFiles.SelectedIndices.Count > 0 && lsFiles.Focused) || (tnRClickedNode != null && tvFolders.Focused);
                
            openContainingFolderToolStripMenuItem.Enabled = bFileActive;
            removeToolStripMenuItem1.Enabled = bFileActive;
            toolsToolStripMenuItem1.Enabled = bFileActive;

            cutToolStripMenuItem1.Enabled = bFileActive;
            copyToolStripMenuItem1.Enabled = bFileActive;
            // Paste follows the clipboard listener's flag, independent of focus.
            pasteToolStripMenuItem1.Enabled = ClipbioardListener.FileData;

            thumbnailToolStripMenuItem.Checked = (lsFiles.ViewType == ListViewEx.EView.Thumbs);
            tileToolStripMenuItem.Checked      = (lsFiles.ViewType == ListViewEx.EView.Tile);
            iconsToolStripMenuItem1.Checked    = (lsFiles.ViewType == ListViewEx.EView.Icons);
            listToolStripMenuItem1.Checked     = (lsFiles.ViewType == ListViewEx.EView.List);
            detailsToolStripMenuItem1.Checked  = (lsFiles.ViewType == ListViewEx.EView.Details);
        }

        /// <summary>
        /// Ticks the preference buttons that match the open preferences tab and the preview button
        /// while the preview is visible.
        /// </summary>
        private void toolStripRight_UpdateUI(object sender, EventArgs e)
        {
            // Positions 0 to 3 of toolStripRight are the four buttons whose Tag is set to a
            // preferences tab in the constructor; the separator and the preview button come after
            // them.
            for (int i = 0; i < 4; i++)
            {
                ToolStripButton tsb = (toolStripRight.Items[i] as ToolStripButton);
                if (tsb != null && tsb.Tag != null)
                {
                    // A button is checked only while the preferences panel is visible and showing
                    // the tab stored in that button's Tag.
                    tsb.Checked = preferencesTab.Visible == true && preferencesTab.Tab == (uint)tsb.Tag;
                }
            }
            toolStripButtonPrv.Checked = previewTab.Visible == true;
        }
        /// <summary>
        /// Uses the mask's Code directly as the key; a null mask, a null code or a code missing
        /// from the table falls back to "file". For example Code "image" gives 5 and Code "xyz"
        /// gives 4.
        /// </summary>
        public static int GetMaskFileImageIndex(IMask m)
        {
            string sMask = "";
            if (m != null)
            {
                sMask = m.Code ?? "";
            }
            if (!dcImageKeyPos.ContainsKey(sMask))
            {
                sMask = "file";
            }
            return dcImageKeyPos[sMask];
        }
        /// <summary>
        /// Prefixes the mask's Code with "f" to find its folder icon, so "video" looks up "fvideo"
        /// and gives 2; a null mask looks up "f", which is absent, and falls back to "folder" at 0.
        /// </summary>
        public static int GetMaskFolderImageIndex(IMask m)
        {
            string sMask = "";
            if (m != null)
            {
                sMask = m.Code ?? "";
            }
            sMask = "f" + sMask;
            if (!dcImageKeyPos.ContainsKey(sMask))
            {
                sMask = "folder";
            }
            return dcImageKeyPos[sMask];
        }
        /// <summary>
        /// Unknown codes return 99 instead of throwing; no key in the table maps to 99.
        /// </summary>
        public static int GetImageIndex(string sCode)
        {
            if (!dcImageKeyPos.ContainsKey(sCode))
            {
                return 99;
            }
            return dcImageKeyPos[sCode];
        }
        /// <summary>
        /// Recomputes the main toolbar: wizard toggle, edit buttons, export buttons, mode ticks and
        /// the icons of the add buttons, which follow the current mask.
        /// </summary>
        private void toolStrip_UpdateUI(object sender, EventArgs e)
        {
            toolStripButtonWizzard.Checked     = (Wizz.Mode != TabControlEx.EMode.NONE);
            wizzardToolStripMenuItem.Checked   = (Wizz.Mode != TabControlEx.EMode.NONE);
            
            // Clear and refresh are offered only when the data organiser holds something.
            toolStripButtonClear.Enabled     = !Program.Config.dataOrganiser.Empty();
            toolStripButtonRefresh.Enabled   = !Program.Config.dataOrganiser.Empty();

            // Cut, copy and remove use the same test: the focused tree has a selected node, or the
            // focused list has at least one selected row.
            toolStripButtonCut.Enabled       = (tvFolders.Focused && tnSelectedNode != null) || (lsFiles.Focused  && lsFiles.SelectedIndices != null && lsFiles.SelectedIndices.Count > 0);
            toolStripButtonCopy.Enabled      = (tvFolders.Focused && tnSelectedNode != null) || (lsFiles.Focused  && lsFiles.SelectedIndices != null && lsFiles.SelectedIndices.Count > 0);
            toolStripButtonPaste.Enabled     = ClipbioardListener.FileData;

            // updating the UI on each tick will consumue too much CPU ...
            // so let only when the mask has changed
            string sMask="";
            // The current mask's code is compared with the one remembered in
            // fileToolStripMenuItem.Tag; OnChangeLanguage sets that Tag to "" so the icons are
            // reloaded after a culture switch unless the code itself is empty.
            if (Program.Config.maskFactory.Mask!=null)
            {
                sMask = Program.Config.maskFactory.Mask.Code ?? "";
            }
            if (fileToolStripMenuItem.Tag == null || (fileToolStripMenuItem.Tag.ToString() != sMask))
            {
                toolStripButtonAddFolder.Image= imageList32x32.Images[GetMaskFolderImageIndex(Program.Config.maskFactory.Mask)];   
                addFolderToolStripMenuItem.Image= imageList16x16.Images[GetMaskFolderImageIndex(Program.Config.maskFactory.Mask)];         
                toolStripButtonAddFiles.Image= imageList32x32.Images[GetMaskFileImageIndex(Program.Config.maskFactory.Mask)];
                addFilesToolStripMenuItem.Image= imageList16x16.Images[GetMaskFileImageIndex(Program.Config.maskFactory.Mask)];
                // The File menu shows the same small icon as the add-files item.
                fileToolStripMenuItem.Image = addFilesToolStripMenuItem.Image;
                // Remembered so the next pass skips the image swaps while the mask stays the same.
                fileToolStripMenuItem.Tag = sMask;
            }

            toolStripButtonRemove.Enabled    = (tvFolders.Focused && tnSelectedNode != null) || (lsFiles.Focused && lsFiles.SelectedIndices != null && lsFiles.SelectedIndices.Count > 0);
            
            // Export copy and move need something in the tree or the list.
            toolStripButtonECopy.Enabled     = (tvFolders.Nodes.Count>0 || lsFiles.Items.Count > 0);
            toolStripButtonEMove.Enabled     = (tvFolders.Nodes.Count>0 || lsFiles.Items.Count > 0);
            
            // Exactly one profile item is ticked, the one matching Program.Mode.
            imageModeToolStripMenuItem.Checked = Program.Mode == Program.EMode.Image;
            videoModeToolStripMenuItem.Checked = Program.Mode == Program.EMode.Video;
            audioModeToolStripMenuItem.Checked = Program.Mode == Program.EMode.Audio;
            allModeToolStripMenuItem.Checked   = Program.Mode == Program.EMode.All;
        }

        /// <summary>
        /// Main Edit menu state; unlike the context menu it tests tnSelectedNode, because main menu
        /// commands pass RClick false and so act on the selected node.
        /// </summary>
        private void editToolStripMenuItem_UpdateUI(object sender, EventArgs e)
        {
            bool bFileActive = (lsFiles.SelectedIndices.Count > 0 && lsFiles.Focused) || (tnSelectedNode != null && tvFolders.Focused);

            // Clear needs something on screen, while refresh needs data in the data organiser.
            clearToolStripMenuItem.Enabled = (tvFolders.Nodes.Count > 0 || lsFiles.Items.Count > 0);
            refreshToolStripMenuItem.Enabled = !Program.Config.dataOrganiser.Empty();
            
            cutToolStripMenuItem.Enabled = bFileActive;
            copyToolStripMenuItem.Enabled = bFileActive;
            pasteToolStripMenuItem.Enabled = ClipbioardListener.FileData;

            removeToolStripMenuItem.Enabled = bFileActive;
        }

        /// <summary>
        /// Recursively ticks the menu item whose Tag is the current filter and every submenu above
        /// it, returning whether the current filter was found under tsic. Items tagged with
        /// GroupMenu.SGInfo are neither ticked nor searched. For example, with View, Dates, Year
        /// and Year current, Year and Dates are ticked and true is returned to the View level.
        /// </summary>
        private bool OnFilters_UpdateUI(ToolStripItemCollection tsic)
        {
            bool bChecked = false;
            // A null collection counts as not containing the current filter.
            if (tsic == null)
            {
                return bChecked;
            }
            for (int i = 0; i < tsic.Count; i++)
            {
                if (tsic[i] is ToolStripMenuItem)
                {
                    // Each filter item is set explicitly, so an item ticked for an earlier filter
                    // is cleared here.
                    if (tsic[i].Tag != null && tsic[i].Tag is IFilter )
                    {
                        if (Program.Config.filterFactory.Filter == (tsic[i].Tag as IFilter))
                        {
                            bChecked = true;
                            
                        }
                        (tsic[i] as ToolStripMenuItem).Checked = (Program.Config.filterFactory.Filter == (tsic[i].Tag as IFilter));
                    } 
                    else if (tsic[i].Tag == null || !(tsic[i].Tag is GroupMenu.SGInfo))
                    {
                        // Any other submenu is searched, and ticked when its own items contain the
                        // current filter.
                        if (OnFilters_UpdateUI((tsic[i] as ToolStripMenuItem).DropDownItems))
                        {
                            (tsic[i] as ToolStripMenuItem).Checked = true;
                            bChecked = true;
                        }
                        else
                        {
                            (tsic[i] as ToolStripMenuItem).Checked = false;
                        }
                    }
                }
            }
            return bChecked;
        }
                
        /// <summary>
        /// Filter submenus are placed before the first separator of View, so the loop stops there
        /// and the view type items below are handled separately.
        /// </summary>
        private void viewToolStripMenuItem_UpdateUI(object sender, EventArgs e)
        {
            for (int i = 0; i < viewToolStripMenuItem.DropDownItems.Count; i++)
            {
                if (viewToolStripMenuItem.DropDownItems[i] is ToolStripSeparator)
                {
                    break;
                }
                (viewToolStripMenuItem.DropDownItems[i] as ToolStripMenuItem).Checked = OnFilters_UpdateUI((viewToolStripMenuItem.DropDownItems[i] as ToolStripMenuItem).DropDownItems);
            }
            // Exactly one view item is ticked, the one matching the list's ViewType; the context
            // menu copy does the same in contextMenuStrip_UpdateUI.
            thumbToolStripMenuItem.Checked = (lsFiles.ViewType == ListViewEx.EView.Thumbs);
            tilesToolStripMenuItem.Checked = (lsFiles.ViewType == ListViewEx.EView.Tile);
            iconsToolStripMenuItem.Checked = (lsFiles.ViewType == ListViewEx.EView.Icons);
            listToolStripMenuItem.Checked = (lsFiles.ViewType == ListViewEx.EView.List);
            detailsToolStripMenuItem.Checked = (lsFiles.ViewType == ListViewEx.EView.Details);
        }
        /// <summary>
        /// Every Tools item, designer and generated alike, needs something in the tree or the list.
        /// </summary>
        private void toolsToolStripMenuItem_UpdateUI(object sender, EventArgs e)
        {
            for (int i = 0; i < toolsToolStripMenuItem.DropDownItems.Count; i++)
            {
                toolsToolStripMenuItem.DropDownItems[i].Enabled = tvFolders.Nodes.Count > 0 || lsFiles.Items.Count > 0;
            }
        }

        /// <summary>
        /// A language item is ticked when its Tag, the culture folder name or the default culture's
        /// Name, equals the IETF tag of the current UI culture.
        /// </summary>
        private void langiagesToolStripMenuItem_UpdateUI(object sender, EventArgs e)
        {
            for (int i = 0; i < langiagesToolStripMenuItem.DropDownItems.Count; i++)
            {
                (langiagesToolStripMenuItem.DropDownItems[i] as ToolStripMenuItem).Checked =  (langiagesToolStripMenuItem.DropDownItems[i] as ToolStripMenuItem).Tag.ToString() == CultureManager.ApplicationUICulture.IetfLanguageTag.ToString();
            }
        }

        /// <summary>
        /// Adds the filter under nested submenus named by its categories, creating each level by
        /// text if absent. When exactly two levels remain, the first becomes a submenu holding a
        /// GroupMenu and the filter is then placed in that group under the last name. For
        /// ["Dates","Year"]: submenu Dates gets a GroupMenu and the filter joins group "Year". For
        /// ["Dates"]: a plain item inside Dates. For no categories: a plain item directly in tti.
        /// iIndex applies only at the top level; deeper levels append.
        /// </summary>
        private void AddFilterMenu(IFilter f, List<string> lsLevels, ToolStripMenuItem tti, int iIndex)
        {
            // End of the category path, or a parent that owns a group: the filter's own item is
            // created here.
            if (lsLevels == null || lsLevels.Count == 0 || tti.Tag is GroupMenu)
            {
                Image iImage = f.GetImage(true); if (iImage == null) { iImage = imageList16x16.Images[GetImageIndex("filter")]; }
                ToolStripMenuItem tsmi = new ToolStripMenuItem(f.GetName(), iImage);
                tsmi.Tag = f;
                tsmi.ToolTipText = f.GetDescription();
                tsmi.Click += new EventHandler(filterToolStripMenuItem_Click);
                // Inside a group only a single remaining category names the group; with none the
                // empty name is used.
                if (tti.Tag is GroupMenu)
                {
                    string sGroup = "";
                    if (lsLevels.Count == 1)
                    {
                        sGroup = lsLevels[0];
                    }
                    (tti.Tag as GroupMenu).Add(sGroup, false, tsmi);
                }
                else if (iIndex >= 0)
                {
                    // Top-level position given by ReloadFiltersMenu, which keeps filter menus
                    // above the fixed View items.
                    tti.DropDownItems.Insert(iIndex, tsmi);
                }
                else
                {
                    tti.DropDownItems.Add(tsmi);
                }
                return;
            }

            // Existing submenus are reused by their text, so filters sharing a first category end
            // up in the same submenu.
            string sLevel = lsLevels[0];
            ToolStripMenuItem tsmiLevel = null;
            foreach (ToolStripItem tsi in tti.DropDownItems)
            {
                if (tsi is ToolStripMenuItem && tsi.Text == sLevel)
                {
                    tsmiLevel = tsi as ToolStripMenuItem;
                    break;
                }
            }
            // A new level submenu gets the generic filter icon.
            if (tsmiLevel == null)
            {
                tsmiLevel = new ToolStripMenuItem(sLevel, imageList16x16.Images[GetImageIndex("filter")]);
                if (iIndex >= 0)
                {
                    tti.DropDownItems.Insert(iIndex, tsmiLevel);
                }
                else
                {
                    tti.DropDownItems.Add(tsmiLevel);
                }
            }
            // The group is attached once; later filters with the same two categories reuse it.
            if (lsLevels.Count == 2 && tsmiLevel.Tag == null)
            {
                tsmiLevel.Tag = new GroupMenu(tsmiLevel);
                (tsmiLevel.Tag as GroupMenu).imageList = imageListGM;
            }
            // Recurses with the first category removed and appends at deeper levels.
            AddFilterMenu(f, lsLevels.GetRange(1, lsLevels.Count - 1), tsmiLevel, -1);
        }

        /// <summary>
        /// The list view asks for a new range of items to cache, so the thumbnail thread is
        /// signalled; OnThumbFI then reads the range from lsFiles.iCacheStart and iCacheEnd.
        /// </summary>
        private void OnCacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
            thumbThread.Set();
        }

        /// <summary>
        /// Keeps the mask combo in line with the mask factory. For the entry holding the changed
        /// mask: EDIT renames it, DELETE selects the all mask first if it was selected and then
        /// removes it, SELECT selects it. A NEW mask is inserted before the first non-system mask
        /// or before the "new" and "edit" entries, so system masks stay on top; with no such place
        /// it is appended.
        /// </summary>
        public void OnMaskChange(IMask mask, EChange e)
        {
            for (int i = 0; i < toolStripComboBoxExts.Items.Count; i++)
            {
                CBItem cbi = toolStripComboBoxExts.Items[i] as CBItem;
                IMask M = cbi.Data as IMask;
                if (M != null)
                {
                    // Masks are matched by reference.
                    if (mask == M)
                    {
                        switch (e)
                        {
                            case EChange.EDIT:
                                {
                                    cbi.Text = mask.ToString();
                                }; break;
                            // Selecting another entry before removal raises the combo's index
                            // change, which moves the factory's current mask away from the deleted
                            // one.
                            case EChange.DELETE:
                                {
                                    // Only a selected entry needs the switch; removing an
                                    // unselected one leaves the selection alone.
                                    if (toolStripComboBoxExts.SelectedIndex == i)
                                    {
                                        CBSelectMask(Program.Config.maskFactory.AllMask);
                                    }
                                    toolStripComboBoxExts.Items.RemoveAt(i);
                                }; break;
                            // Selecting raises the combo's index change, which in turn writes the
                            // factory's current mask through SyncCBMask.
                            case EChange.SELECT:
                                {
                                    if (toolStripComboBoxExts.SelectedIndex != i)
                                    {
                                        CBSelectMask(Program.Config.maskFactory.Mask);
                                    }
                                }; break;
                        }
                        return;
                    }
                    // Reached for entries that are not the changed mask; only NEW acts on them.
                    if (e == EChange.NEW && M.Type != MaskFactory.EType.SYSTEM)
                    {
                        toolStripComboBoxExts.Items.Insert(i, new CBItem() { Text = mask.ToString(), Data = mask });
                        return;
                    }
                }
                else if (e == EChange.NEW)
                {
                    // The "new" and "edit" entries hold strings, not masks, so a new mask is
                    // placed before them.
                    toolStripComboBoxExts.Items.Insert(i, new CBItem() { Text = mask.ToString(), Data = mask });
                    return;
                }
            }
            // No position found inside the loop: the new mask goes at the end.
            if (e == EChange.NEW)
            {
                toolStripComboBoxExts.Items.Add(new CBItem() { Text = mask.ToString(), Data = mask });
            }
        }

        /// <summary>
        /// Reacts only to a filter being selected: every item set in the data organiser is switched
        /// to the factory's current filter, then organising is started again.
        /// </summary>
        public void OnFilterChange(IFilter filter, EChange e)
        {
            if (e != EChange.SELECT)
            {
                return;
            }
            // Cursor for GetNextInfo, starting at 0 and advanced by each call through ref; a null
            // result ends the walk.
            object oPos = 0;
            SInfo info = Program.Config.dataOrganiser.GetNextInfo(ref oPos);
            while (info != null)
            {
                info.Filter = Program.Config.filterFactory.Filter;
                info = Program.Config.dataOrganiser.GetNextInfo(ref oPos);
            }
            // The iFilter branch of RefreshAll clears the organiser and sets the filter without
            // calling DoOrganise itself.
            DoOrganise();
        }

        /// <summary>
        /// A formatter picked or changed in the Formatters tab regroups the tree when the current
        /// filter uses it.
        /// </summary>
        public void OnFormatterChange(Formatters.IFormatter formatter, EChange e)
        {
            // Other change kinds, and formatters not used by the current filter, are ignored;
            // RefreshAll may ask the user to confirm before clearing.
            if (e == EChange.SELECT && Program.Config.filterFactory.Filter.GetFormatter() == formatter)
                RefreshAll(Program.Config.filterFactory.Filter);
        }

        /// <summary>
        /// Returns keyboard focus to the wizard when it is open, otherwise to the tree and list
        /// split.
        /// </summary>
        private void SetFocus()
        {
            if (Wizz.Mode != TabControlEx.EMode.NONE)
            {
                Wizz.SetFocus();
                return;
            }
            splitContainerH.Focus();
        }
        /// <summary>
        /// Safe to call when no command form exists; DoEvents lets the pending close be processed
        /// right away.
        /// </summary>
        private void CloseWaitForm()
        {
            if (wf != null)
            {
                wf.CloseMe();
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Same as CloseWaitForm for the wait form of the empty check and the clear.
        /// </summary>
        private void CloseWaitFormCheck()
        {
            if (wfCheck != null)
            {
                wfCheck.CloseMe();
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Blocks the caller in a modal wait form until the worker in CheckOrganiserEmpty has
        /// stored the answer and closed the form.
        /// </summary>
        private bool IsOrganiserEmpty()
        {
            // Assigned before ShowDialog because the worker writes its answer through this field.
            wfCheck = new WaitForm(new WaitForm.WhatToDoDelegate(CheckOrganiserEmpty), null, null);
            wfCheck.ShowDialog(this);
            // The worker stores the result before invoking the close, so the value is present once
            // ShowDialog returns.
            bool bEmpty = (bool)wfCheck.oResult;
            wfCheck = null;
            return bEmpty;
        }
        /// <summary>
        /// Same modal pattern as IsOrganiserEmpty for emptying the file organiser.
        /// </summary>
        private void ClearOrganiser()
        {
            wfCheck = new WaitForm(new WaitForm.WhatToDoDelegate(ClearOrganiserData), null, null);
            wfCheck.ShowDialog(this);
            wfCheck = null;
        }

        /// <summary>
        /// Watches clipboard change messages so rows marked as cut go back to normal once the
        /// clipboard no longer holds this form's cut.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (ClipbioardListener.IsClipboardUpdated(m))
            {
                // By default any clipboard change resets the cut marking in the list.
                bool bRefresh = true;
                // OnSelectItemCutEnd stores "cut" under the "FileFormation" format; while that
                // marker is on the clipboard the marking is kept.
                if (Clipboard.ContainsData("FileFormation"))
                {
                    bRefresh = Clipboard.GetData("FileFormation").ToString() != "cut";
                }
                // The message itself is still passed to the base class below.
                if (bRefresh)
                {
                    lsFiles.RefreshCut(false);
                }
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Registration follows the window handle: it is made when a handle is created and removed
        /// when it is destroyed, so a recreated handle is registered again.
        /// </summary>
        private void MainForm_HandleCreated(object sender, EventArgs e)
        {
            ClipbioardListener.Register(this);
        }
        private void MainForm_HandleDestroyed(object sender, EventArgs e)
        {
            ClipbioardListener.Unregister(this);
        }
        /// <summary>
        /// Adds or removes the demo suffix on the title depending on the license, and shows the
        /// license menu item only when unlicensed. Calling it repeatedly is harmless: the suffix is
        /// detected before it is added, so it never appears twice.
        /// </summary>
        public void OnLicenseChange()
        {
            // The suffix is " - " followed by the localized demo text.
            string sDemo = " - " + Texts.DemoVersion;
            bool bHasDemo = false;
            // Only a title longer than the suffix is tested, so a title made of the suffix alone
            // does not count as carrying it.
            if (this.Text.Length > sDemo.Length)
            {
                bHasDemo = this.Text.Substring(this.Text.Length - sDemo.Length) == sDemo;
            }
            // Licensed: strip the suffix if present.
            if (Program.License.Licensed)
            {
                if (bHasDemo)
                {
                    this.Text = this.Text.Substring(0, this.Text.Length - sDemo.Length);
                }
            }
            else if (!bHasDemo)
            {
                // Unlicensed and the suffix missing: append it.
                this.Text += sDemo;
            }
            // The license item is hidden once a license is present.
            licenseToolStripMenuItem.Visible = !Program.License.Licensed;
        }
        /// <summary>
        /// Any new title gets the demo suffix reapplied straight away.
        /// </summary>
        private void SetTitle(string sTitle)
        {
            this.Text = sTitle;
            OnLicenseChange();
        }
        #endregion

        /// <summary>
        /// Builds the window in a fixed order: controls, event wiring, tool and language menus,
        /// panel layout, the worker threads, the image lists, the default view, the wizard and
        /// preferences, then mode and language. Later steps rely on earlier ones: SetView reads the
        /// image lists, OnModeChanged and OnChangeLanguage read Wizz, and SetStatusBar and
        /// ClearFilesList use the threads.
        /// </summary>
        public MainForm()
        {
            // Designer setup; among other things it loads the image lists whose key order
            // CheckImageList checks below.
            InitializeComponent();
            
            // tree view
            tvFolders.InvalidChars = MaskFactory.InvalidOSNameChars;
            // Dragging one tree node onto another is handled as a transfer by TransferNode.
            tvFolders.OnDragNode += new TreeViewISortValue.DragNodeDelegate(TransferNode);

            // A license change updates the title suffix and the license menu item.
            Program.License.OnLicenseChange += new Licenses.License.OnLicenseChangeDelegate(OnLicenseChange);
            // Clipboard listener registration is tied to the handle lifetime.
            HandleCreated += new EventHandler(MainForm_HandleCreated);
            HandleDestroyed += new EventHandler(MainForm_HandleDestroyed);
            // toolstrip
            toolStripComboBoxExts.InvalidChars = MaskFactory.InvalidMaskChars;

            // dock
            lsFiles.Dock              = DockStyle.Fill;
            pnlOrganiseStatus.Dock    = DockStyle.Bottom;
            tvFolders.Dock            = DockStyle.Fill;
            pnlSelectStatus.Dock      = DockStyle.Bottom;
            // All panes fill their containers; the two status panels dock at the bottom of the
            // tree and list panes and stay hidden until SetStatus shows them.
            splitContainerH.Dock      = DockStyle.Fill;
            previewTab.Dock           = DockStyle.Fill;
            splitContainerV.Dock      = DockStyle.Fill;
            preferencesTab.Dock       = DockStyle.Fill;
            splitContainerMain.Dock   = DockStyle.Fill;
            
            // preview tab
            previewTab.OnPrevItem += new PreviewTab.OnItemDelegate(PrevItem);
            previewTab.OnNextItem += new PreviewTab.OnItemDelegate(NextItem);
            previewTab.Restore += new TabControlEx.OnNotifyDelegate(restorePreview);
            previewTab.Extend += new TabControlEx.OnNotifyDelegate(extendPreview);
            previewTab.Close += new TabControlEx.OnNotifyDelegate(closePreview);
            // Init precedes InitThread, which receives this form.
            previewTab.Init();
            // The preview's image thread is also signalled and joined when the form closes.
            previewTab.InitThread(this);
            

            // must call CheckImageList, in order to delete operational difference in image lists
            // on resize we browse all keys, but use index to retrieve a specific image
            // if the index is not valid, we have an incorrect operation
            MaskFactory.OnMaskChange += new MaskFactory.OnMaskChangeDelegate(OnMaskChange);
            FilterFactory.OnFilterChange += new FilterFactory.OnFilterChangeDelegate(OnFilterChange);
            Formatters.FormatterFactory.OnFormatterChange += new Formatters.FormatterFactory.OnFormatterChangeDelegate(OnFormatterChange);
            // Results are not used; a mismatch only shows a warning.
            CheckImageList(imageList16x16);
            CheckImageList(imageList32x32);

            // Selection changes update the status text and the preview through
            // lsFilesSelectedIndexChanged.
            lsFiles.OnSelectedIndicesChange += new ListViewEx.OnSelectedIndicesChangeDelegate(lsFilesSelectedIndexChanged);
            lsFiles.CacheVirtualItems += new CacheVirtualItemsEventHandler(OnCacheVirtualItems);
            // Leaving the mask combo turns typed text into a mask through SyncCBMask.
            toolStripComboBoxExts.LostFocus += new EventHandler(toolStripComboBoxExts_LostFocus);
            // Attached to the hosted ComboBox, since the ToolStrip wrapper is the item seen by the
            // designer.
            toolStripComboBoxExts.ComboBox.SelectedIndexChanged += new EventHandler(toolStripComboBoxExts_SelectedIndexChanged);

            // Qui
            uiUpdate.Set(contextMenuStrip, new EventHandler(contextMenuStrip_UpdateUI));
            // Each control is paired with the handler that sets its enabled and checked states.
            uiUpdate.Set(toolStrip, new EventHandler(toolStrip_UpdateUI));
            uiUpdate.Set(toolStripRight, new EventHandler(toolStripRight_UpdateUI));
            uiUpdate.Set(editToolStripMenuItem, new EventHandler(editToolStripMenuItem_UpdateUI));
            uiUpdate.Set(viewToolStripMenuItem, new EventHandler(viewToolStripMenuItem_UpdateUI));
            uiUpdate.Set(toolsToolStripMenuItem, new EventHandler(toolsToolStripMenuItem_UpdateUI));
            uiUpdate.Set(langiagesToolStripMenuItem, new EventHandler(langiagesToolStripMenuItem_UpdateUI));

            // actions
            for (int i = 2; i < Program.Config.actionFactory.Actions.Count; i++)
            {
                // sus menu
                IAction AI = Program.Config.actionFactory.Actions[i];
                // Actions from index 2 upwards each get two items, one in the Tools menu and one
                // in the context menu's tools submenu, with Tag holding the action index.
                // Positions 0 and 1 are the designer's export items, tagged "0" and "1", so item i
                // matches action i in both menus; OnChangeLanguage relies on that when renaming.
                Image iImage = AI.GetImage(true); if (iImage == null) { iImage = imageList16x16.Images[GetImageIndex("action")]; }
                ToolStripMenuItem tsmi = new ToolStripMenuItem(AI.GetName(), iImage);
                // An int here, a string on the designer items; Convert.ToInt32 in the click
                // handlers accepts both.
                tsmi.Tag = i;
                tsmi.ToolTipText = AI.GetDescription();
                tsmi.Click += new EventHandler(actionToolStripMenuItem_Click);
                toolsToolStripMenuItem.DropDownItems.Add(tsmi);

                // select menu
                tsmi = new ToolStripMenuItem(AI.GetName(), iImage);
                // Same action, but the context menu handler runs it on the right-clicked target.
                tsmi.Tag = i;
                tsmi.ToolTipText = AI.GetDescription();
                tsmi.Click += new EventHandler(actionSelectToolStripMenuItem_Click);
                toolsToolStripMenuItem1.DropDownItems.Add(tsmi);
            }

            // languages
            List<string> lsDirs = Directory.GetDirectories(Program.Path).ToList();
            // Every subfolder of the program folder whose name is a culture name becomes a
            // language entry, listed in case-insensitive name order.
            lsDirs.Sort(StringComparer.OrdinalIgnoreCase);
            int iDirsAdded = 0;
            foreach (string sDir in lsDirs)
            {
                DirectoryInfo di = new DirectoryInfo(sDir);
                try
                {
                    // GetCultureInfo throws for a name that is no culture, and the empty catch
                    // below then skips that folder.
                    CultureInfo oCulture = CultureInfo.GetCultureInfo(di.Name);
                    if (oCulture != null)
                    {
                        ToolStripItem tsmi = new ToolStripMenuItem(oCulture.DisplayName);
                        // The first image found in the folder, trying these patterns in turn,
                        // becomes the menu icon.
                        string[] asExtensions = new[] { "*.png", "*.bmp", "*.jpeg", "*.gif" };
                        foreach (string sEx in asExtensions)
                        {
                            // A file that cannot be loaded throws out of this loop to the outer
                            // catch, so that culture gets no menu entry at all.
                            string[] asFiles = Directory.GetFiles(sDir, sEx);
                            foreach (string sFile in asFiles)
                            {
                                // Replaced just below by a 16x16 copy.
                                tsmi.Image = System.Drawing.Image.FromFile(sFile);
                                if (tsmi.Image != null)
                                {
                                    // The full-size image is disposed once the resized copy
                                    // exists.
                                    using (System.Drawing.Image image = tsmi.Image)
                                        tsmi.Image = Imaging.ResizeImage(image, 16, 16);
                                    break;
                                }
                            }
                            if (tsmi.Image != null)
                            {
                                break;
                            }
                        }
                        // The culture name goes in Tag; languageToolStripMenuItem_Click builds the
                        // CultureInfo from it and the update handler compares it to tick the item.
                        tsmi.Tag = di.Name;
                        tsmi.Click += new EventHandler(languageToolStripMenuItem_Click);
                        // Inserted in order at the top of the menu, before anything the designer
                        // placed there.
                        langiagesToolStripMenuItem.DropDownItems.Insert(iDirsAdded, tsmi);
                        iDirsAdded++;
                    }
                }
                catch
                {
                }
            }
            // The default culture is offered only when at least one translation folder exists;
            // with none the whole Languages menu is hidden.
            if (iDirsAdded > 0)
            {
                // The default entry is inserted at position 0 with its own icon.
                if (Program.DefaultCultureInfo != null)
                {
                    ToolStripItem tsmi;
                    // Its label is the display name plus " (default) ".
                    tsmi = new ToolStripMenuItem(Program.DefaultCultureInfo.DisplayName + " (default) ");
                    tsmi.Tag = Program.DefaultCultureInfo.Name;
                    tsmi.Image = imageList16x16.Images[GetImageIndex("usflag")];
                    tsmi.Click += new EventHandler(languageToolStripMenuItem_Click);
                    langiagesToolStripMenuItem.DropDownItems.Insert(0, tsmi);
                }
            }
            else
            {
                // No language folders: the Languages menu is hidden.
                langiagesToolStripMenuItem.Visible = false;
            }
            
            // remeber this parameter after language change
            splitContainerMain.FixedPanel = FixedPanel.Panel2;
            // These fixed panels keep their size when the window is resized, the preferences and
            // preview panes and the tree pane.
            splitContainerH.FixedPanel    = FixedPanel.Panel1;
            splitContainerV.FixedPanel    = FixedPanel.Panel2;
            
            // set splitContainerV.Paenl2 ( preview )
            splitContainerV.SplitterDistance = splitContainerV.Height - splitContainerV.SplitterWidth - previewTab.MinHeight();
            // The preview pane starts collapsed; toolStripButtonPrv_Click opens it.
            splitContainerV.Panel2Collapsed = true;
            splitContainerV.Panel2.Hide();

            // set splitContainerMain.Paenl2 ( formations displayer )
            
            splitContainerMain.Panel2Collapsed = true;
            // The preferences pane starts collapsed too and may shrink to nothing;
            // radioRightToolStripButton opens it.
            splitContainerMain.Panel2.Hide();
            splitContainerMain.Panel2MinSize = 0; 

            //
            // Activate the threads
            //

            // select
            selectThread = new SelectThread(this);
            // Worker for copy, cut, drag and open folder, configured anew by SelectAndDo for each
            // command.
            selectThread.Start();

            // remove
            removeThread = new RemoveThread(this);
            // Removal callbacks update the tree and list and close the wait form of Remove.
            removeThread.OnRemoveItemBegin += new RemoveThread.OnRemoveItemBeginDelegate(OnRemoveItemBegin);
            removeThread.OnRemoveItem += new RemoveThread.OnRemoveItemDelegate(OnRemoveItem);
            removeThread.OnRemoveItemEnd += new RemoveThread.OnRemoveItemEndDelegate(OnRemoveItemEnd);
            removeThread.Start();

            // display
            displayThread = new DisplayThread(this);
            // The display thread reuses SelectThread's delegate types for its callbacks, which
            // fill the list for the selected node.
            displayThread.OnSelectItemBegin += new FileOrganiser.Threads.SelectThread.OnSelectItemBeginDelegate(OnDisplayItemBegin);
            displayThread.OnSelectItem += new FileO.OnSelectItemDelegate(OnDisplayItem);
            displayThread.OnSelectProgress += new FileOrganiser.Threads.SelectThread.OnProgressDelegate(OnDisplayProgress);
            displayThread.OnSelectItemEnd += new FileOrganiser.Threads.SelectThread.OnSelectItemEndDelegate(OnDisplayItemEnd);
            displayThread.Start();

            // organiser
            organiseThread = new OrganiseThread(this);
            // Organising callbacks add tree nodes, report progress and show or hide the progress
            // panel.
            organiseThread.OnBeginOrganise += new OrganiseThread.OnBeginOrganiseDelegate(OnBeginOrganise);
            organiseThread.OnOrganiseItem += new FileO.OnOrganiseItemDelegate(OnOrganiseItem);
            // The organise thread is handed the display thread's own item handler.
            organiseThread.ThreadOnSelectItem += new FileO.OnSelectItemDelegate(displayThread.ThreadOnSelectItem);
            organiseThread.OnOrganiseProgress += new FileO.OnOrganiseProgressDelegate(OnOrganiseProgress);
            organiseThread.OnEndOrganise += new OrganiseThread.OnEndOrganiseDelegate(OnEndOrganise);
            organiseThread.Start();

            // thumbs
            thumbThread = new ThumbThread(this);
            // Thumbnail callbacks: OnThumbFI supplies the next row to render and OnThumb applies
            // the result.
            thumbThread.OnBeginThumb += new ThumbThread.OnBeginThumbDelegate(OnBeginThumb);
            thumbThread.OnThumbFI += new ThumbThread.OnThumbFIDelegate(OnThumbFI);
            thumbThread.OnThumb += new ThumbThread.OnThumbDelegate(OnThumb);
            thumbThread.OnEndThumb += new ThumbThread.OnEndThumbDelegate(OnEndThumb);
            thumbThread.Start();

            // transfer
            transferThread = new TransferThread(this);
            // The transfer thread is handed the organise and remove threads' item handlers, and
            // its begin and end callbacks clear and reload the list.
            transferThread.OnTransferItemBegin += new FileOrganiser.Threads.TransferThread.OnTransferItemBeginDelegate(OnTransferItemBegin);
            // Wiring uses organiseThread and removeThread, so both are created above before this
            // line.
            transferThread.ThreadOnOrganiseItem += new FileO.OnOrganiseItemDelegate(organiseThread.ThreadOnOrganiseItem);
            transferThread.ThreadOnRemoveItem += new FileO.OnRemoveItemDelegate(removeThread.ThreadOnRemoveItem);
            transferThread.OnTransferItemEnd += new FileOrganiser.Threads.TransferThread.OnTransferItemEndDelegate(OnTransferItemEnd);
            transferThread.Start();

            //
            // remember parameters for language change
            //
            splitContainerMainSplitterDistance = splitContainerMain.SplitterDistance;
            // Initial splitter positions, restored by OnChangeLanguage.
            splitContainerHSplitterDistance = splitContainerH.SplitterDistance;
            splitContainerVSplitterDistance = splitContainerV.SplitterDistance;

            // image lists
            imageLists.Add (ImageLs.EIconSize.e96x96, true);
            // Added before the default view is set below, because SetView reads these lists.
            imageLists.Add(ImageLs.EIconSize.e48x48, false);
            imageLists.Add(ImageLs.EIconSize.e32x32, false);
            imageLists.Add(ImageLs.EIconSize.e16x16, false);

            // set default view
            thumbToolStripMenuItem_Click(null, null);

            // wizzard factory
            Wizz = new Wizzard();
            // Finishing the wizard adds its items and starts organising through OnWizzardFinish.
            Wizz.OnFinish += new Wizzard.OnFinishDelegate(OnWizzardFinish);
            Wizz.imageList16x16 = imageList16x16;
            Wizz.imageList32x32 = imageList32x32;
            Wizz.Init();
            // The wizard shares the main pane with the tree and list split.
            splitContainerMain.Panel1.Controls.Add(Wizz);
            
            // formation factory
            preferencesTab.Restore += new TabControlEx.OnNotifyDelegate(restorePreferencesTab);
            // Preferences panel notifications collapse, extend or restore the main split.
            preferencesTab.Extend += new TabControlEx.OnNotifyDelegate(extendPreferencesTab);
            preferencesTab.Close += new TabControlEx.OnNotifyDelegate(closePreferencesTab);
            preferencesTab.imageList16x16 = imageList16x16;
            // Tags tie each right-hand button to its tab, for toolStripRight_UpdateUI and
            // radioRightToolStripButton.
            preferencesTab.Init();
            // Read back in toolStripRight_UpdateUI by unboxing to uint.
            toolStripButtonFilters.Tag = Preferences.Preferences.ETab.FORMATIONS;
            toolStripButtonDate.Tag = Preferences.Preferences.ETab.FORMATTERS;
            toolStripButtonExt.Tag = Preferences.Preferences.ETab.MASKS;
            toolStripButtonLic.Tag = Preferences.Preferences.ETab.LICENSE;
       
            // update mode
            Program.OnBeforeModeChange += OnBeforeModeChange;
            // Called once now to apply the current mode; its ReloadFiltersMenu call is the first
            // one and so records iFiltersCount.
            Program.OnModeChanged += OnModeChanged;
            OnModeChanged();

            // Builds the localized columns and the mask combo for the first time; until then
            // chcFull and chcTile are null, which is harmless only because the Thumbs view set
            // above uses neither.
            OnChangeLanguage();
            // The splash screen is closed once the window is fully built.
            Program.SplashScreen.Close();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // The checker thread starts with the form's first load and is joined by the closing
            // thread.
            checkerThread = new CheckerThread();
            checkerThread.Start();
        }
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // The command line's /mask:NAME and /filter:NAME (lower-cased by Program) pick a mask
            // and a filter by name, and /default organises the items with them at once.
            foreach (IMask m in Program.Config.maskFactory)
                if (Program.Mask != "" && m.Name.ToLower() == Program.Mask)
                    Program.Config.maskFactory.Mask = m;
            // An unmatched name leaves the current mask or filter unchanged.
            foreach (IFilter f in Program.Config.filterFactory)
                if (Program.Filter != "" && f.GetName().ToLower() == Program.Filter)
                    Program.Config.filterFactory.Filter = f;
            // The wizard opens forced, with the items given on the command line.
            ShowWizzard(Program.Items,true, Wizzards.Wizzard.ETab.NONE);            
            // With /default the wizard's info is finished at once; when that succeeds the wizard
            // is hidden again.
            if (Program.Default && OnWizzardFinish(Wizz.Info))
                Wizz.Display(TabControlEx.EMode.NONE);
        }
       
        /// <summary>
        /// Selects the combo entry holding this exact mask object; no match leaves the selection as
        /// it is.
        /// </summary>
        private void CBSelectMask(IMask mask)
        {
            for (int i = 0; i < toolStripComboBoxExts.Items.Count; i++)
            {
                IMask M = (toolStripComboBoxExts.Items[i] as CBItem).Data as IMask;
                if (M != null)
                {
                    if (mask == M)
                    {
                        toolStripComboBoxExts.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// If the preview or the preferences panel was extended over the main pane, it is restored
        /// so the tree and list are visible again.
        /// </summary>
        private void MakeMainAreaVisible()
        {
            if(splitContainerV.Panel1Collapsed)
            {
                previewTab.btnRestore_Click(null, null);
            }
            if (splitContainerMain.Panel1Collapsed)
            {
                preferencesTab.btnRestore_Click(null, null);
            }
        }
        /// <summary>
        /// Computes which wizard tabs apply and shows or reflows the wizard. SUMMARY is always in;
        /// FILTERS when the data organiser is empty; MASKS in All mode; ITEMS when the given list
        /// has no items, or, for a null list, only if the wizard already had it. For example All
        /// mode, empty organiser and an empty list give SUMMARY, FILTERS, MASKS and ITEMS; Image
        /// mode with one pasted folder gives SUMMARY and FILTERS only.
        /// </summary>
        private void ShowWizzard(List<string> lsItems, bool bForse, Wizzard.ETab tab)
        {
            // A forced call first brings the main pane back so the wizard can be seen.
            if (bForse)
            {
                MakeMainAreaVisible();
            }

            // A forced call also reloads the wizard with the current mask and filter; reading Mask
            // turns text typed in the combo into a mask first.
            if (bForse)
            {
                Wizz.Info.Mask = Mask;
                Wizz.Info.Filter = Program.Config.filterFactory.Filter;
            }

            // Flags are bits of Wizzard.ETab combined with |=.
            UInt32 uiFlags = (uint)Wizzard.ETab.SUMMARY;
            if (Program.Config.dataOrganiser.Empty())
            {
                uiFlags |= (uint)Wizzard.ETab.FILTERS;
            }
            // The single-media modes use a fixed mask, so the mask tab is shown only in All mode.
            switch(Program.Mode)
            {
                case Program.EMode.Image:
                case Program.EMode.Video:
                case Program.EMode.Audio:
                    {
                    };break;
                default:
                    {
                        uiFlags |= (uint)Wizzard.ETab.MASKS;
                    }; break;
            }
            
            if (lsItems == null)
            {
                // & binds before |=, so ITEMS survives only if it was already among the wizard's
                // flags.
                uiFlags |= (uint)Wizzard.ETab.ITEMS & Wizz.Flags;
            }
            else
            {
                // Items replace the wizard's list; when it ends up reporting no items, the items
                // tab is added.
                Wizz.Info.Items = lsItems;
                if (Wizz.Info.ItemsCount <= 0)
                {
                    uiFlags |= (uint)Wizzard.ETab.ITEMS;
                }
            }

            // The flags are applied before any tab is loaded.
            Wizz.Flow(uiFlags);
            // A requested tab, for example SUMMARY after a paste, is loaded directly.
            if (tab != Wizzard.ETab.NONE)
            {
                Wizz.LoadTab((uint)tab);
            }

            // An already open wizard is only reflowed, keeping its place and display mode.
            if (Wizz.Mode != TabControlEx.EMode.NONE)
            {
                return;
            }


            // Without a requested tab the wizard starts at its first tab.
            if (tab == Wizzard.ETab.NONE)
            {
                Wizz.LoadFirst();
            }
            // A hidden wizard is shown centered.
            Wizz.Display(TabControlEx.EMode.CENTERED); 
        }
        /// <summary>
        /// Accepts the wizard's result only when it has items, a mask and a filter; returns true
        /// once the items are queued and organising has been signalled.
        /// </summary>
        private bool OnWizzardFinish(SInfo Info)
        {
            if (Info.ItemsCount > 0 && Info.Mask != null && Info.Filter != null)
            {
                // A filter other than the current one needs a full refresh first, which may ask
                // the user to confirm.
                if (Info.Filter != Program.Config.filterFactory.Filter)
                {
                    // The user declined or the running work could not be stopped: nothing is
                    // added.
                    if (!RefreshAll(Info.Filter))
                    {
                        return false;
                    }
                }
                // The info enumerates its item paths, copied into a new list here.
                Program.Config.dataOrganiser.AddItems(new List<string>(Info), Info.Mask, Info.Filter);
                DoOrganise();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows the organising panel with its cancel button.
        /// </summary>
        private void OnBeginOrganise()
        {
            SetStatusBar();
        }
        /// <summary>
        /// Adds the item's level path to the tree, then returns true when the item belongs to the
        /// node shown in the list: the display thread has a selection, the item is not yet stamped
        /// with the current select session, and its levels match the selection. With a filter that
        /// shows its own level the depths must be equal; otherwise deeper items match too. For
        /// selection [2023, 05] and item levels [2023, 05, 12], an own-level filter gives false and
        /// any other gives true.
        /// </summary>
        private bool OnOrganiseItem(List<ISortValue> lsLevels, FileInfoEx fie, object oParam)
        {
            // The tree node is added even for a null file entry.
            AddFolderNode(tvFolders.Nodes, lsLevels, 0);
            try
            {
                // No selection in the display thread means nothing is shown, so no item matches.
                if (fie != null && displayThread.SelectLevels != null && displayThread.SelectLevels.Count > 0)
                {
                    // An item already stamped with this session was handled before and is not
                    // reported again.
                    if (fie.selection != displayThread.SelectSession)
                    {
                        bool bOwnLevel = Program.Config.filterFactory.Filter.ShowOwnLevel();
                        // Too short a path can never match; the level test below only runs when
                        // the depths fit.
                        if((bOwnLevel && lsLevels.Count == displayThread.SelectLevels.Count) || (!bOwnLevel && lsLevels.Count>=displayThread.SelectLevels.Count))
                        {
                            int iCount = 0;
                            // Compares level values from the root until the first difference.
                            for (iCount = 0; iCount < displayThread.SelectLevels.Count; iCount++)
                            {
                                if (lsLevels[iCount].Value != displayThread.SelectLevels[iCount].Value)
                                {
                                    break;
                                }
                            }
                            // All selected levels matched.
                            if (iCount == displayThread.SelectLevels.Count)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors are reported and the item counts as not matching.
                MsgBox.Show(this, ex.Message, Texts.MsgBox_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }
        /// <summary>
        /// Once cancelling has started the label keeps the cancelling text set by SetStatus.
        /// </summary>
        private void OnOrganiseProgress(string sText)
        {
            if (!organiseThread.Cancel)
            {
                lbOrganiseProgress.Text = sText;
            }
        }
        /// <summary>
        /// After organising, the progress panel is updated; if nothing was organised and the wizard
        /// is hidden, the wizard reopens so the user can add items.
        /// </summary>
        private void OnEndOrganise()
        {
            SetStatusBar();
            // IsOrganiserEmpty shows its own brief modal wait form.
            if (IsOrganiserEmpty() && Wizz.Mode == TabControlEx.EMode.NONE)
            {
                ShowWizzard(new List<string>(), true, Wizzard.ETab.NONE);
            }
        }

        /// <summary>
        /// Returns true when nothing is being organised or a cancel was requested, false when the
        /// user answered no. bForse requests the cancel without asking.
        /// </summary>
        private bool CancelOrganise(bool bForse)
        {
            if (organiseThread.Organising)
            {
                // The question is asked only when organising is in progress and the call is not
                // forced.
                if (bForse ||
                    MsgBox.Show(this, Texts.MainForm_Text1, Texts.General_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Only sets the flag; the thread stops at its own pace, and SetStatusBar
                    // switches the panel to its cancelling look.
                    organiseThread.Cancel = true;
                    SetStatusBar();
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Signals the organise thread to process what was added; the main pane is made visible
        /// first so the results can be seen.
        /// </summary>
        private void DoOrganise()
        {
            // The null check covers calls before the constructor has created the thread.
            if (organiseThread != null)
            {
                MakeMainAreaVisible();
                organiseThread.Set();
            }
        }
        /// <summary>
        /// Walks lsLevels from iLevel down the tree, reusing the child whose ISortValue has the
        /// same Value and creating missing ones. For ["2023","05"] with an existing "2023" node,
        /// "2023" is reused and "05" is created under it. Returns true in every case.
        /// </summary>
        private bool AddFolderNode(TreeNodeCollection tnList, List<ISortValue> lsLevels, int iLevel)
        {
            // Past the last level there is nothing left to add.
            if (iLevel >= lsLevels.Count)
            {
                return true;
            }
            TreeNode tnNode = null;
            // Children are matched on Value, not on the visible text, so an alias does not prevent
            // the match.
            foreach (TreeNode tn in tnList)
            {
                if (lsLevels[iLevel].Value == (tn.Tag as ISortValue).Value)
                {
                    tnNode = tn;
                    break;
                }
            }
            // BeginUpdate and EndUpdate wrap only the creation of a node; reused nodes need no
            // redraw.
            if (tnNode == null)
            {
                tvFolders.BeginUpdate();
                tnNode = new TreeNode(lsLevels[iLevel].ToString());
                tnNode.Tag = lsLevels[iLevel];
                // A value that already carries an alias gets the alias icon and tooltip.
                SetNodeAlias((tnNode.Tag as ISortValue).Alias, tnNode);
                tnList.Add(tnNode);
                tvFolders.EndUpdate();
            }
            // Continues into the children of the found or new node.
            AddFolderNode(tnNode.Nodes, lsLevels, iLevel + 1);
            return true;
        }

        /// <summary>
        /// Formats a size in whole kilobytes using the current culture's group separator.
        /// </summary>
        private string GetFileSize(long lSize)
        {
            // Zero bytes show as "0 KB".
            if (lSize == 0)
            {
                return "0 KB";
            }
            // Sizes from 1 to 1023 bytes round up to "1 KB".
            if (lSize < 1024)
            {
                return "1 KB";
            }
            // A copy of the culture's format is changed, so the culture's own settings stay as
            // they are.
            NumberFormatInfo nfi = (System.Windows.Forms.Application.CurrentCulture.NumberFormat.Clone() as NumberFormatInfo);
            nfi.NumberDecimalDigits = 0;
            // Integer division truncates: 1536 bytes give "1 KB" and 1048576 bytes give "1,024 KB"
            // with a comma separator.
            return ((lSize / 1024).ToString("n", nfi) + " KB");
        }
        /// <summary>
        /// Requests a cancel only while the display thread is working, then updates the panel.
        /// </summary>
        private void CancelDisplay()
        {
            if (displayThread.Selecting)
            {
                displayThread.Cancel = true;
                SetStatusBar();
            }
        }
        /// <summary>
        /// Begin callback of a drag selection: earlier collections are discarded.
        /// </summary>
        private void OnSelectItemDragBegin()
        {
            scCBFiles.Clear();
            lsCBItems.Clear();
        }
        /// <summary>
        /// Collects each selected file's path and object for the drag; nothing is collected without
        /// a license.
        /// </summary>
        private void OnSelectItemDrag(List<ISortValue> sLevels, FileInfoEx fie, object oParam)
        {
            if (!Program.Licensed())
            {
                return;
            }
            scCBFiles.Add(fie.fi.FullName);
            lsCBItems.Add(fie);
        }
        /// <summary>
        /// Closing the wait form lets SelectAndDo return, after which DragDropItems starts the
        /// drag.
        /// </summary>
        private void OnSelectItemDragEnd()
        {
            CloseWaitForm();
        }
        /// <summary>
        /// Starts the drag with the collected paths and then resets the drag state of the tree and
        /// list.
        /// </summary>
        private void DragDropItems()
        {
            // With nothing collected no drag starts, but the flags below are still reset.
            if (scCBFiles.Count > 0)
            {
                // While this form's own drag runs, MainForm_DragEnter refuses drops, so files
                // cannot be dropped back onto the organiser.
                bOwnDrag = true;
                DataObject Data = new DataObject();
                Data.SetFileDropList(scCBFiles);
                // DoDragDrop returns when the drag ends, so the collections can be cleared right
                // after.
                this.DoDragDrop(Data, DragDropEffects.Copy);
                bOwnDrag = false;
                scCBFiles.Clear();
                lsCBItems.Clear();
            }
            // Resetting these flags ends the temporary drag state of the tree and lets selections
            // reload the list again.
            tvFolders.tnDraggedNode = null;
            bFakeNodeSelect = false;
            tvFolders.bItemsDrop = false;
        }
        /// <summary>
        /// Dragging list rows: the selected file entries are collected through the select thread,
        /// then the drag starts.
        /// </summary>
        private void lsFiles_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (!Program.Licensed())
            {
                return;
            }
            List<FileInfoEx> lsItems = new List<FileInfoEx>();
            if (lsFiles.SelectedIndices.Count > 0)
            {
                foreach (ListViewItem lviItem in lsFiles.SelectedItems)
                {
                    lsItems.Add(lviItem.Tag as FileInfoEx);
                }
            }
            // Tells the tree that the drag carries list items.
            tvFolders.bItemsDrop = true;
            bFakeNodeSelect = true;
            // Blocks in a modal wait form until OnSelectItemDragEnd closes it, so the collections
            // are complete before the drag starts.
            SelectAndDo(null, lsItems,
                new SelectThread.OnSelectItemBeginDelegate(OnSelectItemDragBegin),
                new FileO.OnSelectItemDelegate(OnSelectItemDrag),
                new SelectThread.OnSelectItemEndDelegate(OnSelectItemDragEnd));
            // Runs after SelectAndDo returns.
            DragDropItems();
        }
        /// <summary>
        /// Dragging a tree node: every file under the node's level path is collected, then the drag
        /// starts.
        /// </summary>
        private void tvFolders_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (!Program.Licensed())
            {
                return;
            }
            // Remembered by the tree for a drop onto another node.
            tvFolders.tnDraggedNode = e.Item as TreeNode;
            bFakeNodeSelect = true;
            // Levels only, no item list, so the whole level is selected.
            SelectAndDo(GetLevelAtNode(e.Item as TreeNode), null,
                new SelectThread.OnSelectItemBeginDelegate(OnSelectItemDragBegin),
                new FileO.OnSelectItemDelegate(OnSelectItemDrag),
                new SelectThread.OnSelectItemEndDelegate(OnSelectItemDragEnd));
            DragDropItems();
        }
        /// <summary>
        /// Asks any running display pass to stop and signals the thread for a new pass with the
        /// current SelectLevels.
        /// </summary>
        private void DoDisplay()
        {
            displayThread.Cancel = true;
            displayThread.Set();
        }

        /// <summary>
        /// Begin callback of a display pass: the list is emptied and the selecting panel shown.
        /// </summary>
        private void OnDisplayItemBegin()
        {
            ClearFilesList();
            SetStatusBar();
        }
        /// <summary>
        /// Adds one list row for a displayed file. oParams is either null, and the row then reuses
        /// the image already stored for its extension in the 96x96 list, or a size-to-image
        /// dictionary whose images are added to each size's list, the index of the last one
        /// becoming the row's ImageIndex.
        /// </summary>
        private void OnDisplayItem(List<ISortValue> sLevels, FileInfoEx fie, object oParams)
        {
            DictionaryEx<ImageLs.EIconSize, Image> dcImages= (oParams as DictionaryEx<ImageLs.EIconSize, Image>);
            
            int iImageIndex = -1;
            // Without images the row takes the extension's existing index in the 96x96 list.
            if (dcImages == null)
            {
                iImageIndex = imageLists[ImageLs.EIconSize.e96x96].GetIndex(fie.fi.Extension.ToLowerInvariant());
            }
            else
            {
                // Each size list gets its own copy of the image.
                foreach (KeyValuePair<ImageLs.EIconSize, Image> kvp in dcImages)
                {
                    // Bitmaps are keyed by extension plus the list's current count, so each one
                    // keeps its own image; with 2 images already in the list the key is ".bmp2".
                    if (fie.fi.Extension.ToLowerInvariant() == ".bmp")
                    {
                        iImageIndex = imageLists[kvp.Key].AddImage(kvp.Value, fie.fi.Extension.ToLowerInvariant() + imageLists[kvp.Key].Count);
                    }
                    else
                    {
                        iImageIndex = imageLists[kvp.Key].AddImage(kvp.Value, fie.fi.Extension.ToLowerInvariant());
                    }
                }
            }

            // A ThumbSession of 0 marks the row as not yet thumbnailed, so OnThumbFI picks it up.
            ListViewItemEx liNew = new ListViewItemEx();
            liNew.Text = fie.fi.Name;
            liNew.ImageIndex = iImageIndex;
            liNew.ThumbSession = 0; 
            liNew.Tag = fie;
            // Sub-items follow the Details column order: size, type, folder, created, modified,
            // accessed.
            liNew.SubItems.Add(GetFileSize(fie.fi.Length));
            liNew.SubItems.Add(fie.fi.Extension);            
            // The folder column is replaced by a not-licensed text without a license.
            if (Program.License.Licensed)
            {
                liNew.SubItems.Add(fie.fi.DirectoryName);
            }
            else
            {
                liNew.SubItems.Add(Texts.NotLicensed);
            }
            liNew.SubItems.Add(fie.fi.CreationTime.ToString("G"));
            liNew.SubItems.Add(fie.fi.LastWriteTime.ToString("G"));
            liNew.SubItems.Add(fie.fi.LastAccessTime.ToString("G"));
            lsFiles.Items.Add(liNew);
            // Throttled as described for BatchCount; OnDisplayItemEnd sets the final size.
            if (displayThread.CurrentCount < 50 || (displayThread.CurrentCount % BatchCount)==0)
            {
                lsFiles.VirtualListSize = lsFiles.Items.Count;
                SetStatusBarText();
            }
        }
        /// <summary>
        /// Updates the selecting label unless a cancel is pending, so the cancelling text stays.
        /// </summary>
        private void OnDisplayProgress(string sText)
        {
            if (!displayThread.Cancel)
            {
                lbSelectProgress.Text = sText;
            }
        }
        /// <summary>
        /// After the pass the panel is hidden and the list size is set to cover rows skipped by the
        /// throttle.
        /// </summary>
        private void OnDisplayItemEnd()
        {
            SetStatusBar();
            lsFiles.VirtualListSize = lsFiles.Items.Count;
            SetStatusBarText();
        }

        /// <summary>
        /// Puts the files of the active target on the clipboard: the level path of the tree node
        /// when the tree has focus, or the selected rows when the list has focus. RClick picks the
        /// right-clicked node instead of the selected one.
        /// </summary>
        private void Copy(bool RClick)
        {
            if (!Program.Licensed())
            {
                return;
            }
            List<ISortValue> sLevels = null;
            List<FileInfoEx> lsItems = null;
            // With neither control focused both arguments stay null and are passed on that way.
            if (tvFolders.Focused)
            {
                if (GetActiveNode(RClick) != null)
                {
                    sLevels = GetLevelAtNode(GetActiveNode(RClick));
                };
            }
            else if (lsFiles.Focused)
            {
                if (lsFiles.SelectedIndices.Count > 0)
                {
                    lsItems = new List<FileInfoEx>();
                    foreach (ListViewItem lviItem in lsFiles.SelectedItems)
                    {
                        lsItems.Add(lviItem.Tag as FileInfoEx);
                    }
                }
            }
            // OnSelectItemCopyEnd writes the clipboard and closes the wait form, ending this modal
            // call.
            SelectAndDo(sLevels, lsItems, 
                new SelectThread.OnSelectItemBeginDelegate(OnSelectItemCopyBegin),
                new FileO.OnSelectItemDelegate(OnSelectItemCopy),
                new SelectThread.OnSelectItemEndDelegate(OnSelectItemCopyEnd));
        }
        /// <summary>
        /// The clipboard is emptied before collecting.
        /// </summary>
        private void OnSelectItemCopyBegin()
        {
            scCBFiles.Clear();
            // The clipboard change this causes also resets any cut marking through WndProc.
            Clipboard.Clear();
        }
        /// <summary>
        /// Collects each selected path for the clipboard; nothing without a license.
        /// </summary>
        private void OnSelectItemCopy(List<ISortValue> sLevels, FileInfoEx fie, object oParam)
        {
            if (!Program.Licensed())
            {
                return;
            } 
            scCBFiles.Add(fie.fi.FullName);
            lsCBItems.Add(fie);
        }
        /// <summary>
        /// The collected paths are written as a file drop list, then the wait form closes.
        /// </summary>
        private void OnSelectItemCopyEnd()
        {
            Clipboard.SetFileDropList(scCBFiles);
            CloseWaitForm();
        }
      
        /// <summary>
        /// Like Copy, but the files are marked as cut in the list and the clipboard carries a cut
        /// marker.
        /// </summary>
        private void Cut(bool RClick)
        {
            if (!Program.Licensed())
            {
                return;
            }
            List<ISortValue> sLevels = null;
            List<FileInfoEx> lsItems = null;
            if (tvFolders.Focused)
            {
                if (GetActiveNode(RClick) != null)
                {
                    sLevels = GetLevelAtNode(GetActiveNode(RClick));
                };
            }
            else if (lsFiles.Focused)
            {
                if (lsFiles.SelectedIndices.Count > 0)
                {
                    lsItems = new List<FileInfoEx>();
                    foreach (ListViewItem lviItem in lsFiles.SelectedItems)
                    {
                        lsItems.Add(lviItem.Tag as FileInfoEx);
                    }
                }
            }
            SelectAndDo(sLevels, lsItems,
                new SelectThread.OnSelectItemBeginDelegate(OnSelectItemCutBegin),
                new FileO.OnSelectItemDelegate(OnSelectItemCut),
                new SelectThread.OnSelectItemEndDelegate(OnSelectItemCutEnd));
        }
        /// <summary>
        /// Earlier cut marks in the list are removed before new ones are set.
        /// </summary>
        private void OnSelectItemCutBegin()
        {
            scCBFiles.Clear();
            Clipboard.Clear();
            // Resets the cut marking of every row.
            lsFiles.RefreshCut(false);
        }
        /// <summary>
        /// Collects the path and marks the row holding this same FileInfoEx, found by reference in
        /// a scan of the list.
        /// </summary>
        private void OnSelectItemCut(List<ISortValue> sLevels, FileInfoEx fie, object oParam)
        {
            if (!Program.Licensed())
            {
                return;
            }
            scCBFiles.Add(fie.fi.FullName);
            // Each cut file costs a pass over the rows until its own is found.
            foreach (ListViewItem li in lsFiles.Items)
            {
                if (fie == ((FileInfoEx)li.Tag))
                {
                    lsFiles.CutItem(li.Index, true);
                    break;
                }
            }
        }
        /// <summary>
        /// Puts the cut files on the clipboard as a data object with the file list, a four-byte
        /// value under the "Preferred DropEffect" format, and the "FileFormation" marker that
        /// WndProc recognises.
        /// </summary>
        private void OnSelectItemCutEnd()
        {
            if (scCBFiles.Count > 0)
            {
                // Written to a stream because the format is stored as raw bytes.
                byte[] dropEffect = new byte[] { 2, 0, 0, 0 };
                MemoryStream dropEffectStream = new MemoryStream();
                dropEffectStream.Write(dropEffect, 0, dropEffect.Length);
                DataObject dataObject = new DataObject();
                dataObject.SetFileDropList(scCBFiles);
                dataObject.SetData("Preferred DropEffect", dropEffectStream);
                // The marker keeps WndProc from clearing this form's cut marks when it sees the
                // clipboard change this call causes.
                dataObject.SetData("FileFormation", "cut");
                // The true argument keeps the data on the clipboard after the application exits.
                Clipboard.SetDataObject(dataObject, true);
            }
            CloseWaitForm();
        }

        /// <summary>
        /// Runs one selection command through the select thread behind a modal wait form. The start
        /// delegate copies the target and the three callbacks into the thread and signals it; the
        /// cancel delegate flags a cancel; the thread's end callback closes the form, so collected
        /// results are complete when this method returns.
        /// </summary>
        private void SelectAndDo(List<ISortValue> lsLevels, List<FileInfoEx> lsItems, SelectThread.OnSelectItemBeginDelegate OnSelectItemBegin, FileO.OnSelectItemDelegate OnSelectItem, SelectThread.OnSelectItemEndDelegate OnSelectItemEnd)
        {
            // The delegates run through WaitForm, after it has been shown.
            wf = new WaitForm(
                delegate(ref object oResult)
                {
                    selectThread.SelectLevels = lsLevels;
                    selectThread.SelectItems = lsItems;
                    selectThread.OnSelectItemBegin = OnSelectItemBegin;
                    selectThread.OnSelectItem = OnSelectItem;
                    selectThread.OnSelectItemEnd = OnSelectItemEnd;
                    // A cancel is flagged before the signal so a pass still running ends before
                    // the new settings are used.
                    selectThread.Cancel = true;
                    selectThread.Set();
                    return true;
                },
                delegate()
                {
                    // Cancel from the wait form only sets the flag.
                    selectThread.Cancel = true;
                },
                null
                );
            // Blocks until the end callback calls CloseWaitForm.
            wf.ShowDialog(this);
            wf = null;
        }
        /// <summary>
        /// Same modal pattern as SelectAndDo for copying or moving files from one level path to
        /// another with the transfer thread.
        /// </summary>
        private void TransferAndDo(bool bMove, List<ISortValue> lsSrcLevels, List<FileInfoEx> lsSrcItems, List<ISortValue> lsDstLevels, IFilter dstFilter)
        {
            wf = new WaitForm(
                delegate(ref object oResult)
                {
                    transferThread.SrcLevels = lsSrcLevels;
                    transferThread.SrcItems = lsSrcItems;
                    transferThread.DstLevels = lsDstLevels;
                    transferThread.Filter = dstFilter;
                    transferThread.Move = bMove;
                    transferThread.Cancel = true;
                    transferThread.Set();
                    return true;
                },
                delegate()
                {
                    transferThread.Cancel = true;
                },
                null
                );
            wf.ShowDialog(this);
            wf = null;
        }
        /// <summary>
        /// Reads the clipboard's file list into an array and passes it to the wizard.
        /// </summary>
        private void Paste()
        {
            StringCollection fileDrops = Clipboard.GetFileDropList();
            string[] files = new string[fileDrops.Count];
            fileDrops.CopyTo(files, 0);
            Paste(files);
        }
        /// <summary>
        /// A null or empty list does nothing; otherwise the wizard opens forced on its summary tab
        /// with these paths.
        /// </summary>
        private void Paste(string[] asFiles)
        {
            if (asFiles != null && asFiles.Length > 0)
            {
                ShowWizzard(asFiles.ToList(), true, Wizzards.Wizzard.ETab.SUMMARY);
            }
        }
        
        /// <summary>
        /// Opens in Explorer the folder of each selected file, gathered through the select thread
        /// like Copy.
        /// </summary>
        private void OpenCFolder(bool RClick)
        {
            if (!Program.Licensed())
            {
                return;
            }
            List<ISortValue> sLevels = null;
            List<FileInfoEx> lsItems = null;
            if (tvFolders.Focused)
            {
                if (GetActiveNode(RClick) != null)
                {
                    sLevels = GetLevelAtNode(GetActiveNode(RClick));
                };
            }
            else if (lsFiles.Focused)
            {
                if (lsFiles.SelectedIndices.Count > 0)
                {
                    lsItems = new List<FileInfoEx>();
                    foreach (ListViewItem lviItem in lsFiles.SelectedItems)
                    {
                        lsItems.Add(lviItem.Tag as FileInfoEx);
                    }
                }
            }
            SelectAndDo(sLevels, lsItems,
                new SelectThread.OnSelectItemBeginDelegate(OnSelectItemCFolderBegin),
                new FileO.OnSelectItemDelegate(OnSelectItemOpenCFolder),
                new SelectThread.OnSelectItemEndDelegate(OnSelectItemCFolderEnd));
        }
        /// <summary>
        /// Each run starts with no folders opened.
        /// </summary>
        private void OnSelectItemCFolderBegin()
        {
            hsCFolders.Clear();
        }
        /// <summary>
        /// Opens each distinct folder once. Every fifth new folder triggers a question: with 5
        /// folders opened, the sixth asks first; declining skips that folder only, and since the
        /// count stays at 5 the next new folder asks again.
        /// </summary>
        private void OnSelectItemOpenCFolder(List<ISortValue> sLevels, FileInfoEx fie, object oParam)
        {
            if (!Program.Licensed())
            {
                return;
            }
            // Duplicate folders are skipped silently.
            if (!hsCFolders.Contains(fie.fi.DirectoryName))
            {
                // No question before the first folder; the count is checked before the new folder
                // is added.
                if (hsCFolders.Count % 5 == 0 && hsCFolders.Count > 0)
                {
                    if (MsgBox.Show(this, String.Format(Texts.MainForm_Confirm_OpenCFolder, hsCFolders.Count), Texts.General_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }
                }
                // Recorded before starting the process, so the folder is not opened twice in this
                // run.
                hsCFolders.Add(fie.fi.DirectoryName);
                Process.Start(fie.fi.DirectoryName);
            }
        }
        /// <summary>
        /// The set is also cleared here, after the wait form closes.
        /// </summary>
        private void OnSelectItemCFolderEnd()
        {
            CloseWaitForm();
            hsCFolders.Clear();
        }

        /// <summary>
        /// The selection state starts each removal run at STAY.
        /// </summary>
        private void OnRemoveItemBegin()
        {
            eTVSelectionState = ESelectionState.STAY;
        }
        /// <summary>
        /// Handles one removal reported by the remove thread. A null file means a whole level was
        /// removed: if the selected node is that level or lies under it, the list is emptied, and
        /// the tree node at that path is deleted. Otherwise a single file was removed: its row is
        /// deleted when the selected node is at the file's level or above it.
        /// </summary>
        private void OnRemoveItem(List<ISortValue> sLevel, FileInfoEx fie, object oParam)
        {
            // A level removal, not a single file.
            if (fie == null)
            {
                if (tnSelectedNode != null)
                {
                    // First path is the selected node's, second the removed level's: SAME means
                    // the selected node itself goes, CHILD means it lies under the removed level.
                    ELevelReletion eLevelRelaton = GetLevelRelation(tnSelectedNode, sLevel);
                    ESelectionState eSelection = ESelectionState.STAY;
                    switch (eLevelRelaton)
                    {
                        case ELevelReletion.NONE: { eSelection = ESelectionState.STAY; }; break;
                        case ELevelReletion.SAME:
                        case ELevelReletion.CHILD: { eSelection = ESelectionState.REMOVE; }; break;
                    }
                    // Flags from several removals add up over one run.
                    eTVSelectionState |= eSelection;
                    if ((eSelection & ESelectionState.REMOVE) == ESelectionState.REMOVE || (eSelection & ESelectionState.REDO) == ESelectionState.REDO)
                    {
                        ClearFilesList();
                    }
                }

                // Nothing happens when the path has no node in the tree.
                TreeNode trmNode = this.GetNodeAtLevel(sLevel);
                if (trmNode != null)
                {
                    trmNode.Remove();
                }
            }
            else
            {
                // A null selected node gives an empty path and so NONE, leaving the list as it is.
                ELevelReletion eLevelRelaton = GetLevelRelation(tnSelectedNode, sLevel);
                if (eLevelRelaton == ELevelReletion.SAME || eLevelRelaton == ELevelReletion.PARENT)
                {
                    bool bRemoved = false;
                    // Selected rows are searched first, from the end, since a removal started from
                    // the list removes those.
                    if (lsFiles.SelectedIndices != null)
                    {
                        for (int i = lsFiles.SelectedIndices.Count - 1; i >= 0; i--)
                        {
                            int iPos = lsFiles.SelectedIndices[i];
                            ListViewItem lviItem = lsFiles.Items[iPos];
                            if (fie == ((FileInfoEx)lviItem.Tag))
                            {
                                lsFiles.RemoveAt(iPos);
                                // Removing a row before the scan position moves the scan back by
                                // one, so no row is skipped; with iThumbIndex 10 and row 3 removed
                                // it becomes 9.
                                if (iPos < iThumbIndex)
                                {
                                    iThumbIndex--;
                                }
                                bRemoved = true;
                                break;
                            }
                        }
                    }
                    // Falls back to searching all rows from the end.
                    if (!bRemoved)
                    {
                        for (int i = lsFiles.Items.Count - 1; i >= 0; i--)
                        {
                            ListViewItem lviItem = lsFiles.Items[i];
                            if (fie == ((FileInfoEx)lviItem.Tag))
                            {
                                lsFiles.RemoveAt(i);
                                if (i < iThumbIndex)
                                {
                                    iThumbIndex--;
                                }
                                bRemoved = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Brings the list size and status text up to date after a removal run and closes the wait
        /// form.
        /// </summary>
        private void OnRemoveItemEnd()
        {
            if (lsFiles.VirtualListSize != lsFiles.Items.Count)
            {
                lsFiles.VirtualListSize = lsFiles.Items.Count;
                SetStatusBarText();
            }
            CloseWaitForm();

            // if we have removed some node we have to redo ...
            if ((eTVSelectionState & ESelectionState.REDO) == ESelectionState.REDO)
            {
                // A REDO flag reloads the list for the current selection.
                DoDisplay();
            }
        }
        /// <summary>
        /// Removes the active tree node's level when the tree has focus, or the selected files
        /// within the selected node's level when the list has focus, through the remove thread
        /// behind a modal wait form.
        /// </summary>
        private void Remove(bool RClick)
        {
            // Shared cancel delegate: it only flags the remove thread.
            WaitForm.CancelDelegate OnWaitFormCancel = () => { removeThread.Cancel = true; return; };

            if (tvFolders.Focused)
            {
                if (GetActiveNode(RClick) != null)
                {
                    wf = new WaitForm(
                        delegate(ref object oResult)
                        {
                            // The active node is looked up when the wait form runs the delegate,
                            // with RClick captured from the call.
                            removeThread.RemoveLevels = GetLevelAtNode(GetActiveNode(RClick));
                            removeThread.RemoveItems = null;
                            removeThread.Cancel = true;
                            removeThread.Set();
                            return true;
                        },
                        OnWaitFormCancel,
                        null
                        );
                        wf.ShowDialog(this);
                        wf = null;
                };
            }
            else if (lsFiles.Focused)
            {
                // Nothing happens when no rows are selected.
                if (lsFiles.SelectedIndices != null && lsFiles.SelectedIndices.Count > 0)
                {
                    List<FileInfoEx> lsFIs = new List<FileInfoEx>();
                    foreach (ListViewItem lviItem in lsFiles.SelectedItems)
                    {
                        lsFIs.Add(lviItem.Tag as FileInfoEx);
                    }
                    wf = new WaitForm(
                        delegate(ref object oResult)
                        {
                            // The selected node's path is sent with the files so the thread knows
                            // their level.
                            removeThread.RemoveLevels = GetLevelAtNode(tnSelectedNode);
                            removeThread.RemoveItems = lsFIs;
                            removeThread.Cancel = true;
                            removeThread.Set();
                            return true;
                        },
                        OnWaitFormCancel,
                        null
                        );       
                    wf.ShowDialog(this);
                    wf = null;       
                }
            }
        }

        /// <summary>
        /// The first close request is cancelled and bClosing is set. A worker then wakes and joins
        /// every thread, and ThreadOnClose calls Close on the UI thread. That second request passes
        /// because bClosing is already true. Invoke can complete because the main loop keeps
        /// pumping messages: the close's wait form is not shown (WaitForm.ShowDialog).
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the first request starts the shutdown; the second, made by OnClose, passes
            // through.
            if(!bClosing)
            {
                e.Cancel = true;
                bClosing = true;
                // The thread runs after the wait form starts it, below.
                closingThread = new Thread(() =>
                {
                    // Every thread is signalled first, then all are waited for in turn with Join.
                    previewTab.imageThread.Set();
                    organiseThread.Set();
                    thumbThread.Set();
                    displayThread.Set();
                    selectThread.Set();
                    removeThread.Set();
                    transferThread.Set();

                    // Joins begin only after all threads have been signalled.
                    previewTab.imageThread.Join();
                    organiseThread.Join();
                    thumbThread.Join();
                    displayThread.Join();
                    selectThread.Join();
                    removeThread.Join();
                    transferThread.Join();

                    // The checker thread is not signalled, only waited for.
                    checkerThread.Join();

                    // Marshals the second close onto the UI thread.
                    ThreadOnClose();
                });
                
                // No cancel delegate: the shutdown cannot be interrupted.
                wf = new WaitForm(
                            delegate(ref object oResult)
                            {
                                // The apartment state has to be set before Start.
                                closingThread.SetApartmentState(ApartmentState.STA);
                                closingThread.Start();
                                return true;
                            },
                            null,
                            null
                );
                // The form stays open behind this call until the joined shutdown asks to close
                // again.
                wf.ShowDialog(this);
                wf = null;
            }
        }

        private delegate void OnCloseDelegate();
        /// <summary>
        /// Invoke blocks the closing thread until Close has run on the UI thread.
        /// </summary>
        private void ThreadOnClose()
        {
            this.Invoke(new OnCloseDelegate(OnClose));
        }
        private void OnClose()
        {
            Close();
        }
        #region misc methods
        /// <summary>
        /// Relation of a first level path to a second: NONE when they differ, SAME when equal,
        /// PARENT when the first is a proper prefix of the second, CHILD when the second is a
        /// proper prefix of the first.
        /// </summary>
        private enum ELevelReletion { NONE, SAME, PARENT, CHILD };
        /// <summary>
        /// Distinct bits so several states can be combined in eTVSelectionState.
        /// </summary>
        private enum ESelectionState : uint { STAY = 0x1, REMOVE = 0x2, REDO = 0x4 };
        /// <summary>
        /// Turns the node into its root-first path; a null node gives an empty path and so NONE.
        /// </summary>
        private ELevelReletion GetLevelRelation(TreeNode tn, List<ISortValue> lsLevels2)
        {
            return GetLevelRelation(GetLevelAtNode(tn), lsLevels2);
        }
        /// <summary>
        /// Compares the two paths level by level on Value. Traces: [A,B] with [A,B] gives SAME; [A]
        /// with [A,B] gives PARENT; [A,B,C] with [A,B] gives CHILD; [A,X] with [A,B] gives NONE; an
        /// empty first path gives NONE; [A] with an empty second path gives CHILD.
        /// </summary>
        private ELevelReletion GetLevelRelation(List<ISortValue> lsLevels1, List<ISortValue> lsLevels2)
        {
            for (int i = 0; i < lsLevels1.Count; i++)
            {
                if (i < lsLevels2.Count)
                {
                    if (lsLevels1[i].Value == lsLevels2[i].Value)
                    {
                        // Decided at the last level of the first path: equal lengths mean SAME, a
                        // longer second path means PARENT.
                        if (i + 1 == lsLevels1.Count)
                        {
                            if (i + 1 == lsLevels2.Count)
                            {
                                return ELevelReletion.SAME;
                            }
                            else
                            {
                                return ELevelReletion.PARENT;
                            }
                        }
                    }
                    else
                    {
                        return ELevelReletion.NONE;
                    }
                }
                else
                {
                    // The second path ran out while the first matched so far: the first lies
                    // deeper.
                    return ELevelReletion.CHILD;
                }
            }
            // Reached only when the first path is empty.
            return ELevelReletion.NONE;
        }
        /// <summary>
        /// Finds the tree node at the end of a level path, matching children by Value level by
        /// level. Returns null for a null or empty path, or when any level has no matching node.
        /// </summary>
        private TreeNode GetNodeAtLevel(List<ISortValue> lsLevels)
        {
            if (lsLevels == null || lsLevels.Count <= 0)
            {
                return null;
            }

            TreeNodeCollection tnList = tvFolders.Nodes;
            TreeNode tnNode = null;
            int iLevel = 0;
            // A node collection is never null, so the loop ends through the returns or the break.
            while (tnList != null)
            {
                tnNode = null;
                foreach (TreeNode tn in tnList)
                {
                    if (lsLevels[iLevel].Value == (tn.Tag as ISortValue).Value)
                    {
                        tnNode = tn;
                        break;
                    }
                }
                if (tnNode == null)
                {
                    break;
                }
                // Whole path matched: this is the node.
                if (iLevel + 1 == lsLevels.Count)
                {
                    return tnNode;
                }
                tnList = tnNode.Nodes;
                iLevel++;
            }
            // Reached after a failed level, when tnNode is null.
            return tnNode;
        }
        /// <summary>
        /// Builds the root-first path of a node by walking up through Parent and inserting each tag
        /// at the front; a null node gives an empty list.
        /// </summary>
        private List<ISortValue> GetLevelAtNode(TreeNode tn)
        {
            List<ISortValue> lsLevels = new List<ISortValue>();
            while (tn != null)
            {
                // Tags are ISortValue objects set by AddFolderNode.
                lsLevels.Insert(0, (tn.Tag as ISortValue));
                tn = tn.Parent;
            }
            return lsLevels;
        }
        /// <summary>
        /// Shows or hides a progress panel under the tree or the list. While busy, the top control
        /// is undocked and sized to the parent's height minus the panel's height so the panel
        /// appears beneath it; when cancelling, the cancel button is hidden and the label moves
        /// into its place. When idle, the panel is hidden and the control fills its parent again.
        /// </summary>
        private void SetStatus(bool bDoingIt, bool bIsCanceling, Control cTopControl, Panel pStatus, Button btnCancel, Label lbProgress)
        {
            if (bDoingIt || bIsCanceling)
            {
                this.SuspendLayout();
                // Undocking and explicit size with anchors let the control keep that size as the
                // parent resizes.
                cTopControl.Dock = DockStyle.None;
                cTopControl.Location = new Point(0, 0);
                // Leaves room for the status panel at the bottom.
                cTopControl.Size = new Size(cTopControl.Parent.Width, cTopControl.Parent.Height - pStatus.Height);
                cTopControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                // The button disappears while cancelling, so a second cancel cannot be clicked.
                btnCancel.Visible = !bIsCanceling;
                if (bIsCanceling)
                {
                    lbProgress.Left = 0;
                    lbProgress.Text = Texts.General_Canceling;
                }
                else
                {
                    lbProgress.Left = btnCancel.Width + 2;
                }
                pStatus.Show();
                this.ResumeLayout();
            }
            else
            {
                // Resets the label and button for the next run before the control is docked again.
                this.SuspendLayout();
                pStatus.Hide();
                lbProgress.Left = btnCancel.Width + 2;
                btnCancel.Visible = true;
                lbProgress.Text = "";
                // Docked to fill once more, covering the hidden panel's space.
                cTopControl.Dock = DockStyle.Fill;
                this.ResumeLayout();
            }
        }
        /// <summary>
        /// Shows the selected count when rows are selected, otherwise the total, each followed by a
        /// localized text, such as "3" plus the selected text.
        /// </summary>
        private void SetStatusBarText()
        {
            string sToolStripStatusLabelText = "";
            if (lsFiles.SelectedIndices.Count >= 1)
            {
                sToolStripStatusLabelText = lsFiles.SelectedIndices.Count + Texts.MainForm_ItemsSelected;
            }
            else
            {
                sToolStripStatusLabelText = lsFiles.Items.Count + Texts.MainForm_Items;
            }
            toolStripStatusLabel.Text = sToolStripStatusLabelText;
        }
        /// <summary>
        /// Updates both progress panels from the display and organise threads' busy and cancel
        /// flags.
        /// </summary>
        private void SetStatusBar()
        {
            // Busy and not cancelling shows the cancel button; busy and cancelling shows the
            // cancelling text.
            bool bDoingIt = displayThread.Selecting && !displayThread.Cancel;
            bool bIsCanceling = displayThread.Selecting && displayThread.Cancel;
            
            SetStatus(bDoingIt, bIsCanceling, lsFiles, pnlSelectStatus, btnCancelSelect, lbSelectProgress);

            bDoingIt = organiseThread.Organising && !organiseThread.Cancel;
            bIsCanceling = organiseThread.Organising && organiseThread.Cancel;

            SetStatus(bDoingIt, bIsCanceling, tvFolders, pnlOrganiseStatus, btnCancelOrganise, lbOrganiseProgress);
        }
        /// <summary>
        /// Asks for one folder filtered by the current mask and opens the wizard summary with it; a
        /// cancelled browse does nothing.
        /// </summary>
        private void ChooseFolderToOrganise()
        {
            // Reading Mask first turns combo text into a mask.
            string sFolder = Extensions.BrowseFolder (Mask);
            if(!String.IsNullOrEmpty(sFolder))
            {
                ShowWizzard( new List<string>(new string[]{sFolder}), true, Wizzards.Wizzard.ETab.SUMMARY);
            }
        }
        /// <summary>
        /// Same as ChooseFolderToOrganise for a set of files.
        /// </summary>
        private void ChooseFilesToOrganise()
        {
            List<string> lsItems = Extensions.BrowseFiles(Mask);
            if (lsItems!=null && lsItems.Count>0)
            {
                ShowWizzard(lsItems, true, Wizzards.Wizzard.ETab.SUMMARY);
            }
        }

        /// <summary>
        /// Empties the list and the tree, and drops the display thread's selected path and both
        /// node references, so later organising does not match items against a selection that no
        /// longer exists.
        /// </summary>
        private void ClearTreeNodes()
        {
            ClearFilesList();

            tvFolders.BeginUpdate();
            tvFolders.Nodes.Clear();
            tvFolders.EndUpdate();
            // OnOrganiseItem tests SelectLevels for null, so clearing it stops further matches.
            if (displayThread.SelectLevels != null)
            {
                displayThread.SelectLevels.Clear();
                displayThread.SelectLevels = null;
            }
            tnRClickedNode = null;
            tnSelectedNode = null;
      
        }       
        /// <summary>
        /// Empties the list and everything tied to its rows: the list size, the status text, the
        /// preview timer state, the image lists, the thumbnail thread's state and the scan
        /// position.
        /// </summary>
        private void ClearFilesList()
        {
            lsFiles.Items.Clear();
            lsFiles.VirtualListSize = lsFiles.Items.Count;
            SetStatusBarText();
            // Runs the same path as a selection change, so the preview clear timer starts if the
            // preview still shows an item.
            lsFilesSelectedIndexChanged();
            // Row image indexes become meaningless once the rows are gone, so the image lists are
            // emptied too.
            imageLists.Clear();
            thumbThread.Clear();
            iThumbIndex = 0;
        }
        /// <summary>
        /// Clears all organised data after confirmation. If organising or displaying is running, a
        /// modal wait form requests their cancel and waits until both are idle; only an OK result
        /// continues. Returns false only when the user declines the question, and true otherwise,
        /// including when the wait form did not end with OK.
        /// </summary>
        private bool Clear()
        {
            bool bResult;

            bool bForse = false;
            // The question is asked only when the data organiser holds something; a confirmed
            // clear also forces the cancel without a second question.
            if (!Program.Config.dataOrganiser.Empty())
            {
                if (MsgBox.Show(this, Texts.MainForm_Text5, Texts.General_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }
                bForse = true;
            }
            // Nothing running means the clear can go ahead directly.
            bResult = (!organiseThread.Organising && !displayThread.Selecting);

            if (!bResult)
            {
                // The start delegate requests the cancels; the last delegate is a check that
                // becomes true once both threads are idle.
                wf = new WaitForm(
                        delegate(ref object oResult) { return CancelOperations(bForse); },
                        null,
                        () => { return (!organiseThread.Organising && !displayThread.Selecting); });
                // Anything but OK leaves all data in place.
                bResult = (wf.ShowDialog(this) == DialogResult.OK);
                wf = null;
            }
            // Tree, data organiser, file organiser and organise thread are cleared in this order,
            // then the wizard reopens if hidden.
            if(bResult)
            {
                ClearTreeNodes();
                Program.Config.dataOrganiser.Clear();
                ClearOrganiser();
                organiseThread.Clear();
                if (Wizz.Mode == TabControlEx.EMode.NONE)
                {
                    ShowWizzard(new List<string>(), true, Wizzard.ETab.NONE);
                }
            }
            // The return value says whether the user went ahead, not whether the data was cleared.
            return true;
        }
        /// <summary>
        /// Clears the tree and the organiser so everything is organised again, optionally under a
        /// new filter. Confirmation is asked when the file organiser holds results. Returns true
        /// only when the clear took place.
        /// </summary>
        private bool RefreshAll(IFilter iFilter)
        {
            bool bResult;

            bool bForse = false;
            // Emptiness here is measured on the file organiser through the modal check, unlike
            // Clear, which tests the data organiser.
            if (!IsOrganiserEmpty())
            {
                if (MsgBox.Show(this, Texts.MainForm_Text5, Texts.General_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }
                bForse = true;
            }
            // Running work is cancelled and waited for as in Clear.
            bResult = (!organiseThread.Organising && !displayThread.Selecting);


            if (!bResult)
            {
                wf = new WaitForm(
                        delegate(ref object oResult) { return CancelOperations(bForse); },
                        null,
                        () => { return (!organiseThread.Organising && !displayThread.Selecting); });
                bResult = (wf.ShowDialog(this) == DialogResult.OK);
                wf = null;
            }

            if (bResult)
            {
                ClearTreeNodes();

                // A new filter is set after clearing and DoOrganise is not called here; a null
                // filter reorganises the existing data with the current filter.
                if (iFilter != null)
                {
                    organiseThread.Clear();
                    ClearOrganiser();
                    // Setting the factory's filter raises its change notification.
                    Program.Config.filterFactory.Filter = iFilter;
                }
                else
                {
                    // Same clearing order, then organising is signalled.
                    organiseThread.Clear();
                    ClearOrganiser();
                    DoOrganise();
                }
            }

            // False when the user declined or the running work did not stop.
            return bResult;
        }
        #endregion

        #region buttons

        /// <summary>
        /// The cancel button asks before cancelling, like Escape.
        /// </summary>
        private void btnCancelOrganise_Click(object sender, EventArgs e)
        {
            CancelOrganise(false);
        }
        private void btnCancelSelect_Click(object sender, EventArgs e)
        {
            CancelDisplay();        
        }
        /// <summary>
        /// Cancels organising, asking unless forced, and the display pass only when that cancel
        /// went ahead; returns false when the user declined.
        /// </summary>
        public bool CancelOperations(bool bForse)
        {
            if (CancelOrganise(bForse))
            {
                CancelDisplay();
                return true;
            }
            return false;
        }
        #endregion

        #region tvFolders
        /// <summary>
        /// Temporary selections made for a context menu or a drag do not reload the list.
        /// </summary>
        private void tvFolders_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!bFakeNodeSelect)
            {
                 SelectNode(e.Node);
            }
        }
        /// <summary>
        /// Makes the node both selected and right-clicked target and loads its files: the display
        /// thread gets its level path and no item list, and a new pass starts.
        /// </summary>
        private void SelectNode(TreeNode tn)
        {
            tnSelectedNode = tn;
            tnRClickedNode = tnSelectedNode;

            // Also used by OnTransferItemEnd to reload after a transfer.
            displayThread.SelectLevels = GetLevelAtNode(tn);
            // A null item list means the whole level.
            displayThread.SelectItems=null;
            DoDisplay();
        }
        /// <summary>
        /// Context menu commands act on the right-clicked node, all others on the selected node.
        /// </summary>
        private TreeNode GetActiveNode(bool RClick)
        {
            if (RClick)
            {
                return tnRClickedNode;
            }
            return tnSelectedNode;
        }
        /// <summary>
        /// A right click moves the tree selection onto the clicked node so it is highlighted while
        /// the context menu is open, without loading its files; contextMenuStrip_Closed moves the
        /// selection back.
        /// </summary>
        private void tvFolders_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Only when the click lands on another node is the selection moved and the
                // previous node remembered.
                if (tvFolders.SelectedNode != e.Node)
                {
                    // Remembers the node to return to when the menu closes.
                    tnSelectedNode = tvFolders.SelectedNode;
                    bFakeNodeSelect = true;
                    tvFolders.SelectedNode = e.Node;
                }
                // Read after the move, so it is the clicked node.
                tnRClickedNode = tvFolders.SelectedNode;
                contextMenuStrip.Show(tvFolders, new Point(e.X, e.Y));
            }
        }
        /// <summary>
        /// Restores the selection saved before a right click and ends the temporary state.
        /// </summary>
        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (bFakeNodeSelect)
            {
                tvFolders.SelectedNode = tnSelectedNode;
                bFakeNodeSelect = false;
            }
        }
        private void tvFolders_MouseUp(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// The list's context menu opens at the mouse on right button release.
        /// </summary>
        private void lsFiles_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip.Show(lsFiles, new Point(e.X, e.Y));
            }
        }
        /// <summary>
        /// Opens the first selected file with its associated program; a failure shows a message
        /// with the path. Nothing happens without a license.
        /// </summary>
        private void lsFiles_DoubleClick(object sender, EventArgs e)
        {
            if (!Program.Licensed())
            {
                return;
            }
            try
            {
                // Process.Start on a file path uses the shell's association for the file type.
                Process.Start((lsFiles.Items[lsFiles.SelectedIndices[0]].Tag as FileInfoEx).fi.FullName);
            }
            catch (Exception)
            {
                MsgBox.Show("File " + (lsFiles.Items[lsFiles.SelectedIndices[0]].Tag as FileInfoEx).fi.FullName + " is not available", Texts.MsgBox_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
       
    
        #endregion

        #region dragdrop
        int iDropKeyState=0;
        /// <summary>
        /// True while this form's own drag runs, set and cleared around DoDragDrop.
        /// </summary>
        bool bOwnDrag = false;
        /// <summary>
        /// Accepts file drops from elsewhere as copy and refuses everything else, including this
        /// form's own drags.
        /// </summary>
        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            if(bOwnDrag)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            iDropKeyState = e.KeyState;
            // Only file drop data is accepted.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
                return;
            }
            e.Effect = DragDropEffects.None;
        }
        private void MainForm_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
        }
        private void lsFiles_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            MainForm_QueryContinueDrag(sender,e);
        }
        private void tvFolders_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            MainForm_QueryContinueDrag(sender, e);
        }

        /// <summary>
        /// Dropped files go the same way as pasted ones: straight to the wizard summary.
        /// </summary>
        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            string[] sFiles = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            Paste(sFiles);
            sFiles = null;
        }
      
        #endregion

        #region view
        /// <summary>
        /// Only Details and Tile have column sets; the other views keep whatever columns are
        /// present.
        /// </summary>
        private void SetColumns()
        {
            switch (lsFiles.ViewType)
            {
                case ListViewEx.EView.Details:
                    {
                        // Columns are replaced only when the count differs, so switching between
                        // views with the same set keeps the current columns.
                        if (lsFiles.Columns.Count != chcFull.Length)
                        {
                            lsFiles.Columns.Clear();
                            lsFiles.Columns.AddRange(chcFull);
                        }
                    }; break;
                case ListViewEx.EView.Tile:
                    {
                        if (lsFiles.Columns.Count != chcTile.Length)
                        {
                            lsFiles.Columns.Clear();
                            lsFiles.Columns.AddRange(chcTile);
                        }
                    }; break;
            }
        }
        /// <summary>
        /// Sets the large and small image lists of the given sizes, switches the view, fits the
        /// columns and scrolls the first selected row into sight.
        /// </summary>
        private void SetView(ListViewEx.EView eView, ImageLs.EIconSize eLarge, ImageLs.EIconSize eSmall)
        {
            lsFiles.BeginUpdate();
            // The row's single ImageIndex is looked up in whichever list the view draws from.
            lsFiles.LargeImageList = imageLists[eLarge].IL;
            lsFiles.SmallImageList = imageLists[eSmall].IL;
            lsFiles.ViewType = eView;
            SetColumns();
            lsFiles.EndUpdate();
            // The selection stays visible after the layout change.
            if (lsFiles.SelectedIndices.Count > 0)
            {
                lsFiles.EnsureVisible(lsFiles.SelectedIndices[0]);
            }
        }
        /// <summary>
        /// Size pairs per view: thumbnails 96 large and 16 small, tiles 48, icons 32, list and
        /// details 16.
        /// </summary>
        private void thumbToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetView(ListViewEx.EView.Thumbs, ImageLs.EIconSize.e96x96, ImageLs.EIconSize.e16x16);
        }
        private void tilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetView(ListViewEx.EView.Tile, ImageLs.EIconSize.e48x48, ImageLs.EIconSize.e48x48);
        }
        private void iconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetView(ListViewEx.EView.Icons, ImageLs.EIconSize.e32x32, ImageLs.EIconSize.e32x32);
        }
        private void listToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetView(ListViewEx.EView.List, ImageLs.EIconSize.e16x16, ImageLs.EIconSize.e16x16);
        }
        private void detailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetView(ListViewEx.EView.Details, ImageLs.EIconSize.e16x16, ImageLs.EIconSize.e16x16);
        }
        /// <summary>
        /// Rebuilds both column sets with the current culture's headers.
        /// </summary>
        private void ReloadColumns()
        {
            chcTile = new ColumnHeader[]
            {
                new ColumnHeader() { Text = Texts.General_Name },
                new ColumnHeader() { Text = Texts.General_Size, TextAlign = HorizontalAlignment.Right }
            };
            chcFull = new ColumnHeader[]
            {
                new ColumnHeader() { Text = Texts.General_Name },
                new ColumnHeader() { Text = Texts.General_Size, TextAlign = HorizontalAlignment.Right },
                new ColumnHeader() { Text = Texts.General_Type },
                new ColumnHeader() { Text = Texts.General_Folder },
                new ColumnHeader() { Text = Texts.General_Created },
                new ColumnHeader() { Text = Texts.General_Modified },
                new ColumnHeader() { Text = Texts.General_Accessed }
            };
            // Clearing first makes SetColumns see a different count and put in the new headers;
            // with equal counts it would keep the old columns.
            lsFiles.Columns.Clear();
            SetColumns();
        }
        #endregion

        #region thumbs
        private void OnBeginThumb()
        {
        }
        /// <summary>
        /// Returns the next row in the list view's cached range not yet stamped with the thumbnail
        /// thread's current session, or null when the range is done. When the cached range has
        /// moved or the position lies outside it, the scan restarts at the range start; for cache
        /// 100 to 119 after a scan at 25, scanning begins at 100.
        /// </summary>
        public FileInfoEx OnThumbFI()
        {
            try
            {
                // Any of three conditions restarts the scan: a new range start, or a position
                // before or after the range.
                if (iThumbFirstIndex != lsFiles.iCacheStart || iThumbIndex < lsFiles.iCacheStart || iThumbIndex > lsFiles.iCacheEnd)
                {
                    iThumbFirstIndex = lsFiles.iCacheStart;
                    iThumbIndex = iThumbFirstIndex;
                }
                // Bounded by both the cache end and the row count.
                for (int i = iThumbIndex; i <= lsFiles.iCacheEnd && i < lsFiles.Items.Count; i++)
                {
                    // Rows stamped with the current session are done and skipped.
                    if (lsFiles.Items[i].ThumbSession != thumbThread.ThumbSession)
                    {
                        return lsFiles.Items[i].Tag as FileInfoEx;
                    }
                    // Advances past done rows so the next call starts further on.
                    iThumbIndex++;
                }
            }
            catch
            {
            }
            // Errors end the scan the same way as an exhausted range.
            return null;
        }
        /// <summary>
        /// Applies a rendered thumbnail to the row at the scan position, if that row still holds
        /// fie. Each size, smallest first, gets the new image, or, when the dictionary lacks that
        /// size, a copy of the row's old image; the index from the last list reached becomes the
        /// row's ImageIndex. The row is stamped with the session and the scan moves on. Returns
        /// false when the position is outside the list.
        /// </summary>
        public bool OnThumb(FileInfoEx fie, DictionaryEx<ImageLs.EIconSize, Image> dcImages)
        {
            if (iThumbIndex >= 0 && iThumbIndex < lsFiles.Items.Count)
            {
                // The row changed since OnThumbFI chose it: nothing is applied or stamped and the
                // position stays, so the next OnThumbFI starts from it again.
                if ((lsFiles.Items[iThumbIndex].Tag as FileInfoEx) != fie)
                {
                    return true;
                }
                // A null dictionary leaves the image and only stamps the row.
                if (dcImages != null)
                {
                    int iOldIndex = lsFiles.Items[iThumbIndex].ImageIndex;
                    int iNewIndex = iOldIndex;
                    // The same order is used every time, so the 96x96 list is handled last and its
                    // index is the one kept.
                    ImageLs.EIconSize[] aSizes = new ImageLs.EIconSize[] { ImageLs.EIconSize.e16x16, ImageLs.EIconSize.e32x32, ImageLs.EIconSize.e48x48, ImageLs.EIconSize.e96x96 };
                    foreach (ImageLs.EIconSize eSize in aSizes)
                    {
                        // A new image is appended to this size's list.
                        if (dcImages.ContainsKey(eSize))
                        {
                            iNewIndex = imageLists[eSize].AddImage(dcImages[eSize]);
                        }
                        else if (iOldIndex >= 0 && iOldIndex < imageLists[eSize].Count)
                        {
                            // Without a new image for this size the old one is copied, so every
                            // size list gets an entry.
                            iNewIndex = imageLists[eSize].AddImage(imageLists[eSize].IL.Images[iOldIndex]);
                        }
                    }
                    // A single index serves all views.
                    lsFiles.Items[iThumbIndex].ImageIndex = iNewIndex;
                    lsFiles.RedrawItems(iThumbIndex, iThumbIndex, true);
                }
                // Stamped even when no image arrived, so the row is not offered again in this
                // session.
                lsFiles.Items[iThumbIndex].ThumbSession = thumbThread.ThumbSession;
                iThumbIndex++;
                return true;
            }
            // False tells the caller the scan position is past the list.
            return false;
        }
        private void OnEndThumb()
        {
        }
        #endregion

        #region keys
        /// <summary>
        /// Ctrl+A, C, X and V act only while the tree or the list has focus, V only while a file
        /// list can be read, as for the Paste items; the other Ctrl keys act anywhere. Escape
        /// closes the topmost panel in this order: preferences, preview, wizard. With none open,
        /// it asks whether to cancel organising.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData & Keys.Control) == Keys.Control)
            {
                switch (keyData & Keys.KeyCode)
                {
                    case Keys.A:
                        if (tvFolders.Focused || lsFiles.Focused)
                        {
                            // Focus moves to the list first, so a following Ctrl+C or Ctrl+X acts
                            // on these selected rows.
                            lsFiles.Focus();
                            lsFiles.SelectAll();
                            return true;
                        }
                        break;
                    case Keys.C:
                        if (tvFolders.Focused || lsFiles.Focused)
                        {
                            Copy(false);
                            return true;
                        }
                        break;
                    case Keys.X:
                        if (tvFolders.Focused || lsFiles.Focused)
                        {
                            Cut(false);
                            return true;
                        }
                        break;
                    case Keys.V:
                        // Paste also needs file data on the clipboard.
                        if ((tvFolders.Focused || lsFiles.Focused) && ClipbioardListener.FileData)
                        {
                            Paste();
                            return true;
                        }
                        break;
                    // These shortcuts act regardless of focus and mark the key as handled.
                    case Keys.W: toolStripButtonWizzard_Click(null, null); return true;
                    case Keys.F: toolStripButtonFilters_Click(null, null); return true;
                    case Keys.D: toolStripButtonDate_Click(null, null); return true;
                    case Keys.M: toolStripButtonExt_Click(null, null); return true;
                    case Keys.L: toolStripButtonLic_Click(null, null); return true;
                    case Keys.P: toolStripButtonPrv_Click(null, null); return true;
                    case Keys.Q: clearToolStripMenuItem_Click(null, null); return true;
                    case Keys.R: refreshToolStripMenuItem_Click(null, null); return true;
                }
            }
            else
            {
                switch (keyData & Keys.KeyCode)
                {
                    case Keys.Escape:
                        if (preferencesTab.Visible)
                        {
                            // Loading the NONE tab makes radioRightToolStripButton hide the panel.
                            radioRightToolStripButton(Preferences.Preferences.ETab.NONE, false);
                        }
                        else if (previewTab.Visible)
                        {
                            toolStripButtonPrv_Click(null, null);
                        }
                        else if (Wizz.Mode != TabControlEx.EMode.NONE)
                        {
                            Wizz.Display(TabControlEx.EMode.NONE);
                        }
                        else
                        {
                            // With nothing to close, Escape asks whether to cancel organising.
                            CancelOrganise(false);
                        }
                        return true;
                    case Keys.F5:
                        refreshToolStripMenuItem_Click(null, null);
                        return true;
                    case Keys.Delete:
                        if (tvFolders.Focused || lsFiles.Focused)
                        {
                            Remove(false);
                            return true;
                        }
                        break;
                }
            }
            // Keys not handled above go to the base class.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region lsView
        /// <summary>
        /// Keeps the status text and the preview in step with the list selection. With exactly one
        /// row selected the preview shows that file and any pending clear is stopped; with none
        /// selected and the preview still showing an item, a one-second timer clears it. Two or
        /// more selected rows leave the preview unchanged.
        /// </summary>
        private void lsFilesSelectedIndexChanged()
        {
            try
            {
                SetStatusBarText();
                // The preview follows only a single selection.
                if (lsFiles.SelectedIndices.Count == 1)
                {
                    FileInfoEx fie = lsFiles.Items[lsFiles.SelectedIndices[0]].Tag as FileInfoEx;
                    previewTab.Item = fie.fi;
                    if (imgTimer.Enabled)
                    {
                        imgTimer.Stop();
                    }
                }
                // Started only when not already running.
                if (lsFiles.SelectedIndices.Count <= 0 && previewTab.Item != null && !imgTimer.Enabled)
                {
                    // The handler is attached only on first use, while the interval is not yet
                    // 1000, so it is never attached twice.
                    if (imgTimer.Interval != 1000)
                    {
                        imgTimer.Interval = 1000;
                        imgTimer.AutoReset = true;
                        // AutoReset keeps it firing each second until a single selection stops it.
                        imgTimer.Elapsed += new ElapsedEventHandler(delegate(object oSender, ElapsedEventArgs eArgs)
                        {
                            previewTab.Item = null;
                        });
                    }
                    // The timer's Elapsed runs on a pool thread, not the UI thread.
                    imgTimer.Start();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Selects the previous row, wrapping from the first to the last; with no selection the
        /// last row is chosen. Returns false for an empty list.
        /// </summary>
        public bool PrevItem()
        {
            int iIndex = -1;
            if (lsFiles.SelectedIndices.Count > 0)
            {
                iIndex = lsFiles.SelectedIndices[0] - 1;
                // Before row 0 wraps to the last row.
                if (iIndex < 0)
                {
                    iIndex = lsFiles.Items.Count - 1;
                }
            }
            else if (lsFiles.Items.Count > 0)
            {
                iIndex = lsFiles.Items.Count - 1;
            }
            if (iIndex >= 0)
            {
                lsFiles.SelectedIndices.Clear();
                lsFiles.SelectedIndices.Add(iIndex);
                lsFiles.EnsureVisible(iIndex);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Selects the next row, wrapping from the last to the first; with no selection the first
        /// row is chosen. Returns false for an empty list.
        /// </summary>
        public bool NextItem()
        {
            int iIndex = -1;
            if (lsFiles.SelectedIndices.Count > 0)
            {
                iIndex = lsFiles.SelectedIndices[0] + 1;
                // Past the last row wraps to row 0.
                if (iIndex >= lsFiles.Items.Count)
                {
                    iIndex = 0;
                }
            }
            else if (lsFiles.Items.Count > 0)
            {
                iIndex = 0;
            }
            if (iIndex >= 0)
            {
                lsFiles.SelectedIndices.Clear();
                lsFiles.SelectedIndices.Add(iIndex);
                lsFiles.EnsureVisible(iIndex);
                return true;
            }
            return false;
        }
        private void lsFiles_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
        }

        private void lsFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void licenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.TryLicense();
        }

      
        private void tvFolders_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
        }
        /// <summary>
        /// Validates a node rename and stores the new text as an alias. A valid non-empty label is
        /// accepted; an empty or invalid label shows a tooltip, reopens the editor and cancels the
        /// edit.
        /// </summary>
        private void tvFolders_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (!Program.Licensed())
            {
                e.CancelEdit = true;
                return;
            }
            // A null label means the edit ended without a new text.
            if (e.Label == null)
            {
                return;
            }
            TooltipWnd.Hide();
            // ValidateInput checks the label against the tree's invalid characters.
            if (e.Label.ValidateInput(tvFolders.InvalidChars))
            {
                // An empty label is refused with a message and the editor reopens.
                if (e.Label == "")
                {
                    TooltipWnd.Show(tvFolders, Cultures.Texts.MasksPref_IM_Caption, Cultures.Texts.MasksPref_IM_Message);
                    e.Node.BeginEdit();
                }
                else
                {
                    // The edit is not cancelled, so the tree keeps the typed text while the alias
                    // is stored.
                    SetNodeAlias(e.Label, e.Node);
                    return;
                }
            }
            else
            {
                // The message lists the characters that are not allowed.
                TooltipWnd.Show(tvFolders, Cultures.Texts.MasksPref_IC_Caption, Cultures.Texts.MasksPref_IC_Message + tvFolders.InvalidChars);
                e.Node.BeginEdit();
            }
            // The refused label is discarded and the old text stays.
            e.CancelEdit = true;
        }
        #endregion

        #region previews and preferences
        /// <summary>
        /// Shows both the main pane and the preview.
        /// </summary>
        public void restorePreview()
        {
            splitContainerV.Panel1Collapsed = false;
            splitContainerV.Panel1.Show();
            splitContainerV.Panel2Collapsed = false;
            splitContainerV.Panel2.Show();
        }
        /// <summary>
        /// Hides the main pane so the preview fills the space.
        /// </summary>
        public void extendPreview()
        {
            splitContainerV.Panel1Collapsed = true;
            splitContainerV.Panel1.Hide();
            splitContainerV.Panel2Collapsed = false;
            splitContainerV.Panel2.Show();
        }
        /// <summary>
        /// Hides the preview and shows the main pane again.
        /// </summary>
        public void closePreview()
        {
            splitContainerV.Panel1Collapsed = false;
            splitContainerV.Panel1.Show();
            splitContainerV.Panel2Collapsed = true;
            splitContainerV.Panel2.Hide();
            // Focus goes back to the wizard or to the main pane.
            SetFocus();
        }
        /// <summary>
        /// Shows both the main pane and the preferences.
        /// </summary>
        public void restorePreferencesTab()
        {
            splitContainerMain.Panel1Collapsed = false;
            splitContainerMain.Panel1.Show();
            splitContainerMain.Panel2Collapsed = false;
            splitContainerMain.Panel2.Show();
        }
        /// <summary>
        /// Hides the main pane so the preferences fill the space.
        /// </summary>
        public void extendPreferencesTab()
        {
            splitContainerMain.Panel1Collapsed = true;
            splitContainerMain.Panel1.Hide();
            splitContainerMain.Panel2Collapsed = false;
            splitContainerMain.Panel2.Show();
        }
        /// <summary>
        /// Hides the preferences and shows the main pane again.
        /// </summary>
        public void closePreferencesTab()
        {
            splitContainerMain.Panel1Collapsed = false;
            splitContainerMain.Panel1.Show();
            splitContainerMain.Panel2Collapsed = true;
            splitContainerMain.Panel2.Hide();
            SetFocus();
        }
        /// <summary>
        /// Opens the preferences on a tab, or closes them. With bFlip, asking for the tab already
        /// shown closes the panel, so Ctrl+F twice opens and closes Formations; asking for another
        /// tab switches to it. Asking for NONE closes it.
        /// </summary>
        public void radioRightToolStripButton(Preferences.Preferences.ETab eTab, bool bFlip)
        {
            // Toggle case: same tab already visible.
            if (bFlip && preferencesTab.Visible && preferencesTab.Tab == (uint)eTab)
            {
                preferencesTab.Display(TabControlEx.EMode.NONE);
                return;
            }
            // The tab is loaded before the visibility test below.
            preferencesTab.LoadTab((uint)eTab);
            // A visible panel on NONE is hidden.
            if (preferencesTab.Visible && preferencesTab.Tab == (uint)Preferences.Preferences.ETab.NONE)
            {
                preferencesTab.Display(TabControlEx.EMode.NONE);
                return;
            }
            // Docked display also needs the pane expanded, as it starts collapsed.
            preferencesTab.Display(TabControlEx.EMode.DOCKED);
            splitContainerMain.Panel2Collapsed = false;
            splitContainerMain.Panel2.Show();
        }
        private void toolStripButtonFilters_Click(object sender, EventArgs e)
        {
            radioRightToolStripButton(Preferences.Preferences.ETab.FORMATIONS, true);
        }
        private void toolStripButtonDate_Click(object sender, EventArgs e)
        {
            radioRightToolStripButton(Preferences.Preferences.ETab.FORMATTERS, true);
        }
        private void toolStripButtonExt_Click(object sender, EventArgs e)
        {
            radioRightToolStripButton(Preferences.Preferences.ETab.MASKS, true);
        }
        private void toolStripButtonLic_Click(object sender, EventArgs e)
        {
            radioRightToolStripButton(Preferences.Preferences.ETab.LICENSE, true);
        }
        /// <summary>
        /// Toggles the preview; on opening it is filled from the current selection.
        /// </summary>
        private void toolStripButtonPrv_Click(object sender, EventArgs e)
        {
            if (previewTab.Visible)
            {
                previewTab.Display(TabControlEx.EMode.NONE);
                return;
            }
            previewTab.Display(TabControlEx.EMode.DOCKED);
            // Runs the selection logic so a single selected row shows at once.
            lsFilesSelectedIndexChanged();
            splitContainerV.Panel2Collapsed = false;
            splitContainerV.Panel2.Show();
        }
        private void splitContainerMain_Panel1_Resize(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Opens the wizard fresh when hidden, hides it otherwise.
        /// </summary>
        private void toolStripButtonWizzard_Click(object sender, EventArgs e)
        {
            if (Wizz.Mode == TabControlEx.EMode.NONE)
            {
                ShowWizzard(new List<string>(), true, Wizzard.ETab.NONE);
                return;
            }
            Wizz.Display(TabControlEx.EMode.NONE);
        }
        #endregion

        #region masks
        /// <summary>
        /// Reading the mask first turns text typed in the combo into a mask, so callers get what
        /// the combo shows.
        /// </summary>
        private IMask Mask
        {
            get
            {
                SyncCBMask();
                return Program.Config.maskFactory.Mask;
            }
        }
        /// <summary>
        /// Makes the factory's current mask match the combo. When nothing is selected, the typed
        /// text becomes a temporary OS mask, an empty text giving "*"; it is added to the factory
        /// and its equal entry selected if the combo has one by then. Then the selected entry's
        /// mask becomes the current one; the "new" and "edit" entries hold strings and change
        /// nothing.
        /// </summary>
        private void SyncCBMask()
        {
            // An empty combo has nothing to sync.
            if (toolStripComboBoxExts.Items == null || toolStripComboBoxExts.Items.Count <= 0)
            {
                return;
            }
            // No selection means the user typed a pattern.
            if (toolStripComboBoxExts.SelectedIndex < 0)
            {
                string sMask = toolStripComboBoxExts.Text;
                if (sMask == "")
                {
                    // Empty text stands for all files.
                    sMask = "*";
                }
                // A TEMP mask, the type SelectedIndexChanged treats as editable.
                OSMask osMask = new OSMask("", null, sMask, MaskFactory.EType.TEMP);
                Program.Config.maskFactory.Add(osMask, true);
                // Found by Equals rather than by reference, so an equal existing mask is reused.
                for (int i = 0; i < toolStripComboBoxExts.Items.Count; i++)
                {
                    IMask M = (toolStripComboBoxExts.Items[i] as CBItem).Data as IMask;
                    if (M != null && osMask.Equals(M))
                    {
                        toolStripComboBoxExts.SelectedIndex = i;
                        break;
                    }
                }
            }
            // Entries always hold a CBItem, whose Data is a mask or a command string.
            CBItem cbi = toolStripComboBoxExts.SelectedItem as CBItem;
            IMask mask = cbi.Data as IMask;
            if (mask != null)
            {
                Program.Config.maskFactory.Mask = mask;
            }
        }
        /// <summary>
        /// Fills the combo with every mask in factory order, selects the current one, and appends
        /// the "new" and "edit" command entries, which hold strings instead of masks.
        /// </summary>
        public void ReloadMasksCB()
        {
            toolStripComboBoxExts.Items.Clear();
            foreach (IMask M in Program.Config.maskFactory)
            {
                toolStripComboBoxExts.Items.Add(new CBItem() { Text = M.ToString(), Data = M });
                if (M == Program.Config.maskFactory.Mask)
                {
                    toolStripComboBoxExts.SelectedIndex = toolStripComboBoxExts.Items.Count - 1;
                }
            }
            // The command entries stay last; OnMaskChange inserts new masks before them.
            toolStripComboBoxExts.Items.Add(new CBItem() { Text = Texts.MainForm_New, Data = "new" });
            toolStripComboBoxExts.Items.Add(new CBItem() { Text = Texts.MainForm_Edit, Data = "edit" });
        }
        /// <summary>
        /// In editable mode, remembers the selection when the list opens.
        /// </summary>
        private void toolStripComboBoxExts_DropDown(object sender, EventArgs e)
        {
            if (toolStripComboBoxExts.DropDownStyle == ComboBoxStyle.DropDown)
            {
                iOpenIndex = toolStripComboBoxExts.SelectedIndex;
            }
        }
        /// <summary>
        /// In editable mode, picking another entry copies its text into the edit box and selects
        /// that text for replacement.
        /// </summary>
        private void toolStripComboBoxExts_DropDownClosed(object sender, EventArgs e)
        {
            if (toolStripComboBoxExts.DropDownStyle == ComboBoxStyle.DropDown && iOpenIndex != toolStripComboBoxExts.SelectedIndex)
            {
                if (toolStripComboBoxExts.SelectedItem != null)
                {
                    toolStripComboBoxExts.Text = toolStripComboBoxExts.SelectedItem.ToString();
                    toolStripComboBoxExts.SelectAll();
                }
                else
                {
                    toolStripComboBoxExts.Text = "";
                }
            }
        }
        /// <summary>
        /// Leaving the combo commits typed text as a mask.
        /// </summary>
        private void toolStripComboBoxExts_LostFocus(object sender, EventArgs e)
        {
            SyncCBMask();
        }
        /// <summary>
        /// Acts on the chosen entry: "new" switches to typing with no selection, "edit" steps back
        /// to the previous entry and opens the mask preferences, a temporary mask keeps the box
        /// editable, and any other mask makes it a fixed list. iLastSelection is updated last.
        /// </summary>
        private void toolStripComboBoxExts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (toolStripComboBoxExts.SelectedIndex >= 0)
            {
                CBItem cbi = toolStripComboBoxExts.SelectedItem as CBItem;
                IMask mask = cbi.Data as IMask;
                if (mask == null)
                {
                    // Typing is allowed and the selection cleared, so SyncCBMask later turns the
                    // text into a temporary mask.
                    if (cbi.Data.ToString() == "new")
                    {
                        toolStripComboBoxExts.DropDownStyle = ComboBoxStyle.DropDown;
                        toolStripComboBoxExts.SelectedIndex = -1;
                    }
                    else if (cbi.Data.ToString() == "edit")
                    {
                        // The "edit" entry is not kept selected; the previous entry comes back.
                        toolStripComboBoxExts.SelectedIndex = iLastSelection;
                        radioRightToolStripButton(Preferences.Preferences.ETab.MASKS, false);
                    }
                }
                else if (mask.Type == MaskFactory.EType.TEMP)
                {
                    // Temporary masks stay editable.
                    toolStripComboBoxExts.DropDownStyle = ComboBoxStyle.DropDown;
                    SyncCBMask();
                }
                else
                {
                    // Saved masks are picked from a fixed list.
                    toolStripComboBoxExts.DropDownStyle = ComboBoxStyle.DropDownList;
                    SyncCBMask();
                }
            }
            // Recorded for the next "edit" choice.
            iLastSelection = toolStripComboBoxExts.SelectedIndex;
        }
        #endregion

        #region modes and languages
        /// <summary>
        /// A mode switch first clears all data, with confirmation; the result of Clear is returned.
        /// </summary>
        public bool OnBeforeModeChange(Program.EMode eNewMode)
        {
            return Clear();
        }
        /// <summary>
        /// Applies the current mode: title, mask combo visibility and, for the single-media modes,
        /// the fixed mask of that mode. An open wizard is reflowed and the filter menus rebuilt.
        /// </summary>
        public void OnModeChanged()
        {
            switch (Program.Mode)
            {
                case Program.EMode.Image:
                    {
                        SetTitle(Texts.MainForm_ImageFormations);
                        // The combo is hidden because the mode fixes the mask.
                        toolStripComboBoxExts.Visible = false;
                        Program.Config.maskFactory.Mask = Program.Config.maskFactory.ImageMask;
                    }; break;
                case Program.EMode.Video:
                    {
                        SetTitle(Texts.MainForm_VideoFormations);
                        toolStripComboBoxExts.Visible = false;
                        Program.Config.maskFactory.Mask = Program.Config.maskFactory.VideoMask;
                    }; break;
                case Program.EMode.Audio:
                    {
                        SetTitle(Texts.MainForm_AudioFormations);
                        toolStripComboBoxExts.Visible = false;
                        Program.Config.maskFactory.Mask = Program.Config.maskFactory.AudioMask;
                    }; break;
                default:
                    {
                        SetTitle(Texts.MainForm_AllFormations);
                        // All mode shows the combo and keeps the current mask.
                        toolStripComboBoxExts.Visible = true;
                    }; break;
            }
            // A null list keeps the wizard's items tab as it was.
            if (Wizz.Mode != TabControlEx.EMode.NONE)
            {
                ShowWizzard(null, true, Wizzard.ETab.NONE);
            }
            // Filters valid in the new mode may differ, so the menus are rebuilt.
            ReloadFiltersMenu();
        }
        /// <summary>
        /// Rebuilds the filter menus at the top of View. The first call records how many fixed
        /// items the menu has; later calls remove items from the top until only those remain.
        /// Invalid filters get no menu and, if current, are replaced by the default filter. Each
        /// filter goes at position Count minus iFiltersCount: with 6 fixed items the first goes to
        /// 0, the next to 1, keeping factory order above the fixed items.
        /// </summary>
        private void ReloadFiltersMenu()
        {
            // First call, as in the constructor's OnModeChanged.
            if (iFiltersCount < 0)
            {
                iFiltersCount = viewToolStripMenuItem.DropDownItems.Count;
            }
            else
            {
                // Filter menus are always the first items, so removing at 0 deletes only them.
                while (iFiltersCount < viewToolStripMenuItem.DropDownItems.Count)
                {
                    viewToolStripMenuItem.DropDownItems.RemoveAt(0);
                }
            }
            foreach (IFilter f in Program.Config.filterFactory)
            {
                // An invalid current filter is swapped for the default.
                if (!FilterFactory.Valid(f))
                {
                    if (Program.Config.filterFactory.Filter == f)
                    {
                        Program.Config.filterFactory.Filter = Program.Config.filterFactory.DefaultFilter;
                    }
                }
                else
                {
                    // A filter joining an existing top submenu adds no top item, so the next
                    // position stays the same.
                    AddFilterMenu(f, f.GetCategories(), viewToolStripMenuItem, viewToolStripMenuItem.DropDownItems.Count - iFiltersCount);
                }
            }
        }
        /// <summary>
        /// Reapplies everything built from localized texts after a culture switch: factories first,
        /// then filter menus, columns, mask combo and action names, then splitter positions, the
        /// add icons, the status panels and the title with its demo suffix.
        /// </summary>
        private void OnChangeLanguage()
        {
            // An open wizard is reflowed without resetting its info.
            if (Wizz.Mode != TabControlEx.EMode.NONE)
            {
                ShowWizzard(null, false, Wizzard.ETab.NONE);
            }
            // The factories' texts change first because the menus and combo below are built from
            // them.
            Program.Config.formatterFactory.OnChangeLanguage();
            Program.Config.filterFactory.OnChangeLanguage();
            Program.Config.maskFactory.OnChangeLanguage();
            Program.Config.dataOrganiser.OnChangeLanguage();
            // Must follow the factories' OnChangeLanguage, which renew the names used for the
            // menus.
            ReloadFiltersMenu();
            ReloadColumns();
            ReloadMasksCB();
            // Starts at 2: positions 0 and 1 are the designer's export items, translated through
            // the resources, and item i matches action i.
            for (int i = 2; i < toolsToolStripMenuItem.DropDownItems.Count; i++)
            {
                IAction AI = Program.Config.actionFactory.Actions[i];
                toolsToolStripMenuItem.DropDownItems[i].Text = AI.GetName();
                toolsToolStripMenuItem.DropDownItems[i].ToolTipText = AI.GetDescription();
                toolsToolStripMenuItem1.DropDownItems[i].Text = AI.GetName();
                toolsToolStripMenuItem1.DropDownItems[i].ToolTipText = AI.GetDescription();
            }
            // Splitter positions saved before the switch are applied again.
            splitContainerMain.SplitterDistance = splitContainerMainSplitterDistance;
            splitContainerH.SplitterDistance = splitContainerHSplitterDistance;
            splitContainerV.SplitterDistance = splitContainerVSplitterDistance;
            // Forces toolStrip_UpdateUI to reload the add icons.
            fileToolStripMenuItem.Tag = "";
            SetStatusBar();
            SetStatusBarText();
            // The title is reset to itself so OnLicenseChange adds the demo suffix again if it is
            // missing.
            SetTitle(this.Text);
        }
        /// <summary>
        /// Raised by the culture manager after the UI culture has changed.
        /// </summary>
        private void cultureManager_UICultureChanged(CultureInfo newCulture)
        {
            OnChangeLanguage();
        }
        #endregion

        #region menu clicks

        /// <summary>
        /// The context menu item acts on the right-clicked node.
        /// </summary>
        private void openContainingFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenCFolder(true);
        }
        private void addFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChooseFolderToOrganise();
        }
        private void addFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChooseFilesToOrganise();
        }
        /// <summary>
        /// Shared by the menu item, the toolbar button and Ctrl+Q.
        /// </summary>
        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clear();
        }
        /// <summary>
        /// Shared by the menu item, the toolbar button, F5 and Ctrl+R; refreshes with the current
        /// filter.
        /// </summary>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RefreshAll(null);
        }
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Tells whether a click came from the context menu; toolbar buttons are not
        /// ToolStripMenuItem, so the cast gives null and they count as main menu clicks.
        /// </summary>
        private bool IsContextMenu(ToolStripMenuItem tsmi)
        {
            if (tsmi == null || tsmi.Owner == null)
            {
                return false;
            }
            // Items on the context menu act on the right-clicked node, others on the selected
            // node.
            return tsmi.Owner is ContextMenuStrip;
        }
        /// <summary>
        /// Cut, copy and remove share this pattern: the source of the click picks the target node.
        /// </summary>
        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cut(IsContextMenu(sender as ToolStripMenuItem));
        }
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Copy(IsContextMenu(sender as ToolStripMenuItem));
        }
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Paste();
        }
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Remove(IsContextMenu(sender as ToolStripMenuItem));
        }
        /// <summary>
        /// Saves the splitter positions, switches the UI culture, and stores the culture name in
        /// the configuration, marking it for saving. The culture manager then raises
        /// UICultureChanged, which runs OnChangeLanguage.
        /// </summary>
        private void languageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Saved before the switch, which is when the layout still has the user's sizes.
            splitContainerMainSplitterDistance = splitContainerMain.SplitterDistance;
            splitContainerHSplitterDistance = splitContainerH.SplitterDistance;
            splitContainerVSplitterDistance = splitContainerV.SplitterDistance;
            // Tag holds a culture name, from a folder name or the default culture.
            CultureManager.ApplicationUICulture = new CultureInfo((sender as ToolStripMenuItem).Tag.ToString());
            Program.Config.sCulture = CultureManager.ApplicationUICulture.Name;
            // Marks the configuration as changed.
            Program.Config.Dirty = true;
        }
        /// <summary>
        /// Choosing a filter in the View menu refreshes with it, asking first when results exist.
        /// </summary>
        private void filterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RefreshAll((sender as ToolStripMenuItem).Tag as IFilter);
        }
        /// <summary>
        /// Runs the action whose index is in Tag on the whole organiser; Tag is a string on
        /// designer items and an int on generated ones.
        /// </summary>
        private void actionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Convert.ToInt32 accepts both the string and the int forms.
            int iAction = Convert.ToInt32((sender as ToolStripItem).Tag);
            RunAction(Program.Config.actionFactory.Actions[iAction], false);
        }
        private void actionSelectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int iAction = Convert.ToInt32((sender as ToolStripItem).Tag);
            RunAction(Program.Config.actionFactory.Actions[iAction], true);
        }
        /// <summary>
        /// Runs an action after checks: licensed, not organising or cancelling, and something
        /// organised. With RClick and the tree focused, it gets the right-clicked node's path; with
        /// RClick and the list focused, that path plus the selected files. Otherwise both stay
        /// null.
        /// </summary>
        private void RunAction(IAction AI, bool RClick)
        {
            if (!Program.Licensed())
            {
                return;
            }
            // Refused while organising or while a cancel is still in progress.
            bool bDoingIt = organiseThread.Organising && !organiseThread.Cancel;
            bool bIsCanceling = organiseThread.Organising && organiseThread.Cancel;
            if (bDoingIt || bIsCanceling)
            {
                MsgBox.Show(this, Texts.MainForm_Text2, Texts.MsgBox_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Nothing organised: a warning and no action.
            if (IsOrganiserEmpty())
            {
                MsgBox.Show(this, Texts.MainForm_Text3, Texts.MsgBox_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The engine works on the file organiser held by the configuration.
            ActionEngine engine = new ActionEngine();
            engine.lsLevel = null;
            engine.fileOrganiser = Program.Config.fileOrganiser;
            engine.hsFiles = null;
            engine.action = AI;
            // A cancel left over from an earlier run is cleared.
            engine.action.Cancel = false;
            if (RClick)
            {
                if (tvFolders.Focused)
                {
                    if (tnRClickedNode != null)
                    {
                        engine.lsLevel = GetLevelAtNode(tnRClickedNode);
                    }
                }
                else if (lsFiles.Focused && lsFiles.SelectedIndices.Count > 0)
                {
                    // List selections use the right-clicked node's path together with the chosen
                    // files, collected into a set with FileInfoExComparer.
                    engine.lsLevel = GetLevelAtNode(tnRClickedNode);
                    engine.hsFiles = new HashSetEx<FileInfoEx>(new FileInfoExComparer());
                    foreach (ListViewItem lviItem in lsFiles.SelectedItems)
                    {
                        engine.hsFiles.Add(lviItem.Tag as FileInfoEx);
                    }
                }
            }
            // Runs the engine after all targets are set.
            engine.Execute();
        }
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MsgBox.Show(this, Application.ProductName + "\r\n" + Application.ProductVersion, Texts.MainForm_About, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        private void imageModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.Mode = Program.EMode.Image;
        }
        private void videoModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.Mode = Program.EMode.Video;
        }
        private void audioModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.Mode = Program.EMode.Audio;
        }
        private void allModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.Mode = Program.EMode.All;
        }
        /// <summary>
        /// The help address is a format string filled with the application name.
        /// </summary>
        private void helpWebToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Web.OpenURL(String.Format(Program.HelpURL, Program.AppName));
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lsFiles.SelectAll();
        }
        /// <summary>
        /// Starts a label edit on the right-clicked node; tvFolders_AfterLabelEdit checks the
        /// result.
        /// </summary>
        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(!Program.Licensed())
            {
                return;
            }
            tnRClickedNode.BeginEdit();
        }

        /// <summary>
        /// Sets or clears a node's alias. A null text, or a text equal to the real value, clears
        /// the alias: the node shows its value with the plain folder icon. Any other text is stored
        /// as the alias, the tooltip shows the real value and the alias icon marks the node. A null
        /// node or tag does nothing.
        /// </summary>
        private void SetNodeAlias(string sText, TreeNode tn)
        {

            if (tn == null || tn.Tag == null)
            {
                return;
            }
            // Typing the real value back is treated as removing the alias.
            if (sText == null || sText == (tn.Tag as ISortValue).Value)
            {
                (tn.Tag as ISortValue).Alias = null;
                tn.ToolTipText = "";
                tn.Text = (tn.Tag as ISortValue).Value;
                tn.ImageIndex = GetImageIndex("folder");
                tn.SelectedImageIndex = tn.ImageIndex;
            }
            else
            {
                (tn.Tag as ISortValue).Alias = sText;
                // The alias branch leaves the node text alone: after an edit the tree applies the
                // typed label, and AddFolderNode has already set the text.
                tn.ToolTipText = (tn.Tag as ISortValue).Value;

                // This icon is what contextMenuStrip_UpdateUI tests to offer Restore.
                tn.ImageIndex = GetImageIndex("folderalias");
                tn.SelectedImageIndex = tn.ImageIndex;
            }
        }

        /// <summary>
        /// Restore clears the right-clicked node's alias.
        /// </summary>
        private void restoreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetNodeAlias(null, tnRClickedNode);
        }
        /// <summary>
        /// Handles a node dropped on another node: both level paths go to the transfer thread with
        /// the items collected for the drag and no filter.
        /// </summary>
        private void TransferNode(bool bMove, TreeNode tnSrc, TreeNode tnDst)
        {
            if (!Program.Licensed())
            {
                return;
            }
            List<ISortValue> lstLevelSrc = GetLevelAtNode(tnSrc);
            List<ISortValue> lstLevelDst = GetLevelAtNode(tnDst);
            // lsCBItems holds what the drag's select pass collected.
            TransferAndDo(bMove, lstLevelSrc, lsCBItems, lstLevelDst, null); 
        }
        /// <summary>
        /// Before a transfer the display pass stops and the list is emptied, since its rows may
        /// move.
        /// </summary>
        private void OnTransferItemBegin()
        {
            CancelDisplay();            
            ClearFilesList();
            SetStatusBar();
        }
        /// <summary>
        /// After a transfer the wait form closes and the list reloads for the selected node.
        /// </summary>
        private void OnTransferItemEnd()
        {
            CloseWaitForm();
            // SelectNode also resets the right-clicked node to the selected one.
            SelectNode(tvFolders.SelectedNode);
        }
        #endregion

        #region designer
        /// <summary>
        /// Disposes the designer's components container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: the image lists with their keys, which dcImageKeyPos must mirror
        /// by position, the menus, toolbars and split panes, and resources applied from the current
        /// culture.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.imageList16x16 = new System.Windows.Forms.ImageList(this.components);
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wizzardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.addFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.thumbToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.imageModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.videoModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.audioModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.langiagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpWebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.thumbnailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iconsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.listToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.openContainingFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCopyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMoveToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.removeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList32x32 = new System.Windows.Forms.ImageList(this.components);
            this.cultureManager = new Infralution.Localization.CultureManager(this.components);
            this.toolStripComboBoxExts = new FileOrganiser.Controls.ToolStripComboBoxEx();
            this.toolStripButtonAddFiles = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonClear = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonCut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonECopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEMove = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAbout = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonWizzard = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAddFolder = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripRight = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonFilters = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExt = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLic = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPrv = new System.Windows.Forms.ToolStripButton();
            this.imageListGM = new System.Windows.Forms.ImageList(this.components);
            this.splitContainerMain = new FileOrganiser.Controls.SplitContainerEx();
            this.splitContainerV = new FileOrganiser.Controls.SplitContainerEx();
            this.splitContainerH = new FileOrganiser.Controls.SplitContainerEx();
            this.pnlOrganiseStatus = new System.Windows.Forms.Panel();
            this.btnCancelOrganise = new System.Windows.Forms.Button();
            this.lbOrganiseProgress = new System.Windows.Forms.Label();
            this.tvFolders = new FileOrganiser.Controls.TreeViewISortValue();
            this.pnlSelectStatus = new System.Windows.Forms.Panel();
            this.btnCancelSelect = new System.Windows.Forms.Button();
            this.lbSelectProgress = new System.Windows.Forms.Label();
            this.lsFiles = new FileOrganiser.Controls.ListViewEx();
            this.previewTab = new FileOrganiser.Previews.PreviewTab();
            this.preferencesTab = new FileOrganiser.Preferences.Preferences();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.toolStripRight.SuspendLayout();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.splitContainerV.Panel1.SuspendLayout();
            this.splitContainerV.Panel2.SuspendLayout();
            this.splitContainerV.SuspendLayout();
            this.splitContainerH.Panel1.SuspendLayout();
            this.splitContainerH.Panel2.SuspendLayout();
            this.splitContainerH.SuspendLayout();
            this.pnlOrganiseStatus.SuspendLayout();
            this.pnlSelectStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList16x16
            // 
            this.imageList16x16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16x16.ImageStream")));
            this.imageList16x16.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList16x16.Images.SetKeyName(0, "folder");
            this.imageList16x16.Images.SetKeyName(1, "fimage");
            this.imageList16x16.Images.SetKeyName(2, "fvideo");
            this.imageList16x16.Images.SetKeyName(3, "faudio");
            this.imageList16x16.Images.SetKeyName(4, "file");
            this.imageList16x16.Images.SetKeyName(5, "image");
            this.imageList16x16.Images.SetKeyName(6, "video");
            this.imageList16x16.Images.SetKeyName(7, "audio");
            this.imageList16x16.Images.SetKeyName(8, "filter");
            this.imageList16x16.Images.SetKeyName(9, "action");
            this.imageList16x16.Images.SetKeyName(10, "usflag");
            this.imageList16x16.Images.SetKeyName(11, "stop");
            this.imageList16x16.Images.SetKeyName(12, "formatter");
            this.imageList16x16.Images.SetKeyName(13, "formation");
            this.imageList16x16.Images.SetKeyName(14, "folderalias");
            // 
            // menuStrip
            // 
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.profilesToolStripMenuItem,
            this.langiagesToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Name = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.wizzardToolStripMenuItem,
            this.toolStripMenuItem7,
            this.addFolderToolStripMenuItem,
            this.addFilesToolStripMenuItem,
            this.toolStripMenuItem1,
            this.closeToolStripMenuItem});
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            // 
            // wizzardToolStripMenuItem
            // 
            resources.ApplyResources(this.wizzardToolStripMenuItem, "wizzardToolStripMenuItem");
            this.wizzardToolStripMenuItem.Name = "wizzardToolStripMenuItem";
            this.wizzardToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonWizzard_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
            // 
            // addFolderToolStripMenuItem
            // 
            resources.ApplyResources(this.addFolderToolStripMenuItem, "addFolderToolStripMenuItem");
            this.addFolderToolStripMenuItem.Name = "addFolderToolStripMenuItem";
            this.addFolderToolStripMenuItem.Click += new System.EventHandler(this.addFolderToolStripMenuItem_Click);
            // 
            // addFilesToolStripMenuItem
            // 
            resources.ApplyResources(this.addFilesToolStripMenuItem, "addFilesToolStripMenuItem");
            this.addFilesToolStripMenuItem.Name = "addFilesToolStripMenuItem";
            this.addFilesToolStripMenuItem.Click += new System.EventHandler(this.addFilesToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // closeToolStripMenuItem
            // 
            resources.ApplyResources(this.closeToolStripMenuItem, "closeToolStripMenuItem");
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearToolStripMenuItem,
            this.refreshToolStripMenuItem,
            this.toolStripMenuItem2,
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripMenuItem3,
            this.removeToolStripMenuItem});
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            // 
            // clearToolStripMenuItem
            // 
            resources.ApplyResources(this.clearToolStripMenuItem, "clearToolStripMenuItem");
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // refreshToolStripMenuItem
            // 
            resources.ApplyResources(this.refreshToolStripMenuItem, "refreshToolStripMenuItem");
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // cutToolStripMenuItem
            // 
            resources.ApplyResources(this.cutToolStripMenuItem, "cutToolStripMenuItem");
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // removeToolStripMenuItem
            // 
            resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportCopyToolStripMenuItem,
            this.exportMoveToolStripMenuItem});
            resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            // 
            // exportCopyToolStripMenuItem
            // 
            resources.ApplyResources(this.exportCopyToolStripMenuItem, "exportCopyToolStripMenuItem");
            this.exportCopyToolStripMenuItem.Name = "exportCopyToolStripMenuItem";
            this.exportCopyToolStripMenuItem.Tag = "0";
            this.exportCopyToolStripMenuItem.Click += new System.EventHandler(this.actionToolStripMenuItem_Click);
            // 
            // exportMoveToolStripMenuItem
            // 
            resources.ApplyResources(this.exportMoveToolStripMenuItem, "exportMoveToolStripMenuItem");
            this.exportMoveToolStripMenuItem.Name = "exportMoveToolStripMenuItem";
            this.exportMoveToolStripMenuItem.Tag = "1";
            this.exportMoveToolStripMenuItem.Click += new System.EventHandler(this.actionToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem10,
            this.thumbToolStripMenuItem,
            this.tilesToolStripMenuItem,
            this.iconsToolStripMenuItem,
            this.listToolStripMenuItem,
            this.detailsToolStripMenuItem});
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            resources.ApplyResources(this.toolStripMenuItem10, "toolStripMenuItem10");
            // 
            // thumbToolStripMenuItem
            // 
            resources.ApplyResources(this.thumbToolStripMenuItem, "thumbToolStripMenuItem");
            this.thumbToolStripMenuItem.Name = "thumbToolStripMenuItem";
            this.thumbToolStripMenuItem.Click += new System.EventHandler(this.thumbToolStripMenuItem_Click);
            // 
            // tilesToolStripMenuItem
            // 
            resources.ApplyResources(this.tilesToolStripMenuItem, "tilesToolStripMenuItem");
            this.tilesToolStripMenuItem.Name = "tilesToolStripMenuItem";
            this.tilesToolStripMenuItem.Click += new System.EventHandler(this.tilesToolStripMenuItem_Click);
            // 
            // iconsToolStripMenuItem
            // 
            resources.ApplyResources(this.iconsToolStripMenuItem, "iconsToolStripMenuItem");
            this.iconsToolStripMenuItem.Name = "iconsToolStripMenuItem";
            this.iconsToolStripMenuItem.Click += new System.EventHandler(this.iconsToolStripMenuItem_Click);
            // 
            // listToolStripMenuItem
            // 
            resources.ApplyResources(this.listToolStripMenuItem, "listToolStripMenuItem");
            this.listToolStripMenuItem.Name = "listToolStripMenuItem";
            this.listToolStripMenuItem.Click += new System.EventHandler(this.listToolStripMenuItem_Click);
            // 
            // detailsToolStripMenuItem
            // 
            resources.ApplyResources(this.detailsToolStripMenuItem, "detailsToolStripMenuItem");
            this.detailsToolStripMenuItem.Name = "detailsToolStripMenuItem";
            this.detailsToolStripMenuItem.Click += new System.EventHandler(this.detailsToolStripMenuItem_Click);
            // 
            // profilesToolStripMenuItem
            // 
            this.profilesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.allModeToolStripMenuItem,
            this.toolStripMenuItem4,
            this.imageModeToolStripMenuItem,
            this.videoModeToolStripMenuItem,
            this.audioModeToolStripMenuItem});
            resources.ApplyResources(this.profilesToolStripMenuItem, "profilesToolStripMenuItem");
            this.profilesToolStripMenuItem.Name = "profilesToolStripMenuItem";
            // 
            // allModeToolStripMenuItem
            // 
            resources.ApplyResources(this.allModeToolStripMenuItem, "allModeToolStripMenuItem");
            this.allModeToolStripMenuItem.Name = "allModeToolStripMenuItem";
            this.allModeToolStripMenuItem.Click += new System.EventHandler(this.allModeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // imageModeToolStripMenuItem
            // 
            resources.ApplyResources(this.imageModeToolStripMenuItem, "imageModeToolStripMenuItem");
            this.imageModeToolStripMenuItem.Name = "imageModeToolStripMenuItem";
            this.imageModeToolStripMenuItem.Click += new System.EventHandler(this.imageModeToolStripMenuItem_Click);
            // 
            // videoModeToolStripMenuItem
            // 
            resources.ApplyResources(this.videoModeToolStripMenuItem, "videoModeToolStripMenuItem");
            this.videoModeToolStripMenuItem.Name = "videoModeToolStripMenuItem";
            this.videoModeToolStripMenuItem.Click += new System.EventHandler(this.videoModeToolStripMenuItem_Click);
            // 
            // audioModeToolStripMenuItem
            // 
            resources.ApplyResources(this.audioModeToolStripMenuItem, "audioModeToolStripMenuItem");
            this.audioModeToolStripMenuItem.Name = "audioModeToolStripMenuItem";
            this.audioModeToolStripMenuItem.Click += new System.EventHandler(this.audioModeToolStripMenuItem_Click);
            // 
            // langiagesToolStripMenuItem
            // 
            resources.ApplyResources(this.langiagesToolStripMenuItem, "langiagesToolStripMenuItem");
            this.langiagesToolStripMenuItem.Name = "langiagesToolStripMenuItem";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpWebToolStripMenuItem,
            this.licenseToolStripMenuItem,
            this.aboutToolStripMenuItem});
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            // 
            // helpWebToolStripMenuItem
            // 
            resources.ApplyResources(this.helpWebToolStripMenuItem, "helpWebToolStripMenuItem");
            this.helpWebToolStripMenuItem.Name = "helpWebToolStripMenuItem";
            this.helpWebToolStripMenuItem.Click += new System.EventHandler(this.helpWebToolStripMenuItem_Click);
            // 
            // licenseToolStripMenuItem
            // 
            resources.ApplyResources(this.licenseToolStripMenuItem, "licenseToolStripMenuItem");
            this.licenseToolStripMenuItem.Name = "licenseToolStripMenuItem";
            this.licenseToolStripMenuItem.Click += new System.EventHandler(this.licenseToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(217)))), ((int)(((byte)(250)))));
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // toolStripStatusLabel
            // 
            resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
            this.toolStripStatusLabel.BackColor = System.Drawing.Color.Transparent;
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Spring = true;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewToolStripMenuItem1,
            this.toolStripMenuItem6,
            this.openContainingFolderToolStripMenuItem,
            this.toolStripMenuItem8,
            this.toolsToolStripMenuItem1,
            this.toolStripMenuItem9,
            this.restoreToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.toolStripMenuItem12,
            this.cutToolStripMenuItem1,
            this.copyToolStripMenuItem1,
            this.pasteToolStripMenuItem1,
            this.toolStripMenuItem5,
            this.removeToolStripMenuItem1,
            this.toolStripMenuItem11,
            this.selectAllToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip_Closed);
            // 
            // viewToolStripMenuItem1
            // 
            this.viewToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.thumbnailToolStripMenuItem,
            this.tileToolStripMenuItem,
            this.iconsToolStripMenuItem1,
            this.listToolStripMenuItem1,
            this.detailsToolStripMenuItem1});
            resources.ApplyResources(this.viewToolStripMenuItem1, "viewToolStripMenuItem1");
            this.viewToolStripMenuItem1.Name = "viewToolStripMenuItem1";
            // 
            // thumbnailToolStripMenuItem
            // 
            resources.ApplyResources(this.thumbnailToolStripMenuItem, "thumbnailToolStripMenuItem");
            this.thumbnailToolStripMenuItem.Name = "thumbnailToolStripMenuItem";
            this.thumbnailToolStripMenuItem.Click += new System.EventHandler(this.thumbToolStripMenuItem_Click);
            // 
            // tileToolStripMenuItem
            // 
            resources.ApplyResources(this.tileToolStripMenuItem, "tileToolStripMenuItem");
            this.tileToolStripMenuItem.Name = "tileToolStripMenuItem";
            this.tileToolStripMenuItem.Click += new System.EventHandler(this.tilesToolStripMenuItem_Click);
            // 
            // iconsToolStripMenuItem1
            // 
            resources.ApplyResources(this.iconsToolStripMenuItem1, "iconsToolStripMenuItem1");
            this.iconsToolStripMenuItem1.Name = "iconsToolStripMenuItem1";
            this.iconsToolStripMenuItem1.Click += new System.EventHandler(this.iconsToolStripMenuItem_Click);
            // 
            // listToolStripMenuItem1
            // 
            resources.ApplyResources(this.listToolStripMenuItem1, "listToolStripMenuItem1");
            this.listToolStripMenuItem1.Name = "listToolStripMenuItem1";
            this.listToolStripMenuItem1.Click += new System.EventHandler(this.listToolStripMenuItem_Click);
            // 
            // detailsToolStripMenuItem1
            // 
            resources.ApplyResources(this.detailsToolStripMenuItem1, "detailsToolStripMenuItem1");
            this.detailsToolStripMenuItem1.Name = "detailsToolStripMenuItem1";
            this.detailsToolStripMenuItem1.Click += new System.EventHandler(this.detailsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // openContainingFolderToolStripMenuItem
            // 
            resources.ApplyResources(this.openContainingFolderToolStripMenuItem, "openContainingFolderToolStripMenuItem");
            this.openContainingFolderToolStripMenuItem.Name = "openContainingFolderToolStripMenuItem";
            this.openContainingFolderToolStripMenuItem.Click += new System.EventHandler(this.openContainingFolderToolStripMenuItem_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
            // 
            // toolsToolStripMenuItem1
            // 
            this.toolsToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportCopyToolStripMenuItem1,
            this.exportMoveToolStripMenuItem1});
            resources.ApplyResources(this.toolsToolStripMenuItem1, "toolsToolStripMenuItem1");
            this.toolsToolStripMenuItem1.Name = "toolsToolStripMenuItem1";
            // 
            // exportCopyToolStripMenuItem1
            // 
            resources.ApplyResources(this.exportCopyToolStripMenuItem1, "exportCopyToolStripMenuItem1");
            this.exportCopyToolStripMenuItem1.Name = "exportCopyToolStripMenuItem1";
            this.exportCopyToolStripMenuItem1.Tag = "0";
            this.exportCopyToolStripMenuItem1.Click += new System.EventHandler(this.actionSelectToolStripMenuItem_Click);
            // 
            // exportMoveToolStripMenuItem1
            // 
            resources.ApplyResources(this.exportMoveToolStripMenuItem1, "exportMoveToolStripMenuItem1");
            this.exportMoveToolStripMenuItem1.Name = "exportMoveToolStripMenuItem1";
            this.exportMoveToolStripMenuItem1.Tag = "1";
            this.exportMoveToolStripMenuItem1.Click += new System.EventHandler(this.actionSelectToolStripMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
            // 
            // cutToolStripMenuItem1
            // 
            resources.ApplyResources(this.cutToolStripMenuItem1, "cutToolStripMenuItem1");
            this.cutToolStripMenuItem1.Name = "cutToolStripMenuItem1";
            this.cutToolStripMenuItem1.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem1
            // 
            resources.ApplyResources(this.copyToolStripMenuItem1, "copyToolStripMenuItem1");
            this.copyToolStripMenuItem1.Name = "copyToolStripMenuItem1";
            this.copyToolStripMenuItem1.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem1
            // 
            resources.ApplyResources(this.pasteToolStripMenuItem1, "pasteToolStripMenuItem1");
            this.pasteToolStripMenuItem1.Name = "pasteToolStripMenuItem1";
            this.pasteToolStripMenuItem1.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // removeToolStripMenuItem1
            // 
            resources.ApplyResources(this.removeToolStripMenuItem1, "removeToolStripMenuItem1");
            this.removeToolStripMenuItem1.Name = "removeToolStripMenuItem1";
            this.removeToolStripMenuItem1.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            resources.ApplyResources(this.toolStripMenuItem11, "toolStripMenuItem11");
            // 
            // selectAllToolStripMenuItem
            // 
            resources.ApplyResources(this.selectAllToolStripMenuItem, "selectAllToolStripMenuItem");
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            resources.ApplyResources(this.toolStripMenuItem12, "toolStripMenuItem12");
            // 
            // renameToolStripMenuItem
            // 
            resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // restoreToolStripMenuItem
            // 
            resources.ApplyResources(this.restoreToolStripMenuItem, "restoreToolStripMenuItem");
            this.restoreToolStripMenuItem.Name = "restoreToolStripMenuItem";
            this.restoreToolStripMenuItem.Click += new System.EventHandler(this.restoreToolStripMenuItem_Click);
            // 
            // imageList32x32
            // 
            this.imageList32x32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList32x32.ImageStream")));
            this.imageList32x32.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList32x32.Images.SetKeyName(0, "folder");
            this.imageList32x32.Images.SetKeyName(1, "fimage");
            this.imageList32x32.Images.SetKeyName(2, "fvideo");
            this.imageList32x32.Images.SetKeyName(3, "faudio");
            this.imageList32x32.Images.SetKeyName(4, "file");
            this.imageList32x32.Images.SetKeyName(5, "image");
            this.imageList32x32.Images.SetKeyName(6, "video");
            this.imageList32x32.Images.SetKeyName(7, "audio");
            // 
            // cultureManager
            // 
            this.cultureManager.ManagedControl = this;
            this.cultureManager.UICultureChanged += new Infralution.Localization.CultureManager.CultureChangedHandler(this.cultureManager_UICultureChanged);
            // 
            // toolStripComboBoxExts
            // 
            this.toolStripComboBoxExts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxExts.InvalidChars = null;
            this.toolStripComboBoxExts.Name = "toolStripComboBoxExts";
            resources.ApplyResources(this.toolStripComboBoxExts, "toolStripComboBoxExts");
            this.toolStripComboBoxExts.DropDown += new System.EventHandler(this.toolStripComboBoxExts_DropDown);
            this.toolStripComboBoxExts.DropDownClosed += new System.EventHandler(this.toolStripComboBoxExts_DropDownClosed);
            // 
            // toolStripButtonAddFiles
            // 
            this.toolStripButtonAddFiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonAddFiles, "toolStripButtonAddFiles");
            this.toolStripButtonAddFiles.Name = "toolStripButtonAddFiles";
            this.toolStripButtonAddFiles.Click += new System.EventHandler(this.addFilesToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonClear
            // 
            this.toolStripButtonClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonClear, "toolStripButtonClear");
            this.toolStripButtonClear.Name = "toolStripButtonClear";
            this.toolStripButtonClear.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonCut
            // 
            this.toolStripButtonCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCut, "toolStripButtonCut");
            this.toolStripButtonCut.Name = "toolStripButtonCut";
            this.toolStripButtonCut.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // toolStripButtonCopy
            // 
            this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCopy, "toolStripButtonCopy");
            this.toolStripButtonCopy.Name = "toolStripButtonCopy";
            this.toolStripButtonCopy.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // toolStripButtonPaste
            // 
            this.toolStripButtonPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPaste, "toolStripButtonPaste");
            this.toolStripButtonPaste.Name = "toolStripButtonPaste";
            this.toolStripButtonPaste.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButtonECopy
            // 
            this.toolStripButtonECopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonECopy, "toolStripButtonECopy");
            this.toolStripButtonECopy.Name = "toolStripButtonECopy";
            this.toolStripButtonECopy.Tag = "0";
            this.toolStripButtonECopy.Click += new System.EventHandler(this.actionToolStripMenuItem_Click);
            // 
            // toolStripButtonEMove
            // 
            this.toolStripButtonEMove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonEMove, "toolStripButtonEMove");
            this.toolStripButtonEMove.Name = "toolStripButtonEMove";
            this.toolStripButtonEMove.Tag = "1";
            this.toolStripButtonEMove.Click += new System.EventHandler(this.actionToolStripMenuItem_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Name = "toolStripButton1";
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            // 
            // toolStripButtonAbout
            // 
            this.toolStripButtonAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonAbout, "toolStripButtonAbout");
            this.toolStripButtonAbout.Name = "toolStripButtonAbout";
            this.toolStripButtonAbout.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonWizzard,
            this.toolStripSeparator7,
            this.toolStripComboBoxExts,
            this.toolStripButtonAddFolder,
            this.toolStripButtonAddFiles,
            this.toolStripSeparator3,
            this.toolStripButtonClear,
            this.toolStripButtonRefresh,
            this.toolStripSeparator1,
            this.toolStripButtonCut,
            this.toolStripButtonCopy,
            this.toolStripButtonPaste,
            this.toolStripSeparator2,
            this.toolStripButtonRemove,
            this.toolStripSeparator4,
            this.toolStripButtonECopy,
            this.toolStripButtonEMove,
            this.toolStripButton1,
            this.toolStripButtonHelp,
            this.toolStripButtonAbout,
            this.toolStripSeparator6});
            this.toolStrip.Name = "toolStrip";
            // 
            // toolStripButtonWizzard
            // 
            this.toolStripButtonWizzard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonWizzard, "toolStripButtonWizzard");
            this.toolStripButtonWizzard.Name = "toolStripButtonWizzard";
            this.toolStripButtonWizzard.Click += new System.EventHandler(this.toolStripButtonWizzard_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // toolStripButtonAddFolder
            // 
            this.toolStripButtonAddFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonAddFolder, "toolStripButtonAddFolder");
            this.toolStripButtonAddFolder.Name = "toolStripButtonAddFolder";
            this.toolStripButtonAddFolder.Click += new System.EventHandler(this.addFolderToolStripMenuItem_Click);
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Click += new System.EventHandler(this.helpWebToolStripMenuItem_Click);
            // 
            // toolStripRight
            // 
            resources.ApplyResources(this.toolStripRight, "toolStripRight");
            this.toolStripRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonFilters,
            this.toolStripButtonDate,
            this.toolStripButtonExt,
            this.toolStripButtonLic,
            this.toolStripSeparator5,
            this.toolStripButtonPrv});
            this.toolStripRight.Name = "toolStripRight";
            // 
            // toolStripButtonFilters
            // 
            this.toolStripButtonFilters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFilters, "toolStripButtonFilters");
            this.toolStripButtonFilters.Name = "toolStripButtonFilters";
            this.toolStripButtonFilters.Click += new System.EventHandler(this.toolStripButtonFilters_Click);
            // 
            // toolStripButtonDate
            // 
            this.toolStripButtonDate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDate, "toolStripButtonDate");
            this.toolStripButtonDate.Name = "toolStripButtonDate";
            this.toolStripButtonDate.Click += new System.EventHandler(this.toolStripButtonDate_Click);
            // 
            // toolStripButtonExt
            // 
            this.toolStripButtonExt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonExt, "toolStripButtonExt");
            this.toolStripButtonExt.Name = "toolStripButtonExt";
            this.toolStripButtonExt.Click += new System.EventHandler(this.toolStripButtonExt_Click);
            // 
            // toolStripButtonLic
            // 
            this.toolStripButtonLic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonLic, "toolStripButtonLic");
            this.toolStripButtonLic.Name = "toolStripButtonLic";
            this.toolStripButtonLic.Click += new System.EventHandler(this.toolStripButtonLic_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripButtonPrv
            // 
            this.toolStripButtonPrv.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPrv, "toolStripButtonPrv");
            this.toolStripButtonPrv.Name = "toolStripButtonPrv";
            this.toolStripButtonPrv.Click += new System.EventHandler(this.toolStripButtonPrv_Click);
            // 
            // imageListGM
            // 
            this.imageListGM.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGM.ImageStream")));
            this.imageListGM.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListGM.Images.SetKeyName(0, "14_layer_lowerlayer.png");
            this.imageListGM.Images.SetKeyName(1, "14_layer_raiselayer.png");
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(217)))), ((int)(((byte)(250)))));
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.splitContainerMain.Panel1.Controls.Add(this.splitContainerV);
            this.splitContainerMain.Panel1.Resize += new System.EventHandler(this.splitContainerMain_Panel1_Resize);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.splitContainerMain.Panel2.Controls.Add(this.preferencesTab);
            // 
            // splitContainerV
            // 
            this.splitContainerV.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(217)))), ((int)(((byte)(250)))));
            this.splitContainerV.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            resources.ApplyResources(this.splitContainerV, "splitContainerV");
            this.splitContainerV.Name = "splitContainerV";
            // 
            // splitContainerV.Panel1
            // 
            this.splitContainerV.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.splitContainerV.Panel1.Controls.Add(this.splitContainerH);
            // 
            // splitContainerV.Panel2
            // 
            this.splitContainerV.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.splitContainerV.Panel2.Controls.Add(this.previewTab);
            // 
            // splitContainerH
            // 
            this.splitContainerH.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(217)))), ((int)(((byte)(250)))));
            this.splitContainerH.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            resources.ApplyResources(this.splitContainerH, "splitContainerH");
            this.splitContainerH.Name = "splitContainerH";
            // 
            // splitContainerH.Panel1
            // 
            this.splitContainerH.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.splitContainerH.Panel1.Controls.Add(this.pnlOrganiseStatus);
            this.splitContainerH.Panel1.Controls.Add(this.tvFolders);
            // 
            // splitContainerH.Panel2
            // 
            this.splitContainerH.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.splitContainerH.Panel2.Controls.Add(this.pnlSelectStatus);
            this.splitContainerH.Panel2.Controls.Add(this.lsFiles);
            // 
            // pnlOrganiseStatus
            // 
            this.pnlOrganiseStatus.Controls.Add(this.btnCancelOrganise);
            this.pnlOrganiseStatus.Controls.Add(this.lbOrganiseProgress);
            resources.ApplyResources(this.pnlOrganiseStatus, "pnlOrganiseStatus");
            this.pnlOrganiseStatus.Name = "pnlOrganiseStatus";
            // 
            // btnCancelOrganise
            // 
            resources.ApplyResources(this.btnCancelOrganise, "btnCancelOrganise");
            this.btnCancelOrganise.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.btnCancelOrganise.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.btnCancelOrganise.Name = "btnCancelOrganise";
            this.btnCancelOrganise.UseVisualStyleBackColor = false;
            this.btnCancelOrganise.Click += new System.EventHandler(this.btnCancelOrganise_Click);
            // 
            // lbOrganiseProgress
            // 
            resources.ApplyResources(this.lbOrganiseProgress, "lbOrganiseProgress");
            this.lbOrganiseProgress.Name = "lbOrganiseProgress";
            // 
            // tvFolders
            // 
            resources.ApplyResources(this.tvFolders, "tvFolders");
            this.tvFolders.HideSelection = false;
            this.tvFolders.ImageList = this.imageList16x16;
            this.tvFolders.InvalidChars = null;
            this.tvFolders.LabelEdit = true;
            this.tvFolders.Name = "tvFolders";
            this.tvFolders.Sorted = true;
            this.tvFolders.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.tvFolders_QueryContinueDrag);
            this.tvFolders.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvFolders_AfterLabelEdit);
            this.tvFolders.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvFolders_MouseUp);
            this.tvFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFolders_AfterSelect);
            this.tvFolders.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvFolders_NodeMouseClick);
            this.tvFolders.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvFolders_BeforeLabelEdit);
            this.tvFolders.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvFolders_ItemDrag);
            // 
            // pnlSelectStatus
            // 
            this.pnlSelectStatus.Controls.Add(this.btnCancelSelect);
            this.pnlSelectStatus.Controls.Add(this.lbSelectProgress);
            resources.ApplyResources(this.pnlSelectStatus, "pnlSelectStatus");
            this.pnlSelectStatus.Name = "pnlSelectStatus";
            // 
            // btnCancelSelect
            // 
            resources.ApplyResources(this.btnCancelSelect, "btnCancelSelect");
            this.btnCancelSelect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.btnCancelSelect.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.btnCancelSelect.Name = "btnCancelSelect";
            this.btnCancelSelect.UseVisualStyleBackColor = false;
            this.btnCancelSelect.Click += new System.EventHandler(this.btnCancelSelect_Click);
            // 
            // lbSelectProgress
            // 
            resources.ApplyResources(this.lbSelectProgress, "lbSelectProgress");
            this.lbSelectProgress.Name = "lbSelectProgress";
            // 
            // lsFiles
            // 
            resources.ApplyResources(this.lsFiles, "lsFiles");
            this.lsFiles.FullRowSelect = true;
            this.lsFiles.HideSelection = false;
            this.lsFiles.Name = "lsFiles";
            this.lsFiles.UseCompatibleStateImageBehavior = false;
            this.lsFiles.ViewType = FileOrganiser.Controls.ListViewEx.EView.Thumbs;
            this.lsFiles.VirtualMode = true;
            this.lsFiles.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.lsFiles_QueryContinueDrag);
            this.lsFiles.DoubleClick += new System.EventHandler(this.lsFiles_DoubleClick);
            this.lsFiles.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lsFiles_MouseUp);
            this.lsFiles.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lsFiles_ItemDrag);
            // 
            // previewTab
            // 
            this.previewTab.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.previewTab.ForeColor = System.Drawing.SystemColors.ControlText;
            this.previewTab.Item = null;
            resources.ApplyResources(this.previewTab, "previewTab");
            this.previewTab.Menu = null;
            this.previewTab.Mode = FileOrganiser.Controls.TabControlEx.EMode.NONE;
            this.previewTab.Name = "previewTab";
            this.previewTab.Tab = ((uint)(0u));
            this.previewTab.Title = "";
            // 
            // preferencesTab
            // 
            this.preferencesTab.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(217)))), ((int)(((byte)(250)))));
            this.preferencesTab.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.preferencesTab, "preferencesTab");
            this.preferencesTab.Menu = null;
            this.preferencesTab.Mode = FileOrganiser.Controls.TabControlEx.EMode.DOCKED;
            this.preferencesTab.Name = "preferencesTab";
            this.preferencesTab.Tab = ((uint)(0u));
            this.preferencesTab.Title = "Title";
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.toolStripRight);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.MainForm_QueryContinueDrag);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.toolStripRight.ResumeLayout(false);
            this.toolStripRight.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainerV.Panel1.ResumeLayout(false);
            this.splitContainerV.Panel2.ResumeLayout(false);
            this.splitContainerV.ResumeLayout(false);
            this.splitContainerH.Panel1.ResumeLayout(false);
            this.splitContainerH.Panel2.ResumeLayout(false);
            this.splitContainerH.ResumeLayout(false);
            this.pnlOrganiseStatus.ResumeLayout(false);
            this.pnlSelectStatus.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
