// Stand-in for the host's EllipticArc coclass interface (`new EllipticArc()` makes a EllipticArcClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("8281eaa3-a437-444f-bd22-9e896539a249"), CoClass(typeof(EllipticArcClass))]
    public interface EllipticArc : IEllipticArc
    {
    }
}
