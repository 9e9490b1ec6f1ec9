// Stand-in for the control suite's grid band columns, by position and key.
using System;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    public class ColumnsCollection
    {
        private readonly List<UltraGridColumn> m_columns = new List<UltraGridColumn>();

        public int Count { get { return m_columns.Count; } }

        public UltraGridColumn this[int index] { get { return m_columns[index]; } }

        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn column = m_columns.Find(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
                // This stub adds a new column when no key matches, unlike the control suite's
                // collection, which throws.
                return column ?? Add(key);
            }
        }

        public UltraGridColumn Add(string key)
        {
            UltraGridColumn column = new UltraGridColumn(key);
            Add(column);
            return column;
        }

        public void AddRange(object[] columns)
        {
            foreach (object column in columns)
                Add((UltraGridColumn)column);
        }

        public bool Exists(string key)
        {
            return m_columns.Exists(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        private void Add(UltraGridColumn column)
        {
            column.Index = m_columns.Count;
            m_columns.Add(column);
        }
    }
}
