// Stand-in for the host's CircularArc coclass interface (`new CircularArc()` makes a CircularArcClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("e8d11911-8b73-472c-beb1-2e4aa77ebb78"), CoClass(typeof(CircularArcClass))]
    public interface CircularArc : ICircularArc
    {
    }
}
