using System;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    class GeodesyUtilities
    {
        private const esriDirectionUnits DecimalDegreeUnits = (esriDirectionUnits)2;

        // The native library is found before the first call into it (see NativeGeodesyLoader).
        static GeodesyUtilities() { ESRI.Production.Aeronautical.Engine.Utilities.NativeGeodesyLoader.EnsureLoaded(); }

        class ProjectionEngineWrapper
        {
            public const string PEDllName = "pe.dll";

            // Mono binds a native function when it compiles the method that calls it. The calls below go
            // through these small methods, compiled at their first call (after the class's static
            // constructor has loaded the library), not with the callers.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static double Forward(
                double dblSemiMajorAxis,
                double dblEccentricitySquared,
                double dblLon1,
                double dblLat1,
                double dblDistance,
                double dblAzimuth12,
                ref double dblLon2,
                ref double dblLat2)
            {
                return pe_geodesic_coordinate(dblSemiMajorAxis, dblEccentricitySquared, dblLon1, dblLat1, dblDistance, dblAzimuth12, ref dblLon2, ref dblLat2);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static double Inverse(
                double dblSemiMajorAxis,
                double dblEccentricitySquared,
                double dblLon1,
                double dblLat1,
                double dblLon2,
                double dblLat2,
                ref double dblDistance,
                ref double dblAzimuth12,
                ref double dblAzimuth21)
            {
                return pe_geodesic_distance(dblSemiMajorAxis, dblEccentricitySquared, dblLon1, dblLat1, dblLon2, dblLat2, ref dblDistance, ref dblAzimuth12, ref dblAzimuth21);
            }

            [DllImport(PEDllName, EntryPoint = "pe_geodesic_coordinate")]
            private static extern double pe_geodesic_coordinate(
                double dblSemiMajorAxis,
                double dblEccentricitySquared,
                double dblLon1,
                double dblLat1,
                double dblDistance,
                double dblAzimuth12,
                ref double dblLon2,
                ref double dblLat2);

            [DllImport(PEDllName, EntryPoint = "pe_geodesic_distance")]
            private static extern double pe_geodesic_distance(
                double dblSemiMajorAxis,
                double dblEccentricitySquared,
                double dblLon1,
                double dblLat1,
                double dblLon2,
                double dblLat2,
                ref double dblDistance,
                ref double dblAzimuth12,
                ref double dblAzimuth21);

        }

        /// <summary>
        /// <para>This function creates a circular polygon when passed a radius and a center point.
        /// </para>
        /// <para>The circle is created in that center's coordinate system. If this system is unknown, the function will attempt to create a local azimuthal projection
        /// centered on the center point.
        /// </para>
        /// <para>Note that the circular ring is constructed as a clockwise ring and thus may represent the "outer" shell of a polygon or the "inner" hole
        /// of a polygon, depending on how the ring is accessed.  To access the "outer" shell of the polygon, the ring must be reversed. </para>
        /// </summary>
        /// <param name="dblRadius">A <see cref="System.Double"/> that represents the radius of the circle in meters</param>
        /// <param name="ipCenterPoint">An <see cref="ESRI.ArcGIS.Geometry.IPoint"/> that represents the center of the circle</param>
        public static ESRI.ArcGIS.Geometry.IPolygon BuildCircle(double dblRadius, IPoint ipCenterPoint)
        {
            IPolygon ipPolygon = null;
            try
            {
                ISpatialReference spatialRef = ipCenterPoint.SpatialReference;
                IProjectedCoordinateSystem projSys = spatialRef as IProjectedCoordinateSystem;
                // Geographic centers get a local azimuthal equidistant projection centered on the
                // point, so the radius given in meters is a true ground distance from the center.
                if (projSys == null)
                {
                    projSys = GetProjection(ipCenterPoint);
                }

                // Setup the circle
                IPoint centerPoint = (ipCenterPoint as IClone).Clone() as IPoint;
                centerPoint.Project(projSys);
                ISegmentCollection segColl = new RingClass();
                ((IGeometry)segColl).SpatialReference = projSys;
                // SetCircle builds the ring from the projected center in the projected units of
                // projSys; the cloned center is projected into projSys first.
                segColl.SetCircle(centerPoint, dblRadius);
                object objMissing = Type.Missing;
                IRing outerRing = segColl as IRing;
                outerRing.Close();
                // Create a new polygon and add in the circle segment collection into the polygon
                IGeometryCollection geomCollection = new PolygonClass() as IGeometryCollection;
                ((IGeometry)geomCollection).SpatialReference = projSys;
                geomCollection.AddGeometry(outerRing, ref objMissing, ref objMissing);
                ipPolygon = geomCollection as IPolygon;

                IPolycurve polycurve = (IPolycurve)ipPolygon;
                double dblMaxSegLength;
                if (polycurve.SpatialReference is IGeographicCoordinateSystem)
                    dblMaxSegLength = GeodesyUtilities.ConvertDistance(200, esriUnits.esriMeters, esriUnits.esriDecimalDegrees);
                else
                    dblMaxSegLength = 200;

                // A circle shorter than four maximum segments (800 m in a projected system) is
                // densified at length/180, e.g. a 600 m circumference gives 3.33 m vertices
                // instead of 200 m.
                dblMaxSegLength = (polycurve.Length < dblMaxSegLength * 4)
                    ? polycurve.Length / 180
                    : dblMaxSegLength;

                polycurve.Densify(dblMaxSegLength, 0);

                Int32 intRet; intRet = Marshal.ReleaseComObject(centerPoint);
                intRet = Marshal.ReleaseComObject(outerRing);
                outerRing = null;
                // projSys may be the center point's own spatial reference; releasing it here also
                // drops this wrapper's reference to that shared COM object.
                intRet = Marshal.ReleaseComObject(projSys);
                projSys = null;
            }
            catch (Exception ex) { throw ex; }

            return ipPolygon;
        }


        /// <summary>
        /// This function creates IPolygon while buffering a polyline segment by a given distance.
        /// </summary>
        /// <param name="ipFBFromPoint">Name the start point</param>
        /// <param name="ipFBToPoint">Name the end point</param>
        /// <param name="dblRightBuffer">Right side buffer in meters</param>
        /// <param name="dblLeftBuffer">Left side buffer in meters</param>
        public static ESRI.ArcGIS.Geometry.IPolygon BufferSegment(IPoint ipFBFromPoint
            , IPoint ipFBToPoint
            , double dblRightBuffer
            , double dblLeftBuffer
            , ILinearUnit ipLinearUnit
            , double dblMultiplier)
        {
            IPolygon ipPolyResult = null;
            try
            {
                bool isOffsetIn = false;
                double dblAdjustment = 0;
                double dblBuffer = dblLeftBuffer;
                if (dblRightBuffer > dblLeftBuffer) { dblBuffer = dblRightBuffer; }

                // Only geographic points can wrap across the antimeridian, so the widest side
                // buffer is tested for crossing at the from point, then at the to point if the
                // first passed.
                if (ipFBFromPoint.SpatialReference is IGeographicCoordinateSystem) { isOffsetIn = !PointBoundsCheck(ipFBFromPoint, dblBuffer, esriUnits.esriMeters, out dblAdjustment); }
                if (ipFBToPoint.SpatialReference is IGeographicCoordinateSystem && !isOffsetIn) { isOffsetIn = !PointBoundsCheck(ipFBToPoint, dblBuffer, esriUnits.esriMeters, out dblAdjustment); }

                // The crossing case shifts both endpoints in longitude, buffers them away from the
                // antimeridian by recursion, then shifts the polygon back and GeoNormalize folds
                // longitudes into range.
                if (isOffsetIn)
                {
                    var py = ipFBFromPoint as IClone;
                    IPoint ipFBFromPoint2 = py.Clone() as IPoint;
                    // Geometry_TranslatePoint changes the given point in place, so the clones
                    // taken above are moved by dblAdjustment degrees and the caller's from and
                    // to points are left as they are.
                    IPoint ipPoint = Geometry_TranslatePoint(ipFBFromPoint2, dblAdjustment, 0);
                    ipFBFromPoint = (ipPoint as IClone).Clone() as IPoint;
                    var pf = ipFBToPoint as IClone;
                    IPoint ipFBToPoint2 = pf.Clone() as IPoint;
                    IPoint ipPoint3 = Geometry_TranslatePoint(ipFBToPoint2, dblAdjustment, 0);
                    ipFBToPoint = (ipPoint3 as IClone).Clone() as IPoint;

                    // The shifted points no longer straddle the bound, so this recursive call
                    // takes the non-crossing branch instead of recursing again.
                    ipPolyResult = GeodesyUtilities.BufferSegment(ipFBFromPoint
                            , ipFBToPoint
                            , dblRightBuffer
                            , dblLeftBuffer
                            , ipLinearUnit
                            , dblMultiplier);

                    IPolygon polyTemp = Geometry_TranslatePolygon(ipPolyResult, -dblAdjustment, 0);
                    ipPolyResult = polyTemp;
                    ipPolyResult.GeoNormalize();
                }
                else
                {
                    #region Build Lines
                    double dblAzimuth;
                    double dblAzimuth2;
                    GeodesyUtilities.Inverse(ipFBFromPoint
                            , ipFBToPoint
                            , out dblAzimuth
                            , out dblAzimuth2
                            , out double dblDistance
                            , esriDirectionUnits.esriDURadians
                            , esriUnits.esriMeters);

                    IPoint ipFromNormalRightPoint, ipToNormalRightPoint;
                    IPoint ipFromNormalLeftPoint, ipToNormalLeftPoint;

                    // Get the normal points for the 'from' point
                    GeodesyUtilities.FBNormalPoints(ipFBFromPoint
                            , dblAzimuth
                            , dblLeftBuffer
                            , dblRightBuffer
                            , out ipFromNormalRightPoint
                            , out ipFromNormalLeftPoint);

                    // The four corners are joined in order from-left, to-right, to-left,
                    // from-right, so the outline does not cross itself as it goes around the
                    // corridor.
                    IPoint origFrom = ipFromNormalLeftPoint;

                    IPoint origTo = ipFromNormalRightPoint;

                    // Get the normal points for the 'to' point
                    GeodesyUtilities.FBNormalPoints(ipFBToPoint
                            , dblAzimuth2
                            , dblRightBuffer
                            , dblLeftBuffer
                            , out ipToNormalRightPoint
                            , out ipToNormalLeftPoint);

                    IPoint newFrom = ipToNormalRightPoint;

                    IPoint newTo = ipToNormalLeftPoint;

                    // Every edge is built as a geodesic, so long corridor sides follow the
                    // ellipsoid rather than a straight chord in the local projection.
                    IPolyline ipOriginalLine = GeodesyUtilities.BuildLine(origFrom, newFrom
                        , esriGeodeticType.esriGeodeticTypeGeodesic
                        , ipLinearUnit
                        , dblMultiplier);

                    IPolyline ipNewLine = GeodesyUtilities.BuildLine(newFrom, newTo
                         , esriGeodeticType.esriGeodeticTypeGeodesic
                         , ipLinearUnit
                         , dblMultiplier);

                    IPolyline ipNewLine2 = GeodesyUtilities.BuildLine(newTo, origTo
                          , esriGeodeticType.esriGeodeticTypeGeodesic
                          , ipLinearUnit
                          , dblMultiplier);

                    IPolyline ipOriginalLine2 = GeodesyUtilities.BuildLine(origTo, origFrom
                         , esriGeodeticType.esriGeodeticTypeGeodesic
                         , ipLinearUnit
                         , dblMultiplier);

                    #endregion Build Lines

                    // Build a polygon from the four corner points
                    ISegmentCollection segColl = new PolygonClass();
                    segColl.AddSegmentCollection(ipOriginalLine as ISegmentCollection);
                    segColl.AddSegmentCollection(ipNewLine as ISegmentCollection);
                    segColl.AddSegmentCollection(ipNewLine2 as ISegmentCollection);
                    segColl.AddSegmentCollection(ipOriginalLine2 as ISegmentCollection);
                    ipPolyResult = segColl as IPolygon;
                    // Close adds a closing segment if the last point does not meet the first, so
                    // the four lines join into one ring.
                    ipPolyResult.Close();
                }
            }
            catch (Exception ex) { throw ex; }
            return ipPolyResult;
        }

        /// <summary>
        /// This function creates an IPolyline from two ESRI.ArcGIS.Geometry.IPoints.
        /// </summary>
        public static ESRI.ArcGIS.Geometry.IPolyline4 BuildLine(IGeometry ipInputFromOriginalPoint
            , IGeometry ipInputToOriginalPoint
            , esriGeodeticType enumGeodeticType
            , ILinearUnit ipLinearUnit
            , double dblMultiplier = 1)
        {
            IPolyline ipPolyline = null;
            try
            {
                var py = ipInputFromOriginalPoint as IClone;
                IPoint ipInputFromPoint = py.Clone() as IPoint;
                var pf = ipInputToOriginalPoint as IClone;
                IPoint ipInputToPoint = pf.Clone() as IPoint;
                ISpatialReference ipSpatialReference = ipInputFromPoint.SpatialReference;

                IProjectedCoordinateSystem3 ipProjectedCoordinateSystem = ipInputFromPoint.SpatialReference as IProjectedCoordinateSystem3;
                if (ipProjectedCoordinateSystem == null)
                { ipProjectedCoordinateSystem = GetProjection(ipInputFromPoint); }

                // Both clones are projected into a local azimuthal system centered on the from
                // point, whose unit is meters.
                ipInputFromPoint.Project(ipProjectedCoordinateSystem);
                ipInputToPoint.Project(ipProjectedCoordinateSystem);

                ISegment ipSegment;
                ILine ipLine = new LineClass();
                ipLine.SpatialReference = ipProjectedCoordinateSystem;
                ipLine.FromPoint = ipInputFromPoint;
                ipLine.ToPoint = ipInputToPoint;
                ipLine.Project(ipProjectedCoordinateSystem);
                ipSegment = ipLine as ISegment;

                ISegmentCollection ipSegmentCollection;
                ipSegmentCollection = new PathClass();
                ((IGeometry)ipSegmentCollection).SpatialReference = ipProjectedCoordinateSystem;
                object obj = Type.Missing;
                ipSegmentCollection.AddSegment(ipSegment, ref obj, ref obj);

                IGeometryCollection ipGeoCollection;
                ipGeoCollection = new PolylineClass() as IGeometryCollection;
                ((IGeometry)ipGeoCollection).SpatialReference = (ISpatialReference)ipProjectedCoordinateSystem;
                ipGeoCollection.AddGeometry(ipSegmentCollection as IGeometry, ref obj, ref obj);

                ipPolyline = ipGeoCollection as IPolyline;

                double dblMaxSegLength;
                // Determine max segment length
                if (ipPolyline.SpatialReference is IGeographicCoordinateSystem)
                {
                    dblMaxSegLength = ConvertDistance(200, esriUnits.esriMeters, esriUnits.esriDecimalDegrees);
                    // For geographic references the 200 m value is immediately overwritten; the
                    // step becomes one hundredth of the length times dblMultiplier.
                    dblMaxSegLength = ((ipPolyline.Length * dblMultiplier) / 100);
                }
                else
                {
                    dblMaxSegLength = ipPolyline.Length / 100;
                }
                // Only lines whose step exceeds 1000 units are densified, so in a projected system
                // only lines longer than about 100 km get geodesic vertices.
                if(dblMaxSegLength >1000)  // do not densify small lines, works best for long lines
                    ((IPolycurveGeodetic)ipPolyline).DensifyGeodetic(enumGeodeticType, ipLinearUnit, esriCurveDensifyMethod.esriCurveDensifyByLength,dblMaxSegLength);
                
                // The line is returned in the from point's original spatial reference; the to
                // point's reference is not consulted.
                ipPolyline.Project(ipSpatialReference);

                Int32 intRet; intRet = Marshal.ReleaseComObject(ipInputFromPoint);
                ipInputFromPoint = null;
                intRet = Marshal.ReleaseComObject(ipInputToPoint);
                ipInputToPoint = null;
                // ipSpatialReference is the from point's spatial reference after cloning and is
                // also the one the returned line carries, so releasing it here also drops this
                // wrapper's reference to the object the result uses.
                intRet = Marshal.ReleaseComObject(ipSpatialReference);
                ipSpatialReference = null;
                intRet = Marshal.ReleaseComObject(ipLine);
                ipLine = null;
                intRet = Marshal.ReleaseComObject(ipSegment);
                ipSegment = null;
                intRet = Marshal.ReleaseComObject(ipSegmentCollection);
                ipSegmentCollection = null;
                intRet = Marshal.ReleaseComObject(ipProjectedCoordinateSystem);
                ipProjectedCoordinateSystem = null;
            }
            catch (Exception ex) { throw ex; }

            return ipPolyline as IPolyline4;
        }

        /// <summary>
        /// <para>This function returns once the azimuths (which are forward azimuths) and distance (in units of enumDistanceUnits) between 
        /// points ipPoint1 and ipPoint2 have been calculated.</para>
        /// </summary>
        public static void Inverse(IPoint ipPoint1
                , IPoint ipPoint2                
                , out double dblAzimuth1to2
                , out double dblAzimuth2to1
                , out double dblDistance
                , esriDirectionUnits enumAngleUnits
                , esriUnits enumDistanceUnits)
        {
            // The -999 sentinels are only seen by a caller if the engine leaves the ref values
            // untouched; any exception is rethrown, so a failed call never returns them.
            dblAzimuth1to2 = -999;
            dblAzimuth2to1 = -999;
            dblDistance = -999;
            try
            {
                IPoint ipFromGGCSPoint = ipPoint1;
                IPoint ipToGGCSPoint = ipPoint2;

                if (!(ipPoint1.SpatialReference is IGeographicCoordinateSystem))
                {
                    ipFromGGCSPoint = (ipPoint1 as IClone).Clone() as IPoint;
                    ipToGGCSPoint = (ipPoint2 as IClone).Clone() as IPoint;
                    // Both points are projected into the GCS of the first point's spatial
                    // reference so the two lat/lon pairs share one datum; the second point's own
                    // reference is not consulted.
                    ipFromGGCSPoint.Project(GetGCSSpatialReference(ipPoint1.SpatialReference));
                    ipToGGCSPoint.Project(GetGCSSpatialReference(ipPoint1.SpatialReference));
                }

                // PointToLatLon throws unless the point is in a GCS, which is why projected inputs
                // are cloned and projected first; the caller's points are left unmodified.
                PointToLatLon(ipFromGGCSPoint, out double dblPt1Lat, out double dblPt1Lon);
                PointToLatLon(ipToGGCSPoint, out double dblPt2Lat, out double dblPt2Lon);

                double dblSemiMajorAxis;
                double dblSemiMinorAxis;
                double dblFlattening;
                double dblEccentricity;
                GetGeodeticParameters(ipFromGGCSPoint.SpatialReference as IGeographicCoordinateSystem, out dblSemiMajorAxis, out dblEccentricity, out dblSemiMinorAxis, out dblFlattening);
                // Despite its name this holds the eccentricity squared, e^2 = f(2 - f), which is
                // the second argument pe_geodesic_distance expects, not the square of the
                // semi-major axis.
                double dblSemiMajorAxisSquared = dblEccentricity * dblEccentricity;

                // The engine returns distance in meters and azimuths in radians, possibly
                // negative; both azimuths are normalized to 0..2*pi below before conversion to the
                // caller's units.
                ProjectionEngineWrapper.Inverse(
                    dblSemiMajorAxis,
                    dblSemiMajorAxisSquared,
                    dblPt1Lon,
                    dblPt1Lat,
                    dblPt2Lon,
                    dblPt2Lat,
                    ref dblDistance,
                    ref dblAzimuth1to2,
                    ref dblAzimuth2to1);


                dblAzimuth1to2 = NormalizeRadians0To2pi(dblAzimuth1to2);
                dblAzimuth1to2 = ConvertAngle(dblAzimuth1to2, esriDirectionUnits.esriDURadians, enumAngleUnits);

                dblAzimuth2to1 = NormalizeRadians0To2pi(dblAzimuth2to1);
                dblAzimuth2to1 = ConvertAngle(dblAzimuth2to1, esriDirectionUnits.esriDURadians, enumAngleUnits);

                dblDistance = ConvertDistance(dblDistance, esriUnits.esriMeters, enumDistanceUnits);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// <para>This function creates an IPolyline using two azimuths,  a radius, and IPoint. </para>
        /// </summary>
        public static ESRI.ArcGIS.Geometry.IPolyline BuildArc(bool blnClockwise
            , double dblAzimuth1
            , double dblAzimuth2
            , double dblRadius
            , IPoint ipCenterPoint)
        {
            IPolyline ipPolyline = null;
            try
            {
                IPoint ipStartPoint, ipEndPoint;
                ipStartPoint = Forward(ipCenterPoint, dblAzimuth1, dblRadius, esriDirectionUnits.esriDURadians, esriUnits.esriMeters);
                ipEndPoint = Forward(ipCenterPoint, dblAzimuth2, dblRadius, esriDirectionUnits.esriDURadians, esriUnits.esriMeters);

                IProjectedCoordinateSystem3 ipProjectedCoordinateSystem = GetProjection(ipCenterPoint);

                ipStartPoint.Project(ipProjectedCoordinateSystem);
                ipEndPoint.Project(ipProjectedCoordinateSystem);

                // The local azimuthal projection is centered on the arc center, so the center is
                // (0,0) in it and Forward from there with the radius gives the mid point at the
                // same distance as the endpoints.
                IPoint projectedCenterPoint = new PointClass();
                projectedCenterPoint.SpatialReference = ipProjectedCoordinateSystem;
                projectedCenterPoint.X = 0;
                projectedCenterPoint.Y = 0;

                IPoint ipMidPoint;
                IConstructCircularArc ipConstructCircularArc;
                ipConstructCircularArc = new CircularArcClass();

                double candidateAngle;

                dblAzimuth1 = NormalizeRadians0To2pi(dblAzimuth1);
                dblAzimuth2 = NormalizeRadians0To2pi(dblAzimuth2);
                // The mid-angle lies halfway between the two azimuths; when the start azimuth is
                // larger the halfway angle is flipped by pi to pick the opposite bisector, e.g.
                // 300 and 60 degrees give 180+180=360, which normalizes to 0.
                if (dblAzimuth1 > dblAzimuth2) { candidateAngle = (((dblAzimuth1 - dblAzimuth2) / 2 + dblAzimuth2) + Math.PI); }
                else { candidateAngle = (((dblAzimuth2 - dblAzimuth1) / 2.0d) + dblAzimuth1); }

                // A counter-clockwise arc takes the other bisector, so the mid point swings to the
                // opposite side of the center and ConstructThreePoints traces the complementary
                // arc.
                if (blnClockwise == false)
                {
                    candidateAngle += Math.PI;
                    if (candidateAngle > (2 * Math.PI)) { candidateAngle -= (2 * Math.PI); }
                }

                candidateAngle = NormalizeRadians0To2pi(candidateAngle);
                // Forward projects this projected point to its GCS internally and returns the
                // result back in the local projection, matching the start and end points used in
                // ConstructThreePoints.
                ipMidPoint = Forward(projectedCenterPoint, candidateAngle, dblRadius, esriDirectionUnits.esriDURadians, esriUnits.esriMeters);

                ipConstructCircularArc.ConstructThreePoints(ipStartPoint, ipMidPoint, ipEndPoint, true);

                ISegment ipSegment;
                ipSegment = (ISegment)ipConstructCircularArc;

                ISegmentCollection ipSegmentCollection;
                ipSegmentCollection = new PathClass();
                ((IGeometry)ipSegmentCollection).SpatialReference = ipProjectedCoordinateSystem;
                object objMissing = Type.Missing;
                ipSegmentCollection.AddSegment(ipSegment, ref objMissing, ref objMissing);

                IGeometryCollection ipGeoCollection;
                ipGeoCollection = new PolylineClass() as IGeometryCollection;
                ((IGeometry)ipGeoCollection).SpatialReference = ipProjectedCoordinateSystem;
                ipGeoCollection.AddGeometry(ipSegmentCollection as IGeometry, ref objMissing, ref objMissing);

                ipPolyline = ipGeoCollection as IPolyline;

                IPolycurve polycurve = (IPolycurve)ipPolyline;

                double dblMaxSegLength;
                // Determine max segment length
                if (ipPolyline.SpatialReference is IGeographicCoordinateSystem)
                {
                    dblMaxSegLength = GeodesyUtilities.ConvertDistance(200, esriUnits.esriMeters, esriUnits.esriDecimalDegrees);
                }
                else
                {
                    dblMaxSegLength = 200;
                }

                // Makes sure the max seg length is much smaller then the polyline length
                dblMaxSegLength = polycurve.Length < dblMaxSegLength * 4
                    ? polycurve.Length / 10
                    : dblMaxSegLength;

                polycurve.Densify(dblMaxSegLength, 0);

                ISpatialReference outSpatialRef = ipCenterPoint.SpatialReference;
                ipPolyline.Project(outSpatialRef);

                Int32 intRet; intRet = Marshal.ReleaseComObject(ipStartPoint);
                ipStartPoint = null;
                intRet = Marshal.ReleaseComObject(ipEndPoint);
                ipEndPoint = null;
                intRet = Marshal.ReleaseComObject(outSpatialRef);
                outSpatialRef = null;
                intRet = Marshal.ReleaseComObject(ipSegment);
                ipSegment = null;
                intRet = Marshal.ReleaseComObject(ipSegmentCollection);
                ipSegmentCollection = null;
                intRet = Marshal.FinalReleaseComObject(ipProjectedCoordinateSystem);
                ipProjectedCoordinateSystem = null;
                intRet = Marshal.ReleaseComObject(ipConstructCircularArc);
                ipConstructCircularArc = null;
                intRet = Marshal.ReleaseComObject(ipMidPoint);
                ipMidPoint = null;
            }
            catch (Exception ex) { throw ex; }

            return ipPolyline;
        }

        /// <summary>
        /// <para>This function creates an IPolyline using two points and a center point. </para>
        /// </summary>
        public static ESRI.ArcGIS.Geometry.IPolyline BuildArcFromPoints(bool blnClockwise
            , IPoint startPoint
            , IPoint endPoint
            , IPoint ipCenterPoint)
        {
            IPolyline ipPolyline = null;

            double dblAzimuth1;
            double dblAzimuth2;
            double dblDistance;
            double dblDistance2;
            double endAz;       // Reverse azimuth, not used

            GeodesyUtilities.Inverse(ipCenterPoint
                , startPoint
                , out dblAzimuth1
                , out endAz
                , out dblDistance
                , esriDirectionUnits.esriDURadians
                , esriUnits.esriMeters);

            GeodesyUtilities.Inverse(ipCenterPoint
                , endPoint
                , out dblAzimuth2
                , out endAz
                , out dblDistance2
                , esriDirectionUnits.esriDURadians
                , esriUnits.esriMeters);

            IProjectedCoordinateSystem3 ipProjectedCoordinateSystem = GetProjection(ipCenterPoint);

            // Project modifies a point in place, so copies of the caller's start and end points
            // are projected into the local azimuthal projection.
            startPoint = (startPoint as IClone).Clone() as IPoint;
            endPoint = (endPoint as IClone).Clone() as IPoint;
            startPoint.Project(ipProjectedCoordinateSystem);
            endPoint.Project(ipProjectedCoordinateSystem);

            IPoint projectedCenterPoint = new PointClass();
            projectedCenterPoint.SpatialReference = ipProjectedCoordinateSystem;
            projectedCenterPoint.X = 0;
            projectedCenterPoint.Y = 0;

            IPoint ipMidPoint;
            IConstructCircularArc ipConstructCircularArc;
            ipConstructCircularArc = new CircularArcClass();

            double candidateAngle;

            dblAzimuth1 = NormalizeRadians0To2pi(dblAzimuth1);
            dblAzimuth2 = NormalizeRadians0To2pi(dblAzimuth2);
            if (dblAzimuth1 > dblAzimuth2) { candidateAngle = (((dblAzimuth1 - dblAzimuth2) / 2 + dblAzimuth2) + Math.PI); }
            else { candidateAngle = (((dblAzimuth2 - dblAzimuth1) / 2.0d) + dblAzimuth1); }

            if (blnClockwise == false)
            {
                candidateAngle += Math.PI;
                if (candidateAngle > (2 * Math.PI)) { candidateAngle -= (2 * Math.PI); }
            }

            candidateAngle = NormalizeRadians0To2pi(candidateAngle);
            // The radius comes from the center-to-start distance; the center-to-end distance is
            // computed but not used, so the arc passes through the mid point at the start radius.
            ipMidPoint = Forward(projectedCenterPoint, candidateAngle, dblDistance, esriDirectionUnits.esriDURadians, esriUnits.esriMeters);

            ipConstructCircularArc.ConstructThreePoints(startPoint, ipMidPoint, endPoint, true);

            ISegment ipSegment;
            ipSegment = (ISegment)ipConstructCircularArc;

            ISegmentCollection ipSegmentCollection;
            ipSegmentCollection = new PathClass();
            ((IGeometry)ipSegmentCollection).SpatialReference = ipProjectedCoordinateSystem;
            object objMissing = Type.Missing;
            ipSegmentCollection.AddSegment(ipSegment, ref objMissing, ref objMissing);

            IGeometryCollection ipGeoCollection;
            ipGeoCollection = new PolylineClass() as IGeometryCollection;
            ((IGeometry)ipGeoCollection).SpatialReference = ipProjectedCoordinateSystem;
            ipGeoCollection.AddGeometry(ipSegmentCollection as IGeometry, ref objMissing, ref objMissing);

            ipPolyline = ipGeoCollection as IPolyline;

            IPolycurve polycurve = (IPolycurve)ipPolyline;

            double dblMaxSegLength;
            // Determine max segment length
            if (ipPolyline.SpatialReference is IGeographicCoordinateSystem)
            {
                dblMaxSegLength = GeodesyUtilities.ConvertDistance(200, esriUnits.esriMeters, esriUnits.esriDecimalDegrees);
            }
            else
            {
                dblMaxSegLength = 200;
            }

            // Makes sure the max seg length is much smaller then the polyline length
            dblMaxSegLength = polycurve.Length < dblMaxSegLength * 4
                ? polycurve.Length / 10
                : dblMaxSegLength;

            polycurve.Densify(dblMaxSegLength, 0);

            ISpatialReference outSpatialRef = ipCenterPoint.SpatialReference;
            ipPolyline.Project(outSpatialRef);

            Int32 intRet; intRet = Marshal.ReleaseComObject(ipSegment);
            ipSegment = null;
            intRet = Marshal.ReleaseComObject(ipSegmentCollection);
            ipSegmentCollection = null;
            intRet = Marshal.FinalReleaseComObject(ipProjectedCoordinateSystem);
            ipProjectedCoordinateSystem = null;
            intRet = Marshal.ReleaseComObject(ipConstructCircularArc);
            ipConstructCircularArc = null;
            intRet = Marshal.ReleaseComObject(ipMidPoint);
            ipMidPoint = null;

            return ipPolyline;
        }

        /// <summary>
        /// Determines if there may be a bounds crossing, and if so, determines an axis adjustment to apply
        /// </summary>
        /// <param name="ipPoint">IPoint that is the center point of the geometry that will be buffered</param>
        /// <param name="dblDistance">Double of the max distance from ipPoint in the buffer</param>
        /// <param name="eUnits">Units of dblDistance</param>
        /// <param name="dblAdjustment">Value in decimal degrees that the center point must move to avoid bounds crossing</param>
        /// <returns>Boolean.  False if bounds crossing</returns>
        private static bool PointBoundsCheck(IPoint ipPoint, double dblDistance
            , esriUnits eUnits, out double dblAdjustment)
        {
            dblAdjustment = 0;
            bool blnReturn = true;
            if (ipPoint.SpatialReference is IGeographicCoordinateSystem)
            {
                #region Determine Adjustment
                //calculate near extreme
                IPoint ipWestPoint = Forward(ipPoint, 90.0 * (Math.PI / 180), dblDistance, esriDirectionUnits.esriDURadians, eUnits);
                // The name does not match the direction: 270 degrees is west, so this is the west
                // extreme and the point above is the east one.
                IPoint ipEastPoint = Forward(ipPoint, 270.0 * (Math.PI / 180), dblDistance, esriDirectionUnits.esriDURadians, eUnits);

                #region check for bounds crossing
                // A point 90 degrees east that ends at a smaller longitude has wrapped past +180;
                // the shift then moves the point far enough west that the buffer stays inside,
                // plus one extra degree as margin.
                if (ipWestPoint.X < ipPoint.X)
                {
                    // possible bounds crossing
                    blnReturn = false;
                    // E.g. a center at 179 with a 2 degree buffer puts the east point at -179,
                    // giving -(360 - 179 - 180) - 1 = -2 degrees of shift.
                    dblAdjustment = -(360 - Math.Abs(ipWestPoint.X) - 180);
                    dblAdjustment += -1;
                }
                else if (ipEastPoint.X > ipPoint.X)
                {
                    // possible bounds crossing
                    blnReturn = false;
                    // Mirror of the east case: a west point past -180 wraps to a larger longitude
                    // and the shift is positive, plus one degree.
                    dblAdjustment = -(-(360 - Math.Abs(ipEastPoint.X)) + 180);
                    dblAdjustment += 1;
                }
                #endregion check for bounds crossing
                #endregion Determine Adjustment
            }
            return blnReturn;
        }
        /// <summary>
        /// This function translates a point by shifting its X and Y values.
        /// </summary>
        public static ESRI.ArcGIS.Geometry.IPoint Geometry_TranslatePoint(IPoint ipInputPoint, double dblXShift, double dblYShift)
        {
            IPoint ipPoint = null;
            try
            {
                if (ipInputPoint != null)
                {
                    ipPoint = ipInputPoint;
                    ipPoint.PutCoords(ipInputPoint.X + dblXShift, ipInputPoint.Y + dblYShift);
                }
            }
            catch (Exception ex) { throw ex; }

            return ipPoint;
        }

        /// <summary>
        /// Translates a IPolygon by a given X and Y Axis shift
        /// </summary>
        /// <param name="ipInputPolygon">The polygon to be translated</param>
        /// <param name="dblXShift">The shift along the X axis</param>
        /// <param name="dblYShift">The shift along the Y axis</param>
        /// <returns>The shifted IPolygon</returns>
        /// <remarks>Horizontal: A positive number shifts the data to the right and a negative number to the left</remarks>
        /// <remarks>Vertical: A positive number shifts the data upwards and a negative number downwards</remarks>
        public static IPolygon Geometry_TranslatePolygon(IPolygon ipInputPolygon
            , double dblXShift
            , double dblYShift)
        {
            IPolygon ipTanslatedPoly = null;
            try
            {
                if (ipInputPolygon != null)
                {
                    ipTanslatedPoly = ipInputPolygon;
                    IPointCollection ipInputPolyColl = ipInputPolygon as IPointCollection;
                    Geometry_TranslatePoints(ref ipInputPolyColl, dblXShift, dblYShift);
                    ipTanslatedPoly = ipInputPolyColl as IPolygon;
                }
            }
            catch (Exception ex) { throw ex; }

            return ipTanslatedPoly;
        }


        /// <summary>
        /// The function will identify the normal points that create the NW, NE, SW, and SE corners of the buffer polygon
        /// </summary>
        /// <param name="ipReferencePoint">Reference point to calculate normals from</param>
        /// <param name="dblAzimuth">Azimuth of the segment, in radians</param>
        /// <param name="dblLeftDistance"></param>
        /// <param name="dblRightDistance"></param>
        /// <param name="ipRightNormal">Point to build the polygon from</param>
        /// <param name="ipLeftNormal">Additional point to build the polygon from</param>
        public static void FBNormalPoints(IPoint ipReferencePoint
            , double dblAzimuth
            , double dblLeftDistance
            , double dblRightDistance
            , out IPoint ipRightNormal
            , out IPoint ipLeftNormal)
        {
            // Right is 90 degrees clockwise from the segment azimuth and left is 270; both are
            // normalized to 0..2*pi before Forward.
            double dblRAngle = NormalizeAngle(dblAzimuth + (90.0 * (Math.PI / 180)), esriDirectionUnits.esriDURadians);
            double dblLAngle = NormalizeAngle(dblAzimuth + (270.0 * (Math.PI / 180)), esriDirectionUnits.esriDURadians);
            ipRightNormal = Forward(ipReferencePoint, dblRAngle, dblRightDistance, esriDirectionUnits.esriDURadians, esriUnits.esriMeters);
            ipLeftNormal = Forward(ipReferencePoint, dblLAngle, dblLeftDistance, esriDirectionUnits.esriDURadians, esriUnits.esriMeters);
        }

        /// <summary>
        /// <para>
        /// This function get a projection to use for a geometry's local projection.
        /// </para>
        /// </summary>
        /// <param name="ipCenterPoint"></param>
        public static IProjectedCoordinateSystem3 GetProjection(IPoint ipCenterPoint)
        {
            ISpatialReferenceFactory2 ipSpatialRefenceFactory;

            ipSpatialRefenceFactory = new SpatialReferenceEnvironmentClass();

            // WGS 84
            IGeographicCoordinateSystem ipGeographicCoordSys;
            // 4326 is the WGS 84 geographic system code, used both as the base of the local
            // projection and to convert non-geographic centers.
            ipGeographicCoordSys = ipSpatialRefenceFactory.CreateGeographicCoordinateSystem(4326);

            //create the projection
            IProjection ipProjection;

            // 43032 is an enumeration for Azimutal Equidistant Projection
            ipProjection = ipSpatialRefenceFactory.CreateProjection(43032);

            // Create the linear unit
            IUnit ipUnit;
            ipUnit = ipSpatialRefenceFactory.CreateUnit(9001); // nMeter

            // Define the local azimuthal coordinates system
            IProjectedCoordinateSystem3 ipLocalSys;
            ipLocalSys = new ProjectedCoordinateSystemClass();

            // Use the centerpoint to locate the Az system near our features of interest!
            IPoint projectedCenterPoint = (ipCenterPoint as IClone).Clone() as IPoint;
            if (!(projectedCenterPoint.SpatialReference is IGeographicCoordinateSystem))
            {
                // The point is not in GCS, so translate it to WGS
                projectedCenterPoint.Project(ipGeographicCoordSys);
            }

            IParameter[] pParams = new IParameter[4];

            // The center longitude and latitude become the projection origin, so distances and
            // azimuths from this point are true in this system.
            pParams[0] = ipSpatialRefenceFactory.CreateParameter(100010);
            pParams[0].Value = projectedCenterPoint.X;

            pParams[1] = ipSpatialRefenceFactory.CreateParameter(100020);
            pParams[1].Value = projectedCenterPoint.Y;

            pParams[2] = ipSpatialRefenceFactory.CreateParameter(100001);
            // False easting and northing of zero put the center at exactly (0,0), which the arc
            // builders rely on.
            pParams[2].Value = 0;

            pParams[3] = ipSpatialRefenceFactory.CreateParameter(100002);
            pParams[3].Value = 0;

            object projName = "Azimuthal";

            object InsertName = "Azi";

            object AbrvName = "Az";

            object cliProjName = "Az_Rem";

            object geoCoordRef = ipGeographicCoordSys;

            object unitRef = ipUnit;

            object mProj = ipProjection;

            object parameters = pParams;

            object objMissing = Type.Missing;

            ((IProjectedCoordinateSystemEdit)ipLocalSys).Define(ref projName,
                ref InsertName,
                ref AbrvName,
                ref cliProjName,
                ref objMissing,
                      ref geoCoordRef,
                      ref unitRef,
                      ref mProj,
                      ref parameters);

            int intRet; intRet = Marshal.ReleaseComObject(unitRef);
            unitRef = null;
            intRet = Marshal.ReleaseComObject(projectedCenterPoint);
            projectedCenterPoint = null;
            intRet = Marshal.ReleaseComObject(mProj);
            mProj = null;
            intRet = Marshal.ReleaseComObject(geoCoordRef);
            geoCoordRef = null;

            for (int i = 0; i < pParams.Length; i++)
            {
                intRet = Marshal.ReleaseComObject(pParams[i]);
                pParams[i] = null;
            }

            // and define the same XY resolution and tolerance on the projected system...
            ((ISpatialReferenceResolution)ipLocalSys).ConstructFromHorizon();
            ((ISpatialReferenceTolerance)ipLocalSys).SetDefaultXYTolerance();

            return ipLocalSys;

        }

        /// <summary>
        /// <para>
        /// This function get a Mercator projection to use for a geometry's local projection.
        /// </para>
        /// </summary>
        /// <param name="ipCenterPoint"></param>
        public static IProjectedCoordinateSystem3 GetMercatorProjection(IPoint ipCenterPoint)
        {
            ISpatialReferenceFactory2 ipSpatialRefenceFactory;

            ipSpatialRefenceFactory = new SpatialReferenceEnvironmentClass();

            // WGS 84
            IGeographicCoordinateSystem ipGeographicCoordSys;
            ipGeographicCoordSys = ipSpatialRefenceFactory.CreateGeographicCoordinateSystem(4326);

            //create the projection
            IProjection ipProjection;

            // 43006 is an enumeration for Transverse Mercator Projection
            ipProjection = ipSpatialRefenceFactory.CreateProjection(43006);

            // Create the linear unit
            IUnit ipUnit;
            ipUnit = ipSpatialRefenceFactory.CreateUnit(9001); // nMeter

            // Define the local Mercator coordinates system
            IProjectedCoordinateSystem3 ipLocalSys;
            ipLocalSys = new ProjectedCoordinateSystemClass();

            // Use the centerpoint to locate the Mercator system near our features of interest!
            IPoint projectedCenterPoint = (ipCenterPoint as IClone).Clone() as IPoint;
            if (!(projectedCenterPoint.SpatialReference is IGeographicCoordinateSystem))
            {
                // The point is not in GCS, so translate it to WGS
                projectedCenterPoint.Project(ipGeographicCoordSys);
            }

            IParameter[] pParams = new IParameter[5];

            pParams[0] = ipSpatialRefenceFactory.CreateParameter(100010);
            pParams[0].Value = projectedCenterPoint.X;

            // Scale factor
            pParams[1] = ipSpatialRefenceFactory.CreateParameter(100003);
            pParams[1].Value = 1;


            // The latitude is set on a different parameter than in GetProjection, and a scale
            // factor of one is added.
            pParams[2] = ipSpatialRefenceFactory.CreateParameter(100021);
            pParams[2].Value = projectedCenterPoint.Y;

            pParams[3] = ipSpatialRefenceFactory.CreateParameter(100001);
            pParams[3].Value = 0;

            pParams[4] = ipSpatialRefenceFactory.CreateParameter(100002);
            pParams[4].Value = 0;

            object projName = "Mercator";

            object InsertName = "Mer";

            object AbrvName = "Mr";

            object cliProjName = "Trans_Mer";

            object geoCoordRef = ipGeographicCoordSys;

            object unitRef = ipUnit;

            object mProj = ipProjection;

            object parameters = pParams;

            object objMissing = Type.Missing;

            ((IProjectedCoordinateSystemEdit)ipLocalSys).Define(ref projName,
                ref InsertName,
                ref AbrvName,
                ref cliProjName,
                ref objMissing,
                      ref geoCoordRef,
                      ref unitRef,
                      ref mProj,
                      ref parameters);

            int intRet; intRet = Marshal.ReleaseComObject(unitRef);
            unitRef = null;
            intRet = Marshal.ReleaseComObject(projectedCenterPoint);
            projectedCenterPoint = null;
            intRet = Marshal.ReleaseComObject(mProj);
            mProj = null;
            intRet = Marshal.ReleaseComObject(geoCoordRef);
            geoCoordRef = null;

            for (int i = 0; i < pParams.Length; i++)
            {
                intRet = Marshal.ReleaseComObject(pParams[i]);
                pParams[i] = null;
            }

            // and define the same XY resolution and tolerance on the projected system...
            ((ISpatialReferenceResolution)ipLocalSys).ConstructFromHorizon();
            ((ISpatialReferenceTolerance)ipLocalSys).SetDefaultXYTolerance();

            return ipLocalSys;

        }

        /// <summary>
        /// Converts a distance from one unit to another.
        /// </summary>
        /// <param name="dblDist">The distance.</param>
        /// <param name="enumInUnits">The esriUnits of the input distance.</param>
        /// <param name="enumOutUnits">The esriUnits for the output distance.</param>
        /// <returns>The distance in enumOutUnits.</returns>
        /// <example> dblDest = ConvertDistance(dblDegrees, esriDecimalDegrees, esriMeters) </example>
        public static double ConvertDistance(double dblDist, esriUnits enumInUnits, esriUnits enumOutUnits)
        {
            IUnitConverter converter = new UnitConverterClass();
            double dblResult = 0;

            // Check if the return and in units are the same
            // If they are then just return the distance
            if (enumInUnits == enumOutUnits) { return dblDist; }

            // Issues 1852 meters are same value of one nautical mile,
            // use that value instead of the ESRI unit converter, that uses a different value (1851.8518518519)
            switch (enumInUnits)
            {
                case esriUnits.esriNauticalMiles:
                    // Nautical miles are converted through exactly 1852 m, e.g. 10 NM becomes
                    // 18520 m before any further conversion.
                    dblResult = dblDist * 1852;
                    return converter.ConvertUnits(dblResult, esriUnits.esriMeters, enumOutUnits);

            }

            // Issues 1852 meters are same value of one nautical mile,
            // use that value instead of the ESRI unit converter, that uses a different value (1851.8518518519)
            switch (enumOutUnits)
            {
                case esriUnits.esriNauticalMiles:
                    dblResult = converter.ConvertUnits(dblDist, enumInUnits, esriUnits.esriMeters);

                    // Output in nautical miles divides meters by 1852, e.g. 3704 m gives 2 NM.
                    return dblResult / 1852;
            }

            return converter.ConvertUnits(dblDist, enumInUnits, enumOutUnits);

        }

        /// <summary>
        /// Returns the geographic coordinate system of a spatial reference, or a default one if none can be found.
        /// </summary>
        /// <param name="ipSpatialReference">The spatial reference to inspect</param>
        /// <returns>A geographic coordinate system</returns>
        private static ESRI.ArcGIS.Geometry.ISpatialReference GetGCSSpatialReference(ISpatialReference
                ipSpatialReference)
        {
            if (ipSpatialReference is IGeographicCoordinateSystem) { return ipSpatialReference; }

            var pcs = ipSpatialReference as IProjectedCoordinateSystem;
            if (pcs != null)
            {
                // A projected system's own GCS keeps the datum of the input; only when none is
                // found is a new GCS created.
                if (pcs.GeographicCoordinateSystem != null) { return pcs.GeographicCoordinateSystem; }
            }

            // CreateGeographicCoordinateSystem ignores its argument and always returns WGS 84.
            return CreateGeographicCoordinateSystem(esriSRGeoCSType.esriSRGeoCS_GRS1980);
        }

        /// <summary>This function converts an IPoint to lat long (radians)</summary>
        private static void PointToLatLon(ESRI.ArcGIS.Geometry.IPoint point, out double lat, out double lon)
        {
            lat = -999.999;
            lon = -999.999;

            if (!(point.SpatialReference is ESRI.ArcGIS.Geometry.IGeographicCoordinateSystem)) { throw new Exception("ESRI.ArcGIS.Geometry.IPoint is not a geographic coordinate system."); }
            try
            {
                // Coordinates are read as decimal degrees, so a GCS whose angular unit is not
                // degrees would be misread.
                lat = ConvertAngle(point.Y, DecimalDegreeUnits, esriDirectionUnits.esriDURadians);
                lon = ConvertAngle(point.X, DecimalDegreeUnits, esriDirectionUnits.esriDURadians);
            }
            catch (Exception ex) { throw ex; }
        }



        /// <summary>
        /// The function pulls internal parameters from a geographic coordinate system.
        /// This is used when calculating distance, azimuth, from and to points along an ellipsoid
        /// </summary>
        private static void GetGeodeticParameters(IGeographicCoordinateSystem ipGCS
            , out double dblSemiMajorAxis
            , out double dblEccentricity
            , out double dblSemiMinorAxis
            , out double dblFlattening)
        {

            dblSemiMajorAxis = ipGCS.Datum.Spheroid.SemiMajorAxis;

            dblSemiMinorAxis = ipGCS.Datum.Spheroid.SemiMinorAxis;

            dblFlattening = ipGCS.Datum.Spheroid.Flattening;

            // First eccentricity from flattening: e = sqrt(f(2 - f)); callers square it again
            // before passing it to the projection engine.
            dblEccentricity = Math.Sqrt(dblFlattening * (2 - dblFlattening));

        }



        public static double NormalizeRadians0To2pi(double dblRadians)
        {
            return NormalizeAngle(dblRadians, 0d, 2 * Math.PI);
        }



        public static double ConvertAngle(double dblAngle, esriDirectionUnits enumInUnits, esriDirectionUnits enumOutUnits)
        {
            if (enumInUnits == enumOutUnits) { return dblAngle; }

            switch (enumInUnits)
            {
                case DecimalDegreeUnits:
                    switch (enumOutUnits)
                    {
                        case esriDirectionUnits.esriDURadians:
                            return DegreesToRadians(dblAngle);
                        case esriDirectionUnits.esriDUGradians:
                        case esriDirectionUnits.esriDUGons:
                            // 1 degree = 10/9 gon, so 90 degrees gives 100 gons.
                            return (10d / 9) * dblAngle;
                    }
                    break;
                case esriDirectionUnits.esriDURadians:
                    switch (enumOutUnits)
                    {
                        case DecimalDegreeUnits:
                            return RadiansToDegrees(dblAngle);
                        case esriDirectionUnits.esriDUGradians:
                        case esriDirectionUnits.esriDUGons:
                            // pi radians = 200 gons, so pi/2 gives 100.
                            return 200d / Math.PI * dblAngle;
                    }
                    break;
                case esriDirectionUnits.esriDUGradians:
                case esriDirectionUnits.esriDUGons:
                    switch (enumOutUnits)
                    {
                        case DecimalDegreeUnits:
                            return 9.0 / 10 * dblAngle;
                        case esriDirectionUnits.esriDURadians:
                            return (Math.PI / 200.0) * dblAngle;
                    }
                    if (enumOutUnits == esriDirectionUnits.esriDUGradians || enumOutUnits == esriDirectionUnits.esriDUGons)
                    {
                        return dblAngle;
                    }
                    break;
            }
            // -1 is returned for any unit pair not handled, which is also a valid angle, so
            // callers cannot tell it apart from a real result.
            return -1.0d;
        }


        /// <summary>
        /// This function returns the coordinates of a point that reside at a given distance and azimuth away from the from point.
        /// </summary>
        /// <see cref="BuildLine"/>
        /// <ex>
        /// IPoint ipMovedPoint = Forward(latPoint, 35.62, 5000, esriDURadians, esriKilometers);
        /// </ex>
        /// <param name="ipStartPoint">The starting point <see cref="ESRI.ArcGIS.Geometry.IPoint"/></param>
        /// <param name="dblAzimuth">The azimuth direction from ipStartPoint to target point <see cref="System.Double"/></param>
        /// <param name="dblDistance">The distance from ipStartPoint to target point <see cref="System.Double"/></param>
        /// <param name="enumAngleUnits">The units for the azmimuth entered <see cref="ESRI.ArcGIS.esriSystem.esriDirectionUnits"/></param>
        /// <param name="enumDistanceUnits">The units for the distance entered <see cref="ESRI.ArcGIS.esriSystem.esriUnits"/></param>
        public static ESRI.ArcGIS.Geometry.IPoint Forward(IPoint ipStartPoint
            , double dblAzimuth
            , double dblDistance
            , esriDirectionUnits enumAngleUnits
            , esriUnits enumDistanceUnits)
        {
            IPoint ipEndPoint = null;
            try
            {
                // ipGGCSPoint is the IPoint projected into a Geographic Coordinate System (geo)
                IPoint ipGGCSPoint = ipStartPoint;

                // Check to see if ipInputPoint Spatial Reference is a Geographic Coord System
                // If it !is, try to find its Geograph Coord System
                // If not present, then define the defacto wgs84_GGCS
                if (!(ipStartPoint.SpatialReference is IGeographicCoordinateSystem))
                {
                    ipGGCSPoint = (ipStartPoint as IClone).Clone() as IPoint;
                    ipGGCSPoint.Project(GetGCSSpatialReference(ipStartPoint.SpatialReference));
                }

                PointToLatLon(ipGGCSPoint, out double dblStartLat, out double dblStartLon);

                double dblEndLat = 0;
                double dblEndLon = 0;

                // The projection engine works in radians
                dblAzimuth = ConvertAngle(dblAzimuth, enumAngleUnits, esriDirectionUnits.esriDURadians);
                // The exact value 2*pi is mapped to 0 before normalizing to [-pi, pi], because
                // NormalizeAngle returns in-bounds values untouched and 2*pi would otherwise be
                // folded through the modulo branch instead of landing on 0.
                if (dblAzimuth == (2 * Math.PI)) { dblAzimuth = 0; } //breaks the tolerance between 0 - 2PI
                // The projection engine call below takes the azimuth in the range -pi to pi, so a
                // 3*pi/2 (270 degree) input reaches it as -pi/2 after the modulo step.
                dblAzimuth = NormalizeAngle(dblAzimuth, -Math.PI, (Math.PI));

                dblDistance = GeodesyUtilities.ConvertDistance(dblDistance, enumDistanceUnits, esriUnits.esriMeters);

                double dblSemiMajorAxis;
                double dblSemiMinorAxis;
                double dblFlattening;
                double dblEccentricity;
                GetGeodeticParameters(ipGGCSPoint.SpatialReference as IGeographicCoordinateSystem, out dblSemiMajorAxis, out dblEccentricity, out dblSemiMinorAxis, out dblFlattening);
                // Despite its name this is the eccentricity squared passed to
                // pe_geodesic_coordinate; for WGS 84 (f about 1/298.257) it comes to about
                // 0.00669.
                double dblSemiMajorAxisSquared = dblEccentricity * dblEccentricity;



                double dblLat1;
                double dblLon1;

                dblLat1 = dblStartLat;
                dblLon1 = dblStartLon;

                ProjectionEngineWrapper.Forward(dblSemiMajorAxis, dblSemiMajorAxisSquared, dblLon1, dblLat1, dblDistance, dblAzimuth, ref dblEndLon, ref dblEndLat);

                // Convert the final lat/long to the required spatialreference, output IPoint

                // Sends the data to a pointer on the ipEndPoint IPoint
                LonLatToPoint(dblEndLon, dblEndLat, out ipEndPoint, ipGGCSPoint.SpatialReference);

                //Now project the endpoint, if necesssary, back to the ipInputPoint's Spatialreference
                if (!(ipStartPoint.SpatialReference is IGeographicCoordinateSystem))
                {
                    // The end point comes back in the start point's spatial reference; for
                    // geographic inputs it stays in that same GCS.
                    ipEndPoint.Project(ipStartPoint.SpatialReference);
                }
            }
            catch (Exception ex) { throw ex; }

            return ipEndPoint;
        }


        /// <summary>
        /// <para>This function translates a group of points by shifting their X and Y values.</para>
        /// </summary>
        public static void Geometry_TranslatePoints(ref IPointCollection ipInputCollection
            , double dblXShift
            , double dblYShift)
        {
            try
            {
                if (ipInputCollection != null)
                {
                    // The clone keeps the geometry type and spatial reference while all vertices
                    // are removed, then refilled with translated copies.
                    IPointCollection ipNewPoints = (ipInputCollection as IClone).Clone() as IPointCollection;
                    ipNewPoints.RemovePoints(0, ipInputCollection.PointCount);

                    object objMissing = Type.Missing;
                    IPoint ipPoint = null;
                    for (int i = 0; i < ipInputCollection.PointCount; i++)
                    {
                        ipPoint = ipInputCollection.get_Point(i);
                        // Each vertex fetched here is translated in place before it is copied into
                        // the new collection.
                        ipPoint = Geometry_TranslatePoint(ipPoint, dblXShift, dblYShift);
                        ipNewPoints.AddPoint(ipPoint, ref objMissing, ref objMissing);
                    }

                    ICurve ipCurve = null;
                    if ((ipCurve = ipNewPoints as ICurve) != null)
                    {
                        ICurve ipOriginalCurve = ipInputCollection as ICurve;
                        // For curves the end points are reassigned as well, so FromPoint and
                        // ToPoint match the shifted vertices.
                        ipCurve.FromPoint = Geometry_TranslatePoint(ipOriginalCurve.FromPoint, dblXShift, dblYShift);
                        ipCurve.ToPoint = Geometry_TranslatePoint(ipOriginalCurve.ToPoint, dblXShift, dblYShift);
                    }
                    ipInputCollection = ipNewPoints;
                }
            }
            catch (Exception ex) { throw ex; }
        }


        /// <summary>
        /// Normalizes an angle, bounded by the lower and upper parameters, with modulos.
        /// </summary>
        /// <param name="dblAngle">The angle to normalize.</param>
        /// <param name="dblLowerBound">The lower bound (inclusive)</param>
        /// <param name="dblUpperBound">The upper bound (inclusive)</param>
        /// <remarks> Recursive </remarks>
        /// <returns> An angle between the lower and upper bounds. This is an adapted modulo operator.</returns>
        public static double NormalizeAngle(double dblAngle, double dblLowerBound, double dblUpperBound)
        {
            double dblAngleToNormalize = dblAngle;
            // if the angle falls in the bounds, return it
            if (dblAngleToNormalize <= dblUpperBound && dblAngleToNormalize >= dblLowerBound) { return dblAngleToNormalize; }

            // if the angle is greater than the upper bound..
            else if (dblAngleToNormalize > dblUpperBound)
            {
                // the angle is really long, do some skipping around...
                if ((dblAngleToNormalize / dblUpperBound) > 2)
                {
                    return NormalizeAngle(dblAngleToNormalize % dblUpperBound, dblLowerBound, dblUpperBound);
                }

                // apply modulos
                else { return NormalizeAngle(dblLowerBound + (dblAngleToNormalize % dblUpperBound), dblLowerBound, dblUpperBound); }
            }

            // case less than the lower bound
            else if (dblAngleToNormalize < dblLowerBound)
            {
                // apply modulos
                return NormalizeAngle(dblUpperBound - (Math.Abs(dblAngleToNormalize) % dblUpperBound), dblLowerBound, dblUpperBound);
            }
            // Not reached for finite bounds; a NaN angle fails every comparison and lands here as
            // -1.
            return -1;
        }

        /// <summary>
        /// <para>This function creates an IPoint from a longitude and latitude (radians).
        /// This is returned in the spatial reference passed to the function. </para>
        /// </summary>
        /// <see cref="ESRI.ArcGIS.Geometry.IPoint"></see>
        private static void LonLatToPoint(double lon, double lat, out IPoint point
            , ISpatialReference spatialReference)
        {
            // Make sure the given output spatial reference is a geographic coordinate system
            if (!(spatialReference is IGeographicCoordinateSystem)) { throw new Exception("ESRI.ArcGIS.Geometry.ISpatialReference is not a geographic coordinate system."); }

            point = new PointClass();

            // have to convert. the IPoint I create will be treated as a decimal degree unit
            lon = ConvertAngle(lon, esriDirectionUnits.esriDURadians, DecimalDegreeUnits);
            lat = ConvertAngle(lat, esriDirectionUnits.esriDURadians, DecimalDegreeUnits);

            // define the spatial reference of this point...
            point.SpatialReference = spatialReference;

            // give this point the lat and long coordinates
            point.PutCoords(lon, lat);
        }

        /// <summary>This function normalizes an azimuth in any esriDirectionUnits unit into normal bounds</summary>
        public static double NormalizeAngle(double dblValue, esriDirectionUnits enumAngleUnits)
        {
            double normalDecimal = 0;
            switch (enumAngleUnits)
            {
                case DecimalDegreeUnits:
                    normalDecimal = NormalizeDegrees0To360(dblValue);
                    break;
                case esriDirectionUnits.esriDURadians:
                    normalDecimal = NormalizeRadians0To2pi(dblValue);
                    break;
                case esriDirectionUnits.esriDUGradians:
                case esriDirectionUnits.esriDUGons:
                    normalDecimal = NormalizeAngle(dblValue, 0, 400);
                    break;
            }

            // An unknown unit falls through and returns 0.
            return normalDecimal;
        }


        public static double NormalizeDegrees0To360(double dblDegrees)
        {
            return NormalizeAngle(dblDegrees, 0, 360);
        }


        public static IGeographicCoordinateSystem CreateGeographicCoordinateSystem(esriSRGeoCSType eunmGeoCSType)
        {
            // Create a spatial reference factory
            ISpatialReferenceFactory ipSpaceRefFactory;
            ipSpaceRefFactory = new SpatialReferenceEnvironmentClass();

            // Create a coordinate reference system...
            IGeographicCoordinateSystem ipGCS;
            ipGCS = ipSpaceRefFactory.CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            return ipGCS;
        }

        /// <summary>converts decimal degrees to radians </summary>
        /// <param name="dblAngle">In decimal degrees</param>
        public static double DegreesToRadians(double dblAngle)
        {
            // 4*atan(1) equals pi, so this multiplies by pi/180.
            return ((4 * Math.Atan(1)) / 180) * dblAngle;
        }

        /// <summary>converts radians to decimal degrees </summary>
        /// <param name="dblAngle">In radians</param>
        public static double RadiansToDegrees(double dblAngle)
        {
            return (180 / (4 * Math.Atan(1))) * dblAngle;
        }

        /// <summary>
        /// Returns an IPoint that is solely the normalized numberic representation of an IPoint.
        /// Works on GCS projections only. PCS points will return the input geometry.
        /// Does not adjust the spatial reference like IPoint.Project.
        /// </summary>
        /// <param name="ipPoint">IPoint to normalize</param>
        public static IPoint NormalizeCoordinates(IPoint ipPoint)
        {
            if (ipPoint.SpatialReference is IGeographicCoordinateSystem)
            {
                double newY = ipPoint.Y;
                double newX = ipPoint.X;
                // Latitude
                newY = NormalizeAngle(newY, -90.0, 90.0);
                // Longitude
                newX = NormalizeAngle(newX, -180.0, 180.0);
                // The input point is changed in place and returned.
                ipPoint.PutCoords(newX, newY);
            }
            return ipPoint;
        }


        /// <summary>
        /// <para>This function creates a circular polygon when passed a radius and a center point.
        /// </para>
        /// <para> The circle is created in that center's coordinate system. </para>
        /// <para>Note that the circular ring is constructed as a clockwise ring and thus may represent
        /// the "outer" shell of a polygon or the "inner" hole
        /// of a polygon, depending on how the ring is accessed.  To access the "outer" shell of the polygon,
        /// the ring must be reversed. </para>
        /// </summary>
        public static IPolygon ConstructCircle(IPoint ipCenterPoint, double dblRadius, esriUnits enumDistUnits)
        {
            dblRadius = GeodesyUtilities.ConvertDistance(dblRadius, enumDistUnits, esriUnits.esriMeters);

            return BuildCircle(dblRadius, ipCenterPoint);
        }



        /// <summary>
        /// Creates an IProjectedCoordinateSystem for the World Plate Carree projection (54001).
        /// </summary>
        /// <returns>An IProjectedCoordinateSystem.</returns>
        public static IProjectedCoordinateSystem CreateProjectedCoordinateSystem()
        {
            return CreateProjectedCoordinateSystem(esriSRProjCSType.esriSRProjCS_World_PlateCarree);
        }


        /// <summary>
        /// Creates an IProjectedCoordinateSystem from provided enumProjCSType and the corresponding Geographic
        /// Coordinate System.
        /// </summary>
        /// <param name="enumProjCSType">esriSRProjCSType</param>
        /// <returns>An IProjectedCoordinateSystem</returns>
        public static IProjectedCoordinateSystem CreateProjectedCoordinateSystem(esriSRProjCSType enumProjCSType)
        {
            ISpatialReferenceFactory ipSpaceRefFactory;
            ipSpaceRefFactory = new SpatialReferenceEnvironmentClass();
            IProjectedCoordinateSystem ipPCS = new ProjectedCoordinateSystemClass();
            // The factory's result replaces the new instance created above; resolution is built
            // from the horizon for both its GCS and the projection itself.
            ipPCS = ipSpaceRefFactory.CreateProjectedCoordinateSystem((int)enumProjCSType);
            ISpatialReferenceResolution pSpaceResRF2;
            pSpaceResRF2 = (ipPCS.GeographicCoordinateSystem) as ISpatialReferenceResolution;
            pSpaceResRF2.ConstructFromHorizon();

            pSpaceResRF2 = ipPCS as ISpatialReferenceResolution;
            pSpaceResRF2.ConstructFromHorizon();
            return ipPCS;

        }

    }
}
