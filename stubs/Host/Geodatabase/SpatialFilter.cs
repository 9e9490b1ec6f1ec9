// Stand-in for the host's SpatialFilter coclass interface (geodatabase): "new SpatialFilter()" creates a SpatialFilterClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComImport, Guid("0E2C4A6B-8F1D-4A53-9C7E-3B5D7F9A1C84"), CoClass(typeof(SpatialFilterClass))]
    public interface SpatialFilter : ISpatialFilter
    {
    }
}
