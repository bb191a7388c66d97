// Stand-in for the common controls library's list view (Obrotro.PasswordManager.Admin.CommonControls,
// outside code): a list view that sorts by the clicked column and shows a text when it is empty.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Obrotro.PasswordManager.Admin.CommonControls
{
    /// <summary>
    /// A ListView that sorts its rows by a column (ColumnClicked; a second click on the same
    /// column reverses the order) and paints NoItemText while it has no rows.
    /// </summary>
    public class CustomListView : ListView
    {
        #region Fields
        private bool m_showLinkLabel;
        private bool m_showSortingStatus = true;
        private string m_noItemText = string.Empty;
        private int m_sortColumn = -1;
        private SortOrder m_sortOrder = SortOrder.None;
        #endregion

        public CustomListView()
        {
        }

        #region Properties
        /// <summary>
        /// Whether the empty list's text is shown as a link.
        /// </summary>
        public bool ShowLinkLabel
        {
            get { return m_showLinkLabel; }
            set { m_showLinkLabel = value; }
        }

        /// <summary>
        /// Whether the header of the sorted column shows the sort order.
        /// </summary>
        public bool ShowSortingStatus
        {
            get { return m_showSortingStatus; }
            set { m_showSortingStatus = value; }
        }

        /// <summary>
        /// The text shown while the list has no rows.
        /// </summary>
        public string NoItemText
        {
            get { return m_noItemText; }
            set
            {
                m_noItemText = (value == null) ? string.Empty : value;
                Invalidate();
            }
        }
        #endregion

        #region Sorting
        /// <summary>
        /// Sorts the rows by the clicked column: ascending, or the other way round when that
        /// column is already the sort column.
        /// </summary>
        public void ColumnClicked(ColumnClickEventArgs e)
        {
            if (e == null || e.Column < 0 || e.Column >= Columns.Count)
            {
                return;
            }
            if (m_sortColumn == e.Column)
            {
                m_sortOrder = (m_sortOrder == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
            }
            else
            {
                if (m_showSortingStatus && m_sortColumn >= 0 && m_sortColumn < Columns.Count)
                {
                    Columns[m_sortColumn].Text = Columns[m_sortColumn].Text.TrimEnd(' ', '^', 'v');
                }
                m_sortColumn = e.Column;
                m_sortOrder = SortOrder.Ascending;
            }
            if (m_showSortingStatus)
            {
                ColumnHeader header = Columns[m_sortColumn];
                header.Text = header.Text.TrimEnd(' ', '^', 'v') + (m_sortOrder == SortOrder.Ascending ? " ^" : " v");
            }
            ListViewItemSorter = new ColumnComparer(m_sortColumn, m_sortOrder);
            Sort();
        }

        /// <summary>
        /// Compares two rows by the text of one column.
        /// </summary>
        private class ColumnComparer : IComparer
        {
            private int m_column;
            private SortOrder m_order;

            public ColumnComparer(int column, SortOrder order)
            {
                m_column = column;
                m_order = order;
            }

            public int Compare(object x, object y)
            {
                string a = TextOf((ListViewItem)x);
                string b = TextOf((ListViewItem)y);
                int result = string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
                return (m_order == SortOrder.Descending) ? -result : result;
            }

            private string TextOf(ListViewItem item)
            {
                return (m_column < item.SubItems.Count) ? item.SubItems[m_column].Text : string.Empty;
            }
        }
        #endregion

        #region Painting
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // WM_PAINT: the native list paints no text for an empty list.
            if (m.Msg == 0x000F && Items.Count == 0 && m_noItemText.Length > 0)
            {
                using (Graphics graphics = CreateGraphics())
                {
                    int top = (View == View.Details) ? 24 : 4;
                    Rectangle area = new Rectangle(4, top, Math.Max(0, ClientSize.Width - 8), 20);
                    TextRenderer.DrawText(graphics, m_noItemText, Font, area,
                        m_showLinkLabel ? SystemColors.HotTrack : SystemColors.GrayText, TextFormatFlags.HorizontalCenter);
                }
            }
        }
        #endregion
    }
}
