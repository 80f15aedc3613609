/*
 * Orders ListView rows by the text of one chosen column. The caller sets SortColumn and Order,
 * then gives the sorter to the list, which calls Compare on pairs of rows.
 */
using System.Collections;
using System.Windows.Forms;

namespace PinSelect
{  // Implements the manual sorting of columns by columns
    internal class ColumnSorter : IComparer
    {
        private int ColumnToSort;
        private SortOrder OrderOfSort;
        private CaseInsensitiveComparer ObjectCompare;

        public ColumnSorter()
        {
            ColumnToSort = 0;
            OrderOfSort = SortOrder.None;
            ObjectCompare = new CaseInsensitiveComparer();
        }

        /// <summary>
        /// Compares the chosen column's text, ignoring case. Both arguments must be ListViewItems
        /// that have a subitem at SortColumn.
        /// </summary>
        public int Compare(object x, object y)
        {
            ListViewItem listviewX, listviewY;
            int compareResult;

            // Cast the objects to be compared to ListViewItem objects
            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;

            // Compare the two items
            compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

            // Calculate correct return value based on object comparison
            if (OrderOfSort == SortOrder.Ascending)
                return compareResult;
            else if (OrderOfSort == SortOrder.Descending)
                return (-compareResult);
            else return 0;
        }

        public int SortColumn
        {
            set
            {
                ColumnToSort = value;
            }
            get
            {
                return ColumnToSort;
            }
        }

        public SortOrder Order
        {
            set
            {
                OrderOfSort = value;
            }
            get
            {
                return OrderOfSort;
            }
        }

    }  // end columnsorter class

}  // end namespace
