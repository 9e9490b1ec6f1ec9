// Stand-in for the host's Vector3D coclass: a 3D vector by its components.
namespace ESRI.ArcGIS.Geometry
{
    public class Vector3DClass : IVector3D, Vector3D
    {
        public double XComponent { get; set; }

        public double YComponent { get; set; }

        public double ZComponent { get; set; }
    }
}
