// Stand-in for the control suite's cells of a grid row, by column position and key.
namespace Infragistics.Win.UltraWinGrid
{
    public class CellsCollection
    {
        private readonly UltraGridRow m_row;
        private readonly ColumnsCollection m_columns;

        internal CellsCollection(UltraGridRow row, ColumnsCollection columns)
        {
            m_row = row;
            m_columns = columns;
        }

        public int Count { get { return m_columns.Count; } }

        public UltraGridCell this[int index] { get { return new UltraGridCell(m_row, m_columns[index]); } }

        public UltraGridCell this[string key] { get { return new UltraGridCell(m_row, m_columns[key]); } }
    }
}
