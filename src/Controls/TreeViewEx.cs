/*
 * Two tree views on TreeViewFF that differ in the sorter set at construction; the tooltip one
 * keeps each shortened node's full text in ToolTipText and shows it through one shared ToolTip as
 * the mouse moves.
 */
using System.Windows.Forms;
using System.Drawing;
using FileOrganiser.Classes;

namespace FileOrganiser.Controls
{
    //custom TreeVuew with the new sorter assigned to it
    class TreeViewEx : TreeViewFF
    {
        public TreeViewEx()
        {
            TreeViewNodeSorter = new NodeSorter();
        }
    }

    //same as treeviewEx but can have tooltips
    class TreeViewExTT : TreeViewFF
    {
        ToolTip toolTip = new ToolTip();
        public TreeViewExTT()
        {
            TreeViewNodeSorter = new ItemSorter();
        }

        /// <summary>
        /// Saves the full text as the tooltip before shortening it to fit 200 by 25, so a second
        /// call would save the already shortened text.
        /// </summary>
        public void Ellipsis(TreeNode tn)
        {
            tn.ToolTipText = tn.Text;
            tn.Text = Font.Ellipsis(new Size(200,25), tn.Text);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Over empty space, or a node without tooltip text, the tooltip is cleared.
            TreeNode tn = GetNodeAt(e.X, e.Y);
            if (tn != null)
            {
                if (tn.ToolTipText != null)
                {
                    if (tn.ToolTipText != toolTip.GetToolTip(this)) // don't flicker
                        toolTip.SetToolTip(this, tn.ToolTipText);
                }
                else
                    toolTip.SetToolTip(this, "");
            }
            else
                toolTip.SetToolTip(this, "");

            // Keeps TreeViewFF's own mouse handling.
            base.OnMouseMove(e);
        }
    }

}
