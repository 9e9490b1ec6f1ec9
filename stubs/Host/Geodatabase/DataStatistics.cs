// Stand-in for the host's DataStatistics coclass interface (geodatabase): "new DataStatistics()" creates a DataStatisticsClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComImport, Guid("207BBBE2-B33B-4B4A-85CA-5322B72F9F47"), CoClass(typeof(DataStatisticsClass))]
    public interface DataStatistics : IDataStatistics
    {
    }
}
