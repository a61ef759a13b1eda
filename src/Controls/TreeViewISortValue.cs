/*
 * A tooltip tree view, sorted by NodeSorter, that acts as a drop target either for one of its own
 * nodes held in tnDraggedNode or, when bItemsDrop is set, for items from elsewhere. Neither field
 * is set here, so the caller must set one before the drag reaches the control; otherwise every
 * drag handler returns at once. While dragging, the node under the pointer becomes SelectedNode
 * and the view scrolls near its edges. On drop, that SelectedNode is the target handed to
 * OnDragNode, and the tree itself moves nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FileOrganiser.Data;

namespace FileOrganiser.Controls
{
    class TreeViewISortValue : TreeViewTT
    {
        //https://docs.microsoft.com/en-us/windows/win32/inputdev/wm-hscroll
        //https://docs.microsoft.com/en-us/windows/win32/inputdev/wm-vscroll
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);


        public delegate void DragNodeDelegate(bool bMove, TreeNode tnSrc, TreeNode tnDst);
        /// <summary>
        /// Called only on drop, and always with bMove true. tnSrc is null for an item drop, and
        /// tnDst is null when a node is dropped on empty space.
        /// </summary>
        public DragNodeDelegate OnDragNode;
        public bool bItemsDrop = false;
        private bool bUseDragDrop = true;
        public TreeNode tnDraggedNode = null;

        public TreeViewISortValue()
        {
            TreeViewNodeSorter = new NodeSorter();
            DragOver += new DragEventHandler(OnDragOver);
            DragEnter += new DragEventHandler(OnDragEnter);
            DragLeave += new EventHandler(OnDragLeave);
            AllowDrop = true;
            DragDrop += new DragEventHandler(OnDragDrop);

        }
        /// <summary>
        /// Returns true when destNode is the source, its direct parent or any node below it, and
        /// false for siblings, their subtrees and all other nodes. Each recursive step climbs one
        /// level until a rule decides. A null destNode only gets here when the source is a root: it
        /// then equals the null Parent and counts as true, so the drop is refused.
        /// </summary>
        private bool IsSameOrSubNode(TreeNode sourceNode, TreeNode destNode)
        {
            if (destNode == sourceNode)
                return true;
            if (destNode == sourceNode.Parent)
                return true;
            if (destNode.Parent == null)
                return false;
            if (destNode.Parent == sourceNode.Parent)
                return false;
            if (destNode.Parent == sourceNode)
                return true;

            return IsSameOrSubNode(sourceNode, destNode.Parent);
        }
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            if (!bUseDragDrop)
                return;
            if (tnDraggedNode == null && !bItemsDrop)
                return;
            e.Effect = DragDropEffects.Copy;
        }
        protected void OnDragOver(object sender, DragEventArgs e)
        {
            if (!bUseDragDrop)
                return;
            if (tnDraggedNode == null && !bItemsDrop)
                return;
            Point pt = PointToClient(new Point(e.X, e.Y));
            TreeNode tnHot = GetNodeAt(pt);

            if (tnHot != null)
            {
                if (bItemsDrop)
                {
                    SelectedNode = tnHot;
                }
                else if (!IsSameOrSubNode(tnDraggedNode, tnHot))
                {
                    // An invalid target does not clear the selection, so the last valid
                    // SelectedNode stays as the drop target.
                    SelectedNode = tnHot;
                }
            }
            else
            {
                // Empty space clears the target, and OnDragDrop then passes it on as a null
                // destination.
                SelectedNode = null;
            }
            if (pt.Y >= ClientSize.Height - 20)
            {
                // A pointer within 20 pixels of an edge scrolls one line that way on each DragOver
                // event. A wParam of 1 means SB_LINEDOWN or SB_LINERIGHT, and 0 means SB_LINEUP or
                // SB_LINELEFT.
                SendMessage(Handle, WM_VSCROLL, 1, 0);
            }
            else if (pt.Y <= 20)
            {
                SendMessage(Handle, WM_VSCROLL, 0, 0);
            }
            if (pt.X >= ClientSize.Width - 20)
            {
                SendMessage(Handle, WM_HSCROLL, 1, 0);
            }
            else if (pt.X <= 20)
            {
                SendMessage(Handle, WM_HSCROLL, 0, 0);
            }

        }
        protected void OnDragLeave(object sender, EventArgs e)
        {
        }
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            if (!bUseDragDrop)
                return;
            if ((tnDraggedNode == null && !bItemsDrop))
                return;
            try
            {
                if (OnDragNode != null)
                {
                    if (bItemsDrop)
                    {
                        // The target is the SelectedNode set during OnDragOver, not the node under
                        // the drop point.
                        if (SelectedNode != null)
                        {
                            OnDragNode(true, null, SelectedNode);
                        }

                    }
                    else if ((SelectedNode == null && tnDraggedNode.Parent != null) || (!IsSameOrSubNode(tnDraggedNode, SelectedNode)))
                    {
                        // A null target is accepted only for a dragged node that has a parent.
                        // Otherwise IsSameOrSubNode must be false, which keeps a node out of its
                        // own subtree and off its current parent.
                        OnDragNode(true, tnDraggedNode, SelectedNode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown by the OnDragNode handler are shown to the user rather than
                // leaving the drop event.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
