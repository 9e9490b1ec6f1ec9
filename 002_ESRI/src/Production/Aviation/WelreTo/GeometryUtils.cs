/*
 * Builds ArcObjects polygons from arrays of AeroPolygon boundary pieces, and converts coordinate
 * text to decimal degrees. CreatePoly walks the array in order and turns each piece, by its Shape
 * code, into straight lines, great-circle or rhumb-line runs of short lines, full ellipses or
 * elliptic arcs, all appended to one polygon. Longitudes are first shifted relative to the first
 * piece's start. The polygon is then moved to the dominant side of ±180, its arcs are densified
 * and its ring orientation is fixed. The static m_Toler, set by CreatePoly and read by the line
 * builders, decides when a line is split.
 */
using System;
using System.Windows.Forms;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.ADF;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical;
using System.Runtime.InteropServices;
namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Exposed to COM under a fixed GUID with no generated class interface; every member shown is
    /// static, so instances carry no state of their own.
    /// </summary>
    [ComVisible(true), Guid("0DC12B2E-173E-41AE-99FA-0A2191A29106")]
    [ClassInterface(ClassInterfaceType.None)]
    public class GeometryUtils
    {
        static GeometryUtils()
        {
        }
        /// <summary>
        /// Split length shared by CreateGreatCircle and CreateRhumbLine, compared with projected
        /// lengths and with LineDistKm results in meters. CreatePoly overwrites it on every call,
        /// and the builders fall back to 300000 only while it is still zero, so a direct call to
        /// either builder uses whatever the last CreatePoly call set.
        /// </summary>
        private static Int64 m_Toler;
        /// <summary>
        /// Delimiters DMStoDD searches for: the text before the degree mark is degrees, and the
        /// text between it and the minute mark is minutes.
        /// </summary>
        private const string m_c_strDegreeCharacter = "°";
        private const string m_c_strMinuteCharacter = "'";

        /// <summary>
        /// Returns a polygon whose segments follow nPol in array order, or null if any step throws.
        /// Codes B, H and G give great-circle, rhumb-line and plain straight segments between
        /// FromPoint and ToPoint. C and A give a full ellipse around CntrPoint. L and R give a
        /// minor-orientation or major-orientation elliptic arc from FromPoint to ToPoint around
        /// CntrPoint. Any other code adds nothing. Radius is multiplied by 1.852 and converted to
        /// degree half-axes at the centre's latitude, so east-west half-axes widen away from the
        /// equator.
        /// </summary>
        public static ESRI.ArcGIS.Geometry.IPolygon CreatePoly(ref AeroPolygon[] nPol, Int64 lTolerance = 300000)
        {
            try
            {
                // Set before the loop so that the CreateGreatCircle and CreateRhumbLine calls
                // below split lines at this length.
                m_Toler = lTolerance;
                ESRI.ArcGIS.Geometry.ISegmentCollection pSegCol;
                ESRI.ArcGIS.Geometry.IConstructEllipticArc pEAD;
                ESRI.ArcGIS.Geometry.ISegment tempEA;
                ESRI.ArcGIS.Geometry.ISegment tempEA1;
                ESRI.ArcGIS.Geometry.ISegment tempEA2;
                ESRI.ArcGIS.Geometry.IEnvelope pEnv;
                ESRI.ArcGIS.Geometry.IPoint pFromPoint;
                ESRI.ArcGIS.Geometry.IPoint pToPoint;
                ESRI.ArcGIS.Geometry.IPoint c;
                ESRI.ArcGIS.Geometry.IPoint newP;
                ESRI.ArcGIS.Geometry.ILine pLine;
                
                // Half-axes in degrees, refilled by KMToDegrees for each arc or circle piece:
                // rLatCDist is the north-south half-size and rLongCdist the east-west one.
                double rLatCDist = 0.0;
                double rLongCdist = 0.0;
                double l360Handler = 0.0;

                // Every piece is appended to this one polygon, which is also the object returned
                // unless densification replaces it.
                pSegCol = new ESRI.ArcGIS.Geometry.PolygonClass();
                // The base longitude comes from the first piece's FromPoint.X. When the first
                // piece is a circle (C or A) the base stays 0, and NormalizeLong then returns
                // every input unchanged, because 360 * Math.Sign(0) adds nothing.
                if (nPol[0].Shape != "C" & nPol[0].Shape != "A")
                {
                    l360Handler = nPol[0].FromPoint.X;
                }
                for (int i = 0; i < nPol.Length; i++)
                {
                    switch (nPol[i].Shape)
                    {
                        // The endpoints are normalized, and the unprojected line between them is
                        // handed to CreateGreatCircle, which assigns its spatial reference and
                        // appends one or more segments.
                        case "B":
                            //big circle line
                            pFromPoint = new ESRI.ArcGIS.Geometry.PointClass();
                            pToPoint = new ESRI.ArcGIS.Geometry.PointClass();
                            pFromPoint.X = NormalizeLong(nPol[i].FromPoint.X, l360Handler);
                            pFromPoint.Y = nPol[i].FromPoint.Y;
                            pToPoint.X = NormalizeLong(nPol[i].ToPoint.X, l360Handler);
                            pToPoint.Y = nPol[i].ToPoint.Y;

                            pLine = new ESRI.ArcGIS.Geometry.LineClass();
                            pLine.PutCoords(pFromPoint, pToPoint);

                            CreateGreatCircle(pLine, ref pSegCol);

                            break;
                        // Same as the great-circle case, but CreateRhumbLine splits the line along
                        // a Mercator straight line.
                        case "H":
                            //rhumb line
                            pFromPoint = new ESRI.ArcGIS.Geometry.PointClass();
                            pToPoint = new ESRI.ArcGIS.Geometry.PointClass();
                            pFromPoint.X = NormalizeLong(nPol[i].FromPoint.X, l360Handler);
                            pFromPoint.Y = nPol[i].FromPoint.Y;
                            pToPoint.X = NormalizeLong(nPol[i].ToPoint.X, l360Handler);
                            pToPoint.Y = nPol[i].ToPoint.Y;

                            pLine = new ESRI.ArcGIS.Geometry.LineClass();
                            pLine.PutCoords(pFromPoint, pToPoint);

                            CreateRhumbLine(pLine, ref pSegCol);

                            break;
                        // A plain straight segment between the normalized endpoints, appended
                        // without any splitting.
                        case "G":
                            pFromPoint = new ESRI.ArcGIS.Geometry.PointClass();
                            pToPoint = new ESRI.ArcGIS.Geometry.PointClass();
                            pFromPoint.X = NormalizeLong(nPol[i].FromPoint.X, l360Handler);
                            pFromPoint.Y = nPol[i].FromPoint.Y;
                            pToPoint.X = NormalizeLong(nPol[i].ToPoint.X, l360Handler);
                            pToPoint.Y = nPol[i].ToPoint.Y;

                            pLine = new ESRI.ArcGIS.Geometry.LineClass();
                            pLine.PutCoords(pFromPoint, pToPoint);

                            pSegCol.AddSegment(pLine);

                            break;
                        case "C":
                        case "A":
                            // The centre is taken as given, without NormalizeLong, unlike the L
                            // and R cases.
                            double xcntr = nPol[i].CntrPoint.X;
                            double ycntr = nPol[i].CntrPoint.Y;

                            // KMToDegrees returns the north-south value first, so rLatCDist and
                            // rLongCdist match the Y and X half-sizes of the envelope below.
                            // Example: Radius 10 at latitude 0 gives 18.52 km, about 0.1675
                            // degrees north-south and 0.1664 east-west.
                            KMToDegrees(ycntr, nPol[i].Radius * 1.852, out rLatCDist, out rLongCdist);

                            pEAD = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                            pEnv = new ESRI.ArcGIS.Geometry.EnvelopeClass();
                            pEnv.PutCoords(xcntr - rLongCdist, ycntr - rLatCDist, xcntr + rLongCdist, ycntr + rLatCDist);

                            // ConstructEnvelope builds a closed elliptic arc filling the envelope,
                            // which DensifyEllipticArcSegmentCollection2 later places in a polygon
                            // before densifying.
                            pEAD.ConstructEnvelope(pEnv);
                            pSegCol.AddSegment(pEAD as ESRI.ArcGIS.Geometry.ISegment);

                            break;
                        // The arc is always built with esriArcMinor. When the chord is vertical or
                        // horizontal, or when CCW puts the centre on its right, the arc is built
                        // as two minor arcs through an extra point newP on the ellipse. This
                        // forces the path through newP rather than letting a single minor arc pick
                        // its side.
                        case "L":
                            // Marks the near-closed case below, where the arc has already been
                            // appended as two halves and the shared AddSegment after the branches
                            // must be skipped.
                            bool blnComplete = false;
                            pFromPoint = new ESRI.ArcGIS.Geometry.PointClass();
                            pToPoint = new ESRI.ArcGIS.Geometry.PointClass();
                            pFromPoint.X = NormalizeLong(nPol[i].FromPoint.X, l360Handler);
                            pFromPoint.Y = nPol[i].FromPoint.Y;
                            pToPoint.X = NormalizeLong(nPol[i].ToPoint.X, l360Handler);
                            pToPoint.Y = nPol[i].ToPoint.Y;

                            // The centre is normalized with the same base as the endpoints, so
                            // that CCW and the envelope see consistent longitudes.
                            xcntr = NormalizeLong(nPol[i].CntrPoint.X, l360Handler);
                            ycntr = nPol[i].CntrPoint.Y;
                            c = new ESRI.ArcGIS.Geometry.PointClass();
                            c.X = xcntr;
                            c.Y = ycntr;

                            KMToDegrees(ycntr, nPol[i].Radius * 1.852, out rLatCDist, out rLongCdist);

                            pEAD = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                            if (pFromPoint.X == pToPoint.X)
                            {
                                // Vertical chord: newP is an end of the ellipse's horizontal axis,
                                // the east end when the chord runs north (sign +1) and the west
                                // end when it runs south.
                                newP = new ESRI.ArcGIS.Geometry.PointClass();
                                newP.X = xcntr + rLongCdist * Math.Sign(pToPoint.Y - pFromPoint.Y);
                                newP.Y = ycntr;
                                pEnv = new ESRI.ArcGIS.Geometry.EnvelopeClass();
                                pEnv.PutCoords(xcntr - rLongCdist, ycntr - rLatCDist, xcntr + rLongCdist, ycntr + rLatCDist);

                                // The first half is appended at once. pEAD is then recreated for
                                // the second half, which the AddSegment after the if-chain
                                // appends.
                                pEAD.ConstructTwoPointsEnvelope(pFromPoint, newP, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMinor);
                                pSegCol.AddSegment(pEAD as ESRI.ArcGIS.Geometry.ISegment);

                                pEAD = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                                pEAD.ConstructTwoPointsEnvelope(newP, pToPoint, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMinor);
                            }
                            else if (pFromPoint.Y == pToPoint.Y)
                            {
                                // Horizontal chord: newP is the south end of the vertical axis
                                // when the chord runs east and the north end when it runs west.
                                newP = new ESRI.ArcGIS.Geometry.PointClass();
                                newP.X = xcntr;
                                newP.Y = ycntr - rLatCDist * Math.Sign(pToPoint.X - pFromPoint.X);
                                pEnv = new ESRI.ArcGIS.Geometry.EnvelopeClass();
                                pEnv.PutCoords(xcntr - rLongCdist, ycntr - rLatCDist, xcntr + rLongCdist, ycntr + rLatCDist);

                                pEAD.ConstructTwoPointsEnvelope(pFromPoint, newP, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMinor);
                                pSegCol.AddSegment(pEAD as ESRI.ArcGIS.Geometry.ISegment);

                                pEAD = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                                pEAD.ConstructTwoPointsEnvelope(newP, pToPoint, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMinor);
                            }
                            else if (CCW(pFromPoint, pToPoint, c) == -1)
                            {
                                // CCW returned -1, meaning the centre lies to the right of
                                // FromPoint→ToPoint. FindPointOnEllipse with blnLeft true then
                                // picks an axis end to route the arc through.
                                newP = FindPointOnEllipse(pFromPoint, pToPoint, c, rLatCDist, rLongCdist, true);
                                pEnv = new ESRI.ArcGIS.Geometry.EnvelopeClass();
                                pEnv.PutCoords(xcntr - rLongCdist, ycntr - rLatCDist, xcntr + rLongCdist, ycntr + rLatCDist);

                                pEAD.ConstructTwoPointsEnvelope(pFromPoint, newP, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMinor);
                                pSegCol.AddSegment(pEAD as ESRI.ArcGIS.Geometry.ISegment);

                                pEAD = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                                pEAD.ConstructTwoPointsEnvelope(newP, pToPoint, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMinor);

                            }
                            else
                            {
                                // Remaining case, with the centre left of the chord or on it: one
                                // minor arc runs directly between the endpoints.
                                pEnv = new ESRI.ArcGIS.Geometry.EnvelopeClass();
                                pEnv.PutCoords(xcntr - rLongCdist, ycntr - rLatCDist, xcntr + rLongCdist, ycntr + rLatCDist);
                                pEAD.ConstructTwoPointsEnvelope(pFromPoint, pToPoint, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMinor);

                                // When the endpoints lie within 0.1 degree of each other in both X
                                // and Y, the arc is cut at half its length (ratio 0.5 with asRatio
                                // true), and the two halves are appended instead of the single
                                // arc.
                                if (Math.Abs(pFromPoint.X - pToPoint.X) < 0.1 & Math.Abs(pFromPoint.Y - pToPoint.Y) < 0.1)
                                {
                                    //KLUDGE file
                                    tempEA = pEAD as ESRI.ArcGIS.Geometry.ISegment;
                                    tempEA1 = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                                    tempEA2 = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                                    tempEA.SplitAtDistance(.5, true, out tempEA1, out tempEA2);

                                    pSegCol.AddSegment(tempEA1);
                                    pSegCol.AddSegment(tempEA2);
                                    blnComplete = true;
                                    //End KLUDGE
                                }
                            }
                            if (blnComplete)
                            {
                                // continue advances the for loop to the next piece, so the shared
                                // AddSegment below is not run for the halves already appended.
                                continue; //process is complete for this segment
                            }

                            // Appends either the only arc or the second half of a split arc that
                            // the branches above left in pEAD.
                            pSegCol.AddSegment(pEAD as ESRI.ArcGIS.Geometry.ISegment);
                            break;
                        // Same structure as L, but with three differences. It uses esriArcMajor,
                        // newP is mirrored to the opposite axis end, and the FindPointOnEllipse
                        // split is taken when CCW returns 1, with blnLeft false.
                        case "R":
                            // Plays the role of blnComplete in L, but is tested with a negated if
                            // instead of a continue.
                            bool blnKluge = false;
                            pFromPoint = new ESRI.ArcGIS.Geometry.PointClass();
                            pToPoint = new ESRI.ArcGIS.Geometry.PointClass();
                            pFromPoint.X = NormalizeLong(nPol[i].FromPoint.X, l360Handler);
                            pFromPoint.Y = nPol[i].FromPoint.Y;
                            pToPoint.X = NormalizeLong(nPol[i].ToPoint.X, l360Handler);
                            pToPoint.Y = nPol[i].ToPoint.Y;

                            xcntr = NormalizeLong(nPol[i].CntrPoint.X, l360Handler);
                            ycntr = nPol[i].CntrPoint.Y;
                            c = new ESRI.ArcGIS.Geometry.PointClass();
                            c.X = xcntr;
                            c.Y = ycntr;

                            KMToDegrees(ycntr, nPol[i].Radius * 1.852, out rLatCDist, out rLongCdist);

                            pEAD = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                            if (pFromPoint.X == pToPoint.X)
                            {
                                newP = new ESRI.ArcGIS.Geometry.PointClass();
                                // Mirrored from L: the west end when the chord runs north, the
                                // east end when it runs south.
                                newP.X = xcntr - rLongCdist * Math.Sign(pToPoint.Y - pFromPoint.Y);
                                newP.Y = ycntr;
                                pEnv = new ESRI.ArcGIS.Geometry.EnvelopeClass();
                                pEnv.PutCoords(xcntr - rLongCdist, ycntr - rLatCDist, xcntr + rLongCdist, ycntr + rLatCDist);

                                pEAD.ConstructTwoPointsEnvelope(pFromPoint, newP, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMajor);
                                pSegCol.AddSegment(pEAD as ESRI.ArcGIS.Geometry.ISegment);

                                pEAD = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                                pEAD.ConstructTwoPointsEnvelope(newP, pToPoint, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMajor);
                            }
                            else if (pFromPoint.Y == pToPoint.Y)
                            {
                                newP = new ESRI.ArcGIS.Geometry.PointClass();
                                newP.X = xcntr;
                                // Mirrored from L: the north end for an eastward chord and the
                                // south end for a westward one.
                                newP.Y = ycntr + rLatCDist * Math.Sign(pToPoint.X - pFromPoint.X);
                                pEnv = new ESRI.ArcGIS.Geometry.EnvelopeClass();
                                pEnv.PutCoords(xcntr - rLongCdist, ycntr - rLatCDist, xcntr + rLongCdist, ycntr + rLatCDist);

                                pEAD.ConstructTwoPointsEnvelope(pFromPoint, newP, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMajor);
                                pSegCol.AddSegment(pEAD as ESRI.ArcGIS.Geometry.ISegment);

                                pEAD = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                                pEAD.ConstructTwoPointsEnvelope(newP, pToPoint, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMajor);
                            }
                            else if (CCW(pFromPoint, pToPoint, c) == 1)
                            {
                                // CCW returned 1, meaning the centre lies to the left of the
                                // chord.
                                newP = FindPointOnEllipse(pFromPoint, pToPoint, c, rLatCDist, rLongCdist, false);
                                pEnv = new ESRI.ArcGIS.Geometry.EnvelopeClass();
                                pEnv.PutCoords(xcntr - rLongCdist, ycntr - rLatCDist, xcntr + rLongCdist, ycntr + rLatCDist);

                                pEAD.ConstructTwoPointsEnvelope(pFromPoint, newP, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMajor);
                                pSegCol.AddSegment(pEAD as ESRI.ArcGIS.Geometry.ISegment);

                                pEAD = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                                pEAD.ConstructTwoPointsEnvelope(newP, pToPoint, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMajor);

                            }
                            else
                            {
                                // Remaining case: a single major arc runs directly between the
                                // endpoints.
                                pEnv = new ESRI.ArcGIS.Geometry.EnvelopeClass();
                                pEnv.PutCoords(xcntr - rLongCdist, ycntr - rLatCDist, xcntr + rLongCdist, ycntr + rLatCDist);
                                pEAD.ConstructTwoPointsEnvelope(pFromPoint, pToPoint, pEnv, ESRI.ArcGIS.Geometry.esriArcOrientation.esriArcMajor);

                                //KLUDGE file
                                if (Math.Abs(pFromPoint.X - pToPoint.X) < 0.1 & Math.Abs(pFromPoint.Y - pToPoint.Y) < 0.1)
                                {

                                    // Near-equal endpoints, within 0.1 degree in X and Y, get the
                                    // same midpoint split as in the L case.
                                    tempEA = pEAD as ESRI.ArcGIS.Geometry.ISegment;
                                    tempEA1 = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                                    tempEA2 = new ESRI.ArcGIS.Geometry.EllipticArcClass();
                                    tempEA.SplitAtDistance(.5, true, out tempEA1, out tempEA2);

                                    pSegCol.AddSegment(tempEA1);
                                    pSegCol.AddSegment(tempEA2);
                                    blnKluge = true;
                                }
                                //End KLUDGE
                            }
                            if (!blnKluge)
                            {
                                // Appended only when the arc was not already added as two halves.
                                pSegCol.AddSegment(pEAD as ESRI.ArcGIS.Geometry.ISegment);
                            }
                            break;
                        default:
                            // Unknown Shape codes add nothing; continue moves to the next element.
                            continue;
                    }

                }
                // pGeom and pSegCol refer to the same polygon, so the in-place Move inside
                // MoveToDominantHemisphere also shifts pSegCol.
                ESRI.ArcGIS.Geometry.IGeometry pGeom = pSegCol as ESRI.ArcGIS.Geometry.IGeometry;
                MoveToDominantHemisphere(ref pGeom);
                // Runs after the shift and replaces pSegCol through ref with a new polygon when
                // any elliptic arc was densified, so the area test and the return below work on
                // that replacement.
                DensifyEllipticArcSegmentCollection2(ref pSegCol);

                ESRI.ArcGIS.Geometry.IArea pArea = pSegCol as ESRI.ArcGIS.Geometry.IArea;
                // ArcObjects reports a negative area for a counterclockwise ring. Reversing the
                // ring gives a clockwise exterior ring with positive area.
                if (pArea.Area < 0)
                {
                    ESRI.ArcGIS.Geometry.IPolygon3 pPolygon2 = pSegCol as ESRI.ArcGIS.Geometry.IPolygon3;
                    pPolygon2.ReverseOrientation();
                    // This path returns before the circle split below, so a reversed circle gets
                    // no extra vertices.
                    return pPolygon2;
                }
                else
                {
                    if (nPol[0].Shape == "C" || nPol[0].Shape == "A")
                    {
                        // For a polygon whose first piece is a circle, vertices are inserted at
                        // 0.33 and then 0.66 of the boundary length. asRatio is true and
                        // createPart is false, so no new part is made.
                        ESRI.ArcGIS.Geometry.IPolygon3 pPolygon2 = pSegCol as ESRI.ArcGIS.Geometry.IPolygon3;
                        int newIndex;
                        int newSegIndex;
                        bool newPartAdded;

                        pPolygon2.SplitAtDistance(0.33, true, false, out newPartAdded, out newIndex, out  newSegIndex);
                        pPolygon2.SplitAtDistance(0.66, true, false, out newPartAdded, out newIndex, out  newSegIndex);
                        return pPolygon2;
                    }
                    else
                    {
                        return pSegCol as ESRI.ArcGIS.Geometry.IPolygon;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure in the build is reported and turned into a null result, which
                // callers have to handle.
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
                return null;
            }
        }
        /// <summary>
        /// Shifts inputLong by 360 toward baseLong's side of zero only when the two lie on opposite
        /// sides and more than 180 apart. Example: input -170 with base 175 differs by 345, giving
        /// 190. Input -10 with base 20 differs by 30 and stays -10. Input 0 with base 175 has a
        /// differing sign but a gap of 175, so it stays 0.
        /// </summary>
        public static double NormalizeLong(double inputLong, double baseLong)
        {
            try
            {
                if (Math.Sign(inputLong) == Math.Sign(baseLong))
                {
                    return inputLong;
                }
                else
                {
                    if (Math.Abs(inputLong - baseLong) > 180)
                    {
                        return inputLong + 360 * Math.Sign(baseLong);
                    }
                    else
                    {
                        return inputLong;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
                return 0;
            }

        }
        /// <summary>
        /// Shifts the geometry in place by ±360 in X when its envelope crosses -180 or 180 and the
        /// rules below favour the other side. The XMin &lt; -180 test is checked first, so only one
        /// shift can happen per call.
        /// </summary>
        public static void MoveToDominantHemisphere(ref ESRI.ArcGIS.Geometry.IGeometry pGeom)
        {
            try
            {
                double lEaster;
                double lWester;
                ESRI.ArcGIS.Geometry.ITransform2D pTr2D;

                if (pGeom.Envelope.XMin < -180)
                {
                    // Here lEaster is the width lying west of -180 and lWester the width lying
                    // east of it. Example: XMin -190 and XMax -175 give 10 and 5, so the geometry
                    // moves to 170..185. Anything reaching below -200 moves regardless of the
                    // widths.
                    lEaster = -180 - pGeom.Envelope.XMin;
                    lWester = pGeom.Envelope.XMax + 180;
                    if (lEaster > lWester || pGeom.Envelope.XMin < -200)
                    {
                        pTr2D = pGeom as ESRI.ArcGIS.Geometry.ITransform2D;
                        pTr2D.Move(360, 0);
                    }

                }
                else if (pGeom.Envelope.XMax > 180)
                {
                    // Here lEaster is the width west of 180 and lWester the width past it. A shift
                    // needs both a larger part past 180 and less than 20 degrees inside. Example:
                    // XMin 175 and XMax 190 give 5 and 10, so the geometry moves to -185..-170.
                    // XMin 150 and XMax 200 have 30 degrees inside and stay put.
                    lEaster = 180 - pGeom.Envelope.XMin;
                    lWester = pGeom.Envelope.XMax - 180;
                    if (lWester > lEaster & lEaster < 20)
                    {
                        pTr2D = pGeom as ESRI.ArcGIS.Geometry.ITransform2D;
                        pTr2D.Move(-360, 0);
                    }

                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
        }
        /// <summary>
        /// Gives the sign of the cross product of p1-p0 and P2-p0: 1 when P2 lies left of the
        /// directed line p0→p1 (with X east and Y north), -1 when it lies right, and 0 when the
        /// points are collinear. Example: p0 (0,0), p1 (1,0) and P2 (0,1) give 1 &gt; 0, so the
        /// result is 1. The comparison is exact, with no tolerance.
        /// </summary>
        public static short CCW(ESRI.ArcGIS.Geometry.IPoint p0, ESRI.ArcGIS.Geometry.IPoint p1, ESRI.ArcGIS.Geometry.IPoint P2)
        {
            try
            {
                double dx1 = p1.X - p0.X;
                double dy1 = p1.Y - p0.Y;
                double dx2 = P2.X - p0.X;
                double dy2 = P2.Y - p0.Y;

                if (dx1 * dy2 > dy1 * dx2)
                {
                    return 1;
                }
                else if (dx1 * dy2 < dy1 * dx2)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
                return 0;
            }
        }
        /// <summary>
        /// Returns one of the four axis ends of the ellipse centred at pP0, with half-axes rlong in
        /// X and rLat in Y, as a waypoint for an arc from pP1 to pP2. If both endpoints lie on the
        /// same X side of the centre, the opposite X end is used; otherwise, for the same Y side,
        /// the opposite Y end. Failing both, candidates are tested east, north, then west, and the
        /// first whose CCW against pP1→pP2 equals Ldist wins. South is used untested. On an
        /// exception the point as set so far is returned.
        /// </summary>
        public static ESRI.ArcGIS.Geometry.IPoint FindPointOnEllipse(ESRI.ArcGIS.Geometry.IPoint pP1, ESRI.ArcGIS.Geometry.IPoint pP2, ESRI.ArcGIS.Geometry.IPoint pP0, double rLat, double rlong, bool blnLeft)
        {
            ESRI.ArcGIS.Geometry.IPoint newPoint = new ESRI.ArcGIS.Geometry.PointClass();
            try
            {
                int Ldist;
                // blnLeft true asks for a candidate where CCW returns -1, and false asks for +1.
                Ldist = blnLeft ? -1 : 1;

                // Math.Sign gives 0 for an endpoint exactly at the centre's X, which matches only
                // another 0. Example: centre (0,0), P1 (1,1) and P2 (2,-1) both have X sign +1, so
                // the result is (-rlong, 0), the west end.
                if (Math.Sign(pP1.X - pP0.X) == Math.Sign(pP2.X - pP0.X))
                {
                    newPoint.X = pP0.X - rlong * Math.Sign(pP1.X - pP0.X);
                    newPoint.Y = pP0.Y;
                }
                else if (Math.Sign(pP1.Y - pP0.Y) == Math.Sign(pP2.Y - pP0.Y))
                {
                    newPoint.X = pP0.X;
                    newPoint.Y = pP0.Y - rLat * Math.Sign(pP1.Y - pP0.Y);
                }
                else
                {
                    // Example: centre (0,0), P1 (1,1), P2 (-1,-1) and rlong 0.5 give the east
                    // candidate (0.5,0). CCW compares 2 with 1 and returns 1, so with blnLeft
                    // false the east end is chosen.
                    ESRI.ArcGIS.Geometry.IPoint p1 = new ESRI.ArcGIS.Geometry.PointClass();
                    p1.X = pP0.X + rlong;
                    p1.Y = pP0.Y;
                    if (CCW(pP1, pP2, p1) == Ldist)
                    {
                        newPoint.X = p1.X;
                        newPoint.Y = p1.Y;
                    }
                    else
                    {
                        p1.X = pP0.X;
                        p1.Y = pP0.Y + rLat;
                        if (CCW(pP1, pP2, p1) == Ldist)
                        {
                            newPoint.X = p1.X;
                            newPoint.Y = p1.Y;
                        }
                        else
                        {
                            p1.X = pP0.X - rlong;
                            p1.Y = pP0.Y;
                            if (CCW(pP1, pP2, p1) == Ldist)
                            {
                                newPoint.X = p1.X;
                                newPoint.Y = p1.Y;
                            }
                            else
                            {
                                p1.X = pP0.X;
                                p1.Y = pP0.Y - rLat;
                                newPoint.X = p1.X;
                                newPoint.Y = p1.Y;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
            return newPoint;
        }
        /// <summary>
        /// Appends to pSegColl a great-circle path from pLine's FromPoint to ToPoint. pLine itself
        /// is changed: it gets the geographic reference and is projected in place to an azimuthal
        /// equidistant projection centred on its FromPoint. In that projection, straight lines from
        /// the centre follow great circles, so densifying the projected line and projecting each
        /// piece back gives points along the great circle.
        /// </summary>
        public static void CreateGreatCircle(ESRI.ArcGIS.Geometry.ILine pLine, ref ESRI.ArcGIS.Geometry.ISegmentCollection pSegColl)
        {
            try
            {
                // Zero means m_Toler was never set by CreatePoly.
                if (m_Toler == 0)
                {
                    m_Toler = 300000;
                }
                ESRI.ArcGIS.Geometry.IPoint pFromPoint = new ESRI.ArcGIS.Geometry.PointClass();
                ESRI.ArcGIS.Geometry.IPoint pToPoint = new ESRI.ArcGIS.Geometry.PointClass();
                ESRI.ArcGIS.Geometry.ILine tLine;

                ESRI.ArcGIS.esriSystem.IClone pClon = pLine as ESRI.ArcGIS.esriSystem.IClone;
                // The clone keeps the original geographic coordinates. It is the fallback segment
                // for short lines and supplies the longitude extent used by the wrap tests below.
                tLine = pClon.Clone() as ESRI.ArcGIS.Geometry.ILine;
                ESRI.ArcGIS.Geometry.ISpatialReferenceFactory2 pSpFact = new ESRI.ArcGIS.Geometry.SpatialReferenceEnvironment();
                ESRI.ArcGIS.Geometry.IGeographicCoordinateSystem GeoCoordSys = ESRI.Production.Engine.GeometryUtilities.SpatialReference_GetWGS1984() as ESRI.ArcGIS.Geometry.IGeographicCoordinateSystem;

                pLine.SpatialReference = GeoCoordSys;

                pLine.QueryCoords(pFromPoint, pToPoint);


                //World Azimuthal Equidistant
                ESRI.ArcGIS.Geometry.IProjectedCoordinateSystem2 pProjected = pSpFact.CreateProjectedCoordinateSystem(54032) as ESRI.ArcGIS.Geometry.IProjectedCoordinateSystem2;

                // Putting the projection's centre at FromPoint makes the projected line start at
                // the projection origin.
                pProjected.set_CentralMeridian(true, pFromPoint.X);
                pProjected.LatitudeOfOrigin = pFromPoint.Y;
                pLine.Project(pProjected as ESRI.ArcGIS.Geometry.ISpatialReference);
                int numSeg;
                int i;

                // pLine.Length is now in the projection's linear units. A line no longer than
                // m_Toler is appended as the unprojected clone.
                if (pLine.Length > m_Toler)
                {
                    numSeg = 0; //zero tells densify function to use the default (Maximum Deviation)
                    // maxSeg only sizes the starting array. Densify reports the number of pieces
                    // it produced through numSeg and fills cLine, and the loop runs to that count.
                    // Example: length 900000 with tolerance 300000 gives maxSeg 4 and a 3-element
                    // starting array.
                    int maxSeg = (Int32)(pLine.Length / m_Toler + 1);
                    ESRI.ArcGIS.Geometry.ILine[] cLine;
                    ESRI.ArcGIS.Geometry.ILine[] cLines = new ESRI.ArcGIS.Geometry.Line[maxSeg - 1];
                    cLine = cLines;

                    ESRI.ArcGIS.Geometry.ISegment segment;
                    segment = pLine as ESRI.ArcGIS.Geometry.ISegment;

                    ESRI.ArcGIS.Geometry.IGeometryBridge pGB = new ESRI.ArcGIS.Geometry.GeometryEnvironment();
                    pGB.Densify(segment, 0, ref numSeg, ref cLine);

                    for (i = 0; i <= numSeg - 1; i++)
                    {
                        // Each piece is tagged with the projected reference so that Project can
                        // take it back to geographic coordinates. The normalization then moves
                        // negative longitudes into 0..360.
                        cLine[i].SpatialReference = pProjected;
                        cLine[i].Project(GeoCoordSys);
                        ChangeWGS1984NormalizationFrom91To92(ref cLine[i]);
                        //for some reason exporting causes some subsegment geometry to reset its projected coordinate to the geographic coordinate
                        //had to project each PART of the exploded segment individually but it seems to work now - will test for further errors
                        if (((cLine[i].Envelope.XMin >= tLine.Envelope.XMin) | (Math.Abs(tLine.Envelope.XMin - cLine[i].Envelope.XMin) < 0.01)) && ((tLine.Envelope.XMax >= cLine[i].Envelope.XMax) || (Math.Abs(tLine.Envelope.XMax - cLine[i].Envelope.XMax) < 0.01)))
                        {
                            // Reached when the piece's X extent lies within the original line's X
                            // extent, allowing 0.01 degree of slack at either end; such pieces are
                            // kept as they are.
                            pSegColl.AddSegment(cLine[i]);
                        }
                        else if(((cLine[i].Envelope.XMin >= tLine.Envelope.XMin) && (Math.Abs(tLine.Envelope.XMax - cLine[i].Envelope.XMax) < 0.01))||((Math.Abs(cLine[i].Envelope.XMin - tLine.Envelope.XMin) < 0.01) && (tLine.Envelope.XMax >= cLine[i].Envelope.XMax)))
                        {
                            pSegColl.AddSegment(cLine[i]);

                        }
                        else
                        {
                            // Pieces outside the original extent have every endpoint X above 90
                            // shifted by -360. Example: an original line from -170 to -160 yields
                            // a piece at -165..-163, normalized to 195..197. That fails the extent
                            // test, so the piece is rebuilt back at -165..-163.
                            ESRI.ArcGIS.Geometry.ILine pWrapSeg = new ESRI.ArcGIS.Geometry.LineClass();

                            ESRI.ArcGIS.Geometry.IPoint cFromPoint = new ESRI.ArcGIS.Geometry.PointClass();
                            ESRI.ArcGIS.Geometry.IPoint cToPoint = new ESRI.ArcGIS.Geometry.PointClass();
                            if (cLine[i].FromPoint.X > 90)
                            {
                                cFromPoint.X = cLine[i].FromPoint.X - 360;
                            }
                            else
                            {
                                cFromPoint.X = cLine[i].FromPoint.X;
                            }
                            cFromPoint.Y = cLine[i].FromPoint.Y;
                            if (cLine[i].ToPoint.X > 90)
                            {
                                cToPoint.X = cLine[i].ToPoint.X - 360;
                            }
                            else
                            {
                                cToPoint.X = cLine[i].ToPoint.X;
                            }
                            cToPoint.Y = cLine[i].ToPoint.Y;

                            pWrapSeg.PutCoords(cFromPoint, cToPoint);
                            pSegColl.AddSegment(pWrapSeg as ESRI.ArcGIS.Geometry.ISegment);
                        }
                    }
                }
                else
                {
                    pSegColl.AddSegment(tLine);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
        }

        /// <summary>
        /// Appends to pSegColl a rhumb-line path: pLine is projected in place to World Mercator
        /// centred on its FromPoint, where rhumb lines are straight, then densified, and each piece
        /// is projected back. Lines reaching past ±88 latitude, or whose estimated length is under
        /// m_Toler, are appended unchanged in geographic coordinates.
        /// </summary>
        public static void CreateRhumbLine(ESRI.ArcGIS.Geometry.ILine pLine, ref ESRI.ArcGIS.Geometry.ISegmentCollection pSegColl)
        {
            try
            {
                if (m_Toler == 0)
                {
                    m_Toler = 300000;
                }
                // Mercator cannot represent the poles, so lines reaching beyond 88 degrees north
                // or south skip projection and are appended as straight geographic segments.
                if (pLine.Envelope.YMax > 88 || pLine.Envelope.YMin < -88)
                {
                    pSegColl.AddSegment(pLine as ESRI.ArcGIS.Geometry.ISegment);
                    return;
                }
                // LineDistKm gives kilometres, and the factor of 1000 matches m_Toler's scale.
                // Example: a 1-degree north-south line at the equator is about 110574 m, below
                // 300000, so it is appended directly.
                double dDistance = (LineDistKm(pLine) * 1000);//this number should be in meters
                if (dDistance < m_Toler)
                {
                    pSegColl.AddSegment(pLine as ESRI.ArcGIS.Geometry.ISegment);
                }
                else
                {
                    // numSeg only sizes the starting array below; Densify reports its own piece
                    // count through numSegs.
                    Int32 numSeg = (Int32)(dDistance / m_Toler + 1);

                    ESRI.ArcGIS.Geometry.IPoint pFromPoint = new ESRI.ArcGIS.Geometry.PointClass();
                    ESRI.ArcGIS.Geometry.IPoint pToPoint = new ESRI.ArcGIS.Geometry.PointClass();
                    ESRI.ArcGIS.esriSystem.IClone pClon = pLine as ESRI.ArcGIS.esriSystem.IClone;
                    ESRI.ArcGIS.Geometry.ILine tLine;
                    tLine = pClon.Clone() as ESRI.ArcGIS.Geometry.ILine;

                    pLine.QueryCoords(pFromPoint, pToPoint);

                    ESRI.ArcGIS.Geometry.ISpatialReferenceFactory2 pSpFact = new ESRI.ArcGIS.Geometry.SpatialReferenceEnvironment();
                    ESRI.ArcGIS.Geometry.IGeographicCoordinateSystem GeoCoordSys = ESRI.Production.Engine.GeometryUtilities.SpatialReference_GetWGS1984() as ESRI.ArcGIS.Geometry.IGeographicCoordinateSystem;

                    pLine.SpatialReference = GeoCoordSys;

                    ESRI.ArcGIS.Geometry.IProjectedCoordinateSystem2 pProjected = pSpFact.CreateProjectedCoordinateSystem((Int32)(ESRI.ArcGIS.Geometry.esriSRProjCSType.esriSRProjCS_World_Mercator)) as ESRI.ArcGIS.Geometry.IProjectedCoordinateSystem2;

                    pProjected.set_CentralMeridian(true, pFromPoint.X);
                    pLine.Project(pProjected as ESRI.ArcGIS.Geometry.ISpatialReference);

                    // Checked again in projected units. Mercator lengths grow with latitude, so
                    // this test can disagree with the estimate above, and a line can still end up
                    // appended as the unprojected clone.
                    if (pLine.Length > m_Toler)
                    {
                        int numSegs = 0; //zero tells densify function to use the default (Maximum Deviation)
                        ESRI.ArcGIS.Geometry.ILine[] cLine;
                        ESRI.ArcGIS.Geometry.ILine[] cLines = new ESRI.ArcGIS.Geometry.Line[numSeg - 1];
                        cLine = cLines;

                        ESRI.ArcGIS.Geometry.ISegment segment;

                        int maxSeg = (Int32)(pLine.Length / m_Toler + 1);
                        segment = pLine as ESRI.ArcGIS.Geometry.ISegment;

                        ESRI.ArcGIS.Geometry.IGeometryBridge pGB = new ESRI.ArcGIS.Geometry.GeometryEnvironment();
                        pGB.Densify(segment, 0, ref numSegs, ref cLine);
                        for (int i = 0; i <= numSegs - 1; i++)
                        {
                            // As in CreateGreatCircle, pieces are tagged, projected back and moved
                            // into 0..360 before being compared with the original line's extent.
                            cLine[i].SpatialReference = pProjected;
                            cLine[i].Project(GeoCoordSys);
                            ChangeWGS1984NormalizationFrom91To92(ref cLine[i]);
                            //for some reason exporting causes some subsegment geometry to reset its projected coordinate to the geographic coordinate
                            //had to project each PART of the exploded segment individually but it seems to work now - will test for further errors
                            if (((cLine[i].Envelope.XMin >= tLine.Envelope.XMin) | (Math.Abs(tLine.Envelope.XMin - cLine[i].Envelope.XMin) < 0.01)) && ((tLine.Envelope.XMax >= cLine[i].Envelope.XMax) || (Math.Abs(tLine.Envelope.XMax - cLine[i].Envelope.XMax) < 0.01)))
                            {
                                pSegColl.AddSegment(cLine[i]);
                            }
                            else if (((cLine[i].Envelope.XMin >= tLine.Envelope.XMin) && (Math.Abs(tLine.Envelope.XMax - cLine[i].Envelope.XMax) < 0.01)) || ((Math.Abs(cLine[i].Envelope.XMin - tLine.Envelope.XMin) < 0.01) && (tLine.Envelope.XMax >= cLine[i].Envelope.XMax)))
                            {
                                pSegColl.AddSegment(cLine[i]);

                            }
                            else
                            {
                                ESRI.ArcGIS.Geometry.ILine pWrapSeg = new ESRI.ArcGIS.Geometry.LineClass();

                                ESRI.ArcGIS.Geometry.IPoint cFromPoint = new ESRI.ArcGIS.Geometry.PointClass();
                                ESRI.ArcGIS.Geometry.IPoint cToPoint = new ESRI.ArcGIS.Geometry.PointClass();
                                // Same wrap rule as CreateGreatCircle, but endpoints are shifted
                                // by -360 once X exceeds 30 instead of 90.
                                if (cLine[i].FromPoint.X > 30)
                                {
                                    cFromPoint.X = cLine[i].FromPoint.X - 360;
                                }
                                else
                                {
                                    cFromPoint.X = cLine[i].FromPoint.X;
                                }
                                cFromPoint.Y = cLine[i].FromPoint.Y;
                                if (cLine[i].ToPoint.X > 30)
                                {
                                    cToPoint.X = cLine[i].ToPoint.X - 360;
                                }
                                else
                                {
                                    cToPoint.X = cLine[i].ToPoint.X;
                                }
                                cToPoint.Y = cLine[i].ToPoint.Y;

                                pWrapSeg.PutCoords(cFromPoint, cToPoint);
                                pSegColl.AddSegment(pWrapSeg as ESRI.ArcGIS.Geometry.ISegment);
                            }
                        }
                    }
                    else
                    {
                        pSegColl.AddSegment(tLine as ESRI.ArcGIS.Geometry.ISegment);
                    }



                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
        }
        /// <summary>
        /// Converts degree differences at a latitude into kilometres using the local radii of
        /// curvature of an ellipsoid with major axis a and flattening f. The meridional radius
        /// a(1-e²)/(1-e² sin²φ)^1.5 scales north-south differences, and the prime-vertical radius
        /// times cos φ scales east-west ones. One degree is 2π times the radius divided by 360.
        /// Example: at latitude 0, 1 degree is about 110.57 km north-south and 111.32 km east-west.
        /// </summary>
        private static void DegreesToKM(double dInputLatitude, double dInputDeltaLAT, double dInputDeltaLON, out double dOutputDxKm, out double dOutputDyKm)
        {
            dOutputDxKm = 0;
            dOutputDyKm = 0;
            try
            {
                //This subroutine converts degrees to kilometers.
                const double PI = 3.14159265358979;
                double dMajor = 6378.137;
                double dFlattening = 0.0033528106647474805;
                double dMinor = 6378.137 * (1 - dFlattening);
                double dEccentricity;

                // Holds 1 - b²/a², the squared eccentricity, about 0.00669, and is used as e² in
                // both radius formulas.
                dEccentricity = 1 - Math.Pow(dMinor, 2) / Math.Pow(dMajor, 2);
                double radLAT = dInputLatitude * PI / 180;

                double dPrimeVertical;
                double dMeridional;
                dMeridional = dMajor * (1 - dEccentricity) / Math.Pow(Math.Sqrt(1 - dEccentricity * (Math.Pow(Math.Sin(radLAT), 2))), 3);
                dPrimeVertical = dMajor * Math.Cos(radLAT) / Math.Sqrt(1 - dEccentricity * (Math.Pow(Math.Sin(radLAT), 2)));

                double dMeridionalDegree;
                double dPrimeVerticalDegree;
                dMeridionalDegree = 2 * PI * dMeridional / 360;
                dPrimeVerticalDegree = 2 * PI * dPrimeVertical / 360;
                dOutputDyKm = dInputDeltaLAT * dMeridionalDegree;
                dOutputDxKm = dInputDeltaLON * dPrimeVerticalDegree;

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }

        }
        /// <summary>
        /// Flat approximation of a line's length: degree differences are scaled at the mid-latitude
        /// and combined by Pythagoras. Longitude differences are taken as given, with no wrap, so
        /// endpoints at 179 and -179 count as 358 degrees apart. Returns 0 on an exception.
        /// </summary>
        private static double LineDistKm(ESRI.ArcGIS.Geometry.ILine pLine)
        {
            try
            {
                double CtrLatitude;
                double lDist_X = 0;
                double lDist_Y = 0;
                double subLong;
                double subLat;
                CtrLatitude = (pLine.FromPoint.Y + pLine.ToPoint.Y) / 2;

                subLat = Math.Abs(pLine.FromPoint.Y - pLine.ToPoint.Y);
                subLong = Math.Abs(pLine.FromPoint.X - pLine.ToPoint.X);

                // Both outputs are squared and summed, so which local receives the east-west value
                // and which the north-south value does not change the result.
                DegreesToKM(CtrLatitude, subLat, subLong, out lDist_Y, out lDist_X);

                return Math.Sqrt(Math.Pow(lDist_Y, 2) + Math.Pow(lDist_X, 2));
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
            return 0;
        }
        /// <summary>
        /// Inverse of DegreesToKM for one distance: the distance is divided by the kilometres per
        /// degree at dInputLatitude. Example: 18.52 km at latitude 60 gives about 0.166 degrees
        /// north-south (111.41 km per degree) and 0.332 east-west (55.80 km per degree). As
        /// latitude nears ±90, cos φ nears zero and dDistX grows without bound.
        /// </summary>
        public static void KMToDegrees(double dInputLatitude, double dInputDistKm, out double dDistY, out double dDistX)
        {
            dDistX = 0;
            dDistY = 0;
            try
            {

            //This subroutine converts kilometers to degrees.

            const double PI = 3.14159265358979;
            double dMajor = 6378.137;
            double dFlattening = 0.0033528106647474805;
            double dMinor = 6378.137 * (1 - dFlattening);
            double dEccentricity;

            dEccentricity = 1 - Math.Pow(dMinor, 2) / Math.Pow(dMajor, 2);
            double radLAT = dInputLatitude * PI / 180;

            double dPrimeVertical;
            double dMeridional;
            dMeridional = dMajor * (1 - dEccentricity) / Math.Pow(Math.Sqrt(1 - dEccentricity * (Math.Pow(Math.Sin(radLAT), 2))), 3);
            dPrimeVertical = dMajor * Math.Cos(radLAT) / Math.Sqrt(1 - dEccentricity * (Math.Pow(Math.Sin(radLAT), 2)));

            double dMeridionalDegree;
            double dPrimeVerticalDegree;
            dMeridionalDegree = 2 * PI * dMeridional / 360;
            dPrimeVerticalDegree = 2 * PI * dPrimeVertical / 360;

            // dDistY is the north-south result and is returned first, which CreatePoly relies on
            // when filling rLatCDist.
            dDistY = dInputDistKm / dMeridionalDegree;
            dDistX = dInputDistKm / dPrimeVerticalDegree;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }

        }
        /// <summary>
        /// Parses text made of a hemisphere letter, degrees, the degree mark, minutes, the minute
        /// mark, seconds and a closing backslash, and returns decimal degrees as a string. Example:
        /// N, 45, °, 30, ', 15 and a backslash give 45 + (30 + 15/60)/60 = 45.50416…; S or W, in
        /// either case, negates the value. It returns "Unk" for negative parts and null when
        /// parsing throws. Parsing and ToString follow the current culture.
        /// </summary>
        public static string DMStoDD(string sDMS, ITraceDebugger pLog = null)
        {
            try
            {
                if (pLog != null)
                {
                    pLog.AddIndent();
                }
                string ns;
                string dDegrees;
                string dMinutes;
                string dSeconds;
                double DecDeg;

                //First Character Is Hemisphere
                ns = sDMS.Substring(0, 1);
                // The first character is removed once read, so the degree mark is searched in the
                // remaining text only.
                sDMS = sDMS.Substring(1);

                dDegrees = sDMS.Substring(0, sDMS.IndexOf(m_c_strDegreeCharacter));
                // Equivalent to taking everything after the degree mark. When nothing follows it,
                // minutes and seconds both default to "0".
                sDMS = sDMS.Substring(sDMS.Length - (sDMS.Length - sDMS.IndexOf(m_c_strDegreeCharacter) - 1));

                if (sDMS.Length > 0)
                {
                    // A minute field with no minute mark makes IndexOf return -1, so Substring
                    // throws and the method returns null.
                    dMinutes = sDMS.Substring(0, sDMS.IndexOf(m_c_strMinuteCharacter));
                    sDMS = sDMS.Substring(sDMS.Length - (sDMS.Length - sDMS.IndexOf(m_c_strMinuteCharacter) - 1));
                }
                else
                {
                    dMinutes = "0";
                }
                if (sDMS.Length > 0)
                {
                    // Seconds must end with a backslash; without one, IndexOf returns -1 and the
                    // method returns null through the catch.
                    dSeconds = sDMS.Substring(0, sDMS.IndexOf("\\"));
                    sDMS = sDMS.Substring(sDMS.Length - (sDMS.Length - sDMS.IndexOf("\\")));
                }
                else
                {
                    dSeconds = "0";
                }
                // Minutes or seconds above 60 are only logged, and the conversion then goes on
                // with them. Example: minutes 75 add 1.25 degrees.
                if (double.Parse(dMinutes) > 60 || double.Parse(dSeconds) > 60)
                {
                    if (pLog != null)
                    {
                        pLog.PrintDebug("AeroLibrary::GeometryUtils::DMStoDD Minutes or Seconds greater than 60");
                        pLog.RemoveIndent();
                    }
                }
                else if ((double.Parse(dMinutes) < 0 || double.Parse(dSeconds) < 0) || (double.Parse(dDegrees) < 0))
                {
                    // A negative part stops the conversion and yields the text "Unk" rather than a
                    // number.
                    if (pLog != null)
                    {
                        pLog.PrintDebug("AeroLibrary::GeometryUtils::DMStoDD Degrees, Minutes, or Seconds negative");
                        pLog.RemoveIndent();
                    }
                    return "Unk";
                }

                // Evaluated inside out: seconds become minutes, then minutes become degrees.
                DecDeg = double.Parse(dSeconds) / 60;
                DecDeg = (DecDeg + double.Parse(dMinutes)) / 60;
                DecDeg = DecDeg + double.Parse(dDegrees);

                if (ns.StartsWith("W") || ns.StartsWith("w") || ns.StartsWith("S") || ns.StartsWith("s"))
                {
                    DecDeg = -DecDeg;
                }
                return DecDeg.ToString();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
            return null;
        }
        /// <summary>
        /// Parses fixed-width coordinate text: 2 degree digits for N/S or 3 for E/W, then optional
        /// minutes and seconds with an optional decimal part, then a trailing hemisphere letter.
        /// Example: "0753015.5W" gives 75 + 30/60 + 15.5/3600 = 75.5043…, negated to -75.5043….
        /// Rule violations return false with a message. Exceptions, such as non-numeric digits,
        /// also return false but leave the message as "Unknown".
        /// </summary>
        public static bool ConvertAIXMCoordToDecimalDegrees(string sInCoord, out double dOutCoord, out string sErrorMessage)
        {

            dOutCoord = 0.0;
            sErrorMessage = "";

            try
            {
                string nsew;
                double dcoord = 0.0;
                string sdegs;
                int nchars;
                double dmins;
                double dsecs = 0.0;
                dmins = 0.0;

                sErrorMessage = "Unknown";
                string dpart;

                // ToUpper makes the hemisphere test case-insensitive, and Trim stops surrounding
                // spaces from shifting the fixed-width fields.
                string sCoord = sInCoord.ToUpper().Trim();
                nchars = sCoord.Length;
                if (nchars == 0)
                {
                    sErrorMessage = "Null co-ordinate";
                    return false;
                }
                else if (nchars < 3)
                {
                    sErrorMessage = "Co-ordinate has only " + nchars.ToString() + " characters";
                    return false;
                }

                // The last character decides both the hemisphere and the degree width. For E/W, an
                // input of exactly three characters gives dpart a length of -1, which throws and
                // ends in false.
                nsew = sCoord.Substring(sCoord.Length - 1);
                switch (nsew)
                {
                    case "E":
                    case "W":
                        sdegs = sCoord.Substring(0, 3);
                        dpart = sCoord.Substring(3, (nchars - 4));
                        break;
                    case "N":
                    case "S":
                        sdegs = sCoord.Substring(0, 2);
                        dpart = sCoord.Substring(2, (nchars - 3));
                        break;
                    default:
                        sErrorMessage = "Invalid hemisphere = " + nsew;
                        return false;
                }

                //Convert to string to number
                dcoord = double.Parse(sdegs);

                //Convert the decimal part
                nchars = dpart.Length;
                // Degrees only, such as "45N", which gives 45.
                if (nchars == 0)
                {
                    dOutCoord = dcoord;
                    return true;
                }


                // istart is one past the decimal point's index, or 0 when there is no point.
                int istart = dpart.IndexOf(".", 0, StringComparison.OrdinalIgnoreCase) + 1;

                string sdecimal;
                string sminutes;
                if (istart == 0)
                {
                    sminutes = dpart;
                    sdecimal = ".0";

                }
                else
                {
                    //There is a decimal point
                    //Split into minutes and the decimal bit
                    sminutes = dpart.Substring(0, istart - 1);
                    sdecimal = dpart.Substring(istart - 1);
                    // A point with nothing after it counts as a zero fraction.
                    if (sdecimal == ".")
                    {
                        sdecimal = ".0";
                    }

                }

                // The digit count before the point sets the meaning. None means the fraction
                // belongs to the degrees ("45.5N" gives 45.5). Two means minutes, with the
                // fraction added to the minutes ("4530.25N" gives 45.50416…). Four means minutes
                // and seconds, with the fraction added to the seconds. Any other count fails.
                switch (sminutes.Length)
                {
                    case 0:
                        //Nothing to the left of the decimal point
                        dcoord += double.Parse(sdecimal);
                        break;

                    //Just minutes included
                    case 2:
                        dmins = double.Parse(sminutes);
                        dmins += double.Parse(sdecimal);
                        break;

                    //Minutes and Seconds included
                    case 4:
                        dmins = double.Parse(sminutes.Substring(0, 2));
                        dpart = sminutes.Substring(2, 2);
                        dsecs = double.Parse(dpart);
                        dsecs += double.Parse(sdecimal);
                        break;

                    default:
                        sErrorMessage = "Invalid number of characters in integer part = " + sminutes.Length.ToString();
                        return false;
                }

                //Add the mins and seconds fields to the degs
                dcoord = dcoord + (dmins / 60) + (dsecs / 3600);
                // dmins and dsecs start at 0, so fields the text did not contain add nothing; only
                // a trailing W or S negates.
                if ((nsew == "W") || (nsew == "S"))
                {
                    dcoord = -dcoord;
                }
                dOutCoord = dcoord;
                return true;

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
                return false;
            }

        }
        /// <summary>
        /// Performs no densification at all; it only shows a message box naming
        /// DensifyEllipticArcSegmentCollection2.
        /// </summary>
        public static void DensifyEllipticArcSegmentCollection(ESRI.ArcGIS.Geometry.ISegmentCollection pSegCol)
        {
            MessageBox.Show("This function is deprecated. Please use DensifyEllipticArcSegmentCollection2.");
        }

        /// <summary>
        /// Rebuilds pSegCol in order, replacing each elliptic arc with straight segments no longer
        /// than 0.001 in the collection's coordinate units (Densify with maximum length 0.001 and
        /// deviation 0); other segments are copied. Closed arcs are densified inside a polygon and
        /// open ones inside a polyline. The caller's reference is replaced only when at least one
        /// arc was densified. Collections that are not a polygon, path or ring are left as they
        /// are.
        /// </summary>
        public static void DensifyEllipticArcSegmentCollection2(ref ESRI.ArcGIS.Geometry.ISegmentCollection pSegCol)
        {
            try
            {
                short ii;
                ISegment pSegment;
                ISegmentCollection pNewSegCol;
                bool blnDensified = false;
                IEllipticArc pEllipticArc;
                ISegmentCollection pNewESegCol;
                IPolycurve2 pPoly;

                // The new collection has the same kind as the input, so a polygon stays a polygon
                // for the area and orientation steps in CreatePoly.
                if (pSegCol is IPolygon)
                {
                    pNewSegCol = new PolygonClass();
                }
                else if (pSegCol is IPath)
                {
                    pNewSegCol = new PathClass();

                }
                else if (pSegCol is IRing)
                {
                    pNewSegCol = new RingClass();
                }
                else
                {
                    return;
                }
                for (ii = 0; ii <= (pSegCol.SegmentCount - 1); ii++)
                {
                    pSegment = pSegCol.get_Segment(ii);
                    if ((pSegment is IEllipticArc))
                    {
                        pEllipticArc = pSegment as IEllipticArc;

                        if (pEllipticArc.IsClosed == true) //circle
                        {
                            PolygonClass pEllipticGeometry;
                            pEllipticGeometry = new PolygonClass();
                            pNewESegCol = pEllipticGeometry as ISegmentCollection;
                            pNewESegCol.AddSegment(pSegment);
                        }
                        else
                        {
                            PolylineClass pEllipticGeometry2;

                            pEllipticGeometry2 = new PolylineClass();
                            pNewESegCol = pEllipticGeometry2 as ISegmentCollection;
                            pNewESegCol.AddSegment(pSegment);
                        }

                        // Densify works on the temporary polygon or polyline, and its segments are
                        // then added to the new collection.
                        pPoly = pNewESegCol as IPolycurve2;
                        pPoly.Densify(0.001, 0);

                        // If densifying produced no segments, the original arc is copied over
                        // unchanged.
                        if (pNewESegCol.SegmentCount == 0)
                        {
                            pNewSegCol.AddSegment(pSegment);
                        }
                        else
                        {
                            pNewSegCol.AddSegmentCollection(pNewESegCol);
                            blnDensified = true;
                        }
                    }
                    else
                    {
                        pNewSegCol.AddSegment(pSegment);
                    }

                }
                if (blnDensified)
                {
                    pSegCol = null;
                    // Because pSegCol is passed by ref, the caller now holds the new collection,
                    // while the original object is left unchanged.
                    pSegCol = pNewSegCol;

                }
                pSegment = null; //free memory
                pNewSegCol = null;
                pEllipticArc = null;
                pNewESegCol = null;
                pPoly = null;
                return;


            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
        }

        /// <summary>
        /// Rewrites the line's endpoints in place so that negative X values gain 360, putting
        /// longitudes into 0..360. Example: -170 becomes 190, and 10 stays 10. The line builders
        /// call it on each projected-back piece before comparing it with the original line's
        /// extent.
        /// </summary>
        private static void ChangeWGS1984NormalizationFrom91To92(ref ESRI.ArcGIS.Geometry.ILine pLine)
        {
            try
            {
                ESRI.ArcGIS.Geometry.IPoint pFromPoint = new ESRI.ArcGIS.Geometry.PointClass();
                if (pLine.FromPoint.X < 0)
                {
                    pFromPoint.X = pLine.FromPoint.X + 360;
                }
                else
                {
                    pFromPoint.X = pLine.FromPoint.X;
                }
                pFromPoint.Y = pLine.FromPoint.Y;
                ESRI.ArcGIS.Geometry.IPoint pToPoint = new ESRI.ArcGIS.Geometry.PointClass();
                if (pLine.ToPoint.X < 0)
                {
                    pToPoint.X = pLine.ToPoint.X + 360;
                }
                else
                {
                    pToPoint.X = pLine.ToPoint.X;
                }
                pToPoint.Y = pLine.ToPoint.Y;

                pLine.PutCoords(pFromPoint, pToPoint);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }

        }

    }
}
