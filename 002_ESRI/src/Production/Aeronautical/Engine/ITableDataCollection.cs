/*
 * Declares a COM-visible list of ITableData with cursor traversal through Reset, MoveNext and
 * Current, and indexed access where IndexOf maps a table name to the index GetTableData takes.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// A list of table data, one per table name.
    /// </summary>
    [ComVisible(true)]
    [Guid("AC9E0D7B-44E6-4B13-A717-09B657E88ED3")]
    public interface ITableDataCollection
    {
        int Count { get; }
        ITableData Current { get; }
        bool MoveNext();
        void Reset();
        int IndexOf(string tableName);
        ITableData GetTableData(int index);
        bool AddTableData(ITableData tableData);
        bool RemoveTableData(string tableName);
        bool ReplaceTableData(ITableData tableData);
    }
}
