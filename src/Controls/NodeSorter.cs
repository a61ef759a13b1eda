/*
 * Orders tree nodes by the ISortValue objects in their Tags. A failed cast, or a null first Tag,
 * ends in an exception that is caught, and the pair then counts as equal.
 */
using System.Collections;
using System.Windows.Forms;

namespace FileOrganiser.Controls
{
    public class NodeSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            try
            {
                Data.ISortValue tx = (Data.ISortValue)((TreeNode)x).Tag;
                Data.ISortValue ty = (Data.ISortValue)((TreeNode)y).Tag;
                return tx.CompareTo(ty);
            }
            catch (System.Exception)
            {
            }
            return 0;
        }
    }
}
