using System;
using System.Collections;
using System.Windows.Forms;

namespace QuavaRo
{
    /// <summary>
    /// Klasse for Sorting ListView items
    /// </summary>
    class ListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
        /// </summary>
        /// <remarks>Call this method to set the column to be sorted.</remarks>
        public int SortColumn
        {
            // Zero-based index into each item's SubItems, where 0 is the item's own text. Setting
            // it only stores the value and does not re-sort the list.
            set
            {
                ColumnToSort = value;
            }
            get
            {
                return ColumnToSort;
            }
        }

        /// <summary>
        /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
        /// </summary>
        /// <remarks>Call this method to set the sort order.</remarks>
        public SortOrder Order
        {
            // Only stored here. The list is ordered by it only when Compare is next called.
            set
            {
                OrderOfSort = value;
            }
            get
            {
                return OrderOfSort;
            }
        }

        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <remarks>Initializes various elements</remarks>
        public ListViewColumnSorter()
        {
            // Initialense the default column
            ColumnToSort = 0;

            // Initialize the default sort order
            OrderOfSort = SortOrder.None;

            // Initialize the CaseInsensitiveComparer object to the default value
            ObjectCompare = new CaseInsensitiveComparer();
        }

        /// <summary>
        /// Compare two objects and return an integer indicating which one precedes the other
        /// </summary>
        /// <param name="x">First Object to Compare</param>
        /// <param name="y">Second Object to Compare</param>
        /// <returns>Return an integer indicating which one precedes the other</returns>
        public int Compare(object x, object y)
        {
            // Items are ordered by the text of the sub-item at ColumnToSort, ignoring case. An
            // index past an item's sub-item count throws from the SubItems indexer.
            int CompareResult;

            // Convert the objects to Listview items
            ListViewItem CurrentItem = (ListViewItem)x;
            ListViewItem OldItem = (ListViewItem)y;

            // Compare the corresponding sub-items and store the result
            CompareResult = ObjectCompare.Compare(CurrentItem.SubItems[ColumnToSort].Text, OldItem.SubItems[ColumnToSort].Text);

            // Return the result depending on the sort order
            if (OrderOfSort == SortOrder.Ascending)
            {
                return CompareResult;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                // Negating flips the order. For example, "apple" against "Banana" compares
                // negative when ascending and positive when descending.
                return (-CompareResult);
            }
            else
            {
                // With SortOrder.None, which is the constructor's default, every pair counts as
                // equal, so no order is imposed.
                return 0;
            }
        }

        /// <summary>
        /// Variable for Column that is sorted
        /// </summary>
        private int ColumnToSort;

        /// <summary>
        /// Variable for sorting order
        /// </summary>
        private SortOrder OrderOfSort;

        /// <summary>
        /// Object for comparisson
        /// </summary>
        private CaseInsensitiveComparer ObjectCompare;
    };
}
