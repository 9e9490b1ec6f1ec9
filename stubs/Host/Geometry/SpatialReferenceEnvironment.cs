// Stand-in for the host's SpatialReferenceEnvironment coclass interface (`new SpatialReferenceEnvironment()` makes a SpatialReferenceEnvironmentClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("ab680011-d954-4a6f-92fc-f9e4467a5216"), CoClass(typeof(SpatialReferenceEnvironmentClass))]
    public interface SpatialReferenceEnvironment : ISpatialReferenceFactory3
    {
    }
}
