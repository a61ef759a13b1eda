/*
 * A tooltip tree view whose nodes sort with ItemSorter, with folders ahead of files.
 */
using System.Windows.Forms;

namespace FileOrganiser.Controls
{
    class TreeViewFilesFolders : TreeViewTT
    {
        public TreeViewFilesFolders()
        {
            TreeViewNodeSorter = new ItemSorter();
        }
    }
}
