/*
 * Creates, moves and deletes changeover waypoints that are linked to ATS route features through
 * the waypoint field ATS_OID. Create runs inside an edit session on the waypoint class: it reads
 * the route's distance and changeover values, then either deletes the linked waypoint or reuses or
 * creates one. It places that waypoint along the route line from the location
 * modChoverUtils.CalcChangeOverLoc computes, fills its attributes and stores it. Delete removes
 * every waypoint linked to a route, and GetRouteChangeOver returns the first linked waypoint while
 * deleting any others, so a route keeps at most one. ShowChangeOverReport records whether a
 * location calculation failed.
 */
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// ChangeOver object interface.  Provides access to the API functions regarding
    /// Changeover Waypoints.
    /// </summary>
    [ComVisible(true),
        Guid("40E10885-F767-4723-988F-0774374E2C8C"), ClassInterface(ClassInterfaceType.None)]
    public class ChangeOver : IChangeOver
    {
        /// <summary>
        /// Creates a VOR Changeover Waypoint.
        /// </summary>
        /// <param name="pATSFeat">The featrure from the ats route feature class that 
        /// a changeover waypoint is to be created for.</param>
        /// <param name="Change">If true, deletes the waypoint if changeover is less than 1,
        /// otherwise creates it or modifies its location appropriately based on current
        /// ats segment length and changeover value.</param>
        /// <param name="pWaypointFC">Changeover waypoint feature class.</param>
        /// <returns>If a changeover waypoint has been created or modified, returns true.</returns>
        public bool Create(IFeature pATSFeat, IFeatureClass pWaypointFC, bool Change)
        {
            // The edit session wraps every change below. The finally block calls
            // StopEditing(false) on every exit, including after the StopEditing(true) calls on the
            // success paths, and it is the only stop on the early returns.
            var s = new EditSessionHelper(pWaypointFC);
            s.StartEditing(true);

            try
            {
                string[] atsFieldNamesList = { "direction", "distance",
                    "changeover", "total_dist", "OBJECTID",
                    "MapID", "freq_class", "flt_level", "MapID", "Product" };
                var ATSFieldIndexes = SummaryTableUtilities.GetFieldIndices(pATSFeat.Fields, atsFieldNamesList,
                                                                            true);

                // A negative index means a field is missing from the route class; the method gives
                // up before any waypoint is touched.
                if (ATSFieldIndexes.Count((kv) => kv.Value < 0) > 0)
                {
                    return false;
                }

                string[] wptFieldNamesList = { "ATS_OID", "fc_subtype", "LastUpdate", "wgs_long", "wgs_lat",
                                               "Abbrit", "ShowIt", "angle", "wpt_ident", "freq_class", "notes", "wpt_distance_1",
                                               "wpt_distance_2", "cnf", "secondary_nav_ident", "secondary_nav_bearing",
                                               "secondary_nav_distance", "flag_color", "flag_type", "flag_angle", "client_key",
                                               "original_note", "usage_code", "MapID", "Product" };

                var WPTFieldIndexes = SummaryTableUtilities.GetFieldIndices(pWaypointFC.Fields, wptFieldNamesList,
                                                                            true);
                // Every listed waypoint field must exist too, since each one is written below.
                if (WPTFieldIndexes.Count((kv) => kv.Value < 0) > 0)
                {
                    return false;
                }

                try
                {
                    double angle = 0;

                    // distance is the route length that pt_per divides by; changeover is read as a
                    // whole number.
                    double distance = SummaryTableUtilities.GetValue<double>(pATSFeat,
                                                                             ATSFieldIndexes["distance"],
                                                                             null);

                    int changeover = SummaryTableUtilities.GetValue<Int32>(pATSFeat,
                                                                           ATSFieldIndexes["changeover"],
                                                                           null);

                    IFeature wpt_feat = null;
                    bool is_new = false;
                    // With Change false, no existing waypoint is fetched; a new waypoint feature
                    // is created instead.
                    if (Change)
                    {
                        // In change mode a changeover below 1 means the route has no changeover
                        // point, so its linked waypoints are deleted and the session is stopped
                        // with true; a failed Delete returns false instead.
                        if (changeover < 1)
                        {
                            if (!Delete(pATSFeat.OID, pWaypointFC)) return false;
                            s.StopEditing(true);
                            return true;
                        }

                        // Reuses the existing linked waypoint, which GetRouteChangeOver also
                        // reduces to one by deleting extra matches, and creates a feature only
                        // when none exists.
                        wpt_feat = GetRouteChangeOver(pATSFeat.OID, pWaypointFC);

                        if (wpt_feat == null)
                        {
                            wpt_feat = pWaypointFC.CreateFeature();
                            is_new = true;
                        }
                    }
                    else
                    {
                        // Outside change mode a changeover below 1 creates nothing and still
                        // counts as success.
                        if (changeover < 1) return true;

                        wpt_feat = pWaypointFC.CreateFeature();
                        is_new = true;
                    }

                    double total_dist = 0;
                    double move_dist = 0;
                    // CalcChangeOverLoc fills move_dist, used below as the distance along the
                    // route, and total_dist. When it reports failure the route is flagged for the
                    // report, but placement still goes ahead with those values.
                    if (!modChoverUtils.CalcChangeOverLoc(pATSFeat, ref move_dist, ref total_dist))
                    {
                        ShowChangeOverReport = true;
                    }

                    // A total below 1 ends the method with false, before any attribute or shape is
                    // written.
                    if (total_dist < 1)
                    {
                        return false;
                    }

                    var strMapID = SummaryTableUtilities.GetValue<string>((IRow)pATSFeat,
                                                                          ATSFieldIndexes["MapID"],
                                                                          null);

                    // The map entry named by the route's MapID supplies the spatial reference used
                    // only for the waypoint angle; without one the angle is measured in the
                    // route's own reference.
                    var catalogInstance = AeroReferenceUtilities.PCatEnvironment.GetPCatEntryByPath(strMapID) as IPCatInstance;
                    ISpatialReference ipesrMap = null;
                    if ((catalogInstance != null) && (catalogInstance.SpatialReference != null))
                        ipesrMap = catalogInstance.SpatialReference.SpatialReference;

                    IPolyline2 theATSPoly = (IPolyline2)pATSFeat.ShapeCopy;
                    theATSPoly.SpatialReference = pATSFeat.Shape.SpatialReference;

                    IPoint theWPTPoint = new PointClass();
                    theWPTPoint.SpatialReference = pATSFeat.Shape.SpatialReference;

                    // pt_per is the waypoint position as a fraction of the route distance:
                    // move_dist 30 on a distance of 120 gives 0.25, a quarter of the way along the
                    // line.
                    double pt_per = move_dist / distance;

                    if (move_dist == 0)
                    {
                        theWPTPoint = theATSPoly.FromPoint;
                    }
                    else if (move_dist == changeover)
                    {
                        theWPTPoint = theATSPoly.ToPoint;
                    }
                    else
                    {
                        theATSPoly.QueryPoint(
                            esriSegmentExtension.esriNoExtension,
                            pt_per,
                            true,
                            theWPTPoint);
                    }

                    // The angle is taken from a clone so that projecting its segment leaves
                    // theATSPoly unchanged, since theATSPoly is queried again below in its own
                    // reference.
                    ISegmentCollection multipart = (theATSPoly as IClone).Clone() as ISegmentCollection;
                    if (multipart.SegmentCount > 1)
                    {
                        // A multi-segment route is only reported; the angle still comes from the
                        // first segment.
                        MessageBox.Show("ERROR: ATS PolyLine had more than one segment, exiting", "ChangeOver", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }

                    var theSegment = multipart.Segment[0] as ILine;
                    if (ipesrMap != null)
                        theSegment.Project(ipesrMap);
                    angle = theSegment.Angle;
                    // ILine.Angle is in radians counterclockwise from the x axis; this converts it
                    // to degrees and flips the sign, so π/4 radians is stored as -45.
                    angle = -1 * (180 * angle / Math.PI);

                    // With the ratio flag true, this sets theWPTPoint to the location at pt_per
                    // along the unprojected route, and that point supplies the stored coordinates
                    // and the shape.
                    theATSPoly.QueryPoint(
                        esriSegmentExtension.esriNoExtension,
                        pt_per,
                        true,
                        theWPTPoint);

                    // ATS_OID links the waypoint back to its route; Delete and GetRouteChangeOver
                    // find waypoints through it.
                    wpt_feat.set_Value(WPTFieldIndexes["fc_subtype"], 3);
                    wpt_feat.set_Value(WPTFieldIndexes["ATS_OID"], pATSFeat.OID);
                    wpt_feat.set_Value(WPTFieldIndexes["wgs_long"],
                                       modChoverUtils.FormatCoord(theWPTPoint.X,
                                                                  false));
                    wpt_feat.set_Value(WPTFieldIndexes["wgs_lat"],
                                       modChoverUtils.FormatCoord(theWPTPoint.Y, true));
                    wpt_feat.set_Value(WPTFieldIndexes["Abbrit"], 0);
                    wpt_feat.set_Value(WPTFieldIndexes["ShowIt"], 1);
                    wpt_feat.set_Value(WPTFieldIndexes["angle"], angle);
                    // Identifier, notes and similar text fields get the placeholder "UNK" on every
                    // call, so reruns overwrite them on existing waypoints too.
                    wpt_feat.set_Value(WPTFieldIndexes["wpt_ident"], "UNK");
                    wpt_feat.set_Value(WPTFieldIndexes["freq_class"],
                                       pATSFeat.get_Value(ATSFieldIndexes["freq_class"]));
                    wpt_feat.set_Value(WPTFieldIndexes["notes"], "UNK");
                    wpt_feat.set_Value(WPTFieldIndexes["cnf"], 0);
                    wpt_feat.set_Value(WPTFieldIndexes["secondary_nav_ident"], "UNK");
                    wpt_feat.set_Value(WPTFieldIndexes["secondary_nav_bearing"], 0);
                    wpt_feat.set_Value(WPTFieldIndexes["secondary_nav_distance"], 0);
                    wpt_feat.set_Value(WPTFieldIndexes["flag_color"], 0);
                    wpt_feat.set_Value(WPTFieldIndexes["flag_type"], 0);
                    wpt_feat.set_Value(WPTFieldIndexes["flag_angle"], 0);
                    wpt_feat.set_Value(WPTFieldIndexes["client_key"], "UNK");
                    wpt_feat.set_Value(WPTFieldIndexes["wpt_distance_1"], changeover);
                    // The second distance is the rest of the total: total_dist 100 and changeover
                    // 40 give 60.
                    wpt_feat.set_Value(WPTFieldIndexes["wpt_distance_2"], (total_dist - changeover));
                    wpt_feat.set_Value(WPTFieldIndexes["original_note"], "UNK");
                    wpt_feat.set_Value(WPTFieldIndexes["usage_code"],
                                       pATSFeat.get_Value(ATSFieldIndexes["flt_level"]));
                    wpt_feat.set_Value(WPTFieldIndexes["MapID"],
                                       pATSFeat.get_Value(ATSFieldIndexes["MapID"]));
                    wpt_feat.set_Value(WPTFieldIndexes["Product"],
                                       pATSFeat.get_Value(ATSFieldIndexes["Product"]));

                    var ch = wpt_feat as IRowChanges;

                    // LastUpdate is stamped with local time once, and only when the row reports at
                    // least one changed field after the writes above.
                    for (int i = 0; i < wpt_feat.Fields.FieldCount; i++)
                    {
                        if (ch.get_ValueChanged(i))
                        {
                            wpt_feat.set_Value(WPTFieldIndexes["LastUpdate"], DateTime.Now);
                            break;
                        }
                    }

                    if (is_new)
                    {
                        wpt_feat.Shape = theWPTPoint;
                    }
                    else if (wpt_feat.Shape == null)
                    {
                        wpt_feat.Shape = theWPTPoint;
                    }
                    else
                    {
                        // An existing waypoint is moved along a line from its old position to the
                        // new point through MoveFeature, and its shape is set directly only when
                        // that move fails.
                        var theLine = new LineClass();
                        theLine.SpatialReference = wpt_feat.Shape.SpatialReference;
                        theLine.PutCoords(wpt_feat.ShapeCopy as IPoint, theWPTPoint);
                        if (!modChoverUtils.MoveFeature(wpt_feat, theLine))
                        {
                            wpt_feat.Shape = theWPTPoint;
                        }
                    }

                    // Store saves attributes and shape before the session is stopped with true.
                    wpt_feat.Store();

                    s.StopEditing(true);

                    return true;
                }
                catch (Exception ex)
                {
                    // Errors after the field checks stop the session with false before being
                    // reported, and the method then returns false.
                    s.StopEditing(false);
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
            }
            catch (Exception ex)
            {
                // Errors from the field index lookups are only reported; the finally block still
                // stops the session.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                s.StopEditing(false);
            }

            return false;
        }

        /// <summary>
        /// Deletes the changeover waypoint associated with a changeover ATS Feature.
        /// </summary>
        /// <param name="iATSOID">OID of the ATS Route feature linked to waypoints that
        /// need to be deleted.</param>
        /// <param name="ipWaypointFC">Feature Class to select changeover waypoint from.</param>
        /// <returns>True if successful.</returns>
        public bool Delete(int iATSOID, IFeatureClass ipWaypointFC)
        {
            try
            {
                // Without an ATS_OID field no waypoint can be linked, so false is returned; every
                // other path, including a caught error, returns true.
                if (0 > ipWaypointFC.FindField("ATS_OID")) return false;

                IFeature theRowToDelete = null;
                IQueryFilter qf = new QueryFilterClass();
                qf.WhereClause = string.Format("{0} = {1}", "ATS_OID", iATSOID);
                // The cursor is non-recycling, and every feature whose ATS_OID equals the route
                // OID is deleted, not just the first.
                IFeatureCursor row_loop = ipWaypointFC.Search(qf, false);
                theRowToDelete = row_loop.NextFeature();
                while (theRowToDelete != null)
                {
                    theRowToDelete.Delete();
                    theRowToDelete = row_loop.NextFeature();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                return true;
            }

            return true;
        }

        /// <summary>
        /// Opens the first Changeover waypoint at a specific aerometric OID.
        /// Deletes any further waypoints linked to the same OID.
        /// </summary>
        /// <param name="iATSOID">ATS linked changeover waypoint to get the
        /// IFeature of</param>
        /// <param name="ipWaypointFC">Feature Class to select changeover waypoint from.</param>
        /// <returns>The IFeature that was retrieved, which may be null if the row wasn't found.</returns>
        public IFeature GetRouteChangeOver(int iATSOID, IFeatureClass ipWaypointFC)
        {
            IFeature theRowRtn = null;

            try
            {
                // Returns null when the field is missing, when no waypoint matches or when an
                // error is caught.
                if (0 > ipWaypointFC.FindField("ATS_OID")) return null;

                IFeature theRowToDelete = null;
                IQueryFilter qf = new QueryFilterClass();
                qf.WhereClause = string.Format("{0} = {1}", "ATS_OID", iATSOID);
                IFeatureCursor row_loop = ipWaypointFC.Search(qf, false);
                theRowRtn = row_loop.NextFeature();
                if (theRowRtn != null)
                {
                    // Only the first match is kept; each later match for the same route is
                    // deleted, leaving at most one linked waypoint.
                    theRowToDelete = row_loop.NextFeature();
                    while (theRowToDelete != null)
                    {
                        theRowToDelete.Delete();
                        theRowToDelete = row_loop.NextFeature();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            return theRowRtn;
        }

        /// <summary>
        /// Flags all ATS changeover points that couldnt be calculated correctly
        /// due to No frequency or legnth being unavailable for calculation and 
        /// hasn't been set manually.
        /// </summary>
        public bool ShowChangeOverReport { get; private set; }
    }
}
