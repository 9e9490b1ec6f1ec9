/*
 * Orders list view items by the current-culture text of one column, and reverses that order when
 * descending is chosen.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.PropertyPages
{
    /// <summary>
    /// Sorts list view items by the text of one column, ascending or descending.
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        private readonly int m_iColumn;
        private readonly SortOrder m_eOrder;

        public ListViewItemComparer(int iColumn, SortOrder eOrder)
        {
            m_iColumn = iColumn;
            m_eOrder = eOrder;
        }

        public int Compare(object x, object y)
        {
            ListViewItem oX = (ListViewItem)x;
            ListViewItem oY = (ListViewItem)y;
            // An item with too few subitems for the column counts as empty text, so it sorts
            // before any non-empty text when ascending.
            string sX = m_iColumn < oX.SubItems.Count ? oX.SubItems[m_iColumn].Text : "";
            string sY = m_iColumn < oY.SubItems.Count ? oY.SubItems[m_iColumn].Text : "";
            int iResult = string.Compare(sX, sY, StringComparison.CurrentCulture);
            // Any order other than Descending, including None, sorts ascending.
            return m_eOrder == SortOrder.Descending ? -iResult : iResult;
        }
    }
}
