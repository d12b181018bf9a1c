using System;
using System.Collections;

namespace SmartX.Controls
{
    /// <summary>
    /// Orders list items by the DateTime stored in each item's Tag.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        // Gets or sets the number of the column (Defaults to '0').
        public int SortColumn { set; get; }

        // Case insensitive comparer object
        private readonly CaseInsensitiveComparer ObjectCompare;

        private readonly System.Windows.Forms.ListView mListView;
        // Class constructor.  Initializes various elements
        public ListViewColumnSorter(System.Windows.Forms.ListView list_view)
        {
            // Initialize the CaseInsensitiveComparer object
            ObjectCompare = new CaseInsensitiveComparer();

            mListView = list_view;
        }

        // This method is inherited from the IComparer interface.
        // It compares the dates stored in the Tag of the two list view items passed.
        //
        // x:  First object to be compared
        // y:  Second object to be compared
        //
        // The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'
        public int Compare(object? x, object? y)
        {
            // Both arguments must be ListViewItems whose Tag holds a DateTime, or the casts throw.
            System.Windows.Forms.ListViewItem itemx = (System.Windows.Forms.ListViewItem)x!;
            System.Windows.Forms.ListViewItem itemy = (System.Windows.Forms.ListViewItem)y!;

            // For example, with the first Tag earlier than the second this is negative, before the
            // sign is chosen below.
            int compareResult = ObjectCompare.Compare((DateTime)itemx.Tag!, (DateTime)itemy.Tag!);

            // Calculate correct return value based on object comparison

            if (mListView.Sorting == System.Windows.Forms.SortOrder.Ascending)
            {
                // Ascending sort is selected, return normal result of compare operation
                return compareResult;
            }
            else if (mListView.Sorting == System.Windows.Forms.SortOrder.Descending)
            {
                // Descending sort is selected, return negative result of compare operation
                return -compareResult;
            }
            else
            {
                // Return '0' to indicate they are equal
                return 0;
            }
        }
    }
}
