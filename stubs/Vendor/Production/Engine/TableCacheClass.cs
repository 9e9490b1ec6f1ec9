// Stand-in for the vendor framework's TableCache: the rows of one table held in memory; deleted rows are removed from
// the table when the changes are committed.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class TableCacheClass : ITableCache
    {
        private readonly ITable m_table;
        private readonly List<IRow> m_rows = new List<IRow>();
        private readonly List<IRow> m_deleted = new List<IRow>();

        public TableCacheClass(ITable table, IQueryFilter filter)
        {
            m_table = table;
            ICursor cursor = table.Search(filter, false);
            for (IRow row = cursor.NextRow(); row != null; row = cursor.NextRow())
                m_rows.Add(row);
        }

        /// <summary>The first cached row whose field holds the key (compared as text), or null.</summary>
        public IRowBuffer FindRowByKey(string sFieldName, object vKey)
        {
            int field = m_table.FindField(sFieldName);
            if (field < 0) return null;
            string key = Convert.ToString(vKey);
            foreach (IRow row in m_rows)
                if (string.Equals(Convert.ToString(row.get_Value(field)), key, StringComparison.OrdinalIgnoreCase))
                    return row;
            return null;
        }

        public void DeleteRow(IRowBuffer ipRow)
        {
            IRow row = ipRow as IRow;
            if (row != null && m_rows.Remove(row))
                m_deleted.Add(row);
        }

        public void CommitRowChanges(bool bUseStoreAndDelete, ITrackCancel ipTrackCancel)
        {
            foreach (IRow row in m_deleted)
                row.Delete();
            m_deleted.Clear();
        }
    }
}
