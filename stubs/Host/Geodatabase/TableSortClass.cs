// Stand-in for the host's TableSort coclass (geodatabase): sorts the rows of a table (those of a query
// filter or a selection set) on a list of fields, each ascending or descending, with or without case.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("1B3D5F7A-9C2E-4A64-8E0B-3D5F7A9C1E28")]
    public class TableSortClass : ITableSort
    {
        private readonly Dictionary<string, bool> m_ascending = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, bool> m_caseSensitive = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        private List<DataRow> m_sorted;

        public string Fields { get; set; }
        public ITable Table { get; set; }
        public ISelectionSet SelectionSet { get; set; }
        public IQueryFilter QueryFilter { get; set; }

        public bool get_Ascending(string Field)
        {
            bool a;
            return !m_ascending.TryGetValue(Field, out a) || a;
        }

        public void set_Ascending(string Field, bool value) { m_ascending[Field] = value; }

        public bool get_CaseSensitive(string Field)
        {
            bool c;
            return m_caseSensitive.TryGetValue(Field, out c) && c;
        }

        public void set_CaseSensitive(string Field, bool value) { m_caseSensitive[Field] = value; }

        private GdbTable Target
        {
            get
            {
                ITable t = Table ?? (SelectionSet != null ? SelectionSet.Target : null);
                GdbTable g = t as GdbTable;
                if (g == null && t is GdbRelationshipClass) g = (GdbTable)((GdbRelationshipClass)t).Workspace.OpenTable(((GdbRelationshipClass)t).Name);
                if (g == null) throw new COMException("The table to sort is not set.", unchecked((int)0x80004003));
                return g;
            }
        }

        /// <summary>
        /// This stub never reads TrackCancel, so the sort cannot report progress or be cancelled
        /// through it, unlike the host's TableSort.
        /// </summary>
        public void Sort(ITrackCancel TrackCancel)
        {
            GdbTable t = Target;
            List<DataRow> rows = t.Query(QueryFilter);
            if (SelectionSet != null)
            {
                HashSet<int> sel = new HashSet<int>(((GdbSelectionSet)SelectionSet).OIDs);
                rows = rows.Where(r => sel.Contains(GdbRow.OIDOf(t, r))).ToList();
            }
            IOrderedEnumerable<DataRow> ordered = null;
            foreach (string name in (Fields ?? "").Split(',').Select(f => f.Trim()).Where(f => f.Length > 0))
            {
                int i = t.FindField(name);
                if (i < 0) throw new COMException("Field not found: " + name, unchecked((int)0x80040653));
                IComparer<object> cmp = new ValueComparer(get_CaseSensitive(name));
                bool asc = get_Ascending(name);
                Func<DataRow, object> key = r => r[i];
                if (ordered == null) ordered = asc ? rows.OrderBy(key, cmp) : rows.OrderByDescending(key, cmp);
                else ordered = asc ? ordered.ThenBy(key, cmp) : ordered.ThenByDescending(key, cmp);
            }
            m_sorted = ordered != null ? ordered.ToList() : rows;
        }

        public ICursor Rows
        {
            get
            {
                if (m_sorted == null) Sort(null);
                return new GdbCursor(Target, m_sorted, GdbCursor.Mode.Search);
            }
        }

        /// <summary>Nulls first, then numbers, dates and text in their order.</summary>
        private class ValueComparer : IComparer<object>
        {
            private readonly bool m_case;
            public ValueComparer(bool caseSensitive) { m_case = caseSensitive; }

            public int Compare(object a, object b)
            {
                bool an = a == null || a is DBNull, bn = b == null || b is DBNull;
                if (an || bn) return an == bn ? 0 : an ? -1 : 1;
                if (a is string || b is string)
                    return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), m_case ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                if (a is IComparable && a.GetType() == b.GetType()) return ((IComparable)a).CompareTo(b);
                return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
            }
        }
    }
}
