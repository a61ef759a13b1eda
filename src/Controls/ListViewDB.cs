using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;


namespace FileOrganiser.Controls {
    /// <summary>
    /// ThumbSession lets callers tag an item with the run that filled it.
    /// </summary>
    public class ListViewItemEx : ListViewItem {
        public ListViewItemEx() {
        }

        public override string ToString() {
            return "ListViewItemEx";
        }

        public uint ThumbSession { get;set; }
    }

    #region ListViewColumnSorter
    /// <summary>
    /// This class is an implementation of the '<code>IComparer</code>' interface.
    /// </summary>
    public class ListViewColumnSorter<T> : IComparer, IComparer<T>
        where T : ListViewItem
    {
        /// <summary>
        /// Specifies the column to be sorted
        /// </summary>
        private int ColumnToSort;
        /// <summary>
        /// Specifies the order in which to sort (i.e. 'Ascending').
        /// </summary>
        private SortOrder OrderOfSort;
        /// <summary>
        /// Case insensitive comparer object
        /// </summary>
        private System.Collections.CaseInsensitiveComparer ObjectCompare;

        /// <summary>
        /// Class constructor.  Initializes various elements
        /// </summary>
        public ListViewColumnSorter()
        {
            // Initialize the column to '0'
            ColumnToSort = 0;

            // Initialize the sort order to 'none'
            OrderOfSort = SortOrder.None;

            // Initialize the CaseInsensitiveComparer object
            ObjectCompare = new CaseInsensitiveComparer();
        }

        /// <summary>
        /// This method is inherited from the IComparer interface.  It compares the two objects
        /// passed using a case insensitive comparison.
        /// </summary>
        /// <param name="listviewX">First object to be compared</param>
        /// <param name="listviewY">Second object to be compared</param>
        /// <returns>The result of the comparison. "0" if equal,
        /// negative if 'x' is less than 'y' and
        /// positive if 'x' is greater than 'y'</returns>
        public int Compare(T listviewX, T listviewY)
        {
            // Compare the two items
            int compareResult = ObjectCompare.Compare(
                    listviewX.SubItems[ColumnToSort].Text,
                    listviewY.SubItems[ColumnToSort].Text
                    );

            // Depending on the sort order, return the appropriate value.
            // (Because the sort order swaps the left and right and when
            // we return zero when they are equal it doesn't matter)
            if (OrderOfSort == SortOrder.Ascending)
            {
                // Ascending sort is selected, return normal result of compare operation
                return compareResult;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                // Descending sort is selected, return negative result of compare operation
                return (-compareResult);
            }
            else
            {
                // Return '0' to indicate they are equal
                return 0;
            }
        }

        #region IComparer Members

        /// <summary>
        /// Non-generic entry used by ListView; both arguments must be T or the cast throws.
        /// </summary>
        public int Compare(object x, object y)
        {
            return Compare((T)x, (T)y);
        }

        #endregion

        /// <summary>
        /// Gets or sets the number of the column to which to apply the sorting operation
        /// (Defaults to '0').
        /// </summary>
        public int SortColumn
        {
            get { return ColumnToSort; }
            set { ColumnToSort = value; }
        }

        /// <summary>
        /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
        /// (Defaults to 'None')
        /// </summary>
        public SortOrder Order
        {
            get { return OrderOfSort; }
            set { OrderOfSort = value; }
        }
    }
    #endregion

    /// <summary>
    /// A ListView painted through an off-screen buffer to stop flicker while items change.
    /// </summary>
    public class ListViewDB : ListView {
        public ListViewDB() {
            // Activate double buffering at the ListView 
            //
            this.SetStyle(ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);

            // Both the style bits and the property are set so the buffered painting is surely on.
            this.DoubleBuffered = true;
        }
    }
}
