/*
 * Helpers for ATS route changeover processing. FormatCoord turns a decimal-degree value into a
 * degrees-and-minutes string with a hemisphere letter. GetATSChover walks a route forward from a
 * segment, summing distances until the stored changeover mileage is passed. CalcChangeOverLoc
 * walks backward and forward to the nearest navaid endpoints so it can place the changeover inside
 * its segment. Segments are chained by matching one segment's wpt2_key to the next one's wpt1_key
 * within the same ats_ident, and every query value goes through EscapeSqlLiteral first.
 * RouteOnNavaid decides where CalcChangeOverLoc's walks stop, and out-of-range changeovers go to a
 * log that the static m_pDebugger shares across calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DisplayUI;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Changeover utility class
    /// </summary>
    public class modChoverUtils
    {
        /// <summary>
        /// Created lazily by the first CalcChangeOverLoc call that gets past its field and
        /// changeover checks, then kept for the life of the process, so the log file is cleared and
        /// its header written only once per run.
        /// </summary>
        private static ITraceDebugger m_pDebugger;

        /// <summary>
        /// Change Lat Long values to a string format.
        /// </summary>
        /// <param name="Coordinate">The coordinate value.</param>
        /// <param name="IsLatitude">Set to TRUE to indicate that the coordinate is a latitude; else, set to FALSE.</param>
        /// <returns>Delimited value.</returns>
        public static string FormatCoord(double Coordinate, bool IsLatitude)
        {
            try
            {
                double dTempCoord;
                int iTempDegrees;
                string sTempLoc = string.Empty;
                string sTempChar = string.Empty;
                string sTempCoord = string.Empty;
                dTempCoord = Coordinate;

                // Whole degrees come from truncating the absolute value, because the sign is
                // carried by the hemisphere letter instead; for -73.5 this gives 73.
                iTempDegrees = (int)Math.Abs(dTempCoord);
                // Fractional degrees are converted to minutes and rounded to one decimal: -73.5
                // gives 0.5 * 60 = "30.0", and about 7.0833 gives "5.0".
                sTempLoc = string.Format("{0:0.0}", (Math.Abs(dTempCoord) - iTempDegrees) * 60);
                // Pads single-digit minutes to two digits by looking at what comes before the last
                // two characters (separator and tenths): "5.0" becomes "05.0", while "30.0" is
                // left as is.
                if (sTempLoc.Length == 1 || sTempLoc.Substring(0, sTempLoc.Length - 2).Length == 1)
                { sTempLoc = "0" + sTempLoc; }

                // Zero falls through to "E" for both latitude and longitude, since only strictly
                // negative or positive values pick S, N or W.
                if (IsLatitude & dTempCoord < 0)
                { sTempChar = "S"; }                                        // Latitude South
                else if (IsLatitude & dTempCoord > 0)
                { sTempChar = "N"; }                                        // Latitude North
                else if (!IsLatitude & dTempCoord < 0)
                { sTempChar = "W"; }                                        // Longitude West
                else
                { sTempChar = "E"; }                                        // Longitude East

                // Problems with very small negative numbers rounding up to zero
                if (sTempLoc == "60.0")
                {
                    // Reset variable and iteration values
                    sTempLoc = "00.0";

                    // Check for 180 degrees
                    if (iTempDegrees == 180 && sTempChar == "E")
                    {
                        // For 180.9999 east the minutes round to "60.0", and instead of 181 the
                        // result becomes W179° 00.0´.
                        iTempDegrees = 179;
                        sTempChar = "W";
                    }
                    else
                    {
                        // Carries the rounded 60 minutes into the degrees: 44.99999 gives "60.0"
                        // minutes and becomes 45° 00.0´.
                        iTempDegrees++;
                    }
                }

                // The result is the hemisphere letter, the degrees, a degree sign, the minutes,
                // then the acute-accent character as the minutes mark; for example, 45.5 latitude
                // gives N45° 30.0´.
                sTempCoord = sTempChar + iTempDegrees.ToString() + "° " + sTempLoc + "´";
                // One-digit degrees get a leading zero, so 7.25 longitude becomes E07° 15.0´; only
                // exactly zero degrees with zero minutes drops the hemisphere letter, giving 00°
                // 00.0´.
                if (iTempDegrees.ToString().Trim().Length == 1)
                {
                    sTempCoord = (sTempLoc == "00.0" & iTempDegrees == 0) ? "0" + iTempDegrees.ToString() + "° " + sTempLoc + "´" :
                        sTempChar + "0" + iTempDegrees.ToString() + "° " + sTempLoc + "´";
                }

                return sTempCoord;
            }
            catch (Exception ex) { ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex); }

            // Reached only after an exception has been passed to the shared handler.
            return null;
        }

        /// <summary>
        /// Determines the location that the airway changes owner.
        /// </summary>
        /// <param name="pFeature">The ATS Route (feature).</param>
        /// <param name="TotalDistance">The accumulated distance.</param>
        /// <returns>The feature (either changeover or last).</returns>
        public static IFeature GetATSChover(IFeature pFeature, double TotalDistance)
        {
            try
            {
                IFeatureClass fc = ((IFeatureClass)pFeature.Class);
                double MileageAtStart;
                double DistanceOfSeg, dblChangeover;
                string fromKey = string.Empty;
                bool boolStop = false;

                string[] fieldsToCheck = new string[] {"distance",
                                                        "wpt2_key",
                                                        "ats_ident",
                                                        "changeover",
                                                        "wpt2_desc_1"};

                // Indices are looked up on the starting feature and reused for every segment found
                // later in the same class.
                Dictionary<string, int> fieldIndices = SummaryTableUtilities.GetFieldIndices(pFeature.Fields, fieldsToCheck, true);

                //return null if one of the fields is missing
                if( fieldIndices.Count(kv => kv.Value < 0) > 0)
                {
                    // Any negative index marks a missing field, and the walk is not attempted.
                    return null;
                }

                IQueryFilter pQF = new QueryFilterClass();
                MileageAtStart = 0;
                // The changeover is compared against mileage accumulated from the start of the
                // starting segment.
                dblChangeover = SummaryTableUtilities.GetValue<double>(pFeature, fieldIndices["changeover"]);

                DistanceOfSeg = SummaryTableUtilities.GetValue<double>(pFeature, fieldIndices["distance"]);
                fromKey = SummaryTableUtilities.GetValue<string>(pFeature, fieldIndices["wpt2_key"]);
                // The starting segment's length counts first, but the starting segment itself is
                // never returned, even when the changeover falls inside it; the walk begins at the
                // segment after it.
                MileageAtStart = DistanceOfSeg;
                IFeatureCursor fCursor;
                IFeature pTempRouteSeg;

                do
                {
                    // Finds the next segment of the same route, the one whose wpt1_key equals the
                    // current wpt2_key; only the first match is used.
                    pQF.WhereClause = "ats_ident = '" + EscapeSqlLiteral(SummaryTableUtilities.GetValue<string>(pFeature, fieldIndices["ats_ident"])) + "' AND wpt1_key = '" + EscapeSqlLiteral(fromKey) + "'";
                    // An update cursor is opened for each step, and UpdateFeature below writes
                    // back each passed segment without any of its values being set.
                    fCursor = fc.Update(pQF, false);
                    pTempRouteSeg = fCursor.NextFeature();
                    if (pTempRouteSeg != null)
                    {
                        DistanceOfSeg = SummaryTableUtilities.GetValue<double>(pTempRouteSeg, fieldIndices["distance"]);
                        MileageAtStart += DistanceOfSeg;

                        // Trace: with changeover 50, a 20-unit starting segment and following
                        // segments of 25 and 30, the total reaches 45, which does not pass 50,
                        // then 75, which does, so the 30-unit segment is returned. A changeover
                        // exactly equal to the running total does not stop the walk.
                        if (dblChangeover < MileageAtStart)
                        {
                            boolStop = true;
                        }
                        else
                        {
                            fromKey = SummaryTableUtilities.GetValue<string>(pTempRouteSeg, fieldIndices["wpt2_key"]);
                            fCursor.UpdateFeature(pTempRouteSeg);
                        }
                    }
                    else
                    {
                        // If the chain ends before the changeover is passed, pTempRouteSeg is null
                        // and null is returned.
                        boolStop = true;
                    }
                }
                while (!boolStop);

                TotalDistance = MileageAtStart;

                return pTempRouteSeg;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Calculates where the changeover lies between the navaids of the route.
        /// </summary>
        /// <param name="pChangeOverRoute">Route segment holding the changeover.</param>
        /// <param name="dChangeOverLoc">Distance of the changeover from the start of the segment.</param>
        /// <param name="dOverallMileage">Total distance between the navaids.</param>
        /// <returns>Returns whether the changeover lies within the segment.</returns>
        public static bool CalcChangeOverLoc(IFeature pChangeOverRoute, ref double dChangeOverLoc, ref double dOverallMileage)
        {
            try
            {
                // A null segment gives false without logging.
                if (pChangeOverRoute != null)
                {
                    #region Initial variables and checks

                    IFeatureClass fc = ((IFeatureClass)pChangeOverRoute.Class);

                    string[] fieldsToCheck = new string[] {"changeover", //0
                                                             "distance",
                                                             "wpt2_key",
                                                             "ats_ident",
                                                             "wpt2_desc_1", //4
                                                             "wpt1_desc_1",
                                                             "wpt1_key"};


                    Dictionary<string, int> fieldIndices = SummaryTableUtilities.GetFieldIndices(pChangeOverRoute.Fields, fieldsToCheck, true);

                    //return false if one of the fields is missing
                    if (fieldIndices.Count(kv => kv.Value < 0) > 0)
                    {
                        return false;
                    }

                    int WPT1KEY = fieldIndices["wpt1_key"];
                    int WPT2KEY = fieldIndices["wpt2_key"];
                    int ATSIDENT = fieldIndices["ats_ident"];
                    int CHGOVER = fieldIndices["changeover"];
                    int DIST = fieldIndices["distance"];

                    //Make sure changeover value was specified
                    if (SummaryTableUtilities.GetValue<int>(pChangeOverRoute, CHGOVER) < 1)
                    {
                        return false;
                    }

                    #endregion



                    IQueryFilter pQF = new QueryFilterClass();
                    // Only the listed fields are fetched for the segments found by the walks
                    // below.
                    pQF.SubFields = String.Join(",", fieldsToCheck);

                    IFeatureCursor fCursor;
                    IFeature pChangeOverRouteTemp;
                    double dTempDist = 0;
                    double dDistance2 = 0;
                    bool boolStop = false;
                    string sTempIdentFrom = string.Empty;
                    string sTempIdentTo = string.Empty;

                    // These start as the segment's own endpoint keys and are replaced by each
                    // walk, so they end as the keys of the navaid endpoints, or of the last
                    // segment reached, for the log row.
                    sTempIdentFrom = SummaryTableUtilities.GetValue<string>(pChangeOverRoute, WPT1KEY);
                    sTempIdentTo = SummaryTableUtilities.GetValue<string>(pChangeOverRoute, WPT2KEY);

                    #region Loop A)TO changeover

                    // Loop A walks backwards only when the segment's start is not already a
                    // navaid. Each step finds the segment ending where the current one starts and
                    // adds its distance to dTempDist. It stops at the first segment that starts at
                    // a navaid, or when no predecessor exists.
                    if (!RouteOnNavaid(pChangeOverRoute, true))
                    {
                        pChangeOverRouteTemp = pChangeOverRoute;
                        do
                        {
                            pQF.WhereClause = "wpt2_key = '" + EscapeSqlLiteral(SummaryTableUtilities.GetValue<string>(pChangeOverRouteTemp, WPT1KEY)) + "' and ats_ident = '" + EscapeSqlLiteral(SummaryTableUtilities.GetValue<string>(pChangeOverRouteTemp, ATSIDENT)) + "'";
                            fCursor = fc.Search(pQF, false);
                            pChangeOverRouteTemp = fCursor.NextFeature();
                            if (pChangeOverRouteTemp == null)
                            {
                                boolStop = true;
                            }
                            else
                            {
                                dTempDist = SummaryTableUtilities.GetValue<double>(pChangeOverRouteTemp, DIST) + dTempDist;
                                sTempIdentFrom = SummaryTableUtilities.GetValue<string>(pChangeOverRouteTemp, WPT1KEY);
                                if (RouteOnNavaid(pChangeOverRouteTemp, true))
                                {
                                    boolStop = true;
                                }
                            }
                        }
                        while (!boolStop);
                    }
                    #endregion

                    #region Loop B)FROM changeover

                    boolStop = false;

                    // Loop B mirrors loop A going forwards, summing the following segments into
                    // dDistance2 until one ends at a navaid.
                    if (!RouteOnNavaid(pChangeOverRoute, false))
                    {
                        pChangeOverRouteTemp = pChangeOverRoute;
                        do
                        {
                            pQF.WhereClause = "wpt1_key = '" + EscapeSqlLiteral(SummaryTableUtilities.GetValue<string>(pChangeOverRouteTemp, WPT2KEY)) + "' and ats_ident = '" + EscapeSqlLiteral(SummaryTableUtilities.GetValue<string>(pChangeOverRouteTemp, ATSIDENT)) + "'";
                            fCursor = fc.Search(pQF, false);
                            pChangeOverRouteTemp = fCursor.NextFeature();
                            if (pChangeOverRouteTemp == null)
                            {
                                boolStop = true;
                            }
                            else
                            {
                                dDistance2 = SummaryTableUtilities.GetValue<double>(pChangeOverRouteTemp, DIST) + dDistance2;
                                sTempIdentTo = SummaryTableUtilities.GetValue<string>(pChangeOverRouteTemp, WPT2KEY);
                                if (RouteOnNavaid(pChangeOverRouteTemp, false))
                                {
                                    boolStop = true;
                                }
                            }
                        }
                        while (!boolStop);
                    }
                    #endregion

                    bool isInChangeover = false;

                    // The changeover, measured from the navaid at the start, must fall within this
                    // segment, bounds included. Trace: predecessors of 30 and 40 give dTempDist
                    // 70; with a 25-unit segment, changeover 80 lies between 70 and 95, so
                    // dChangeOverLoc is 10. With 15 units after the segment, dOverallMileage is 25
                    // + 70 + 15 = 110.
                    if (SummaryTableUtilities.GetValue<int>(pChangeOverRoute, CHGOVER) <= dTempDist + SummaryTableUtilities.GetValue<double>(pChangeOverRoute, DIST) && SummaryTableUtilities.GetValue<int>(pChangeOverRoute, CHGOVER) >= dTempDist)
                    {
                        dChangeOverLoc = SummaryTableUtilities.GetValue<int>(pChangeOverRoute, CHGOVER) - dTempDist;
                        dOverallMileage = SummaryTableUtilities.GetValue<double>(pChangeOverRoute, DIST) + dTempDist + dDistance2;
                        isInChangeover = true;
                    }

                    // First use creates the log in the user log folder, clears it and writes a
                    // tab-separated header; later calls append to the same file.
                    if (m_pDebugger == null)
                    {
                        m_pDebugger = new TraceDebuggerClass();
                        m_pDebugger.SetDebugFile(AeroLogPaths.GetUserLogPath() + "ChangeoverErrors.log");
                        m_pDebugger.ClearDebugFile();
                        m_pDebugger.SetIndentSize(4);
                        m_pDebugger.TurnOn();
                        m_pDebugger.PrintDebug("Invalid Changeover Data");
                        m_pDebugger.PrintDebug("");
                        m_pDebugger.PrintDebug("Date/Time" + "\t" + "ATS OID" + "\t" + "Changeover" + "\t" + "Min" + "\t" + "Max" + "\t" + "Navaid 1" + "\t" + "Navaid 2" + "\t" + "Total Dist");
                    }
                    if (!isInChangeover)
                    {
                        // Writes one row per segment whose changeover falls outside its bounds.
                        // The Date/Time column holds the literal text Now, and Min and Max are the
                        // segment's start and end mileage from the navaid.
                        m_pDebugger.PrintDebug("Now" + "\t" + pChangeOverRoute.OID.ToString() + "\t" + SummaryTableUtilities.GetValue<int>(pChangeOverRoute, CHGOVER).ToString() + "\t" + dTempDist.ToString() + "\t" + (dTempDist + SummaryTableUtilities.GetValue<double>(pChangeOverRoute, DIST)).ToString() + "\t" + sTempIdentFrom + "\t" + sTempIdentTo + "\t" + (SummaryTableUtilities.GetValue<double>(pChangeOverRoute, DIST) + dTempDist + dDistance2).ToString());
                    }
                    // When false is returned after the checks, dChangeOverLoc and dOverallMileage
                    // keep whatever values the caller passed in.
                    return isInChangeover;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
            return false;
        }

        /// <summary>
        /// Method checks whether route is on Navaid or not.
        /// </summary>
        /// <param name="pRoute">Route that is checked.</param>
        /// <param name="ChkWpt1">If true methods checks whether wpt1 is Navaid, else checks wpt2.</param>
        /// <returns>True or false</returns>
        public static bool RouteOnNavaid(IFeature pRoute, bool ChkWpt1)
        {
            try
            {
                int iDesc_1;
                // ChkWpt1 selects the start endpoint's description field; otherwise the end
                // endpoint's field is used.
                if (ChkWpt1)
                {
                    iDesc_1 = pRoute.Fields.FindField("wpt1_desc_1");
                }
                else
                {
                    iDesc_1 = pRoute.Fields.FindField("wpt2_desc_1");
                }

                string sDesc_1 = SummaryTableUtilities.GetValue<string>(pRoute, iDesc_1);

                // The N test ignores case but the V test does not, so a lowercase v returns false.
                if (sDesc_1.ToUpper() == "N" || sDesc_1 == "V")
                {
                    return true;
                }
                else
                {
                    return false;
                }

                
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
            return false;
        }

        /// <summary>
        /// Method moves a feature along the given line.
        /// </summary>
        /// <param name="pFeature">Feature that is moved.</param>
        /// <param name="pLine">Line describing the move.</param>
        /// <returns>Returns whether moving was successful or not.</returns>
        public static bool MoveFeature(IFeature pFeature, ILine pLine)
        {
            try
            {
                IFeatureEdit pFeatureEdit;
                // MoveSet works on a set of features, so the single feature is wrapped in a
                // one-item set.
                ISet pSet = new SetClass();

                pSet.Add(pFeature);

                pFeatureEdit = (IFeatureEdit)pFeature;
                // The feature is shifted by the offset from the line's start point to its end
                // point; no Store call is made here.
                pFeatureEdit.MoveSet(pSet, pLine);
                // True means only that MoveSet did not throw.
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
            return false;
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value can sit inside the quoted literals of the
            // where clauses, so A'B becomes A''B; null passes through and concatenates as an empty
            // string.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
