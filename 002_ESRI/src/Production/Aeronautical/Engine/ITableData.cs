using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// A table name with the field criteria that apply to it.
    /// </summary>
    [ComVisible(true)]
    [Guid("8286B9A3-182A-4F2B-B6AB-14E9F0546E6E")]
    public interface ITableData : IFieldSyncCriteria
    {
        string TableName { get; set; }
    }
}
