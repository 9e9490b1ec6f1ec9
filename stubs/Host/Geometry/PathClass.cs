// Stand-in for the host's Path coclass: a part of a polyline.
namespace ESRI.ArcGIS.Geometry
{
    public class PathClass : PartBase, IPath
    {
        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryPath; }
        }

        internal override PartBase NewPart()
        {
            return new PathClass();
        }
    }
}
