using ESRI.ArcGIS.Carto;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The reporting points table layout element.
    /// </summary>
    [ComVisible(true)]
    [Guid("2897605F-1B6E-4AD1-BAEB-E9394FD196DF")]
    public interface IReportingPoints
    {
        IMap Map { get; set; }
        string SourceClassName { get; set; }
    }
}
