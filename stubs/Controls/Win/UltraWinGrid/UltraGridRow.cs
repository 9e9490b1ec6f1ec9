// Stand-in for the control suite's grid row: a row of the bound data source.
using Infragistics.Win.UltraWinDataSource;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// Wraps a bound UltraDataSource row, reading and writing its cells by column key.
    /// </summary>
    public class UltraGridRow
    {
        private readonly UltraGrid m_grid;

        internal UltraGridRow(UltraGrid grid, UltraDataRow dataRow)
        {
            m_grid = grid;
            ListObject = dataRow;
            Appearance = new Infragistics.Win.Appearance();
        }

        /// <summary>The data source row shown.</summary>
        public object ListObject { get; private set; }

        public int Index { get { return ((UltraDataRow)ListObject).Index; } }

        public int ListIndex { get { return Index; } }

        public Infragistics.Win.Appearance Appearance { get; private set; }

        public CellsCollection Cells { get { return new CellsCollection(this, m_grid.DisplayLayout.Bands[0].Columns); } }

        public object GetCellValue(UltraGridColumn column)
        {
            UltraDataSource source = m_grid.DataSource as UltraDataSource;
            int index = source.Band.Columns.IndexOf(column.Key);
            return index < 0 ? null : ((UltraDataRow)ListObject).GetCellValue(index);
        }

        internal void SetCellValue(UltraGridColumn column, object value)
        {
            UltraDataSource source = m_grid.DataSource as UltraDataSource;
            int index = source.Band.Columns.IndexOf(column.Key);
            if (index >= 0)
                ((UltraDataRow)ListObject).SetCellValue(index, value);
            m_grid.Invalidate(true);
        }

        /// <summary>Removes the row from the data source.</summary>
        public bool Delete(bool displayPrompt)
        {
            // displayPrompt is ignored and no prompt is shown, unlike the suite's row, which can
            // ask first.
            UltraDataSource source = m_grid.DataSource as UltraDataSource;
            source.Rows.Remove((UltraDataRow)ListObject);
            return true;
        }

        public bool Delete()
        {
            return Delete(true);
        }

        /// <summary>Commits pending edits of the row (edits are written at once here).</summary>
        public bool Update()
        {
            return true;
        }
    }
}
