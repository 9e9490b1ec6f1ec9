/*
 * Declares a COM-visible pair of table-data lists, included and excluded, each exposed as an
 * ITableDataCollection. Add, remove, replace, index-of and get-by-index are mirrored for both
 * sides.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The included and excluded table data sets of a synchronization.
    /// </summary>
    [ComVisible(true)]
    [Guid("29678E66-BADC-40B9-B1E0-9A2EF9549CF5")]
    public interface ISyncCriteria
    {
        ITableDataCollection IncludedTableDataSets { get; }
        ITableDataCollection ExcludedTableDataSets { get; }
        bool AddIncludedTableData(ITableData tableData);
        bool AddExcludedTableData(ITableData tableData);
        /// <summary>
        /// Remove and index-of take a table name, while add and replace take an ITableData, which
        /// carries its own TableName.
        /// </summary>
        bool RemoveIncludedTableData(string tableName);
        bool RemoveExcludedTableData(string tableName);
        bool ReplaceIncludedTableData(ITableData tableData);
        bool ReplaceExcludedTableData(ITableData tableData);
        int IndexOfIncludedTableData(string tableName);
        int IndexOfExcludedTableData(string tableName);
        ITableData GetIncludedTableData(int index);
        ITableData GetExcludedTableData(int index);
    }
}
