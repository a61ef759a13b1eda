/*
 * Orders tree nodes whose Tag reads "file" or "folder". Folders come before files, and nodes of
 * the same kind sort by their Text.
 */
using System.Collections;
using System.Windows.Forms;

namespace FileOrganiser.Controls
{
    public class ItemSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            try
            {
                TreeNode tx = x as TreeNode;
                TreeNode ty = y as TreeNode;
                // A non-TreeNode argument, a null Tag or any other Tag text falls through to 0, so
                // such a node counts as equal to everything.
                if (tx != null && ty != null && tx.Tag != null && ty.Tag != null)
                {
                    if (tx.Tag.ToString() == "file" || tx.Tag.ToString() == "folder")
                    {
                        if (ty.Tag.ToString() == "file" || ty.Tag.ToString() == "folder")
                        {
                            if (tx.Tag.ToString() == ty.Tag.ToString())
                            {
                                return tx.Text.ToString().CompareTo(ty.Text.ToString());
                            }
                            // The sign is flipped because "file" sorts before "folder" (i comes
                            // before o). So "folder" against "file" gives a negative result, which
                            // puts folders first.
                            return -1 * tx.Tag.ToString().CompareTo(ty.Tag.ToString());
                        }
                    }
                }
                return 0;
            }
            catch (System.Exception)
            {
            }
            return 0;

        }
    }
}
