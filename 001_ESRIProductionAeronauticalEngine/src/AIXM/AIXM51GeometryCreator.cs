/*
 * Converts AIXM 5.1 feature geometry into ArcGIS point, polyline or polygon geometries in the
 * spatial reference given at construction. The input is held as latitude/longitude points, center
 * points, radii and angles. CreateGeometry dispatches on the feature's geometry type. Lines and
 * most polygons are assembled by GetSegmentCollection, which picks one local projected coordinate
 * system from the average of all input coordinates and threads it through PopulateAndProjectPoint,
 * so that vertices, geodesic lines, arcs, circles and corridors are built in the same plane. Runs
 * of referenced parts are cut down to the stretch between their neighbours' end points. Finished
 * shapes are tagged with that projection, projected back to the target spatial reference and given
 * a constant Z of zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Provides an implementation of IAIXMGeometryCreator that is AIXM 5.1 compatible
    /// </summary>
    [ComVisible(false)]
    internal class AIXM51GeometryCreator : IAIXMGeometryCreator
    {
        #region Private  Member Variables
        /// <summary>
        /// Target spatial reference. Input longitudes and latitudes are placed in it, every output
        /// is projected back into it, and GetMultiplier requires it to be a geographic coordinate
        /// system when it is set.
        /// </summary>
        private readonly ISpatialReference _spatialReference;
        /// <summary>
        /// Linear unit handed, together with m_dblMultiplier, to every GeodesyUtilities.BuildLine
        /// call.
        /// </summary>
        private readonly ILinearUnit _linearUnit;
        private readonly IUnitConverter _unitConverter = new UnitConverterClass();
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="spatialReference">The coordinate system to be applied to created geometries</param>
        /// <param name="linearUnit">The linear units to be applied to created geometries</param>
        public AIXM51GeometryCreator(ISpatialReference spatialReference, ILinearUnit linearUnit)
        {
            _spatialReference = spatialReference;
            _linearUnit = linearUnit;
            // Must run after _spatialReference is assigned, because the multiplier is derived from
            // that system's angular unit.
            m_dblMultiplier = GetMultiplier();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this 1.0 is always overwritten by
        /// GetMultiplier's result; that result is itself 1 only when no spatial reference was
        /// given.
        /// </summary>
        private double m_dblMultiplier = 1.0;

        #endregion

        #region IAIXMGeometryCreator Implementation
        /// <summary>
        /// Create the geometry for the given feature container
        /// </summary>
        /// <param name="feature">Container for the feature for which geometry should be constructed</param>
        /// <param name="extent">The extents to which a created polygon geometry should clipped</param>
        /// <returns>IGeometry if feature has valid geometry</returns>
        public IGeometry CreateGeometry(AIXMFeatureContainer feature, IEnvelope extent)
        {
            // Output feature has no geometry
            if (feature.GeometryType == AIXMGeometryType.None)
                return null;

            // Any exception thrown while building is recorded as a message in the feature's Errors
            // list, and the feature gets a null geometry instead of the exception propagating.
            try
            {
                switch (feature.GeometryType)
                {
                    case AIXMGeometryType.Point:
                        {
                            // Only the first vertex of the first AIXM part is used for a point
                            // feature; any further points are ignored.
                            return CreatePointGeometry(feature.Points_51[0]);
                        }

                    case AIXMGeometryType.Line:
                        {
                            // Lines and polygons pass the whole list of AIXM parts, which are
                            // chained end to end in list order.
                            return CreateLineGeometry(feature.Points_51);
                        }

                    case AIXMGeometryType.Polygon:
                        {
                            return CreatePolygonGeometry(feature.Points_51);
                        }

                    // Any other geometry type produces null without adding an error message.
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                feature.Errors.Add("Geometry creation failed: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// The point's own position chooses the local projection. ipCS starts null, so
        /// PopulateAndProjectPoint derives a projected system from this point and leaves the point
        /// projected into it. Tagging the point with that system and projecting it to
        /// _spatialReference then yields the output coordinates, with Z enabled and set to 0.
        /// </summary>
        private IGeometry CreatePointGeometry(AIXM_51_Geometry ipAIXM51Point)
        {
            IGeometry ipGeom = null;
            IPoint ipPoint = new PointClass();
            IProjectedCoordinateSystem3 ipCS = null;

            // First round, use an initial Geocentric System to get the lat long
            ipCS =             PopulateAndProjectPoint(ipCS, ipPoint, ipAIXM51Point.PointList[0]);

            ipPoint.SpatialReference = (ISpatialReference)ipCS;
            ipPoint.Project(_spatialReference);

            ((IZAware)ipPoint).ZAware = true;
            ipPoint.Z = 0;
            ipGeom = ipPoint;
            return ipGeom;
        }

        /// <summary>
        /// Returns null when the list is empty or no segments were produced. Otherwise it returns a
        /// closed polygon in _spatialReference, simplified when needed, with a constant Z of 0.
        /// </summary>
        private IGeometry CreatePolygonGeometry(List<AIXM_51_Geometry> ipGeomList)
        {
            IGeometry ipGeom = null;

            if (ipGeomList.Count > 0)
            {
                // Create a polygon, and transform it to the needed coordinate system.
                IPolygon ipPolygon = new PolygonClass();

                IProjectedCoordinateSystem3 ipCS = null;

                // A polygon made of a single circle skips GetSegmentCollection and its averaged
                // projection. The projection is derived from the circle's center alone, and
                // ConstructCircle builds the ring around that projected center with the radius
                // taken in meters.
                if (ipGeomList.Count == 1 && ipGeomList[0].GeometryType == AIXM51_GeometryType.AIXM51CircleByCenterPoint)
                {
                    IPoint originalPoint = new PointClass();
                    ipCS = PopulateAndProjectPoint(ipCS, originalPoint, ipGeomList[0].CenterPoint);
                    ipPolygon = GeodesyUtilities.ConstructCircle(originalPoint, ipGeomList[0].Radius.Radius, esriUnits.esriMeters);

                    // The projected center is only an input to ConstructCircle, so its COM object
                    // is released as soon as the circle exists.
                    Marshal.FinalReleaseComObject(originalPoint);
                    originalPoint = null;
                }
                else
                {
                    // Every other polygon is filled by GetSegmentCollection, which appends each
                    // part's vertices into the polygon and returns the projection those vertices
                    // are expressed in.
                    ipCS = GetSegmentCollection(ipGeomList, (IPointCollection)ipPolygon, true);
                }
                

                // Zero segments means nothing was appended, for example when GetSegmentCollection
                // stopped on an exception before its first part; null is then returned.
                if (((ISegmentCollection) ipPolygon).SegmentCount > 0)
                {
                    // Close joins the last vertex back to the first, because the appended parts
                    // are only chained end to end.
                    ipPolygon.Close();
                    // Chained parts can touch or cross themselves, so the polygon is simplified,
                    // but only when the topology check reports it as not simple.
                    if (!((ITopologicalOperator3)ipPolygon).IsSimple)
                    {
                        ((IPolygon4)ipPolygon).SimplifyEx(true,true,true);
                    }


                    // The vertices are in ipCS coordinates, so the polygon is tagged with ipCS
                    // before Project. Otherwise the projection back to _spatialReference would
                    // start from the wrong system.
                    ipPolygon.SpatialReference = (ISpatialReference)ipCS;
                    ipPolygon.Project(_spatialReference);

                    ((IZAware) ipPolygon).ZAware = true;
                    ((IZ) ipPolygon).SetConstantZ(0);
                    ipGeom = ipPolygon;
                }
            }
            return ipGeom;
        }

        /// <summary>
        /// Returns the PolylineGeomrtry specified in the AIXMGeometryContainer
        /// </summary>
        /// <returns>IGeometry</returns>
        private IGeometry CreateLineGeometry(List<AIXM_51_Geometry> ipGeomList)
        {
            IGeometry ipGeometry = null;

            if (ipGeomList.Count > 0)
            {
                // Create a polyline, and transform it to the needed coordinate system.
                IPointCollection ipPointCollection = new PolylineClass();
                IProjectedCoordinateSystem3 ipCS = GetSegmentCollection(ipGeomList, ipPointCollection, false);

                if (ipPointCollection.PointCount > 0)
                {
                    IPolyline ipPolyline = (IPolyline) ipPointCollection;
                    ipPolyline.SpatialReference = (ISpatialReference)ipCS;
                    ipPolyline.Project(_spatialReference);

                    ((IZAware)ipPolyline).ZAware = true;
                    ((IZ)ipPolyline).SetConstantZ(0);
                    ipGeometry = ipPolyline;
                }
            }
            return ipGeometry;
        }

        /// <summary>
        /// Gets all the geometries in one polygon.
        /// </summary>
        /// <param name="ipGeomList">A list of AIXM_51_Geometry objects</param>
        /// <param name="ipSegmentCollection">The segment collection to add points to. For a line, this must be a polyline, for a polygon, must be a polygon.</param>
        /// <param name="blnOutputIsPolygon">True if the output is a polygon geometry</param>
        /// <returns>IProjectedCoordinateSystem3</returns>
        public IProjectedCoordinateSystem3 GetSegmentCollection(List<AIXM_51_Geometry> ipGeomList, IPointCollection ipSegmentCollection, bool blnOutputIsPolygon)
        {
            // The actual projection to use
            IProjectedCoordinateSystem3 ipCS = GetPointAverageProjection(ipGeomList);

            // The projection comes from the mean of all input coordinates before any part is
            // built, and each PopulateAndProjectPoint call below reuses it and passes it back. Any
            // exception ends the loop without a message: the parts appended so far stay in the
            // collection, and the projection is still returned.
            try
            {
                // The index is advanced inside the body, by one for an ordinary part or past a
                // whole run of referenced parts.
                for (int i = 0; i < ipGeomList.Count; )
                {
                    AIXM_51_Geometry oGeom = ipGeomList[i];
                    // Referenced parts are handled as a run. All consecutive referenced parts from
                    // i are joined into one geodesic polyline, and only the stretch of it between
                    // the end of the preceding part and the start of the following part is
                    // appended.
                    if (oGeom.Referenced)
                    {
                        int nextIndex = 0;
                        List<AIXM_51_Geometry> referencedGeometry = GetReferencedSegment(ipGeomList, i, out nextIndex);

                        // Neighbours wrap around the list: a run at index 0 takes the last part as
                        // its lead, and a run that reaches the end gets nextIndex 0, so its trail
                        // is the first part. Example with five parts where parts 3 and 4 are
                        // referenced: the lead is part 2 and the trail is part 0.
                        AIXM_51_Geometry oLeadGeometry = i == 0 ? ipGeomList[ipGeomList.Count - 1] : ipGeomList[i - 1];
                        AIXM_51_Geometry oTrailGeometry = ipGeomList[nextIndex];

                        // The lead contributes its last vertex and the trail its first. If the
                        // lead is an arc among several parts that was already processed,
                        // AddArcByCenterPointFromTo has appended the arc's end points to its
                        // PointList, so the last vertex is the arc's end.
                        AIXM_51_Point leadPoint = oLeadGeometry.PointList[oLeadGeometry.PointList.Count - 1];
                        AIXM_51_Point trailPoint = oTrailGeometry.PointList[0];

                        IPolyline ipFullSegment = CreateFullSegment(referencedGeometry, ipCS);
                        ipFullSegment.SpatialReference = (ISpatialReference)ipCS;


                        ICurve ipCurve = (ICurve)ipFullSegment;

                        IPoint ipFromPoint = new PointClass();
                        IPoint ipToPoint = new PointClass();

                        // The neighbouring end points are projected into the same system as the
                        // full curve, so the distances below are measured in one plane.
                        ipCS = PopulateAndProjectPoint(ipCS, ipFromPoint, leadPoint);
                        ipCS = PopulateAndProjectPoint(ipCS, ipToPoint, trailPoint);

                        if (ipCurve != null)
                        {
                            IPoint nearestPoint = new PointClass();
                            double distanceAlongFromPoint = 0.0;
                            double distanceFromCurve = 0.0;
                            double distanceAlongToPoint = 0.0;
                            bool bIsLeft = false;

                            // Each neighbour point is snapped to the nearest place on the full
                            // curve, without extending it, and its distance from the curve's start
                            // is recorded. nearestPoint, distanceFromCurve and bIsLeft are scratch
                            // outputs shared by both calls.
                            ipCurve.QueryPointAndDistance(esriSegmentExtension.esriNoExtension, ipFromPoint, false,
                                                          nearestPoint, ref distanceAlongFromPoint, ref distanceFromCurve,
                                                          ref bIsLeft);
                            ipCurve.QueryPointAndDistance(esriSegmentExtension.esriNoExtension, ipToPoint, false,
                                                          nearestPoint, ref distanceAlongToPoint, ref distanceFromCurve,
                                                          ref bIsLeft);

                            ICurve ipResultCurve = null;
                            // The piece between the two recorded distances is cut out. Example: if
                            // the lead end snaps 20 units along a 100-unit referenced curve and
                            // the trail start snaps 70 units along, the 50-unit piece between them
                            // is appended.
                            ipCurve.GetSubcurve(distanceAlongFromPoint, distanceAlongToPoint, false, out ipResultCurve);

                            IPolyline4 ipResultPolyline = (IPolyline4) ipResultCurve;
                            ipResultPolyline.SpatialReference = (ISpatialReference)ipCS;
                            ipSegmentCollection.AddPointCollection((IPointCollection) ipResultPolyline);

                            Marshal.FinalReleaseComObject(ipResultPolyline);

                            ipResultPolyline = null;
                        }

                        // Jump past the run. A run that reached the end of the list (nextIndex 0)
                        // ends the loop instead of starting over at index 0.
                        i = nextIndex == 0 ? ipGeomList.Count : nextIndex;
                    }
                    else
                    {
                        // Create a collection of geometries to be used as the geometry of the polygon
                        if (oGeom.GeometryType == AIXM51_GeometryType.AIXM51ArcByCenterPoint)
                        {
                            // A lone arc makes up the whole shape, so it becomes either a full
                            // circle or a sector. An arc among other parts is appended as an open
                            // arc chained to its neighbours.
                            if (ipGeomList.Count == 1)
                            {
                                // A sweep that is a whole multiple of 360 degrees is a full
                                // circle. Start 0 and end 360 give -360 % 360 = 0, so a circle is
                                // built; start 30 and end 90 give -60, so an arc is built instead.
                                if ((oGeom.StartAngle.AngleInDeg - oGeom.EndAngle.AngleInDeg) % 360 == 0)
                                {
                                    IPoint arccirclePoint = new PointClass();
                                    ipCS = PopulateAndProjectPoint(ipCS, arccirclePoint, oGeom.CenterPoint);
                                    IPolygon arccircle = GeodesyUtilities.ConstructCircle(arccirclePoint, oGeom.Radius.Radius, esriUnits.esriMeters);
                                    ipSegmentCollection.AddPointCollection((IPointCollection)arccircle);

                                    Marshal.FinalReleaseComObject(arccircle);
                                    arccircle = null;

                                    Marshal.FinalReleaseComObject(arccirclePoint);
                                    arccirclePoint = null; 
                                }
                                else
                                {
                                    // A start or end angle of exactly -360 degrees is mapped to 0
                                    // radians. Any other value is converted as it is, so 90
                                    // degrees becomes about 1.5708.
                                    double startAngle = oGeom.StartAngle.AngleInDeg == -360.0
                                                            ? DegreesToRadians(0)
                                                            : DegreesToRadians(oGeom.StartAngle.AngleInDeg);

                                    double endAngle = oGeom.EndAngle.AngleInDeg == -360.0
                                                          ? DegreesToRadians(0)
                                                          : DegreesToRadians(oGeom.EndAngle.AngleInDeg);


                                    IPoint centerPoint = new PointClass();
                                    ipCS = PopulateAndProjectPoint(ipCS, centerPoint, oGeom.CenterPoint);
                                    double startAngleInDeg = oGeom.StartAngle.Angle;
                                    double endAngleInDeg = oGeom.EndAngle.Angle;

                                    // The direction flag given to BuildArc is true when the end
                                    // angle is below the start angle, for example start 90 and end
                                    // 30. Flip inverts the test, so the flag becomes true when the
                                    // start is below the end.
                                    bool direction = oGeom.Flip
                                                         ? oGeom.StartAngle.AngleInDeg < oGeom.EndAngle.AngleInDeg
                                                         : oGeom.EndAngle.AngleInDeg < oGeom.StartAngle.AngleInDeg;
                                    IPolyline4 arc = (IPolyline4)GeodesyUtilities.BuildArc(
                                                            direction,
                                                            startAngle,
                                                            endAngle,
                                                            oGeom.Radius.Radius,
                                                            centerPoint);

                                    // Adding the center before and after the arc makes the part
                                    // run center, arc, center. When the polygon is closed, this
                                    // outlines a sector.
                                    object missing = Type.Missing;
                                    ipSegmentCollection.AddPoint(centerPoint, ref missing, ref missing);
                                    ipSegmentCollection.AddPointCollection((IPointCollection)arc);
                                    ipSegmentCollection.AddPoint(centerPoint, ref missing, ref missing);

                                    Marshal.FinalReleaseComObject(arc);
                                    arc = null;

                                    Marshal.FinalReleaseComObject(centerPoint);
                                    centerPoint = null;
                                }
                            }
                            else
                            {
                                // Same angle conversion as for a lone arc: only exactly -360 is
                                // mapped to 0.
                                double startAngle = oGeom.StartAngle.AngleInDeg == -360.0
                                                        ? DegreesToRadians(0)
                                                        : DegreesToRadians(oGeom.StartAngle.AngleInDeg);

                                double endAngle = oGeom.EndAngle.AngleInDeg == -360.0
                                                      ? DegreesToRadians(0)
                                                      : DegreesToRadians(oGeom.EndAngle.AngleInDeg);

                                double radius = oGeom.Radius.Radius;
                                IPoint centerAtStart = new PointClass();
                                ipCS = PopulateAndProjectPoint(ipCS, centerAtStart, oGeom.CenterPoint);
                                double startAngleInDeg = oGeom.StartAngle.Angle;
                                double endAngleInDeg = oGeom.EndAngle.Angle;

                                // The sweep is chosen as for a lone arc, Flip reversing the test.
                                IPolyline4 arc = (IPolyline4)GeodesyUtilities.BuildArc(
                                                    oGeom.Flip
                                                        ? oGeom.StartAngle.AngleInDeg < oGeom.EndAngle.AngleInDeg
                                                        : oGeom.EndAngle.AngleInDeg < oGeom.StartAngle.AngleInDeg,
                                                        startAngle,
                                                        endAngle,
                                                        radius,
                                                        centerAtStart);

                                // The arc's actual end points are appended to this part's own
                                // PointList, so the input list is changed. The average projection
                                // was already computed, but any later read of this part's first or
                                // last vertex sees these points.
                                AddArcByCenterPointFromTo(oGeom.PointList, arc);

                                // Unlike the lone arc, no center point is added; the open arc is
                                // chained directly between the neighbouring parts.
                                ipSegmentCollection.AddPointCollection((IPointCollection)arc);

                                Marshal.FinalReleaseComObject(arc);
                                arc = null;

                                Marshal.FinalReleaseComObject(centerAtStart);
                                centerAtStart = null;
                            }
                        }
                        else if (oGeom.GeometryType == AIXM51_GeometryType.AIXM51CircleByCenterPoint)
                        {
                            // A circle among other parts is appended as a full ring in the chain,
                            // with its radius taken in meters.
                            IPoint originalPoint = new PointClass();
                            ipCS = PopulateAndProjectPoint(ipCS, originalPoint, oGeom.CenterPoint);
                            IPolygon circle = GeodesyUtilities.ConstructCircle(originalPoint, oGeom.Radius.Radius, esriUnits.esriMeters);
                            ipSegmentCollection.AddPointCollection((IPointCollection)circle);
                            Marshal.FinalReleaseComObject(circle);
                            circle = null;

                            Marshal.FinalReleaseComObject(originalPoint);
                            originalPoint = null;
                        }
                        else if (oGeom.GeometryType == AIXM51_GeometryType.None || oGeom.GeometryType == AIXM51_GeometryType.AIXM51GeodesicString || oGeom.GeometryType == AIXM51_GeometryType.AIXM51LineString)
                        {
                            // Each consecutive pair of vertices becomes one line, so a part with
                            // fewer than two points adds nothing. Interior vertices are projected
                            // twice, once as an end and once as the next start.
                            for (int j = 0; j < oGeom.PointList.Count - 1; j++)
                            {
                                IPoint ipStart = new PointClass();
                                IPoint ipEnd = new PointClass();
                                ipCS = PopulateAndProjectPoint(ipCS, ipStart, oGeom.PointList[j]);
                                ipCS = PopulateAndProjectPoint(ipCS, ipEnd, oGeom.PointList[j + 1]);
                                // A geodesic string (or an untyped part) is joined with geodesic
                                // segments and a LineString with loxodromes (rhumb lines).
                                esriGeodeticType curveType = oGeom.GeometryType != AIXM51_GeometryType.AIXM51LineString
                                                                 ? esriGeodeticType.esriGeodeticTypeGeodesic
                                                                 : esriGeodeticType.esriGeodeticTypeLoxodrome;
                                IPolyline4 ipPolyline = GeodesyUtilities.BuildLine((IGeometry)ipStart,
                                                                                               (IGeometry)ipEnd,
                                                                                               curveType,
                                                                                               _linearUnit, m_dblMultiplier);
                                ipSegmentCollection.AddPointCollection((IPointCollection)ipPolyline);

                                Marshal.FinalReleaseComObject(ipPolyline);
                                ipPolyline = null;
                                Marshal.FinalReleaseComObject(ipEnd);
                                ipEnd = null;
                                Marshal.FinalReleaseComObject(ipStart);
                                ipStart = null;
                            }
                        }
                        else if (oGeom.GeometryType == AIXM51_GeometryType.AIXM51Corridor)
                        {
                            // The corridor's centre line is built as one polyline of geodesic
                            // pieces between consecutive points, and is then widened by offsetting
                            // it to both sides.
                            IPointCollection ipSpine = new PolylineClass();

                            for (int j = 0; j < oGeom.PointList.Count - 1; j++)
                            {
                                IPoint ipStart = new PointClass();
                                IPoint ipEnd = new PointClass();
                                ipCS = PopulateAndProjectPoint(ipCS, ipStart, oGeom.PointList[j]);
                                ipCS = PopulateAndProjectPoint(ipCS, ipEnd, oGeom.PointList[j + 1]);
                                esriGeodeticType curveType = esriGeodeticType.esriGeodeticTypeGeodesic;
                                IPolyline4 ipPolyline = GeodesyUtilities.BuildLine((IGeometry)ipStart,
                                                                                               (IGeometry)ipEnd,
                                                                                               curveType,
                                                                                               _linearUnit, m_dblMultiplier);
                                ipSpine.AddPointCollection((IPointCollection)ipPolyline);

                                Marshal.FinalReleaseComObject(ipPolyline);
                                ipPolyline = null;
                                Marshal.FinalReleaseComObject(ipEnd);
                                ipEnd = null;
                                Marshal.FinalReleaseComObject(ipStart);
                                ipStart = null;
                            }

                            IPolyline ipLeftEdge = new PolylineClass();
                            IPolyline ipRightEdge = new PolylineClass();
                            // Mitered offsets keep sharp corners at the spine's vertices rather
                            // than rounding them.
                            object offsetHow = esriConstructOffsetEnum.esriConstructOffsetMitered;
                            object missing = Type.Missing;
                            // Without side radii, half of Radius is used on each side, so a Radius
                            // of 10 gives offsets of -5 and +5. An explicit side radius is used in
                            // full, negated for the left edge and positive for the right.
                            if (oGeom.LeftRadius == null)
                            {
                                ((IConstructCurve)ipLeftEdge).ConstructOffset(
                                        (IPolycurve)ipSpine,
                                            (-oGeom.Radius.Radius / 2),
                                            ref offsetHow, ref missing);
                            }
                            else
                            {
                                ((IConstructCurve)ipLeftEdge).ConstructOffset(
                                        (IPolycurve)ipSpine,
                                            (-oGeom.LeftRadius.Radius),
                                            ref offsetHow, ref missing);
                            }

                            if (oGeom.RightRadius == null)
                            {
                                ((IConstructCurve)ipRightEdge).ConstructOffset(
                                        (IPolycurve)ipSpine,
                                            (oGeom.Radius.Radius / 2),
                                            ref offsetHow, ref missing);
                            }
                            else
                            {
                                ((IConstructCurve)ipRightEdge).ConstructOffset(
                                        (IPolycurve)ipSpine,
                                            oGeom.RightRadius.Radius,
                                            ref offsetHow, ref missing);
                            }

                            ((IPolycurve)ipLeftEdge).ReverseOrientation();
                            // The left edge was reversed so the ring is walked in one direction:
                            // the right edge from spine start to spine end, the end cap, the left
                            // edge back to the start, then the start cap.
                            IPointCollection ipCorridor = new PolygonClass();
                            ipCorridor.AddPointCollection((IPointCollection)ipRightEdge);

                            // Caps are either a straight line between the two edge ends or, when
                            // EndCapStyleCurved is set, a densified half-circle from GetArc.
                            if (!oGeom.EndCapStyleCurved)
                            {
                                IPolyline ipEnd = new PolylineClass();
                                ipEnd.FromPoint = ipRightEdge.ToPoint;
                                ipEnd.ToPoint = ipLeftEdge.FromPoint;
                                ipEnd.SpatialReference = (ISpatialReference)ipCS;
                                ipCorridor.AddPointCollection((IPointCollection) ipEnd);
                            }
                            else
                            {
                                IPolyline ipEnd = GetArc(ipCS, ipRightEdge.ToPoint, ipLeftEdge.FromPoint);
                                ipCorridor.AddPointCollection((IPointCollection)ipEnd);
                            }

                            ipCorridor.AddPointCollection((IPointCollection) ipLeftEdge);

                            // The start cap joins the left edge's last point back to the right
                            // edge's first point, which completes the ring.
                            if (!oGeom.EndCapStyleCurved)
                            {
                                IPolyline ipStart = new PolylineClass();
                                ipStart.FromPoint = ipLeftEdge.ToPoint;
                                ipStart.ToPoint = ipRightEdge.FromPoint;
                                ipStart.SpatialReference = (ISpatialReference)ipCS;
                                ipCorridor.AddPointCollection((IPointCollection) ipStart);
                            }
                            else
                            {
                                IPolyline ipEnd = GetArc(ipCS, ipLeftEdge.ToPoint, ipRightEdge.FromPoint);
                                ipCorridor.AddPointCollection((IPointCollection) ipEnd);
                            }

                            // The finished corridor ring is appended to the output like any other
                            // part.
                            ipSegmentCollection.AddPointCollection(ipCorridor);
                        }

                        // Ordinary parts advance by one position.
                        i++;
                    }
                }
            }
            catch (Exception)
            {
            }
            return ipCS;
        }

        /// <summary>
        /// Reads the built arc's first and last vertices, projects them into _spatialReference, and
        /// appends their X and Y as two new AIXM points to the given list. GetSegmentCollection
        /// passes the arc part's own PointList here.
        /// </summary>
        private void AddArcByCenterPointFromTo(List<AIXM_51_Point> pointList, IPolyline4 ipPolyline)
        {
            IPoint ipFromPoint = new PointClass();
            IPoint ipToPoint = new PointClass();

            ipPolyline.QueryFromPoint(ipFromPoint);
            ipPolyline.QueryToPoint(ipToPoint);

            ipFromPoint.Project(_spatialReference);
            ipToPoint.Project(_spatialReference);

            pointList.Add(new AIXM_51_Point(ipFromPoint.X, ipFromPoint.Y));
            pointList.Add(new AIXM_51_Point(ipToPoint.X, ipToPoint.Y));
        }

        /// <summary>
        /// Builds a half-circle cap: a circular arc through the two points with a central angle of
        /// 180 degrees, with the orientation flag set to true. The arc is wrapped in a path and a
        /// polyline tagged with ipCS, then densified into straight segments.
        /// </summary>
        private static IPolyline GetArc(IProjectedCoordinateSystem3 ipCS, IPoint ipFromPoint, IPoint ipToPoint)
        {
            IConstructCircularArc ipArc = new CircularArcClass();

            ipArc.ConstructEndPointsAngle(ipFromPoint,
                                              ipToPoint,
                                              true, MathUtilities.DegreesToRadians(180));
            ISegment ipSegment = (ISegment)ipArc;
            ISegmentCollection ipLine = new PathClass();
            ((IGeometry)ipLine).SpatialReference = (ISpatialReference)ipCS;
            object ipOptional = Type.Missing;

            ipLine.AddSegment(ipSegment, ref ipOptional, ref ipOptional);

            // Create polycurve from SegmentCollection

            IGeometryCollection ipReturn = new PolylineClass() as IGeometryCollection;
            ((IGeometry)ipReturn).SpatialReference = (ISpatialReference)ipCS;
            ipReturn.AddGeometry(ipLine as IGeometry, ref ipOptional, ref ipOptional);

            IPolyline ipReturnLine = (IPolyline)ipReturn;


            IPolycurve4 ipReturnCurve = (IPolycurve4)ipReturnLine;

            double dblDensifyDistance = 200;

            // The densify spacing is 200 coordinate units, but arcs shorter than 800 units are
            // split at a tenth of their length. A 500-unit arc is densified every 50 units, and a
            // 1000-unit arc every 200.
            dblDensifyDistance = ipReturnCurve.Length < dblDensifyDistance * 4 ? ipReturnCurve.Length / 10 : dblDensifyDistance;

            ipReturnCurve.Densify(dblDensifyDistance, 0);

            ipReturnLine.Project((ISpatialReference)ipCS);
            return ipReturnLine;
        }

        /// <summary>
        /// Gets the average lat and long values
        /// </summary>
        /// <param name="geomList">A list of AIXM_51_Geometry objects</param>
        /// <returns>The average of all points/points making up the circle</returns>
        private IProjectedCoordinateSystem3 GetPointAverageProjection(List<AIXM_51_Geometry> geomList)
        {
            // Every point of every part counts once. A part without points contributes its center
            // point once instead, and a part with neither contributes nothing. Example: a line
            // with latitudes 10 and 12 plus a circle centred at latitude 14 gives (10+12+14)/3 =
            // 12.
            double totalLat = 0;
            double totalLong = 0;
            double geomCount = 0;

            foreach(var oGeom in geomList)
            {
                if (oGeom.PointList != null && oGeom.PointList.Count > 0)
                {
                                        totalLat += oGeom.PointList.Sum(p => p.Latitude);
                    totalLong += oGeom.PointList.Sum(p => p.Longitude);

                    geomCount += oGeom.PointList.Count;
                }
                else
                {
                    if (oGeom.CenterPoint != null)
                    {
                        totalLat += oGeom.CenterPoint.Latitude;
                        totalLong += oGeom.CenterPoint.Longitude;
                        geomCount++;
                    }
                }
            }

            double averageLong = totalLong/geomCount;
            double averageLat = totalLat / geomCount;

            // A temporary point at the mean longitude (X) and mean latitude (Y), in
            // _spatialReference, is the only input GetProjection uses to pick the projection.
            IPoint ipFakePoint = new PointClass();
            ipFakePoint.PutCoords(averageLong, averageLat);

            ipFakePoint.SpatialReference = _spatialReference;

            IProjectedCoordinateSystem3 ipProjection = GeodesyUtilities.GetProjection(ipFakePoint);

            return ipProjection;
        }

        /// <summary>
        /// Gets the geometry, which is referenced in the XML, by adding all the sepparately obtained geometries into one linestring
        /// </summary>
        /// <param name="referencedGeometry">A list of reference geometry objects</param>
        /// <param name="ipCS">Coordinate system of the full segment</param>
        /// <returns>IPolyline</returns>
        private IPolyline CreateFullSegment(List<AIXM_51_Geometry> referencedGeometry, IProjectedCoordinateSystem3 ipCS)
        {
            // Each referenced part contributes geodesic lines between its consecutive points,
            // appended in list order so that all the parts form one polyline. ipCS is passed in
            // and used for every vertex.
            IPointCollection ipReferencedPolyline = new PolylineClass();

            foreach (AIXM_51_Geometry oAIXMGeomertry in referencedGeometry)
            {
                for (int i = 0; i < oAIXMGeomertry.PointList.Count - 1; i++)
                {
                    IPoint mStart = new PointClass();
                    IPoint mEnd = new PointClass();

                    PopulateAndProjectPoint(ipCS, mStart, oAIXMGeomertry.PointList[i]);
                    PopulateAndProjectPoint(ipCS, mEnd, oAIXMGeomertry.PointList[i + 1]);

                    IPolyline4 ipPolyline = GeodesyUtilities.BuildLine(mStart, mEnd,
                                                                                   esriGeodeticType.esriGeodeticTypeGeodesic,
                                                                                   _linearUnit, m_dblMultiplier);

                    ipReferencedPolyline.AddPointCollection((IPointCollection)ipPolyline);

                    Marshal.FinalReleaseComObject(ipPolyline);
                    ipPolyline = null;

                    Marshal.FinalReleaseComObject(mEnd);
                    mEnd = null;

                    Marshal.FinalReleaseComObject(mStart);
                    mStart = null;
                }

            }

            return (IPolyline) ipReferencedPolyline;
        }

        /// <summary>
        /// Gets the reference content from the geometry list.
        /// </summary>
        /// <param name="ipGeomList">Geomtery list to get a referenced segment from.</param>
        /// <param name="i">First index to begin checking, from the given list.</param>
        /// <param name="nextIndex">Retrieves the next index after the last referenced geometry in the list.</param>
        /// <returns>A List of referenced geometries, from within the given geometry list.</returns>
        private List<AIXM_51_Geometry> GetReferencedSegment(List<AIXM_51_Geometry> ipGeomList, int i, out int nextIndex)
        {
            // Collects parts starting at i for as long as they are referenced. nextIndex is the
            // first index after the run, or 0 when the run reaches the end of the list. Example:
            // with five parts where parts 1 and 2 are referenced, starting at 1 returns two parts
            // and nextIndex 3.
            List<AIXM_51_Geometry> jRef = new List<AIXM_51_Geometry>();
            int k;
            for (k = i; k < ipGeomList.Count && ipGeomList[k].Referenced; k++)
            {
                jRef.Add(ipGeomList[k]);
            }

            nextIndex = k >= ipGeomList.Count ? 0 : k;
            return jRef;
        }

        /// <summary>
        /// Converts Degrees into Radians
        /// </summary>
        /// <param name="dDegrees">Decimal Degrees to be converted</param>
        /// <returns>Radian value of the Decimal Degrees</returns>
        private double DegreesToRadians(double dDegrees)
        {
            // 4·atan(1) equals pi, so this multiplies by pi/180; 180 degrees gives pi.
            return (4.0 * Math.Atan(1.0) / 180) * dDegrees;
        }

        /// <summary>
        /// Figure out the geodesic projection from the given point if none is established yet and applies that projection to the given point.
        /// </summary>
        /// <param name="ipCS">The established projection, or null if none exists yet</param>
        /// <param name="ipCenterPoint">Point to apply projection to</param>
        /// <param name="oCenterPoint">Decimal Degree Center Point.</param>
        /// <returns>Coordinate System used when projecting into a projected coordinate system.</returns>
        private IProjectedCoordinateSystem3 PopulateAndProjectPoint(IProjectedCoordinateSystem3 ipCS, IPoint ipCenterPoint, AIXM_51_Point oCenterPoint)
        {
            // Longitude goes into X and latitude into Y, placed in the target spatial reference.
            ipCenterPoint.PutCoords(oCenterPoint.Longitude, oCenterPoint.Latitude);
            ipCenterPoint.SpatialReference = _spatialReference;

            // If this is the first time in, create a projection.
            if (ipCS == null)
            {
                // On the first call of a chain, the point is projected into its own spatial
                // reference before GetProjection derives a system from it. Callers store the
                // returned system, so every later point shares that projection.
                ipCenterPoint.Project(_spatialReference);

                ipCS = GeodesyUtilities.GetProjection(ipCenterPoint);
            }

            // Use the established projection.
            ipCenterPoint.Project((ISpatialReference)ipCS);

            return ipCS;
        }

        /// <summary>
        /// Calculate multiplier value for given spatialReference
        /// </summary>
        /// <returns></returns>
        private double GetMultiplier()
        {
            // The result is meters per coordinate unit of the geographic spatial reference:
            // radians per unit are turned into degrees per unit, then converted from decimal
            // degrees to meters. For a degree-based system, radiansPerUnit is pi/180, so
            // degreesPerUnit is 1 and the result is the converter's meters for one degree. With no
            // spatial reference the result stays 1.
            double result = 1;
            if (_spatialReference != null)
            {
                // Precondition: a non-null spatial reference must be geographic. Otherwise the
                // as-cast yields null and reading CoordinateUnit throws, which makes the
                // constructor throw.
                IAngularUnit unit = (_spatialReference as IGeographicCoordinateSystem).CoordinateUnit;
                var radiansPerUnit = unit.RadiansPerUnit;
                var degreesPerUnit = (radiansPerUnit / Math.PI) * 180.0;

                IUnitConverter unitConverter = new UnitConverterClass();
                var metersPerDegree =
                    unitConverter.ConvertUnits(degreesPerUnit, esriUnits.esriDecimalDegrees,
                                               esriUnits.esriMeters);

                result = metersPerDegree;
            }
            return result;
        }
        #endregion
    }
}
