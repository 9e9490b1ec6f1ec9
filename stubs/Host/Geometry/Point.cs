// Stand-in for the host's Point coclass interface (`new Point()` makes a PointClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("8f7d1a71-ae06-4abf-840a-e037dedc54e7"), CoClass(typeof(PointClass))]
    public interface Point : IPoint
    {
    }
}
