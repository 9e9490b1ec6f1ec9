/*
 * Builds offset polygons along line geometry and derives names from topology parent features.
 * GetNewPolygonsFromGeometry first calls UpdateSegmentCollection, which generalizes the line and
 * merges segments running the same way. It then walks the segments, building one quadrilateral per
 * segment between the line and its offset miter points, each paired with a bearing. GetNameList
 * reads names, types, exclusion codes and a GUID from parent features, normalizing names with
 * GetPrimaryName and reading fields through GetValue; GetNameString joins the resulting list.
 * Every method except GetValue catches exceptions, passes them to ExceptionHandler and returns
 * whatever it built up to the failure.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataSourcesRaster;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.AnalysisTools;
using System.Windows.Forms;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    class SUAEngine
    {

        #region " Member Variables "

        private const string c_strFeatureDatasetName = "SUA";

        /// <summary>
        /// Terms GetPrimaryName replaces with a single space in uppercased names. Order matters:
        /// the combined "(LOW, HIGH)" forms come before "(LOW)" and the bare " LOW" and " HIGH".
        /// This removes a combined tag whole instead of leaving pieces such as "(LOW, )" behind.
        /// </summary>
        private static List<string> m_strReplaceList = new List<string>() { " NORTH ", " SOUTH ", " EAST ", " WEST ", "(LOW, HIGH)", "(LOW,HIGH)", "(LOW)", "(HIGH)", " LOW", " HIGH" };

        #endregion

        #region " Public Methods "

        /// <summary>
        /// Builds one offset quadrilateral for each segment of the generalized line, plus the outer
        /// ring of all miter points. The bearing list pairs one-to-one with the polygon list.
        /// Returns false when a polygon needed simplifying, a bisector came out empty or an
        /// exception is handled.
        /// </summary>
        public static bool GetNewPolygonsFromGeometry(IGeometry ipLineGeometry, double dblOffsetDistance, double dblGeneralize, bool blnIsZAware, ISpatialReference ipOriginalSpatialReference, ISpatialReference ipNewSpatialReference, out List<IPolygon> ipNewPolygonList, out List<double> ipAngleList)
        {
            // The output lists are created before the try. On any early false return the caller
            // still gets non-null lists, holding whatever polygons were built so far.
            ipNewPolygonList = new List<IPolygon>();
            ipAngleList = new List<double>();
            try
            {
                IPointCollection ipPolygon;
                ISegmentCollection ipSegments;
                ICurve ipCurve;
                ISegment ipPreviousSegment = null;
                ISegment ipCurrentSegment = null;
                ISegment ipNextSegment = null;
                IEnumSegment ipEnumSeg;
                int iPart, iSegment;
                IPoint pNewPoint = null;
                IConstructPoint ipConstructPoint;
                IPoint ipPoint;
                IPolygon ipNewPoly;
                IPointCollection pPointCollection2;
                IPolygon pPolygon3;
                ILine pCurrentLine_Original;
                bool blnPolygonSimple = true;


                ipPolygon = new PolygonClass();
                // UpdateSegmentCollection generalizes ipLineGeometry itself, so this call changes
                // the caller's geometry.
                ipSegments = UpdateSegmentCollection(ipLineGeometry, dblGeneralize);
                ipCurve = ipLineGeometry as ICurve;

                ipEnumSeg = ipSegments.EnumSegments;
                ipEnumSeg.Reset();
                iPart = 0;
                iSegment = 0;

                // The enumerator is read one segment ahead: holding both current and next lets
                // each miter point use the vertex the two segments share.
                ipEnumSeg.Next(out ipCurrentSegment, ref iPart, ref iSegment);
                ipEnumSeg.Next(out ipNextSegment, ref iPart, ref iSegment);

                IPoint ipLastMiterPoint = null;

                // For a closed line the last segment acts as the previous one. The start vertex
                // then gets a mitered join between the last and first segments instead of a square
                // end.
                if (ipCurve.IsClosed)
                {
                    ipPreviousSegment = ipSegments.get_Segment(ipSegments.SegmentCount - 1);
                }

                ipConstructPoint = new PointClass();

                if (ipPreviousSegment == null)
                {
                    // Open line: the first offset point lies the offset distance from the start
                    // point, perpendicular to the first segment, on the side selected by the last
                    // argument.
                    ipConstructPoint.ConstructPerpendicular(ipCurrentSegment, esriSegmentExtension.esriNoExtension, ipCurrentSegment.FromPoint, dblOffsetDistance, true);
                }
                else
                {
                    // The bisector point fixes only a direction here. It is pushed further out
                    // along the bisector below, so that both offset edges meet at it.
                    ipConstructPoint.ConstructAngleBisector(ipPreviousSegment.FromPoint, ipCurrentSegment.FromPoint, ipCurrentSegment.ToPoint, dblOffsetDistance, false);

                    //Test our miter point and adjust for large angles
                    double dblPreviousAngle_Original = ((ILine)ipPreviousSegment).Angle;
                    double dblCurrentAngle_Original = ((ILine)ipCurrentSegment).Angle;
                    double dblPreviousAngleDegrees_Original = MathUtilities.RadiansToDegrees(dblPreviousAngle_Original);
                    double dblCurrentAngleDegrees_Original = MathUtilities.RadiansToDegrees(dblCurrentAngle_Original);

                    //Create the bisector line
                    IPoint test = (IPoint)((IClone)ipConstructPoint).Clone();
                    ILine bisectorLine = new LineClass();
                    bisectorLine.FromPoint = ipCurrentSegment.FromPoint;
                    bisectorLine.ToPoint = test;

                    double dblTestLineLength = 0;
                    IConstructAngle ipLongLineConstructAngle = new GeometryEnvironmentClass();
                    ipConstructPoint.ConstructAlong(bisectorLine, esriSegmentExtension.esriExtendAtFrom, dblOffsetDistance, false);
                    double dblBisectorConstructAngle = ipLongLineConstructAngle.ConstructThreePoint(ipPreviousSegment.FromPoint, ipCurrentSegment.FromPoint, test);
                    double dblBisectorConstructAngle_Degrees = MathUtilities.RadiansToDegrees(dblBisectorConstructAngle);
                    // Distance along the bisector that keeps the point the offset distance from
                    // both segments: the offset divided by the sine of the angle between the
                    // incoming segment and the bisector. Example: a 90-degree corner gives a
                    // 45-degree half-angle, so an offset of 10 places the miter point about 14.14
                    // from the vertex.
                    dblTestLineLength = System.Math.Abs(dblOffsetDistance / System.Math.Sin(dblBisectorConstructAngle));
                    // This ConstructAlong sets the miter point actually used, replacing the point
                    // constructed at the plain offset distance just above.
                    ipConstructPoint.ConstructAlong(bisectorLine, esriSegmentExtension.esriExtendAtFrom, dblTestLineLength, false);

                    IConstructLine pLineTest = new LineClass();
                    pLineTest.ConstructAngleBisector(ipPreviousSegment.FromPoint, ipCurrentSegment.FromPoint, ipCurrentSegment.ToPoint, dblOffsetDistance, false);
                    test = (IPoint)((IClone)ipConstructPoint).Clone();
                    // For a closed line this start miter is also kept as the final ring point, so
                    // the outer ring closes on the same spot.
                    ipLastMiterPoint = (IPoint)ipConstructPoint;
                    bisectorLine.ToPoint = ipLastMiterPoint;
                }

                ipPoint = (IPoint)ipConstructPoint;

                ipPolygon.AddPoint(ipPoint);

                while (ipNextSegment != null)
                {
                    IConstructPoint ipNextConstructPoint = new PointClass();

                    // A copy of the current segment is tagged with the input reference and
                    // projected to the new one, only to measure its angle for the bearing. A
                    // projection failure is ignored, and the angle then comes from the copy as it
                    // stands.
                    ILine pCurrentLine_Original2 = ((ILine)((IClone)ipCurrentSegment).Clone());
                    pCurrentLine_Original2.SpatialReference = ipOriginalSpatialReference;
                    try { pCurrentLine_Original2.Project(ipNewSpatialReference); }
                    catch { }
                    double dblCurrentAngle_Original2 = ((ILine)ipCurrentSegment).Angle;
                    double dblNextAngle_Original2 = ((ILine)ipNextSegment).Angle;
                    double dblCurrentAngleDegrees_Original2 = MathUtilities.RadiansToDegrees(dblCurrentAngle_Original2);
                    double dblNextAngleDegrees_Original2 = MathUtilities.RadiansToDegrees(dblNextAngle_Original2);

                    // When the current and next segments point within 0.01 radians of each other,
                    // the window slides one segment forward. The current segment then gets no
                    // quadrilateral of its own. This does not happen when the next segment is the
                    // last one.
                    if (System.Math.Abs(dblCurrentAngle_Original2 - dblNextAngle_Original2) < 0.01)
                    {
                        if (iSegment != ipSegments.SegmentCount - 1)
                        {
                            if (ipPreviousSegment != null) { Marshal.ReleaseComObject(ipPreviousSegment); }
                            ipPreviousSegment = null;
                            ipPreviousSegment = ((IClone)ipCurrentSegment as IClone).Clone() as ISegment;
                            Marshal.ReleaseComObject(ipCurrentSegment);
                            ipCurrentSegment = null;
                            ipCurrentSegment = ((IClone)ipNextSegment as IClone).Clone() as ISegment;
                            Marshal.ReleaseComObject(ipNextSegment);
                            ipNextSegment = null;
                            ipEnumSeg.Next(out ipNextSegment, ref iPart, ref iSegment);
                        }
                    }

                    // Miter point at the vertex shared by current and next, from the bisector
                    // through current start, current end and next end.
                    ipNextConstructPoint.ConstructAngleBisector(ipCurrentSegment.FromPoint, ipCurrentSegment.ToPoint, ipNextSegment.ToPoint, dblOffsetDistance, false);
                    pNewPoint = ((IClone)ipNextConstructPoint).Clone() as IPoint;

                    //If the points are actually the same most likely we have a reflex angle, so use the other side
                    if (pNewPoint.IsEmpty)
                    {
                        ipNextConstructPoint.ConstructAngleBisector(ipCurrentSegment.FromPoint, ipCurrentSegment.ToPoint, ipNextSegment.FromPoint, dblOffsetDistance, false);
                        pNewPoint = ((IClone)ipNextConstructPoint).Clone() as IPoint;
                    }

                    //Empty so let's skip processing
                    if (pNewPoint.IsEmpty)
                    {
                        // Returning here leaves the polygons already added in the output lists,
                        // but the last segment and the simplicity checks are skipped.
                        return false;
                    }

                    //Create the bisector line
                    ILine bisectorLine = new LineClass();
                    bisectorLine.FromPoint = ipCurrentSegment.ToPoint;
                    bisectorLine.ToPoint = pNewPoint;

                    double dblTestLineLength = 0;
                    IConstructAngle ipLongLineConstructAngle = new GeometryEnvironmentClass();
                    ipNextConstructPoint.ConstructAlong(bisectorLine, esriSegmentExtension.esriExtendAtFrom, dblOffsetDistance, false);
                    double dblBisectorConstructAngle = ipLongLineConstructAngle.ConstructThreePoint(ipCurrentSegment.FromPoint, ipCurrentSegment.ToPoint, pNewPoint);
                    double dblBisectorConstructAngle_Degrees = MathUtilities.RadiansToDegrees(dblBisectorConstructAngle);
                    // Same offset-over-sine stretch as at the start vertex, with the angle
                    // measured at the current segment's end.
                    dblTestLineLength = System.Math.Abs(dblOffsetDistance / System.Math.Sin(dblBisectorConstructAngle));
                    ipNextConstructPoint.ConstructAlong(bisectorLine, esriSegmentExtension.esriExtendAtFrom, dblTestLineLength, false);

                    // Quadrilateral for the current segment: its two endpoints, then the new miter
                    // point and the previous one. The ring runs along the line and back along the
                    // offset side.
                    IPointCollection ipPolygon2 = new PolygonClass();
                    ipPolygon2.AddPoint(ipCurrentSegment.FromPoint);
                    ipPolygon2.AddPoint(ipCurrentSegment.ToPoint);
                    ipPolygon2.AddPoint((IPoint)ipNextConstructPoint);
                    ipPolygon2.AddPoint(ipPoint);
                    // The outer ring collects the miter points in the order they are made.
                    ipPolygon.AddPoint((IPoint)ipNextConstructPoint);
                    ipNewPoly = (IPolygon)ipPolygon2;
                    ipNewPoly.Close();

                    double dblPreviousAngle_Original = pCurrentLine_Original2.Angle;
                    double dblPreviousAngleDegree_Original = MathUtilities.RadiansToDegrees(dblPreviousAngle_Original);
                    // Bearing is the projected segment's angle in degrees plus 90, perpendicular
                    // to the segment. It is not wrapped into 0 to 360. Example: a segment at 0
                    // degrees gives 90, and one at 180 gives 270.
                    double dblBearingAngle_Original = dblPreviousAngleDegree_Original + 90;

                    // A projection failure is ignored, leaving the polygon as built.
                    try { ipNewPoly.Project(ipLineGeometry.SpatialReference); }
                    catch { }
                    // For Z-aware output, Z is switched on and every vertex is set to 0.
                    if (blnIsZAware)
                    {
                        ((IZAware)ipNewPoly).ZAware = true;
                        ((IZ)ipNewPoly).SetConstantZ(0);
                    }

                    ipNewPolygonList.Add(ipNewPoly);
                    // Each polygon and its bearing are added together, so index i of both lists
                    // always refers to the same segment.
                    ipAngleList.Add(dblBearingAngle_Original);

                    ipPoint = (IPoint)ipNextConstructPoint;
                    // The window slides by cloning: current and next are copied before their
                    // originals are released, so the segments still in use stay valid after the
                    // COM release.
                    if (ipPreviousSegment != null) { Marshal.ReleaseComObject(ipPreviousSegment); }
                    ipPreviousSegment = null;

                    ipPreviousSegment = ((IClone)ipCurrentSegment as IClone).Clone() as ISegment;
                    Marshal.ReleaseComObject(ipCurrentSegment);
                    ipCurrentSegment = null;

                    ipCurrentSegment = ((IClone)ipNextSegment as IClone).Clone() as ISegment;
                    Marshal.ReleaseComObject(ipNextSegment);
                    ipNextSegment = null;

                    ipEnumSeg.Next(out ipNextSegment, ref iPart, ref iSegment);
                }

                // Open line: the last offset point is taken perpendicular to the last segment at
                // its end point. A closed line reuses the start miter already held in
                // ipLastMiterPoint.
                if (!ipCurve.IsClosed)
                {
                    ipConstructPoint.ConstructPerpendicular(ipCurrentSegment, esriSegmentExtension.esriNoExtension, ipCurrentSegment.ToPoint, dblOffsetDistance, true);

                    ipLastMiterPoint = (IPoint)ipConstructPoint;
                }

                ipPolygon.AddPoint(ipLastMiterPoint);

                ipNewPoly = (IPolygon)ipPolygon;
                ipNewPoly.Close();

                // Final quadrilateral for the segment the loop stopped on, joining the previous
                // miter to the last offset point. For n segments with no parallel skips this gives
                // n polygons in all, and a single-segment line gives just this one.
                pPointCollection2 = new PolygonClass();
                pPointCollection2.AddPoint(ipCurrentSegment.FromPoint);
                pPointCollection2.AddPoint(ipCurrentSegment.ToPoint);
                pPointCollection2.AddPoint(ipLastMiterPoint);
                pPointCollection2.AddPoint(ipPoint);
                pPolygon3 = (IPolygon)pPointCollection2;
                pPolygon3.Close();

                pCurrentLine_Original = ((ILine)((IClone)ipCurrentSegment).Clone()) as ILine;
                pCurrentLine_Original.SpatialReference = ipOriginalSpatialReference;
                try { pCurrentLine_Original.Project(ipNewSpatialReference); }
                catch { }
                double dblPreviousAngle2 = ((ILine)ipCurrentSegment).Angle;
                double dblPreviousAngle2_Original = pCurrentLine_Original.Angle;
                double dblPreviousAngle2_Degree = MathUtilities.RadiansToDegrees(dblPreviousAngle2_Original);
                double dblBearingAngle = dblPreviousAngle2_Degree + 90;

                try { pPolygon3.Project(ipLineGeometry.SpatialReference); }
                catch { }
                if (blnIsZAware)
                {
                    ((IZAware)pPolygon3).ZAware = true;
                    ((IZ)pPolygon3).SetConstantZ(0);
                }

                ipNewPolygonList.Add(pPolygon3);
                ipAngleList.Add(dblBearingAngle);

                // Any non-simple polygon is simplified in place and remains in the list, but it
                // makes the method return false.
                for (int x = 0; x < ipNewPolygonList.Count; x++)
                {
                    if (!((ITopologicalOperator)ipNewPolygonList[x]).IsSimple)
                    {
                        blnPolygonSimple = false;
                        ((ITopologicalOperator)ipNewPolygonList[x]).Simplify();
                    }
                }

                // The outer ring is not added to the output and affects only the return value,
                // through this check.
                if (!((ITopologicalOperator)ipNewPoly).IsSimple)
                {
                    blnPolygonSimple = false;
                    ((ITopologicalOperator)ipNewPoly).Simplify();

                }

                return blnPolygonSimple;

            }
            catch (Exception ex)
            {
                // An exception is reported and becomes a false result; the out lists keep the
                // items added before the failure.
                ExceptionHandler.HandleException(typeof(SUAEngine).Namespace, ex);
                return false;
            }
        }

        /// <summary>
        /// Generalizes the line in place, then merges runs of consecutive segments whose direction
        /// is the same or reversed into single segments in a new polyline. If merging leaves
        /// exactly one segment, the generalized input collection is returned instead of the merged
        /// one.
        /// </summary>
        public static ISegmentCollection UpdateSegmentCollection(IGeometry ipLineGeometry, double dblGeneralize)
        {
            ISegmentCollection ipNewSegmentCollection = new PolylineClass();

            object missing1 = Type.Missing;
            object missing2 = Type.Missing;

            //Generalize feature
            ((IPolycurve)ipLineGeometry).Generalize(dblGeneralize);

            try
            {
                ISegmentCollection ipSegments;
                ipSegments = ipLineGeometry as ISegmentCollection;

                ISegment ipCurrentSegment = null;
                double dblCurrentLineAngle = 0;

                for (int i = 0; i < ipSegments.SegmentCount; i++)
                {
                    ISegment ipSegment;
                    ipSegment = ipSegments.get_Segment(i);

                    if (ipCurrentSegment == null)
                    {
                        ipCurrentSegment = ipSegment;
                        dblCurrentLineAngle = ((ILine)ipCurrentSegment).Angle;
                    }
                    else
                    {
                        double dblAngle = ((ILine)ipSegment).Angle;

                        // Two segments merge when their angles differ by less than 0.01 radians,
                        // or by about pi (3.14 within 0.01). Example: angles 0, 0.005 and 1.57
                        // give two output segments, the first spanning the first two inputs.
                        if (System.Math.Abs(dblAngle - dblCurrentLineAngle) < 0.01 || System.Math.Abs(System.Math.Abs(dblAngle - dblCurrentLineAngle) - 3.14) < 0.01)
                        {
                            // Merging extends the run's first segment to end where this segment
                            // ends, so the vertices inside the run are dropped.
                            ipCurrentSegment.ToPoint = ipSegment.ToPoint;
                        }
                        else
                        {
                            // A change of direction closes the current run and starts a new one at
                            // this segment.
                            ipNewSegmentCollection.AddSegment(ipCurrentSegment, ref missing1, ref missing2);
                            ipCurrentSegment = ipSegment;
                            dblCurrentLineAngle = dblAngle;
                        }
                    }
                }

                if (ipCurrentSegment != null)
                {
                    // The last run is added after the loop; an input with no segments leaves the
                    // new collection empty.
                    ipNewSegmentCollection.AddSegment(ipCurrentSegment, ref missing1, ref missing2);
                }

                if (ipNewSegmentCollection.SegmentCount == 1)
                {
                    return ipSegments;
                }
            }
            catch (Exception ex)
            {
                // A failure, such as a curved segment failing the ILine cast, is reported and the
                // segments collected so far are returned.
                ExceptionHandler.HandleException(typeof(SUAEngine).Namespace, ex);
            }

            return ipNewSegmentCollection;
        }

        /// <summary>
        /// Joins the names with ", ". TrimEnd strips every trailing comma and space, not just the
        /// last separator, so a final name ending in either character loses it as well. Example:
        /// ["A::MOA", "B::RA"] gives "A::MOA, B::RA", and an empty list gives an empty string.
        /// </summary>
        public static string GetNameString(List<string> ipParentList)
        {
            string strName = "";
            try
            {
                for (int i = 0; i < ipParentList.Count; i++)
                {
                    strName = strName + ipParentList[i] + ", ";
                }
                strName = strName.TrimEnd(", ".ToCharArray());
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(SUAEngine).Namespace, ex);
            }
            return strName;
        }

        /// <summary>
        /// Returns the normalized name of each topology parent feature as "name::type", skipping
        /// duplicates. blnHasExclusions becomes true if any parent has an exclusion code of 1.
        /// strMasterGUID takes the GFID of the first parent whose GFID is not empty.
        /// </summary>
        public static List<string> GetNameList(IEnumTopologyParent ipEnumTopologyParent, out bool blnHasExclusions, out string strMasterGUID)
        {
            List<string> ipParentList = new List<string>();
            blnHasExclusions = false;
            strMasterGUID = "";

            try
            {
                esriTopologyParent pParent;
                IFeature vFeature = null;
                pParent = ipEnumTopologyParent.Next();
                IFeatureClass ipFC = pParent.m_pFC;
                int iColumnIndex = -1;
                int iExclusionIndex = -1;
                int iTypeIndex = -1;
                int iGFIDIndex = -1;

                if (ipFC != null)
                {
                    // Field indexes come from the first parent's feature class and are reused for
                    // every later parent, so all parents must share this field layout.
                    iColumnIndex = ipFC.FindField("NAME_TXT");
                    iExclusionIndex = ipFC.FindField("EXCLUSIONAREA_CODE");
                    iTypeIndex = ipFC.FindField("TYPE_CODE");
                    iGFIDIndex = ipFC.FindField("GFID");
                }

                // The scan ends at the first parent whose feature class is null.
                while (ipFC != null)
                {
                    vFeature = ipFC.GetFeature(pParent.m_FID);
                    string vValue = GetValue<string>(vFeature, iColumnIndex);
                    // GetValue<short> unboxes directly, so the exclusion field must hold a 16-bit
                    // integer. A null value reads as 0, which counts as no exclusion.
                    short iValue = GetValue<short>(vFeature, iExclusionIndex);
                    string strType = GetValue<string>(vFeature, iTypeIndex);

                    blnHasExclusions = blnHasExclusions || (iValue == 1);

                    if (String.IsNullOrEmpty(strMasterGUID))
                    {
                        strMasterGUID = GetValue<string>(vFeature, iGFIDIndex);
                    }

                    if (vValue != null)
                    {
                        // MOA types, compared case-insensitively, are cut at their first space,
                        // while other types lose a letter suffix after the dash. A null type
                        // throws here, ending the scan with the names gathered so far.
                        string strParent = GetPrimaryName(vValue.ToString(), strType.ToUpper() == "MOA");
                        strParent = strParent + "::" + strType.ToString();
                        // Duplicates are compared on the combined name and type, so one name under
                        // two types is kept twice.
                        if (!String.IsNullOrEmpty(strParent) && !ipParentList.Contains(strParent)) 
                        { 
                            ipParentList.Add(strParent); 
                        }
                    }

                    Marshal.ReleaseComObject(vFeature);
                    vFeature = null;
                    Marshal.ReleaseComObject(ipFC);
                    ipFC = null;
                    pParent = ipEnumTopologyParent.Next();
                    ipFC = pParent.m_pFC;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(SUAEngine).Namespace, ex);
            }

            return ipParentList;
        }

        /// <summary>
        /// Normalizes a name in three passes. It collapses any single character standing between
        /// whitespace, uppercases the text and replaces the listed terms, then trims a trailing
        /// suffix. With blnUseSpace the name is cut at its first remaining space. Otherwise the
        /// letters following the digits after the first dash are removed. It returns an empty
        /// string on failure.
        /// </summary>
        public static string GetPrimaryName(string strName, bool blnUseSpace)
        {
            string strReturnValue = "";
            try
            {
                strName = strName.Trim();

                string x = "\\s+";
                x += ".";
                x += "\\s+";
                // The pattern is whitespace, any one character, then whitespace, so a lone dash or
                // letter between spaces becomes one space. Example: "ALPHA - BRAVO" becomes "ALPHA
                // BRAVO".
                string strSub = Regex.Replace(strName, x, " ");

                for (int i = 0; i < m_strReplaceList.Count; i++)
                {
                    // Terms written with a space on both sides only match inside the name, so a
                    // leading "NORTH" is kept.
                    strSub = strSub.ToUpper().Replace(m_strReplaceList[i], " ");
                }

                int iDashIndex = blnUseSpace ? strSub.IndexOf(" ") : strSub.IndexOf("-");
                bool blnFoundNumber = false;
                int iIndex = -1;
                int iCount = 0;

                // The scan covers the token after the separator, up to the next space. Characters
                // before the first digit are skipped and digits set blnFoundNumber. The first
                // non-digit after a digit sets iIndex, and iCount counts it and each later
                // non-digit.
                if (iDashIndex > -1) //Altitude exist
                {
                    for (int i = iDashIndex + 1; i < strSub.Length; i++)
                    {
                        string strLetter = strSub.Substring(i, 1);
                        int iParseToken = 0;
                        if (strLetter == " ")
                        {
                            break;
                        }
                        else if (int.TryParse(strLetter, out iParseToken))
                        {
                            blnFoundNumber = true;
                            continue;
                        }
                        else if (!blnFoundNumber)
                        {
                            continue;
                        }

                        if (iIndex >= 0)
                        {
                            iCount++;
                        }
                        else
                        {
                            iIndex = i;
                            iCount = 1;
                        }
                    }

                    // Example without space mode: in "R-2501A" the dash is at 1 and the digits
                    // 2501 follow, then A sits at index 6. One character is removed there, giving
                    // "R-2501".
                    if (blnFoundNumber && iCount > 0 && !blnUseSpace)
                    {
                        strSub = strSub.Remove(iIndex, iCount);
                    }
                    else if (blnUseSpace)
                    {
                        // Space mode always cuts at the first space once one exists, whatever the
                        // scan found. Example: "Bravo East MOA" becomes "BRAVO MOA" after the
                        // terms are replaced, then "BRAVO".
                        strSub = strSub.Substring(0, iDashIndex);
                    }
                }

                strReturnValue = strSub.Trim();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(SUAEngine).Namespace, ex);
            }
            return strReturnValue;
        }

        /// <summary>
        /// Returns default(T) for null or DBNull, otherwise casts the stored object straight to T.
        /// For value types this is an unbox, so the stored type must match T exactly or an
        /// InvalidCastException reaches the caller. Example: a null string field gives null, and a
        /// null short field gives 0.
        /// </summary>
        public static T GetValue<T>(IRow ipRow, int iIndex)
        {
            object vValue = ipRow.get_Value(iIndex);
            return (vValue != null && vValue != System.DBNull.Value) ? (T)vValue : default(T);
        }

        #endregion

        #region " Private Methods "
        #endregion
    }
}
