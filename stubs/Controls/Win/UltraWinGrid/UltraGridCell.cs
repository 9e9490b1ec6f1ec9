// Stand-in for the control suite's grid cell: the value of a bound row in a column.
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridCell
    {
        private readonly UltraGridRow m_row;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            m_row = row;
            Column = column;
        }

        public UltraGridColumn Column { get; private set; }

        public object Value
        {
            get { return m_row.GetCellValue(Column); }
            set { m_row.SetCellValue(Column, value); }
        }
    }
}
