/*
 * Base tree view that shows the ToolTipText of the node under the mouse through one shared
 * ToolTip. Its Ellipsis method replaces a node's label with Font.Ellipsis's result for a 200 by 25
 * area and keeps the full text as the tooltip.
 */
using System.Drawing;
using System.Windows.Forms;
using FileOrganiser.Classes;
using FileOrganiser.Data;

namespace FileOrganiser.Controls
{
    class TreeViewTT : TreeViewFF
    {
        private ToolTip toolTip = new ToolTip();

        public TreeViewTT()
        {
        }
        public void Ellipsis(TreeNode tn)
        {
            // This is saved first because the next line overwrites Text.
            tn.ToolTipText = tn.Text;
            tn.Text = Font.Ellipsis(new Size(200, 25), tn.Text);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            TreeNode node = GetNodeAt(e.X, e.Y);
            if (node != null)
            {
                if (node.ToolTipText != null)
                {
                    // The tooltip is set only when its text differs, so moving within one node
                    // does not reset it.
                    if (node.ToolTipText != toolTip.GetToolTip(this))
                    {
                        toolTip.SetToolTip(this, node.ToolTipText);
                    }
                }
                else
                {
                    // An empty string clears the tooltip for a node with no ToolTipText.
                    toolTip.SetToolTip(this, "");
                }
            }
            else
            {
                toolTip.SetToolTip(this, "");
            }
            base.OnMouseMove(e);
        }
    }
}
