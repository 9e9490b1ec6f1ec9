// Stand-in for the control suite's grid rows: one a row of the bound data source.
using Infragistics.Win.UltraWinDataSource;

namespace Infragistics.Win.UltraWinGrid
{
    public class RowsCollection
    {
        private readonly UltraGrid m_grid;

        internal RowsCollection(UltraGrid grid)
        {
            m_grid = grid;
        }

        private UltraDataSource Source { get { return m_grid.DataSource as UltraDataSource; } }

        /// <summary>The rows of the data source: an UltraDataSource, or a DataTable shown as it is.</summary>
        public int Count
        {
            get
            {
                System.Data.DataTable table = m_grid.DataSource as System.Data.DataTable;
                return table != null ? table.Rows.Count : Source == null ? 0 : Source.Rows.Count;
            }
        }

        public UltraGridRow this[int index] { get { return new UltraGridRow(m_grid, Source.Rows[index]); } }
    }
}
