/*
 * Builds an ArcObjects point, polyline or polygon from an AIXM feature's coordinate list and
 * checks the result against a validity test. CreateGeometry first derives per-feature primary and
 * Mercator projections from a representative point, then runs an ordered list of fix functions,
 * each taking the previous function's geometry. The first geometry that passes the check is
 * returned; if none passes, the last failure message is added to the feature's errors and null is
 * returned. Coordinates are built in the output spatial reference, projected into the feature's
 * primary projection to construct segments, arcs, circles and corridors, and projected back before
 * returning.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using System.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    class AIXMGeometryCreator : IAIXMGeometryCreator
    {
        /// <summary>
        /// Output spatial reference: every point starts in it, and each finished line or polygon is
        /// projected back into it.
        /// </summary>
        private readonly ISpatialReference _spatialReference;
        /// <summary>
        /// Linear unit handed to every geodesic line construction.
        /// </summary>
        private readonly ILinearUnit _linearUnit;
        private readonly IUnitConverter _unitConverter = new ESRI.ArcGIS.esriSystem.UnitConverterClass();

        /// <summary>
        /// Ordered fix pipeline run by CreateGeometry. Each function receives the feature and the
        /// previous step's geometry (null for the first step).
        /// </summary>
        private readonly List<Func<AIXMFeatureContainer, IGeometry, IGeometry>> _geometryFixes =
            new List<Func<AIXMFeatureContainer, IGeometry, IGeometry>>();

        public AIXMGeometryCreator(ISpatialReference spatialReference, ILinearUnit linearUnit)
        {
            _spatialReference = spatialReference;
            _linearUnit = linearUnit;

            // Order matters. The first step builds from points, then the result is simplified,
            // then rebuilt with rhumb lines drawn directly instead of through Mercator, then
            // simplified again. Each stage runs only if the one before failed validation.
            _geometryFixes.Add(CreateGeometryFromPoints);
            _geometryFixes.Add(SimplifyFix);

            _geometryFixes.Add(NoMercatorFix);

            _geometryFixes.Add(SimplifyFix);
        }

        /// <summary>
        /// Take the source AIXM data and construct an arc object from it.
        /// </summary>
        /// <returns> An arc object. </returns>
        public IGeometry CreateGeometry(AIXMFeatureContainer feature, IEnvelope featureClassExtent)
        {
            // Features with no geometry type, or with an empty point list, return null without
            // recording an error.
            if (feature.GeometryType == AIXMGeometryType.None)
                return null;

            if (feature.GeometryType != AIXMGeometryType.None && feature.Points.Count == 0)
            {
                return null;
            }

            //---Build the projections--
            IPoint projectionPoint = GetProjectionPoint(feature);
            // A second, separate point instance is built so each projection helper gets its own
            // object.
            IPoint mercatorProjectionPoint = GetProjectionPoint(feature);
            feature.PrimaryProjection =
                GeodesyUtilities.GetProjection(projectionPoint);
            feature.MercatorProjection =
                GeodesyUtilities.GetMercatorProjection(mercatorProjectionPoint);

            // Starts as null, which is why the first pipeline step must build geometry without
            // reading its input.
            IGeometry geometry = null;

            string validMsg = "";
            // Each fix's output is validated at once, so a later fix runs only when every earlier
            // result was rejected.
            foreach (var geometryFix in _geometryFixes)
            {
                geometry = geometryFix(feature, geometry);
                validMsg = ValidGeometry(geometry, featureClassExtent);
                if (string.IsNullOrEmpty(validMsg))
                    return geometry;
            }

            // Only the message from the last fix is recorded.
            feature.Errors.Add(validMsg);

            return null;
        }

        /// <summary>
        /// Picks the point used to derive the per-feature projections. A polygon with one point and
        /// a radius uses its circle center. Other polygons use the average of their coordinates.
        /// All other feature types use their first point.
        /// </summary>
        private IPoint GetProjectionPoint(AIXMFeatureContainer feature)
        {
            if (feature.GeometryType == AIXMGeometryType.Polygon)
            {
                if (feature.Points.Count == 1 && feature.Points[0].Radius > 0)
                {
                    AIXMPoint point = feature.Points[0];
                    return GetPoint(point.LonCen, point.LatCen, feature, false);
                }
                // The latitude average skips border points, so it divides by the count of non-border
                // points. For example, with lats 10, 20 and 30 where 30 is a border point, x is
                // (10+20)/2 = 15.
                double x = feature.Points.Where(p => !p.GeoBorderPoint).Sum(p => p.Lat) / feature.Points.Count(p => !p.GeoBorderPoint);
                // Unlike the latitude, the longitude average includes border points and divides by
                // the full count. Here x holds latitude and y longitude, so the call below passes
                // them in GetPoint's (x = lon, y = lat) order.
                double y = feature.Points.Sum(p => p.Lon) / feature.Points.Count;
                return GetPoint(y, x, feature,false);
            }
            // This goes through GetPoint with projection on, so it is projected only if a
            // PrimaryProjection is already set on the feature.
            return CreatePointGeometry(feature.Points.First(), feature);
        }

        /// <summary>
        /// First pipeline step. It ignores the incoming geometry and builds from the feature's
        /// points. Any exception, including a missing arc center, becomes null, which then fails
        /// validation.
        /// </summary>
        private IGeometry CreateGeometryFromPoints(AIXMFeatureContainer feature, IGeometry geometry)
        {
            try
            {
                switch (feature.GeometryType)
                {
                    case AIXMGeometryType.Point:
                        return CreatePointGeometry(feature.Points.First(), feature);
                    case AIXMGeometryType.Line:
                        return CreateLineGeometry(feature.Points, feature);
                    case AIXMGeometryType.Polygon:
                        return CreatePolygonGeometry(feature.Points, feature);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Makes sure the geometry isn't null, empty, or not simple.
        /// </summary>
        private string ValidGeometry(IGeometry geometry, IEnvelope fcExtent)
        {
            // An empty string means the geometry is valid; any other string is the failure reason.
            if (geometry == null)
            {
                return "Geometry is null.";
            }

            if (geometry.IsEmpty)
            {
                return "Geometry is empty.";
            }

            if (geometry is ITopologicalOperator3)
            {
                var operator3 = geometry as ITopologicalOperator3;
                // Clearing the flag makes the simplicity test below actually re-evaluate the
                // geometry instead of trusting a cached flag.
                operator3.IsKnownSimple = false;

                esriNonSimpleReasonEnum reason = 0;
                if (!operator3.get_IsSimpleEx(out reason))
                {
                    if (reason == esriNonSimpleReasonEnum.esriNonSimpleSelfIntersections)
                    {
                        return "Geometry is self-intersecting.";
                    }
                    else
                    {
                        // Geometries that don't implement ITopologicalOperator3 are checked only
                        // for null and empty.
                        return "other reasons";
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Simplifies the geometry in place and returns the same object. Null or empty input passes
        /// through unchanged, and on an exception the possibly partly modified geometry is
        /// returned.
        /// </summary>
        private IGeometry SimplifyFix(AIXMFeatureContainer feature, IGeometry geometry)
        {
            try
            {
                if (geometry == null || geometry.IsEmpty)
                    return geometry;

                switch (geometry.GeometryType)
                {
                    case esriGeometryType.esriGeometryPolygon:
                        var polygon = geometry as IPolygon4;
                        polygon.SimplifyEx(true, true, true);
                        // Rings left degenerate by simplification are dropped.
                        return RemoveSlivers(geometry);

                    case esriGeometryType.esriGeometryPolyline:
                        var line = geometry as IPolyline;
                        line.SimplifyNetwork();
                        return geometry;

                    default:
                        var topologicalOperator = geometry as ITopologicalOperator;
                        topologicalOperator.Simplify();  //Create a correct topology.
                        return geometry;
                }
            }
            catch
            {
                return geometry;
            }
        }

        /// <summary>
        /// Rebuilds from the feature's points, ignoring the incoming geometry except when the type
        /// is unknown or building throws. The noMercator flag only changes how rhumb-line segments
        /// are drawn.
        /// </summary>
        private IGeometry NoMercatorFix(AIXMFeatureContainer feature, IGeometry geometry)
        {
            try
            {
                switch (feature.GeometryType)
                {
                    case AIXMGeometryType.Point:
                        return CreatePointGeometry(feature.Points.First(), feature);
                    case AIXMGeometryType.Line:
                        return CreateLineGeometry(feature.Points, feature, true);
                    case AIXMGeometryType.Polygon:
                        return CreatePolygonGeometry(feature.Points, feature, true);
                }
                return geometry;
            }
            catch
            {
                return geometry;
            }
        }

        /// <summary>
        /// Point geometries are attached to every AIXMPoint first, since GetSegment reads them
        /// through AIXMPoint.Geometry.
        /// </summary>
        private IGeometry CreatePolygonGeometry(List<AIXMPoint> coordinatePairs, AIXMFeatureContainer feature, bool noMercator = false)
        {
            BuildArcObjectsPointGeometry(coordinatePairs, feature);

            IPolygon poly = new ESRI.ArcGIS.Geometry.PolygonClass();

            // A single point with a radius becomes a circle around its LonCen/LatCen. The radius
            // is converted to meters, then to projection units. For example, 5 nautical miles is
            // 9260 m, which is 9260 units when the projection unit is the meter. This requires
            // PrimaryProjection to be a projected system.
            if (coordinatePairs.Count == 1 && coordinatePairs[0].Radius > 0)
            {
                AIXMPoint point = coordinatePairs[0];
                var center = GetPoint(point.LonCen, point.LatCen, feature, false);

                double radius = _unitConverter.ConvertUnits(point.Radius, point.RadiusUOM, esriUnits.esriMeters);

                radius = radius / ((feature.PrimaryProjection as IProjectedCoordinateSystem).CoordinateUnit.MetersPerUnit);

                poly = GeodesyUtilities.BuildCircle(radius, center);
            }
            else if (coordinatePairs.Count > 1 && coordinatePairs[0].Radius > 0)
            {
                double radius = coordinatePairs[0].Radius;
                esriUnits radiusUnits = coordinatePairs[0].RadiusUOM;
                var line = CreateLineGeometry(coordinatePairs, feature, noMercator);
                poly = CreateCorridor(line, radius, radiusUnits);
                poly.Project(feature.PrimaryProjection);
            }
            else
            {
                // Plain ring: one segment per consecutive pair, then a closing segment from the
                // last point back to the first. With a single point the loop runs zero times and
                // only the closing segment from the point to itself is added.
                for (int x = 0; x < coordinatePairs.Count - 1; x++)
                {
                    var segment = GetSegment(coordinatePairs[x], coordinatePairs[x + 1], feature, noMercator);
                    (poly as IPointCollection).AddPointCollection(segment as IPointCollection);
                }

                var finalSegment = GetSegment(coordinatePairs[coordinatePairs.Count - 1], coordinatePairs[0], feature, noMercator);
                (poly as IPointCollection).AddPointCollection(finalSegment as IPointCollection);
            }

            // Polygon geometry is assembled in the primary projection and converted to the output
            // reference only after closing and simplifying.
            poly.Close();

            if (!(poly as ITopologicalOperator3).IsSimple)
            {
                (poly as IPolygon4).SimplifyEx(true, true, true);
            }

            //Should be project at the very end
            poly.SpatialReference = feature.PrimaryProjection;
            poly.Project(_spatialReference);

            (poly as IZAware).ZAware = true;
            (poly as IZ).SetConstantZ(0);

            // Each result passes through sliver removal before being returned.
            return RemoveSlivers(poly);
        }

        /// <summary>
        /// Get rid of polygons made up of fewer than three points.
        /// </summary>
        private IGeometry RemoveSlivers(IGeometry polygon)
        {
            // Non-collection geometries are returned unchanged.
            var geometries = polygon as IGeometryCollection;
            if (geometries != null)
            {
                var indexToRemove = new List<int>();
                for (int index = 0; index < geometries.GeometryCount; index++)
                {
                    // A closed ring repeats its first vertex, so fewer than four points means
                    // fewer than three distinct vertices.
                    if ((geometries.Geometry[index] as IPointCollection).PointCount < 4)
                        indexToRemove.Add(index);
                }

                // Removing from the highest index down keeps the lower indexes valid. For example,
                // with rings 1 and 3 marked, ring 3 is removed before ring 1.
                indexToRemove.Reverse();
                foreach (var index in indexToRemove)
                {
                    geometries.RemoveGeometries(index, 1);
                }
            }

            return polygon;
        }

        /// <summary>
        /// Builds a closed corridor polygon around a centerline: mitered offset curves on each side
        /// at the buffer distance, joined at both ends.
        /// </summary>
        private IPolygon CreateCorridor(IGeometry corridorCenterline, double offset, esriUnits units)
        {
            // The offset is converted from the given units into the centerline's own coordinate
            // units.
            double bufferSize = ConvertBufferSize(corridorCenterline.SpatialReference, offset, units);

            IPolyline lhsCenterLine = new PolylineClass();
            IPolyline rhsCenterLine = new PolylineClass();

            IConstructCurve constructor = lhsCenterLine as IConstructCurve;
            IPolycurve inputCL = corridorCenterline as IPolycurve;
            double negbufferSize = bufferSize * -1;
            object xOptOffset = esriConstructOffsetEnum.esriConstructOffsetMitered;
            object endType = Type.Missing;
            constructor.ConstructOffset(inputCL, negbufferSize,
                ref xOptOffset, ref endType);

            IConstructCurve constructor2 = rhsCenterLine as IConstructCurve;
            IPolycurve inputCL2 = corridorCenterline as IPolycurve;
            xOptOffset = esriConstructOffsetEnum.esriConstructOffsetMitered;
            endType = Type.Missing;
            constructor2.ConstructOffset(inputCL2, bufferSize,
                ref xOptOffset, ref endType);

            //flip flop them.  set lhs to rhs orientation so we can connect the dots.
            //connect the start of rhs to end of lhs close poly by connecting the ends
            lhsCenterLine.ReverseOrientation();

            // Ring order: right offset, a connector from its end to the reversed left offset's
            // start, the reversed left offset, then a connector back to the right offset's start.
            ISegmentCollection corridor = new PolygonClass();
            (corridor as IPolygon).SpatialReference = corridorCenterline.SpatialReference;

            corridor.AddSegmentCollection(rhsCenterLine as ISegmentCollection);

            IPolyline segment1 = new PolylineClass();
            segment1.FromPoint = rhsCenterLine.ToPoint;
            segment1.ToPoint = lhsCenterLine.FromPoint;
            segment1.SpatialReference = corridorCenterline.SpatialReference;

            corridor.AddSegmentCollection(segment1 as ISegmentCollection);
            corridor.AddSegmentCollection(lhsCenterLine as ISegmentCollection);

            IPolyline segment2 = new PolylineClass();
            segment2.FromPoint = lhsCenterLine.ToPoint;
            segment2.ToPoint = rhsCenterLine.FromPoint;
            segment2.SpatialReference = corridorCenterline.SpatialReference;
            corridor.AddSegmentCollection(segment2 as ISegmentCollection);

            return corridor as IPolygon;
        }

        /// <summary>
        /// Converts a distance into coordinate units of the reference by dividing meters by the
        /// meters-per-unit multiplier. A null reference falls back to the output reference.
        /// </summary>
        private double ConvertBufferSize(ISpatialReference sr, double radius, esriUnits units)
        {
            var radiusMeters = _unitConverter.ConvertUnits(radius, units, esriUnits.esriMeters);

            double multiplier = CalculateMultiplier(sr ?? _spatialReference);

            return radiusMeters / multiplier;
        }

        /// <summary>
        /// For projected systems this is meters per coordinate unit. For geographic systems the
        /// angular unit is turned into degrees and converted to meters: a degree unit gives
        /// radsPerUnit = π/180, so degPerUnit = 1. Any other reference yields 1, so the distance
        /// stays in meters.
        /// </summary>
        private double CalculateMultiplier(ISpatialReference spatialReference)
        {
            if (spatialReference is IProjectedCoordinateSystem)
            {
                return (spatialReference as IProjectedCoordinateSystem).CoordinateUnit.MetersPerUnit;
            }
            if (spatialReference is IGeographicCoordinateSystem)
            {
                //This will be radians / [desired units][desired units per meter]
                double radsPerUnit = (spatialReference as IGeographicCoordinateSystem).CoordinateUnit.RadiansPerUnit;

                double degPerUnit = radsPerUnit * (180 / Math.PI);

                return _unitConverter.ConvertUnits(degPerUnit, esriUnits.esriDecimalDegrees,
                    esriUnits.esriMeters);
            }
            return 1;
        }

        /// <summary>
        /// Overwrites each point's cached Geometry. Cached points are projected if the feature
        /// already has a PrimaryProjection.
        /// </summary>
        private void BuildArcObjectsPointGeometry(List<AIXMPoint> pointList, AIXMFeatureContainer feature)
        {
            foreach (var coords in pointList)
            {
                coords.Geometry = CreatePointGeometry(coords, feature);
            }
        }

        private IPoint CreatePointGeometry(AIXMPoint coords, AIXMFeatureContainer feature)
        {
            return GetPoint(coords.Lon, coords.Lat, feature);
        }

        private IPoint GetCenterPointFromCoords(AIXMPoint coords, AIXMFeatureContainer feature)
        {
            // Both arc coordinates at zero are treated as "no center", and CreateArc then throws
            // for arc segment types.
            if (coords.LonArc == 0 && coords.LatArc == 0)
            {
                return null;
            }
            return GetPoint(coords.LonArc, coords.LatArc, feature);
        }

        /// <summary>
        /// Creates a Z-aware point at Z = 0 in the output reference and projects it into the
        /// primary projection when one is set and project is true. Callers pass false to keep
        /// circle centers and projection anchors in the output reference.
        /// </summary>
        private IPoint GetPoint(double x, double y, AIXMFeatureContainer feature, bool project = true)
        {
            //Problem.  The spatial reference of the output feature class may not be defined at this point.  Not sure what to do.
            IPoint point = new PointClass();
            point.X = x;
            point.Y = y;
            (point as IZAware).ZAware = true;
            point.Z = 0;

            point.SpatialReference = _spatialReference;
            if ((feature.PrimaryProjection != null) & project)
            {
                point.Project(feature.PrimaryProjection);
            }
            return GeodesyUtilities.NormalizeCoordinates(point);
        }

        /// <summary>
        /// Segments come back in the primary projection. The polyline is tagged with it and then
        /// projected to the output reference. With fewer than two points no segments are added, and
        /// the empty result fails validation.
        /// </summary>
        private IGeometry CreateLineGeometry(List<AIXMPoint> coordinatePairs, AIXMFeatureContainer feature, bool noMercator = false)
        {
            BuildArcObjectsPointGeometry(coordinatePairs, feature);

            IPointCollection polyLine = new PolylineClass();

            for (int x = 0; x < coordinatePairs.Count - 1; x++)
            {
                var segment = GetSegment(coordinatePairs[x], coordinatePairs[x + 1], feature, noMercator);
                polyLine.AddPointCollection(segment as IPointCollection);
            }

            (polyLine as IPolyline).SpatialReference = feature.PrimaryProjection;
            (polyLine as IPolyline).Project(_spatialReference);
            (polyLine as IZAware).ZAware = true;
            (polyLine as IZ).SetConstantZ(0);

            return polyLine as IGeometry;
        }

        /// <summary>
        /// Requires start.Geometry and end.Geometry to be set already by
        /// BuildArcObjectsPointGeometry. The arc center is read from the start point's arc
        /// coordinates.
        /// </summary>
        private IPolyline GetSegment(AIXMPoint start, AIXMPoint end, AIXMFeatureContainer feature, bool noMercator)
        {
            var mid = GetCenterPointFromCoords(start, feature);
            var startPt = start.Geometry;
            var endPt = end.Geometry;

            IPolyline line = null;

            switch (start.NextPointPathType)
            {
                case PathType.ABE:
                    line = CreateArcByEdge(startPt, mid, endPt);
                    break;
                case PathType.CCA:
                    line = CreateCounterClockwiseArc(startPt, endPt, mid);
                    break;
                case PathType.CWA:
                    line = CreateClockwiseArc(startPt, endPt, mid);
                    break;
                case PathType.GRC:
                    line = CreateGreatCircle(startPt, endPt);
                    break;
                case PathType.RHL:
                    line = CreateRhumbLine(startPt, endPt, feature, noMercator);
                    break;
                default:
                    line = CreateDefaultSegment(startPt, endPt);
                    break;
            }
            // Every segment type is brought into the primary projection, including Mercator-built
            // rhumb lines, so all segments share one reference when appended.
            line.Project(feature.PrimaryProjection);

            return line;
        }

        private IPolyline CreateDefaultSegment(IPoint start, IPoint end)
        {
            return GeodesyUtilities.BuildLine(start, end, esriGeodeticType.esriGeodeticTypeNormalSection, _linearUnit, 1);
        }

        private IPolyline CreateRhumbLine(IPoint start, IPoint end, AIXMFeatureContainer feature, bool noMercator)
        {
            // With noMercator the loxodrome is built directly from the cached points.
            if (noMercator)
            {
                return GeodesyUtilities.BuildLine(start, end, esriGeodeticType.esriGeodeticTypeLoxodrome, _linearUnit, 1);
            }
            else //Create a Rhumb line from the points projected to Mercator
            {
                // Copies of the cached start and end points are projected, so later legs that
                // reuse them through AIXMPoint.Geometry keep the original coordinates.
                start = (start as IClone).Clone() as IPoint;
                end = (end as IClone).Clone() as IPoint;
                start.Project(feature.MercatorProjection);
                end.Project(feature.MercatorProjection);
                // This line is in the Mercator projection until GetSegment projects it back.
                var line = GeodesyUtilities.BuildLine(start, end, esriGeodeticType.esriGeodeticTypeLoxodrome, _linearUnit, 1);
                return line;
            }
        }

        private IPolyline CreateArc(IPoint start, IPoint end, IPoint center, bool clockWise)
        {
            if (center == null)
            {
                // Thrown when arc coordinates are missing. The pipeline steps catch it and fall
                // back to null or to the incoming geometry.
                throw new System.MissingMemberException("Attempt to create arc with no center point.");
            }
            return  GeodesyUtilities.BuildArcFromPoints(clockWise, start, end, center) as IPolyline4;
        }

        private IPolyline CreateClockwiseArc(IPoint start, IPoint end, IPoint center)
        {
            return CreateArc(start, end, center, true);
        }

        private IPolyline CreateCounterClockwiseArc(IPoint start, IPoint end, IPoint center)
        {
            return CreateArc(start, end, center, false);
        }

        private IPolyline CreateGreatCircle(IPoint start, IPoint end)
        {
            return GeodesyUtilities.BuildLine(start, end, esriGeodeticType.esriGeodeticTypeGeodesic, _linearUnit, 1);
        }

        /// <summary>
        /// The arc-center point is passed as the third construction point, together with start and
        /// end, to form an elliptic arc. The single segment is wrapped in a new polyline.
        /// </summary>
        private IPolyline CreateArcByEdge(IPoint start, IPoint center, IPoint end)
        {
            ISegmentCollection arcByEdge = new PolylineClass();
            IConstructEllipticArc construct = new EllipticArcClass();
            construct.ConstructUpToFivePoints(start, end, center, null, null);
            arcByEdge.AddSegment((ISegment)construct, Type.Missing, Type.Missing);
            return arcByEdge as IPolyline;
        }
    }
}
