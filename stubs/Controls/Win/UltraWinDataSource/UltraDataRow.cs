// Stand-in for the control suite's data source row: one value a column (the column's default until set).
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataRow
    {
        private readonly UltraDataSource m_source;
        private readonly Dictionary<int, object> m_values = new Dictionary<int, object>();

        internal UltraDataRow(UltraDataSource source)
        {
            m_source = source;
        }

        /// <summary>The position of the row in its source.</summary>
        public int Index { get { return m_source.Rows.IndexOf(this); } }

        public object this[string key]
        {
            get { return GetCellValue(m_source.Band.Columns.IndexOf(key)); }
            set { SetCellValue(m_source.Band.Columns.IndexOf(key), value); }
        }

        public object this[int columnIndex]
        {
            get { return GetCellValue(columnIndex); }
            set { SetCellValue(columnIndex, value); }
        }

        public object GetCellValue(int columnIndex)
        {
            object value;
            return m_values.TryGetValue(columnIndex, out value) ? value : m_source.Band.Columns[columnIndex].DefaultValue;
        }

        public object GetCellValue(UltraDataColumn column)
        {
            return GetCellValue(column.Index);
        }

        public void SetCellValue(int columnIndex, object value)
        {
            m_values[columnIndex] = value;
        }

        public void SetCellValue(UltraDataColumn column, object value)
        {
            SetCellValue(column.Index, value);
        }
    }
}
