// Stand-in for the host's ProjectedCoordinateSystem coclass interface (`new ProjectedCoordinateSystem()` makes a ProjectedCoordinateSystemClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("53e742dd-8d44-4c83-868f-09182c385ca4"), CoClass(typeof(ProjectedCoordinateSystemClass))]
    public interface ProjectedCoordinateSystem : IProjectedCoordinateSystem
    {
    }
}
