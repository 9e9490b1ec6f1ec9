/*
 * Turns aeronautical boundary and route rows into ArcObjects geometry. CreateGeometry copies each
 * row's points, radius and shape code into AeroPolygon records and hands the array to
 * GeometryUtils.CreatePoly. GetGeometryForKZ266 takes a separate path: rows become ADDEGeometry
 * objects, opposite coincident pairs are offset, then GetSegmentCollection projects every point
 * into one projected system built around the average from point and appends line and arc vertices
 * to a polygon, which is closed, simplified if needed and projected back to the caller's
 * reference. BuildCircularArc, BuildMTRTurn and GenerateLineFromPoints build single arcs and lines
 * in a feature class's spatial reference.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo
{
   [ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
   [ComVisibleAttribute(true)]
   [GuidAttribute("4BAB6998-6CE4-469C-832F-96007D5CF303")]

    public class modGeometryUtilities
    {

       private const short m_lVERTEX_SPACING = 1000;
       private const short m_lMAX_NEW_SEGS = 500;
       private const short m_lMIN_NEW_SEGS = 15;
       /// <summary>
       /// Half the longitude range in degrees: GetMultiplier uses it as the span to size lines, and
       /// GenerateLineFromPoints as the gap beyond which two longitudes are adjusted by 360.
       /// </summary>
       private const double MAX_COORD_DIFF = 180.0;

        /// <summary>
        /// Each row becomes one AeroPolygon in table order; a point is set only when both its
        /// latitude and longitude columns are non-null, so a missing pair leaves that point unset.
        /// Any exception goes to the shared handler and null is returned.
        /// </summary>
        public static IGeometry CreateGeometry(DataTable Recordset, bool SelfIntersects = false)
        {
            try
            {
                List<AeroPolygon> oAeroPolyList = new List<AeroPolygon>();
                // XML Recordsets aren't writable, so we need to put it in  a List<> and then retun an array.

                Recordset.BeginInit();
                foreach (DataRow ParsedData in Recordset.Rows)
                {
                    AeroPolygon oAeroPoly = new AeroPolygon();

                    if ((!Utilities.GetValueIsNull(ParsedData["wgs_dlat1"])) && (!Utilities.GetValueIsNull(ParsedData["wgs_dlong1"])))
                    {
                        IPoint oPoint = new PointClass();
                        oPoint.X = Convert.ToDouble(ParsedData["wgs_dlong1"]);
                        oPoint.Y = Convert.ToDouble(ParsedData["wgs_dlat1"]);
                        oAeroPoly.FromPoint = oPoint;
                        oPoint = null;
                    }
                    if ((!Utilities.GetValueIsNull(ParsedData["wgs_dlat2"])) && (!Utilities.GetValueIsNull(ParsedData["wgs_dlong2"])))
                    {
                        IPoint oPoint = new PointClass();
                        oPoint.X = Convert.ToDouble(ParsedData["wgs_dlong2"]);
                        oPoint.Y = Convert.ToDouble(ParsedData["wgs_dlat2"]);
                        oAeroPoly.ToPoint = oPoint;
                        oPoint = null;
                    }
                    if ((!Utilities.GetValueIsNull(ParsedData["wgs_dlat0"])) && (!Utilities.GetValueIsNull(ParsedData["wgs_dlong0"])))
                    {
                        IPoint oPoint = new PointClass();
                        oPoint.X = Convert.ToDouble(ParsedData["wgs_dlong0"]);
                        oPoint.Y = Convert.ToDouble(ParsedData["wgs_dlat0"]);
                        oAeroPoly.CntrPoint = oPoint;
                        oPoint = null;
                    }
                    if ((!Utilities.GetValueIsNull(ParsedData["radius1"])))
                    {
                        oAeroPoly.Radius = Convert.ToDouble(ParsedData["radius1"]);
                    }
                    if ((!Utilities.GetValueIsNull(ParsedData["shape"])))
                    {
                        oAeroPoly.Shape = ParsedData["shape"].ToString();
                    }
                    oAeroPolyList.Add(oAeroPoly);
                }

                AeroPolygon[] AeroPolyArr = oAeroPolyList.ToArray();
                // The array is passed by ref, as CreatePoly's signature requires, and its polygon
                // is returned as is.
                IPolygon oArcPolygon = GeometryUtils.CreatePoly(ref AeroPolyArr, 300000L);
                return oArcPolygon;
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(typeof(modGeometryUtilities).Namespace, ex);
            }
            return null;
        }



        #region GetGeometryForKZ266
        /// <summary>
        /// Returns null when no segment was added, for example when the table holds only C or A
        /// rows or a single line row, because a line needs a following geometry for its end point.
        /// </summary>
        public static IGeometry GetGeometryForKZ266(DataTable recordset, ISpatialReference ipSpatialReference)
        {
            List<ADDEGeometry> geomList = GetGeometryListAsADDE(recordset);

            //  Fix overlaps
            foreach (var geom in geomList)
            {
                // ToList fixes the match set before any offset. For a coincident pair A then B,
                // visiting A offsets B; when B is visited its moved from point no longer matches,
                // so only B shifts. Because a line takes its end from the next geometry's from
                // point, the preceding line's end moves too.
                var coincidentPairs = geomList.Where(o => o.IsCoincident(geom)).ToList();
                foreach (var cp in coincidentPairs)
                {
                    cp.OffSet();
                }
            }

            IPolygon ipPoly = new PolygonClass();
            IProjectedCoordinateSystem3 ipCS = null;

            IPointCollection ipPointCollection = ipPoly as IPointCollection;
            ipCS = GetSegmentCollection(geomList, ipPointCollection, ipSpatialReference);
            IGeometry ipRetGeom = null;
            // Points were appended through IPointCollection, so SegmentCount tells whether
            // anything was drawn; zero skips closing and projecting and null is returned.
            if (((ISegmentCollection)ipPoly).SegmentCount > 0)
            {
                ipPoly.Close();
                ITopologicalOperator3 ipTop = ipPoly as ITopologicalOperator3;
                // SimplifyEx runs only when the topology operator reports the ring as not simple.
                if (!ipTop.IsSimple)
                {
                    IPolygon4 ipPoly4 = ipPoly as IPolygon4;
                    ipPoly4.SimplifyEx(true, true, true);
                }
                // The vertices are in the projected system from GetSegmentCollection, so that
                // system must be assigned before projecting back; assigning the input reference
                // instead would leave every vertex misplaced.
                ipPoly.SpatialReference = ipCS;
                ipPoly.Project(ipSpatialReference);
                ipRetGeom = ipPoly;
            }

            return ipRetGeom;
        }

        /// <summary>
        /// One ADDEGeometry per row in row order; that order decides which geometry's from point
        /// ends each line.
        /// </summary>
        private static List<ADDEGeometry> GetGeometryListAsADDE(DataTable recordset)
        {
            List<ADDEGeometry> retList = new List<ADDEGeometry>();
            recordset.BeginInit();
            foreach (DataRow ParsedData in recordset.Rows)
            {
                retList.Add(new ADDEGeometry(ParsedData));
            }
            return retList;
        }

        /// <summary>
        /// Appends vertices for each drawable geometry, in list order, to the polygon's point
        /// collection and returns the projected system every point was placed in. The system starts
        /// from the average from point; if that came back null, the first projected point supplies
        /// one.
        /// </summary>
        private static IProjectedCoordinateSystem3 GetSegmentCollection(List<ADDEGeometry> ipGeomList, IPointCollection ipSegmentCollection, ISpatialReference ipSpatialReference)
        {
            IProjectedCoordinateSystem3 ipProjCoordSys = GetPointAverageProjection(ipGeomList, ipSpatialReference);

            ISpatialReferenceFactory ipSpatialReferenceFactory = new SpatialReferenceEnvironmentClass();
            // Created once and passed to every BuildLine call.
            ILinearUnit ipLinearUnit = ipSpatialReferenceFactory.CreateUnit(9001) as ILinearUnit;

            // The multiplier comes from the input geographic reference, not from the projected
            // system.
            double lMaxCoordDiff = GetMultiplier(ipSpatialReference);
            object missing = Type.Missing;

            // The loop visits every geometry. A line segment takes its end point from the next
            // geometry's from point, so a line that is the last geometry is never drawn. Type "C"
            // and "A" geometries are neither lines nor "L"/"R" arcs, so no points are added for
            // them.
            for (int i = 0; i < ipGeomList.Count; i++)
            {
                if (ipGeomList[i].IsLine && i < ipGeomList.Count - 1)
                {
                    IPoint ipFromPoint = new PointClass();
                    IPoint ipToPoint = new PointClass();

                    ipProjCoordSys = PopulateAndProjectPoint(ipProjCoordSys, ipFromPoint, ipGeomList[i].FromPoint, ipSpatialReference);
                    ipProjCoordSys = PopulateAndProjectPoint(ipProjCoordSys, ipToPoint, ipGeomList[i + 1].FromPoint, ipSpatialReference);
                    // Only "H" lines are geodesic; every other line code, including "B", is built
                    // as a rhumb line.
                    esriGeodeticType ipGeodeticType = ipGeomList[i].Type == "H" ? esriGeodeticType.esriGeodeticTypeGeodesic : esriGeodeticType.esriGeodeticTypeRhumbLine;
                    IPolyline4 ipLine = ESRI.Production.Aeronautical.Engine.AIXM.GeodesyUtilities.BuildLine(ipFromPoint, ipToPoint, ipGeodeticType, ipLinearUnit, lMaxCoordDiff) as IPolyline4;

                    // H and B keep all vertices of the built line; any other line code keeps only
                    // its first and last point, giving one straight edge in the projected system.
                    if ((ipGeomList[i].Type == "H") || (ipGeomList[i].Type == "B"))
                    {
                        ipSegmentCollection.AddPointCollection(ipLine as IPointCollection);
                    }
                    else
                    {
                        ipSegmentCollection.AddPoint(ipLine.FromPoint, ref missing, ref missing);
                        ipSegmentCollection.AddPoint(ipLine.ToPoint, ref missing, ref missing);
                    }

                    // The COM objects are released at once rather than at garbage collection, so
                    // none of them may be used after this point.
                    Marshal.FinalReleaseComObject(ipLine);
                    ipLine = null;

                    Marshal.FinalReleaseComObject(ipToPoint);
                    ipToPoint = null;

                    Marshal.FinalReleaseComObject(ipFromPoint);
                    ipFromPoint = null;
                }
                else if ((ipGeomList[i].Type == "L") || (ipGeomList[i].Type == "R"))
                {
                    IPoint ipFromPoint = new PointClass();
                    IPoint ipToPoint = new PointClass();
                    IPoint ipCenterPoint = new PointClass();

                    ipProjCoordSys = PopulateAndProjectPoint(ipProjCoordSys, ipFromPoint, ipGeomList[i].FromPoint, ipSpatialReference);
                    ipProjCoordSys = PopulateAndProjectPoint(ipProjCoordSys, ipToPoint, ipGeomList[i].ToPoint, ipSpatialReference);
                    ipProjCoordSys = PopulateAndProjectPoint(ipProjCoordSys, ipCenterPoint, ipGeomList[i].CenterPoint, ipSpatialReference);

                    IPolyline4 ipArcLine = ESRI.Production.Aeronautical.Engine.AIXM.GeodesyUtilities.BuildArcFromPoints(ipGeomList[i].Type == "R", ipFromPoint, ipToPoint, ipCenterPoint) as IPolyline4;

                    ipSegmentCollection.AddPointCollection(ipArcLine as IPointCollection);
            
                    Marshal.FinalReleaseComObject(ipArcLine);
                    ipArcLine = null;

                    Marshal.FinalReleaseComObject(ipToPoint);
                    ipToPoint = null;

                    Marshal.FinalReleaseComObject(ipFromPoint);
                    ipFromPoint = null;

                    Marshal.FinalReleaseComObject(ipCenterPoint);
                    ipCenterPoint = null;
                }
            }
            return ipProjCoordSys;
        }

        /// <summary>
        /// Places the point in the input reference and projects it into ipCS. When ipCS is null the
        /// projection GetProjection derives from this point becomes the system for it and for every
        /// later point, which is why callers reassign their variable from the return value.
        /// </summary>
        private static IProjectedCoordinateSystem3 PopulateAndProjectPoint(IProjectedCoordinateSystem3 ipCS, IPoint ipCenterPoint, ADDEPoint oCenterPoint, ISpatialReference ipSpatialReference)
        {
            ipCenterPoint.PutCoords(oCenterPoint.Longitude, oCenterPoint.Latitude);
            ipCenterPoint.SpatialReference = ipSpatialReference;
            if (ipCS == null)
            {
                ipCenterPoint.Project(ipSpatialReference);
                ipCS = ESRI.Production.Aeronautical.Engine.AIXM.GeodesyUtilities.GetProjection(ipCenterPoint);
            }
            ipCenterPoint.Project(ipCS);
            return ipCS;
        }

        /// <summary>
        /// Returns 1.0 when no reference is given; otherwise the reference must be geographic,
        /// because the cast result is used directly. Example: for a degree-based system
        /// RadiansPerUnit is π/180, so lMaxCoord = (π/180)/π × 180 = 1, and the result is the meter
        /// length of one decimal degree.
        /// </summary>
        private static double GetMultiplier(ISpatialReference _spatialReference)
        {
            double lMaxCoordDiff = 1.0;
            if (_spatialReference != null)
            {
                // Get multiplier to account for the Global Functions BuildValidArc functions not normalizing 
                //   lat/long to -180/180 world. This dynamically sets a value to size the line correctly
                IAngularUnit ipAU = (_spatialReference as IGeographicCoordinateSystem).CoordinateUnit;
                double dRadiansPerUnit = ipAU.RadiansPerUnit;
                double lMaxCoord = dRadiansPerUnit / System.Math.PI * MAX_COORD_DIFF;
                ESRI.ArcGIS.esriSystem.IUnitConverter ipUnitConverter = new ESRI.ArcGIS.esriSystem.UnitConverterClass();
                lMaxCoordDiff = ipUnitConverter.ConvertUnits(lMaxCoord, ESRI.ArcGIS.esriSystem.esriUnits.esriDecimalDegrees, ESRI.ArcGIS.esriSystem.esriUnits.esriMeters);
            }
            return lMaxCoordDiff;
        }

        /// <summary>
        /// avgLat and avgLon hold sums until divided by count. Only from points are averaged, so
        /// each geometry needs one and the list must not be empty. Example: from points at (10, 50)
        /// and (12, 52) give a center of (11, 51), around which GetProjection builds the system.
        /// </summary>
        private static IProjectedCoordinateSystem3 GetPointAverageProjection(List<ADDEGeometry> geomList, ISpatialReference ipSpatialReference)
        {
            double avgLat = geomList.Sum(p => p.FromPoint.Latitude);
            double avgLon = geomList.Sum(p => p.FromPoint.Longitude);
            double count = geomList.Count;
            double newLon = avgLon / count;
            double newLat = avgLat / count;

            IPoint ipCenterPoint = new PointClass();
            ipCenterPoint.PutCoords(newLon, newLat);
            ipCenterPoint.SpatialReference = ipSpatialReference;
            return ESRI.Production.Aeronautical.Engine.AIXM.GeodesyUtilities.GetProjection(ipCenterPoint);
        }
        #endregion

        /// <summary>
        /// Projects clones of both points into a world azimuthal equidistant system centred on the
        /// from point and builds the arc there. If half the chord exceeds the radius no arc can
        /// span the points, so the radius is raised to it, giving a half circle. The arc is
        /// projected back to the from point's reference; on any exception the handler runs and null
        /// is returned.
        /// </summary>
        public static ICircularArc BuildCircularArc(IPoint pFromPoint, IPoint pToPoint, bool bIsCCW, double dRadius, bool bIsMinor)
        {
            try
            {
                ISpatialReferenceFactory2 oSRF = new SpatialReferenceEnvironmentClass();
                IProjectedCoordinateSystem2 oPCS;

                oPCS = (IProjectedCoordinateSystem2)oSRF.CreateProjectedCoordinateSystem((int)esriSRProjCS4Type.esriSRProjCS_WorldAzimuthalEquidistant);
                // Centring on the from point puts it at (0, 0), which the length formula below
                // relies on.
                oPCS.set_CentralMeridian(true, pFromPoint.X);                                       // True Origin (Mid point)
                oPCS.LatitudeOfOrigin = pFromPoint.Y;

                // These two points will be used as temporary points in the calculations, so they will be cloned
                // to eliminate the risk of destroying the originals
                ESRI.ArcGIS.esriSystem.IClone pClone;
                pClone = pFromPoint as ESRI.ArcGIS.esriSystem.IClone;
                IPoint pCurrentPoint = (IPoint)pClone.Clone();
                pCurrentPoint.Project(oPCS);

                pClone = null;
                pClone = pToPoint as ESRI.ArcGIS.esriSystem.IClone;
                IPoint pNextPoint = (IPoint)pClone.Clone();
                pNextPoint.Project(oPCS);

                // Half the distance from the origin to the projected to point. Example: a to point
                // at (3000, 4000) m gives a 5000 m chord and dLength 2500 m, so a 2000 m radius
                // would be raised to 2500 m.
                double dLength = System.Math.Pow(System.Math.Pow(pNextPoint.X, 2) + System.Math.Pow(pNextPoint.Y, 2), 0.5) / 2;

                if (dLength > dRadius)
                {
                    // Warning the radius is too small
                    modGlobalVars.g_Debugger.AddIndent();
                    modGlobalVars.g_Debugger.PrintDebug("Radius (" + dRadius.ToString() + ") was not big enough. Adjusted to " + dLength.ToString());
                    dRadius = dLength;
                    modGlobalVars.g_Debugger.RemoveIndent();
                }

                ICircularArc pNewArc = new CircularArcClass();
                pNewArc.SpatialReference = oPCS;
                IConstructCircularArc2 constructCircularArc = (IConstructCircularArc2)pNewArc;

                constructCircularArc.ConstructEndPointsRadius(pCurrentPoint, pNextPoint, bIsCCW, dRadius, bIsMinor);
                IPoint pDebugPnt = (IPoint)pNewArc.ToPoint;
                pDebugPnt.Project(pToPoint.SpatialReference);

                // Projecting back puts the arc in the same reference as the input from point.
                pNewArc.Project(pFromPoint.SpatialReference);
                return pNewArc;
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(typeof(modGeometryUtilities).Namespace, ex);
            }
            return null;
        }




        /// <summary>
        /// Construct an MTR Turn Point by Rotating Left or Right
        /// </summary>
        /// <param name="Flds">The Current Record</param>
        /// <param name="pFromPoint">The Starting Point</param>
        /// <param name="pToPoint">The Ending Point</param>
        /// <param name="FC">The FeatureClass to Operate On</param>
        /// <returns></returns>
        public static IPolyline BuildMTRTurn(DataRow Flds, IPoint pFromPoint, IPoint pToPoint, IFeatureClass FC)
        {
            ICircularArc pCircularArc;
            ESRI.ArcGIS.Geometry.ICurve oCurve;
            ESRI.ArcGIS.Geometry.ISegment oSeg;
            ESRI.ArcGIS.Geometry.ISegmentCollection oSegCal;
            ISpatialReference pSR;
            IGeoDataset FDS;
            ILine pOriginal = new LineClass();
            try
            {
                // The points receive the dataset's reference without being projected, so their
                // coordinates must already be in it; the caller's point objects are changed.
                FDS = (IGeoDataset)FC.FeatureDataset;
                pSR = FDS.SpatialReference;

                pFromPoint.SpatialReference = pSR;
                pToPoint.SpatialReference = pSR;

                pOriginal.SpatialReference = pSR;

                pCircularArc = new CircularArcClass();
                pCircularArc.SpatialReference = pSR;

                bool bIsCCW;
                // Only an explicit "L" gives a counter-clockwise arc; null or any other value
                // gives clockwise.
                if ((!Utilities.GetValueIsNull(Flds["turn_direct"])) && (Flds["turn_direct"].ToString() == "L"))
                    bIsCCW = true;
                else
                    bIsCCW = false;


                // Default 
                bool bIsMinor = true;

                // In nm. Must convert to meters.
                double dRadius = Convert.ToDouble(Flds["turn_radius"]) * 1852.0;
                // A minor arc is tried first and, if BuildCircularArc returns null, a major arc; a
                // second null logs the client_key and returns null. Example: turn_radius 2 becomes
                // 3704 m.
                pCircularArc = BuildCircularArc(pFromPoint, pToPoint, bIsCCW, dRadius, bIsMinor);
                if (pCircularArc == null)
                {
                    bIsMinor = false;
                    pCircularArc = BuildCircularArc(pFromPoint, pToPoint, bIsCCW, dRadius, bIsMinor);
                    if (pCircularArc == null)
                    {
                        modGlobalVars.g_Debugger.PrintDebug("COULD NOT CREATE ARC FOR " + Flds["client_key"].ToString());
                        modGlobalVars.g_Debugger.RemoveIndent();
                        return null;
                    }
                }

                ESRI.ArcGIS.Geometry.IPolyline oPolyLine;

                // The arc becomes the only segment of a new polyline, which is returned.
                oSegCal = new ESRI.ArcGIS.Geometry.PolylineClass();
                oCurve = (ESRI.ArcGIS.Geometry.ICurve)pCircularArc;
                oCurve.SpatialReference = pSR;

                oSeg = (ESRI.ArcGIS.Geometry.ISegment)oCurve;
                oSeg.SpatialReference = pSR;

                object missing = Type.Missing;
                oSegCal.AddSegment(oSeg, ref missing, ref missing);
                oPolyLine = (ESRI.ArcGIS.Geometry.IPolyline)oSegCal;
                return oPolyLine;
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(typeof(modGeometryUtilities).Namespace, ex);
            }
            finally
            {
                // The finally block runs after the return value is chosen, so clearing these
                // locals does not change the result.
                pCircularArc = null;
                oCurve = null;
                oSeg = null;
                oSegCal = null;
                pSR = null;
                FDS = null;
                pOriginal.GeoNormalize();
            }
            return null;
        }

        /// <summary>
        /// Both points get the dataset's reference. When their longitudes differ by more than
        /// MAX_COORD_DIFF, a negative longitude gets 360 added before GeoNormalize runs, and a
        /// longitude of exactly 180 is set to 179.999. Example: -170 and 170 differ by 340, so the
        /// from point is set to 190 before normalizing.
        /// </summary>
        public static IPolyline GenerateLineFromPoints(IPoint pFromPoint, IPoint pToPoint, IFeatureClass FC)
        {
            ISpatialReference pSR;
            IGeoDataset FDS;
            IPolyline oPolyLine;
            try
            {
                FDS = (IGeoDataset)FC.FeatureDataset;
                pSR = FDS.SpatialReference;

                pFromPoint.SpatialReference = pSR;
                pToPoint.SpatialReference = pSR;

                oPolyLine = new PolylineClass();
                oPolyLine.SpatialReference = pSR;

                double dDiff;
                if (pFromPoint.X < pToPoint.X)
                    dDiff = pToPoint.X - pFromPoint.X;
                else
                    dDiff = pFromPoint.X - pToPoint.X;

                if ((dDiff > MAX_COORD_DIFF) && (pFromPoint.X < 0.0))
                    pFromPoint.X = 360.0 + pFromPoint.X;
                if (pFromPoint.X == 180.0)
                    pFromPoint.X = 179.999;
                pFromPoint.GeoNormalize();

                // dDiff was computed from the original longitudes, so changing the from point does
                // not change this test.
                if ((dDiff > MAX_COORD_DIFF) && (pToPoint.X < 0.0))
                    pToPoint.X = 360.0 + pToPoint.X;
                if (pToPoint.X == 180.0)
                    pToPoint.X = 179.999;
                pToPoint.GeoNormalize();

                oPolyLine.FromPoint = pFromPoint;
                oPolyLine.ToPoint = pToPoint;
                return oPolyLine;
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(typeof(modGeometryUtilities).Namespace, ex);
            }
            finally
            {
                pSR = null;
                FDS = null;
                // Setting oPolyLine to null here does not affect the value already returned.
                oPolyLine = null;
            }
            return null;
        }

    }
}
