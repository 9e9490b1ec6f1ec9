using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Synchronization criteria of one table: the table that holds the reference data.
    /// </summary>
    [ComVisible(true)]
    [Guid("C7DCD403-B42E-4616-84E6-5F683000DBB7")]
    public interface ITableSyncCriteria
    {
        ITable table { get; set; }
    }
}
