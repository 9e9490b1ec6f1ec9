// Stand-in for the host's selection sets (geodatabase): a set of OIDs of one GdbTable; searches read the
// selected rows that a further filter matches.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbSelectionSet : ISelectionSet, ISelectionSet2
    {
        private readonly GdbTable m_table;
        private readonly SortedSet<int> m_oids = new SortedSet<int>();

        public GdbSelectionSet(GdbTable table)
        {
            m_table = table;
        }

        public IEnumerable<int> OIDs { get { return m_oids; } }

        public int Count { get { return m_oids.Count; } }
        public IEnumIDs IDs { get { return new GdbEnum(m_oids.Select(i => (object)i)); } }
        public ITable Target { get { return m_table; } }
        public IName FullName { get { return m_table.FullName; } }

        public void Add(int OID)
        {
            m_oids.Add(OID);
        }

        /// <summary>The OIDs a caller passes as "ref array[0]" with their count.</summary>
        private static unsafe int[] Read(int Count, ref int OIDList)
        {
            int[] ids = new int[Count];
            fixed (int* p = &OIDList)
            {
                for (int i = 0; i < Count; i++) ids[i] = p[i];
            }
            return ids;
        }

        public void AddList(int Count, ref int OIDList)
        {
            foreach (int id in Read(Count, ref OIDList)) m_oids.Add(id);
        }

        public void RemoveList(int Count, ref int OIDList)
        {
            foreach (int id in Read(Count, ref OIDList)) m_oids.Remove(id);
        }

        public void Combine(ISelectionSet otherSet, esriSetOperation setOp, out ISelectionSet resultSet)
        {
            GdbSelectionSet result = new GdbSelectionSet(m_table);
            HashSet<int> other = new HashSet<int>();
            IEnumIDs ids = otherSet.IDs;
            ids.Reset();
            for (int id = ids.Next(); id != -1; id = ids.Next()) other.Add(id);
            IEnumerable<int> r;
            switch (setOp)
            {
                case esriSetOperation.esriSetIntersection: r = m_oids.Where(other.Contains); break;
                case esriSetOperation.esriSetDifference: r = m_oids.Where(i => !other.Contains(i)); break;
                case esriSetOperation.esriSetSymDifference: r = m_oids.Where(i => !other.Contains(i)).Concat(other.Where(i => !m_oids.Contains(i))); break;
                default: r = m_oids.Concat(other); break;
            }
            foreach (int i in r) result.Add(i);
            resultSet = result;
        }

        private List<DataRow> Rows(IQueryFilter QueryFilter)
        {
            HashSet<int> sel = new HashSet<int>(m_oids);
            return m_table.Query(QueryFilter).Where(dr => sel.Contains(GdbRow.OIDOf(m_table, dr))).ToList();
        }

        public void Search(IQueryFilter QueryFilter, bool Recycling, out ICursor Cursor)
        {
            // Recycling is not passed on to the cursor, whereas in the host a recycling cursor
            // hands back one reused row object for every fetch.
            Cursor = new GdbCursor(m_table, Rows(QueryFilter), GdbCursor.Mode.Search);
        }

        public void Update(IQueryFilter QueryFilter, bool Recycling, out ICursor Cursor)
        {
            Cursor = new GdbCursor(m_table, Rows(QueryFilter), GdbCursor.Mode.Update);
        }

        /// <summary>
        /// selType and selectionContainer are ignored, and the result is always an OID set of this
        /// table, whereas the host can keep a selection in the workspace given.
        /// </summary>
        public ISelectionSet Select(IQueryFilter QueryFilter, esriSelectionType selType, esriSelectionOption selOption, IWorkspace selectionContainer)
        {
            GdbSelectionSet set = new GdbSelectionSet(m_table);
            if (selOption == esriSelectionOption.esriSelectionOptionEmpty) return set;
            foreach (DataRow dr in Rows(QueryFilter))
            {
                set.Add(GdbRow.OIDOf(m_table, dr));
                if (selOption == esriSelectionOption.esriSelectionOptionOnlyOne) break;
            }
            return set;
        }

        /// <summary>Drops the OIDs of rows deleted since.</summary>
        public void Refresh()
        {
            m_oids.RemoveWhere(i => m_table.FindDataRow(i) == null);
        }

        /// <summary>
        /// An empty body here, whereas the host's MakePermanent keeps a temporary selection from
        /// being deleted when the set is released.
        /// </summary>
        public void MakePermanent()
        {
        }
    }
}
