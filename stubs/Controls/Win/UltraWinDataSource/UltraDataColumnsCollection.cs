// Stand-in for the control suite's data source columns.
using System;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataColumnsCollection
    {
        private readonly List<UltraDataColumn> m_columns = new List<UltraDataColumn>();

        public int Count { get { return m_columns.Count; } }

        public UltraDataColumn this[int index] { get { return m_columns[index]; } }

        public UltraDataColumn this[string key] { get { return m_columns[IndexOf(key)]; } }

        public UltraDataColumn Add(string key)
        {
            UltraDataColumn column = new UltraDataColumn(key);
            Add(column);
            return column;
        }

        public void AddRange(object[] columns)
        {
            foreach (object column in columns)
                Add((UltraDataColumn)column);
        }

        public bool Exists(string key)
        {
            return IndexOf(key) >= 0;
        }

        public int IndexOf(string key)
        {
            return m_columns.FindIndex(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        private void Add(UltraDataColumn column)
        {
            column.Index = m_columns.Count;
            m_columns.Add(column);
        }
    }
}
