// Stand-in for the host's GeometryEnvironment coclass interface (`new GeometryEnvironment()` makes a GeometryEnvironmentClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("95aac77f-08cf-4ad5-bebe-2e81158823cd"), CoClass(typeof(GeometryEnvironmentClass))]
    public interface GeometryEnvironment : IGeometryEnvironment, IGeometryBridge
    {
    }
}
