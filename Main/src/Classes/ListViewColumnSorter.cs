using System;
using System.Collections;
using System.Windows.Forms;

namespace Main.Classes
{
    /// <summary>
    /// Sorts list view items on the text of one column; texts that both read as dates (the
    /// modified column) are compared as dates. SortOrder.None leaves the order as it is.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        public int SortColumn { get; set; }
        public SortOrder Order { get; set; } = SortOrder.None;

        public int Compare(object x, object y)
        {
            string textX = ((ListViewItem)x).SubItems.Count > SortColumn ? ((ListViewItem)x).SubItems[SortColumn].Text : "";
            string textY = ((ListViewItem)y).SubItems.Count > SortColumn ? ((ListViewItem)y).SubItems[SortColumn].Text : "";

            int result = DateTime.TryParse(textX, out DateTime dateX) && DateTime.TryParse(textY, out DateTime dateY)
                ? dateX.CompareTo(dateY)
                : string.Compare(textX, textY, StringComparison.CurrentCultureIgnoreCase);

            if (Order == SortOrder.Ascending) return result;
            if (Order == SortOrder.Descending) return -result;
            return 0;
        }
    }
}
