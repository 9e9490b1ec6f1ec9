// Stand-in for the host's Ray coclass: a half-line from an origin along a 3D vector. A vertical ray cast up at a
// multipatch meets the lowest of its patches above the origin; against flat geometries it meets what lies under
// its origin, at the geometry's z there.
namespace ESRI.ArcGIS.Geometry
{
    public class RayClass : IRay, Ray
    {
        public IPoint Origin { get; set; }

        public IVector Vector { get; set; }

        public bool Intersects(IGeometry geometry)
        {
            if (Origin != null && geometry is MultiPatchClass)
                return !double.IsNaN(FirstHeight((MultiPatchClass)geometry));
            return Origin != null && !((IRelationalOperator)geometry).Disjoint(Origin);
        }

        /// <summary>The height of the first patch of the multipatch above the origin (NaN when none is).</summary>
        private double FirstHeight(MultiPatchClass multiPatch)
        {
            double z = double.IsNaN(Origin.Z) ? double.NegativeInfinity : Origin.Z;
            foreach (double h in multiPatch.HeightsAt(Origin.X, Origin.Y))
                if (h >= z)
                    return h;
            return double.NaN;
        }

        public void QueryFirstIntersection(IGeometry geometry, IPoint outPoint)
        {
            if (geometry is MultiPatchClass)
            {
                outPoint.PutCoords(Origin.X, Origin.Y);
                outPoint.Z = FirstHeight((MultiPatchClass)geometry);
                outPoint.SpatialReference = Origin.SpatialReference;
                return;
            }
            IPoint near = ((IProximityOperator)geometry).ReturnNearestPoint(Origin, esriSegmentExtension.esriNoExtension);
            outPoint.PutCoords(Origin.X, Origin.Y);
            outPoint.Z = near.Z;
            outPoint.SpatialReference = Origin.SpatialReference;
        }
    }
}
