// Stand-in for the vendor framework's TableCacheManager coclass: table caches of one workspace, each loaded by table
// name with the rows the filter meets, and closed when done.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class TableCacheManagerClass : ITableCacheManager
    {
        private IWorkspace m_workspace;
        private readonly Dictionary<string, TableCacheClass> m_caches = new Dictionary<string, TableCacheClass>(StringComparer.OrdinalIgnoreCase);

        public void Initialize(IWorkspace ipWorkspace)
        {
            m_workspace = ipWorkspace;
            m_caches.Clear();
        }

        /// <summary>Reads the rows of the table that meet the filter (all rows without one); the fields named are the
        /// ones the cache is asked about.</summary>
        public void LoadTableCache(string sTableName, IQueryFilter ipQueryFilter, IStringArray ipFields, ITrackCancel ipTrackCancel)
        {
            ITable table = ((IFeatureWorkspace)m_workspace).OpenTable(sTableName);
            m_caches[sTableName] = new TableCacheClass(table, ipQueryFilter);
        }

        public ITableCache GetTableCache(string sTableName)
        {
            TableCacheClass cache;
            return m_caches.TryGetValue(sTableName, out cache) ? cache : null;
        }

        public void CloseTableCache(ITableCache ipTableCache)
        {
            foreach (KeyValuePair<string, TableCacheClass> pair in m_caches)
            {
                if (pair.Value == ipTableCache)
                {
                    m_caches.Remove(pair.Key);
                    break;
                }
            }
        }
    }
}
