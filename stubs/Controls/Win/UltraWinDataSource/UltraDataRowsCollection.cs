// Stand-in for the control suite's data source rows.
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataRowsCollection
    {
        private readonly UltraDataSource m_source;
        private readonly List<UltraDataRow> m_rows = new List<UltraDataRow>();

        internal UltraDataRowsCollection(UltraDataSource source)
        {
            m_source = source;
        }

        public int Count { get { return m_rows.Count; } }

        public UltraDataRow this[int index] { get { return m_rows[index]; } }

        public int IndexOf(UltraDataRow row) { return m_rows.IndexOf(row); }

        public UltraDataRow Add()
        {
            return Insert(m_rows.Count);
        }

        /// <summary>A new row with the values, column by column.</summary>
        public UltraDataRow Add(object[] values)
        {
            UltraDataRow row = new UltraDataRow(m_source);
            m_rows.Add(row);
            for (int i = 0; i < values.Length; i++)
                row.SetCellValue(i, values[i]);
            m_source.OnRowsChanged();
            return row;
        }

        public UltraDataRow Insert(int index)
        {
            UltraDataRow row = new UltraDataRow(m_source);
            m_rows.Insert(index, row);
            m_source.OnRowsChanged();
            return row;
        }

        public void Remove(UltraDataRow row)
        {
            m_rows.Remove(row);
            m_source.OnRowsChanged();
        }

        public void RemoveAt(int index)
        {
            m_rows.RemoveAt(index);
            m_source.OnRowsChanged();
        }

        /// <summary>Adds or removes rows at the end so that there are <paramref name="count"/>.</summary>
        public void SetCount(int count)
        {
            while (m_rows.Count < count)
                m_rows.Add(new UltraDataRow(m_source));
            if (m_rows.Count > count)
                m_rows.RemoveRange(count, m_rows.Count - count);
            m_source.OnRowsChanged();
        }

        public void Clear()
        {
            SetCount(0);
        }
    }
}
