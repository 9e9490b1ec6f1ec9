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

        public int Count { get { return Source == null ? 0 : Source.Rows.Count; } }

        public UltraGridRow this[int index] { get { return new UltraGridRow(m_grid, Source.Rows[index]); } }
    }
}
