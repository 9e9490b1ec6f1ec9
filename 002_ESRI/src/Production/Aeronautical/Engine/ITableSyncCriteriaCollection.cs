/*
 * Declares a COM-visible list of table criteria, with cursor traversal and indexed access where
 * IndexOf maps a table name to an index.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// A list of table synchronization criteria, one per table name.
    /// </summary>
    [ComVisible(true)]
    [Guid("4F5B4D6B-D169-48FF-AA85-3F5DDB36CF3A")]
    public interface ITableSyncCriteriaCollection
    {
        int Count { get; }
        ITableSyncCriteria Current { get; }
        bool MoveNext();
        void Reset();
        int IndexOf(string tableName);
        ITableSyncCriteria GetTableSyncCriteria(int index);
        /// <summary>
        /// ITableSyncCriteria exposes only an ITable, so add and replace take the whole criteria,
        /// while remove and IndexOf go by table name.
        /// </summary>
        bool AddTableSyncCriteria(ITableSyncCriteria tableSyncCriteria);
        bool RemoveTableSyncCriteria(string tableName);
        bool ReplaceTableSyncCriteria(ITableSyncCriteria tableSyncCriteria);
    }
}
