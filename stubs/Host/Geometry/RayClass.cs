// Stand-in for the host's Ray coclass: a half-line from an origin along a 3D vector. This stand-in makes no
// multipatches (the only surfaces a vertical ray is cast at), so against flat geometries it meets what lies under
// its origin, at the geometry's z there.
namespace ESRI.ArcGIS.Geometry
{
    public class RayClass : IRay, Ray
    {
        public IPoint Origin { get; set; }

        public IVector Vector { get; set; }

        public bool Intersects(IGeometry geometry)
        {
            return Origin != null && !((IRelationalOperator)geometry).Disjoint(Origin);
        }

        public void QueryFirstIntersection(IGeometry geometry, IPoint outPoint)
        {
            IPoint near = ((IProximityOperator)geometry).ReturnNearestPoint(Origin, esriSegmentExtension.esriNoExtension);
            outPoint.PutCoords(Origin.X, Origin.Y);
            outPoint.Z = near.Z;
            outPoint.SpatialReference = Origin.SpatialReference;
        }
    }
}
