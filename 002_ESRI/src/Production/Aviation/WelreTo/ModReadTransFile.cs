/*
 * Applies transaction rows from an OLE DB transfer database to features in the enroute geodatabase
 * workspace held in modGlobalVars.g_pEnrouteFWS. UpdateGDB opens the target feature class, or the
 * point and segment pair for MTR and refueling routes, lets OpenFCs load related tables into
 * shared globals, starts an edit session and then sends each row by its tran_code of A, M or D to
 * the add, modify or delete helpers in modUpdateFeatures. For MTR and refueling routes the control
 * points are updated first, then every segment of the route is deleted and rebuilt by walking the
 * points in seq_num order. Edits are saved in batches, and the shared progress dialog and debug
 * log are updated for each row. The connection is opened if it is closed and is closed again on
 * the way out.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Linq;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Engine;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Registered for COM under a fixed class identifier; ClassInterfaceType.None means no class
    /// interface is generated for COM clients.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("17DE7ED7-2249-4BF5-8254-BFE2EF37FA14")]
    public class modReadTransFile
    {
        public const short MAX_COORD_DIFF = 180;

        /// <summary>
        /// Entry point for one transfer table. fcName picks the target: "MTR" and "Refueling" (any
        /// case) update a point class and a segment class together, AirBoundaryArea,
        /// SpecialUseAirspace and LandBoundaryArea are grouped by client key, and any other name is
        /// used both as the feature class name and as the prefix of the transfer table, so
        /// "Airports" reads Airports_fc. g_pEnrouteFWS must already be open. Errors are logged and
        /// reported, and edits made since the last save are discarded.
        /// </summary>
        public void UpdateGDB(OleDbConnection dbsTrans, string fcName)
        {
            // Declared outside the try so the catch block can log the client key of the row being
            // processed; only the generic per-row branch sets it.
            string sClientKey = string.Empty;
            string TableName = string.Empty;
            IFeatureClass pFcClass = null;
            IFeatureClass pFCPtClass = null;
            DataTable mFc;
            DataTable rst;
            // Filled only for Waypoints, with every row of wpt_mca_fc, and handed to
            // ProcessOffRouteMCALUT after the waypoint rows are applied.
            DataTable dtBase = new DataTable();
            IWorkspaceEdit pWE = null;
            IWorkspace pWorkspace;

            try
            {
                // The finally block closes the connection if it is open, so the caller gets it
                // back closed even when it was passed in already open.
                if (dbsTrans.State == ConnectionState.Closed)
                {
                    dbsTrans.Open();
                }

                // These comparisons ignore case, but the area test further down compares fcName
                // exactly, so "airboundaryarea" would take the generic per-row path instead of the
                // area path.
                if (fcName.ToUpper() == "MTR")
                {
                    // TableName is only used for the progress title and the debug log.
                    TableName = "MTRPoints and MTRSegments";
                    pFcClass = modGlobalVars.g_pEnrouteFWS.OpenFeatureClass("MTRSegments");
                    pFCPtClass = modGlobalVars.g_pEnrouteFWS.OpenFeatureClass("MTRPoints");
                }
                else if (fcName.ToUpper() == "REFUELING")
                {
                    TableName = "RefuelingPoints and RefuelingTracks";
                    pFcClass = modGlobalVars.g_pEnrouteFWS.OpenFeatureClass("RefuelingTracks");
                    pFCPtClass = modGlobalVars.g_pEnrouteFWS.OpenFeatureClass("RefuelingPoints");
                }
                else
                {
                    TableName = fcName;
                    pFcClass = modGlobalVars.g_pEnrouteFWS.OpenFeatureClass(fcName);
                }

                IDataset tempDataset;

                // For MTR and refueling the segment class is passed, whose name matches no branch
                // in OpenFCs, so only CartoFeatureCreateLUT is loaded for them.
                tempDataset = (IDataset)pFcClass;
                OpenFCs(tempDataset);

                modGlobalVars.g_pProgDlg.Title = "Updating " + TableName + "...";
                modGlobalVars.g_pStepProg.Show();
                modGlobalVars.g_pStepProg.StepValue = 1;
                modGlobalVars.g_Debugger.PrintDebug("\r\n\r\nProcessing: " + TableName + "\r\n" + DateTime.Now + "\r\n--------------------------------------------------------------------\r\n");


                pWorkspace = modGlobalVars.g_pEnrouteFWS as IWorkspace;
                pWE = pWorkspace as IWorkspaceEdit;

                // Every normal exit below ends this session with StopEditing(true), which saves.
                // The catch block instead stops the workspace directly without saving.
                var pEditor = new EditSessionHelper(pWE);
                pEditor.StartEditing(false);

                // Counts rows since the last save; when it passes 1000 the session is saved and
                // restarted, so a failure later only loses the current batch.
                int iRecCount = 0;

                // Area features are handled per client key, because one area is built from several
                // transfer rows, one per boundary segment, and all of them must be read together.
                if (fcName == "AirBoundaryArea" || fcName == "SpecialUseAirspace" || fcName == "LandBoundaryArea")
                {
                    string clientKeyField = "client_key";
                    string segNrField;

                    // The segment column orders a key's rows in the per-key query, so the area
                    // helpers receive the segments in sequence.
                    if (fcName == "SpecialUseAirspace")
                    {
                        segNrField = "seg_nr";
                    }
                    else
                    {
                        segNrField = "bdry_seg";
                    }

                    // For SpecialUseAirspace this gives "select client_key, tran_code from
                    // SpecialUseAirspace_fc group by client_key, tran_code order by tran_code
                    // DESC", one row per distinct key and code pair. A key with both M and D rows
                    // therefore appears twice.
                    string sqlString = string.Format("select {0}, {1} from {2}_fc group by {0}, {1} order by {1} DESC", clientKeyField, "tran_code", fcName);
                    rst = AeronauticalUpdateUtilities.OpenRecordSet(dbsTrans, sqlString);

                    // An empty table saves the session and returns at once; the finally block
                    // still closes the connection, but the multi map ID dictionary is not cleared
                    // on this path.
                    if (rst.Rows.Count == 0)
                    {
                        pEditor.StopEditing(true);
                        return;
                    }

                    // The area path counts progress from 0, the other paths from 1.
                    modGlobalVars.g_pStepProg.MinRange = 0;
                    modGlobalVars.g_pStepProg.MaxRange = rst.Rows.Count;
                    modGlobalVars.g_pStepProg.Position = 0;
                    iRecCount = 0;
                    // Tracks keys already processed, since the grouped query can return the same
                    // key once per distinct tran_code.
                    var handledKeys = new HashSet<string>();

                    foreach (DataRow childRow in rst.Rows)
                    {
                        iRecCount = iRecCount + 1;

                        // Rows with a null key or code are skipped without a progress step, but
                        // they still count toward the 1000 row batch.
                        if (!Utilities.GetValueIsNull(childRow[clientKeyField]) && !Utilities.GetValueIsNull(childRow["tran_code"]))
                        {
                            string fc = childRow[clientKeyField].ToString();
                            string gc = childRow["tran_code"].ToString();
                            // Progress steps before the duplicate check, so the bar reaches
                            // MaxRange even though repeated keys do no work.
                            modGlobalVars.g_pStepProg.Step();
                            modGlobalVars.g_pProgDlg.Description = "Working on feature " + modGlobalVars.g_pStepProg.Position + " of " + modGlobalVars.g_pStepProg.MaxRange;
                            modGlobalVars.g_pStepProg.Message = "Updating...";
                            modGlobalVars.g_Debugger.PrintDebug(modGlobalVars.g_pStepProg.Position + " " + fc);
                            // HashSet.Add returns false for a key already seen, so each key is
                            // processed only once, whichever of its tran_code rows comes first.
                            if (!handledKeys.Add(fc))
                            {
                                continue;
                            }

                            sqlString = string.Format("select * from {0}_fc where {1} = '{2}' ORDER BY {3}", fcName, clientKeyField, EscapeSqlValue(fc), segNrField);
                            mFc = AeronauticalUpdateUtilities.OpenRecordSet(dbsTrans, sqlString);

                            // The action is chosen from all of the key's rows, not just the
                            // grouped row. For example, codes {A, D} call AddAreaFeat, {M, D} call
                            // ModAreaFeat and {D, D} call DeleteFeat. The comparisons are
                            // case-sensitive, so a lowercase "d" counts as a non-delete code.
                            var hasAddDeleteType = false;
                            var hasM = false;
                            foreach (DataRow childRow1 in mFc.Rows)
                            {
                                if (childRow1["tran_code"].ToString() != "D")
                                {
                                    if (childRow1["tran_code"].ToString() == "M")
                                    {
                                        hasM = true;
                                    }
                                    hasAddDeleteType = true;
                                }
                            }

                            // Each key's change is one edit operation, so it can be undone or
                            // aborted as a unit.
                            pWE.StartEditOperation();

                            if (hasAddDeleteType)
                            {
                                if (hasM)
                                {
                                    // The key is escaped before being placed inside the quoted
                                    // where clause; for example O'HARE becomes O''HARE.
                                    modUpdateFeatures.ModAreaFeat(mFc, pFcClass, clientKeyField + " = '" + EscapeSqlValue(childRow[clientKeyField]) + "'");
                                }
                                else
                                {
                                    modUpdateFeatures.AddAreaFeat(mFc, ref pFcClass);
                                }
                            }
                            else
                            {
                                // Only when every row for the key is a D code is the existing area
                                // removed.
                                modUpdateFeatures.DeleteFeat(null, pFcClass, clientKeyField + " = '" + EscapeSqlValue(childRow[clientKeyField]) + "'");
                            }

                            pWE.StopEditOperation();

                            // With more than 1000 rows the session is saved and reopened; the
                            // first save comes after row 1001.
                            if (iRecCount > 1000)
                            {
                                pEditor.StopEditing(true);
                                pEditor.StartEditing(false);
                                iRecCount = 0;
                            }
                        }
                    }
                }

                else
                {
                    modGlobalVars.g_Debugger.PrintDebug("\r\nStart Time : " + DateTime.Now);

                    if (fcName.ToUpper() == "MTR")
                    {
                        // One row per route, identified by country, ROUTE_TYPE and ident;
                        // ProcessMTRRecord then fetches all of the route's records itself.
                        var sqlString = "select " + "country" + ", " + "ROUTE_TYPE" + ", " + "ident" + " from " + "MTR_fc" + " group by " + "country" + ", " + "ROUTE_TYPE" + ", " + "ident";
                        rst = AeronauticalUpdateUtilities.OpenRecordSet(dbsTrans, sqlString);
                    }
                    else if (fcName.ToUpper() == "Refueling".ToUpper())
                    {
                        // Refueling tracks are also split by direction, so each distinct direction
                        // of a track is rebuilt on its own.
                        var sqlString = "select " + "country" + ", " + "fc_subtype" + ", " + "ident" + ", " + "direction" + " from " + "Refueling_fc" + " group by " + "country" + ", " + "fc_subtype" + ", " + "ident" + ", " + "direction"; ;
                        rst = AeronauticalUpdateUtilities.OpenRecordSet(dbsTrans, sqlString);
                    }
                    else if (fcName.ToUpper() == "Waypoints".ToUpper())
                    {
                        rst = AeronauticalUpdateUtilities.OpenRecordSet(dbsTrans, "select * from " + fcName + "_fc");
                        // The waypoint MCA rows are read here because the connection is closed
                        // when this method finishes.
                        dtBase = AeronauticalUpdateUtilities.OpenRecordSet(dbsTrans, "select * from wpt_mca_fc");
                    }
                    else if (fcName.ToUpper() == "ATSRoutes".ToUpper())
                    {
                        // ATSRoutes rows are applied in changeover order, not in table order.
                        var sqlString = "select * from " + fcName + "_fc" + " ORDER BY " + "changeover";
                        rst = AeronauticalUpdateUtilities.OpenRecordSet(dbsTrans, sqlString);
                    }
                    else
                    {
                        rst = AeronauticalUpdateUtilities.OpenRecordSet(dbsTrans, "select * from " + fcName + "_fc");
                    }

                    // Same early exit as the area path: the session is saved and the method
                    // returns.
                    if (rst.Rows.Count == 0)
                    {
                        pEditor.StopEditing(true);
                        return;
                    }
                    // Description is built before Step, so the first row shows "Working on feature
                    // 0 of N".
                    modGlobalVars.g_pStepProg.MinRange = 1;
                    modGlobalVars.g_pStepProg.MaxRange = rst.Rows.Count;
                    modGlobalVars.g_pStepProg.Position = 0;

                    if (fcName.ToUpper() == "MTR")
                    {
                        foreach (DataRow childRow in rst.Rows)
                        {
                            modGlobalVars.g_Debugger.PrintDebug("MTR: Country: " + childRow["country"] + " Route: " + childRow["ROUTE_TYPE"] + childRow["ident"]);
                            modGlobalVars.g_pProgDlg.Description = "Working on feature " + modGlobalVars.g_pStepProg.Position + " of " + modGlobalVars.g_pStepProg.MaxRange;
                            modGlobalVars.g_pStepProg.Message = "Updating...";
                            modGlobalVars.g_pStepProg.Step();
                            iRecCount = iRecCount + 1;
                            // The whole route rebuild runs in one outer edit operation, although
                            // ProcessMTRRecord itself closes and reopens operations while it
                            // works.
                            pWE.StartEditOperation();
                            // Exceptions inside ProcessMTRRecord are handled there, so one bad
                            // route does not stop the rest of the loop.
                            ProcessMTRRecord(childRow, pFcClass, pFCPtClass, dbsTrans);
                            pWE.StopEditOperation();

                            if (iRecCount > 1000)
                            {
                                pEditor.StopEditing(true);
                                pEditor.StartEditing(false);
                                iRecCount = 0;
                            }
                        }
                    }
                    else if (fcName.ToUpper() == "Refueling".ToUpper())
                    {
                        foreach (DataRow childRow in rst.Rows)
                        {
                            modGlobalVars.g_Debugger.PrintDebug("REFUELING: Country: " + childRow["country"] + " Type: " + childRow["fc_subtype"] + childRow["ident"]);
                            modGlobalVars.g_pProgDlg.Description = "Working on feature " + modGlobalVars.g_pStepProg.Position + " of " + modGlobalVars.g_pStepProg.MaxRange;
                            modGlobalVars.g_pStepProg.Message = "Updating...";
                            modGlobalVars.g_pStepProg.Step();
                            iRecCount = iRecCount + 1;
                            pWE.StartEditOperation();
                            ProcessRefuelingRecord(childRow, pFcClass, pFCPtClass, dbsTrans);
                            pWE.StopEditOperation();

                            if (iRecCount > 1000)
                            {
                                pEditor.StopEditing(true);
                                pEditor.StartEditing(false);
                                iRecCount = 0;
                            }
                        }
                    }
                    else
                    {
                        foreach (DataRow childRow in rst.Rows)
                        {
                            // The key is logged before any work so the log shows which row was
                            // being handled if a later step fails.
                            sClientKey = childRow["client_key"].ToString();
                            modGlobalVars.g_Debugger.PrintDebug(sClientKey);
                            modGlobalVars.g_pProgDlg.Description = "Working on feature " + modGlobalVars.g_pStepProg.Position + " of " + modGlobalVars.g_pStepProg.MaxRange;
                            modGlobalVars.g_pStepProg.Message = "Updating...";
                            modGlobalVars.g_pStepProg.Step();

                            iRecCount = iRecCount + 1;

                            // Rows with a null tran_code are counted but get no edit operation and
                            // no batch check.
                            if (!Utilities.GetValueIsNull(childRow["tran_code"]))
                            {
                                pWE.StartEditOperation();
                                string tranCode = childRow["tran_code"].ToString();
                                // Only the exact uppercase codes A, D and M reach ProcessRecord;
                                // any other code opens and closes an empty edit operation.
                                switch (tranCode)
                                {
                                    case "A":
                                    case "D":
                                    case "M":
                                        ProcessRecord(childRow, pFcClass, dbsTrans);
                                        break;
                                }

                                pWE.StopEditOperation();

                                if (iRecCount > 1000)
                                {
                                    pEditor.StopEditing(true);
                                    pEditor.StartEditing(false);
                                    iRecCount = 0;
                                }
                            }
                        }

                        // Runs after all waypoint rows, and only when OpenFCs found the
                        // OffRouteMCALUT table. It stops and restarts editing on pWE by itself.
                        if (fcName.ToUpper() == "WAYPOINTS" && modGlobalVars.g_bProcessOffRouteMCA == true)
                        {
                            ProcessOffRouteMCALUT(dtBase, pWE);
                        }
                    }
                }

                // Saves the last partial batch.
                pEditor.StopEditing(true);

                // The shared client key to map ID dictionary read by ProcessRecord is emptied once
                // a table has been applied, so its entries are not reused for the next table.
                modGlobalVars.g_DictClientKeyWithMutiMapID.Clear();

                modGlobalVars.g_Debugger.PrintDebug(fcName + " finished: " + DateTime.Now);
            }

            catch (Exception exc)
            {
                // The error and the current client key, if any, are written as an indented block
                // under the error line.
                modGlobalVars.g_Debugger.PrintDebug("Error: " + "\r\n" + exc.Message);
                modGlobalVars.g_Debugger.AddIndent();
                if (!string.IsNullOrEmpty(sClientKey))
                {
                    modGlobalVars.g_Debugger.PrintDebug(sClientKey);
                }
                modGlobalVars.g_Debugger.RemoveIndent();
                ExceptionHandler.HandleException(this.GetType().Namespace, exc);
                // If an edit operation is still open it is aborted first, then the session is
                // stopped without saving. Batches already saved at the 1000 row threshold stay in
                // the geodatabase.
                if (pWE != null && pWE.IsBeingEdited())
                {
                    IWorkspaceEdit2 pWE2 = pWE as IWorkspaceEdit2;
                    if (pWE2 != null && pWE2.IsInEditOperation)
                    {
                        pWE.AbortEditOperation();
                    }
                    pWE.StopEditing(false);
                }
            }
            finally
            {
                mFc = null;
                rst = null;
                pWorkspace = null;
                pFcClass = null;
                pFCPtClass = null;
                // Closes the transfer connection in every case, including the early returns.
                if (dbsTrans.State == ConnectionState.Open)
                {
                    dbsTrans.Close();
                }

            }
        }

        /// <summary>
        /// Applies one transfer row to FC according to its tran_code (compared without case) and
        /// the geometry type of the class. The where clause matches the row's client_key, so M and
        /// D codes act on features with that key. Shape types other than point, polyline and
        /// polygon are ignored for A and M codes. Errors are reported and swallowed, so the caller
        /// continues with the next row.
        /// </summary>
        public void ProcessRecord(DataRow Flds, IFeatureClass FC, OleDbConnection dbConn)
        {
            string sSQLString;
            string sTranCode;

            IFeature pFeat;

            try
            {
                // The class name without its owner prefix, so the chartnotes test matches whatever
                // user owns the table.
                var featureClassName = ESRI.Production.Aeronautical.Engine.Utilities.WorkspaceUtilities.GetDatasetLessUser(FC as IDataset);

                if (!(Utilities.GetValueIsNull(Flds["tran_code"])))
                {
                    sTranCode = Flds["tran_code"].ToString();
                    sSQLString = "client_key = '" + EscapeSqlValue(Flds["client_key"]) + "'";

                    List<string> mapIdList = new List<string>();

                    // A chartnotes point with several map IDs is added or modified once per map
                    // ID; for example a key listed with three map IDs results in three AddPoints
                    // calls. Other classes pass null as the map ID.
                    if (featureClassName.ToUpper() == "chartnotes".ToUpper() && modGlobalVars.g_DictClientKeyWithMutiMapID.ContainsKey(Flds["client_key"].ToString()))
                    {
                        mapIdList = modGlobalVars.g_DictClientKeyWithMutiMapID[Flds["client_key"].ToString()].ToList();
                    }

                    switch (sTranCode.ToUpper())
                    {
                        case "A":
                            switch (FC.ShapeType)
                            {
                                case esriGeometryType.esriGeometryPoint:
                                    if (mapIdList.Count > 0)
                                    {
                                        foreach (var mapID in mapIdList)
                                        {
                                            modUpdateFeatures.AddPoints(Flds, FC, mapID);
                                        }
                                    }
                                    else
                                    {
                                        modUpdateFeatures.AddPoints(Flds, FC, null);
                                    }

                                    break;

                                case esriGeometryType.esriGeometryPolyline:
                                    // Line features also get the connection, because AddLineFeat
                                    // is given dbConn to read further data.
                                    pFeat = modUpdateFeatures.AddLineFeat(Flds, dbConn, FC);
                                    break;

                                case esriGeometryType.esriGeometryPolygon:
                                    modUpdateFeatures.AddOrtcaPolygonFeat(Flds, FC, 1);
                                    break;
                            }

                            break;

                        case "M":
                            switch (FC.ShapeType)
                            {
                                case esriGeometryType.esriGeometryPoint:
                                    if (mapIdList.Count > 0)
                                    {
                                        foreach (var mapID in mapIdList)
                                        {
                                            modUpdateFeatures.ModPoints(Flds, FC, sSQLString, mapID);
                                        }
                                    }
                                    else
                                    {
                                        modUpdateFeatures.ModPoints(Flds, FC, sSQLString, null);
                                    }
                                    break;

                                case esriGeometryType.esriGeometryPolyline:
                                    pFeat = modUpdateFeatures.ModLineFeat(Flds, dbConn, FC, sSQLString);
                                    break;

                                case esriGeometryType.esriGeometryPolygon:
                                    pFeat = modUpdateFeatures.ModOrtcaPolygonFeat(Flds, FC, sSQLString);
                                    break;
                            }

                            break;

                        // Delete does not depend on the shape type; every feature matching the
                        // client key is removed.
                        case "D":
                            modUpdateFeatures.DeleteFeat(Flds, FC, sSQLString);
                            break;
                    }
                }
            }

            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }

            finally
            {
                pFeat = null;
            }
        }

        /// <summary>
        /// Rebuilds one MTR route. It applies each route record's tran_code to the point class,
        /// deletes every segment of the route, then walks the route's MASTER map points in seq_num
        /// order and draws a segment from each point to the point named by its NEXT_PT. The route
        /// style returned by each segment call is passed to the next, and a flag marks when the
        /// following segment starts an alternate branch. Errors are reported and end the rebuild
        /// for this route only.
        /// </summary>
        public void ProcessMTRRecord(DataRow Flds, IFeatureClass FCSeg, IFeatureClass FCPt, OleDbConnection dbConn)
        {
            DataTable rstMTRRec = null;
            DataTable rstMTRPoints = null, rstMTRPointsClone = null;

            string sqlString,
                BasedSQLString,
                mapIDString;

            string sWhereClause;

            DataRow fRow;
            DataRow tRow;

            bool bLoopAltRoute;
            enumMTRRouteStyle enumRouteStyle;

            Dictionary<string, IPoint> PointIDList;
            IPoint ToPoint, FromPoint;

            try
            {
                //where clause selecting the route
                BasedSQLString = "country" + " = '" + EscapeSqlValue(Flds["country"]) + "' " + "and " + "ROUTE_TYPE" + " = '" + EscapeSqlValue(Flds["ROUTE_TYPE"]) + "' " + "and " + "ident" + " = '" + EscapeSqlValue(Flds["ident"]) + "'";
                // Records are read in seq_num order inside the route, so point edits are applied
                // in route order.
                sqlString = "order by " + "country" + ", " + "ROUTE_TYPE" + ", " + "ident" + ", " + "seq_num";
                sWhereClause = "";
                // Points are limited to the MASTER map rows, but segments are deleted by route
                // alone, so the segments of every map ID are removed.
                mapIDString = "and MAPID = 'MASTER'";
                // Each route starts with the Normal style and with no alternate branch pending.
                enumRouteStyle = enumMTRRouteStyle.Normal;
                bLoopAltRoute = false;

                sqlString = "select * from " + "MTR_fc" + " where " + BasedSQLString + " " + sqlString;

                rstMTRRec = AeronauticalUpdateUtilities.OpenRecordSet(dbConn, sqlString);
                rstMTRRec.BeginInit();
                modGlobalVars.g_Debugger.AddIndent();
                modGlobalVars.g_Debugger.PrintDebug("Record Count: " + rstMTRRec.Rows.Count);

                modGlobalVars.g_Debugger.RemoveIndent();

                //Add control points
                foreach (DataRow loopRecord in rstMTRRec.Rows)
                {
                    fRow = loopRecord;
                    sWhereClause = string.Format("{0} = '{1}'", "client_key", EscapeSqlValue(fRow["client_key"]));
                    // Point edits run before the point table is read back, so the segments below
                    // are built from the updated points.
                    ProcessMTRPoint(fRow, FCPt, sWhereClause);
                }

                //Get list of points in point table
                rstMTRPoints = GetDataTable(FCPt, BasedSQLString + " " + mapIDString, "Seq_Num");
                rstMTRPointsClone = GetDataTable(FCPt, BasedSQLString + " " + mapIDString, "Seq_Num");

                Dictionary<int, int> PointDictionry = new Dictionary<int, int>();
                //Delete current segments
                IQueryFilter pQF = new QueryFilterClass();
                pQF.WhereClause = BasedSQLString;
                IQueryFilter pQFPoints = new QueryFilterClass();
                pQFPoints.WhereClause = BasedSQLString + " " + mapIDString;

                // Every existing segment of the route is deleted, so the route is always rebuilt
                // in full from its points.
                IFeatureCursor pFeatCsr = FCSeg.Search(pQF, false);
                IFeature pFeat = pFeatCsr.NextFeature();
                IWorkspaceEdit pWE = modGlobalVars.g_pEnrouteFWS as IWorkspaceEdit;
                // The outer edit operation opened by UpdateGDB is closed and a new one started, so
                // the point edits, the segment deletes and the new segments fall into separate
                // operations. UpdateGDB's own StopEditOperation closes the last one.
                pWE.StopEditOperation();
                pWE.StartEditOperation();

                while (pFeat != null)
                {
                    pFeat.Delete();
                    Marshal.ReleaseComObject(pFeat);
                    pFeat = null;
                    pFeat = pFeatCsr.NextFeature();
                }

                Marshal.ReleaseComObject(pFeatCsr);
                pFeatCsr = null;

                pWE.StopEditOperation();
                pWE.StartEditOperation();

                //get list of control points in route

                var tqf = new TableSortClass();

                var selectionSet = FCPt.Select(pQFPoints, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, FCPt.FeatureDataset.Workspace);

                // With no MASTER points left, for example when every point had a D code, the
                // method returns after the deletes and the route has no segments.
                if (selectionSet.Count == 0)
                {
                    return;
                }

                // Sorting the selection by seq_num ascending makes the cursor return the points in
                // route order.
                tqf.Table = (ITable)FCPt;
                tqf.Fields = "seq_num";
                tqf.set_Ascending("seq_num", true);
                tqf.SelectionSet = selectionSet;
                tqf.Sort(null);

                IFeatureCursor pFeatCsrControl = tqf.Rows as IFeatureCursor;

                // Two cursor positions are kept, the current point and the next one, so the loop
                // sees each consecutive pair; for seq_num 10, 20, 30 the pairs are (10, 20), (20,
                // 30) and (30, none).
                IFeature pPointFeat = pFeatCsrControl.NextFeature();
                IFeature pPointFeatCopy = pFeatCsrControl.NextFeature();

                rstMTRPoints.BeginInit();

                var i = 0;
                foreach (DataRow loopItem in rstMTRPoints.Rows)
                {
                    // The cast requires an int column, which GetDataTable provides; a repeated
                    // seq_num makes Add throw and the rebuild stops in the catch block.
                    PointDictionry.Add((int)loopItem["seq_num"], i);
                    i++;
                }

                var seqField = FCPt.Fields.FindField("seq_num");

                // Checked only after the old segments have been deleted, so a missing field leaves
                // the route without segments.
                if (seqField == -1)
                {
                    MessageBox.Show("Seq_Num field does not exist in feature class " + FCPt.AliasName);
                    return;
                }

                // Maps POINT_ID to the geometry of each point already visited, starting with the
                // first point and adding each next point, so a NEXT_PT can point back to an
                // earlier point to close a loop. When two points share an ID, the first one kept.
                PointIDList = new Dictionary<string, IPoint>();
                while (pPointFeat != null)
                {
                    rstMTRPoints.BeginInit();

                    fRow = rstMTRPoints.Rows.Find(Convert.ToInt32(pPointFeat.Value[seqField]));

                    FromPoint = pPointFeat.ShapeCopy as IPoint;

                    if (PointIDList.Count == 0)
                    {
                        PointIDList.Add(fRow["POINT_ID"].ToString(), FromPoint);
                    }

                    sWhereClause = string.Format("{0}= '{1}'", "client_key", EscapeSqlValue(fRow["client_key"]));

                    if (pPointFeatCopy != null)
                    {
                        rstMTRPointsClone.BeginInit();
                        tRow = rstMTRPointsClone.Rows.Find(Convert.ToInt32(pPointFeatCopy.Value[seqField]));
                        ToPoint = pPointFeatCopy.ShapeCopy as IPoint;

                        if (!PointIDList.ContainsKey(tRow["POINT_ID"].ToString()))
                        {
                            PointIDList.Add(tRow["POINT_ID"].ToString(), ToPoint);
                        }

                        // The segment from the current point depends on NEXT_PT. If it names the
                        // next point in sequence, the segment goes there and the alternate flag is
                        // cleared. If it names an earlier point, the segment goes back to that
                        // point and the flag is set for the next segment. If it is null or empty,
                        // or the next point has no ID, no segment is drawn and the flag is set.
                        if (!Utilities.GetValueIsNull(fRow["NEXT_PT"]))
                        {
                            if (!string.IsNullOrEmpty(fRow["NEXT_PT"].ToString()))
                            {
                                if (!Utilities.GetValueIsNull(tRow["POINT_ID"]))
                                {
                                    if (fRow["NEXT_PT"].ToString() == tRow["POINT_ID"].ToString())
                                    {

                                        // Points closer than 0.001 in both X and Y give no
                                        // segment, but the flag is still updated.
                                        if (AeronauticalUpdateUtilities.PointsWithinDelta(FromPoint.X, ToPoint.X, FromPoint.Y, ToPoint.Y, 0.001, 0.001))
                                        {
                                            modGlobalVars.g_Debugger.PrintDebug("Skipping route segment of length zero (String Compare)");
                                        }
                                        else
                                        {
                                            enumRouteStyle = ProcessMTRSeg(fRow, FromPoint, ToPoint, FCSeg, sWhereClause, bLoopAltRoute, enumRouteStyle);
                                        }
                                        bLoopAltRoute = false;
                                    }
                                    else
                                    {
                                        // Example: points A, B, C in order where B's NEXT_PT is A.
                                        // The pair (B, C) does not match, so the segment goes from
                                        // B back to A, and the segment from C is then marked as
                                        // the start of an alternate branch.
                                        if (PointIDList.ContainsKey(fRow["NEXT_PT"].ToString()))
                                        {
                                            ToPoint = PointIDList[fRow["NEXT_PT"].ToString()];

                                            if (AeronauticalUpdateUtilities.PointsWithinDelta(FromPoint.X, ToPoint.X, FromPoint.Y, ToPoint.Y, 0.001, 0.001))
                                            {
                                                modGlobalVars.g_Debugger.PrintDebug("Skipping route segment of length zero (Double Compare)");
                                            }
                                            else
                                            {
                                                enumRouteStyle = ProcessMTRSeg(fRow, FromPoint, ToPoint, FCSeg, sWhereClause, bLoopAltRoute, enumRouteStyle);
                                            }
                                        }
                                        else
                                        {
                                            modGlobalVars.g_Debugger.PrintDebug("Unable to find " + fRow["NEXT_PT"] + " previously in route " + fRow["ROUTE_TYPE"] + fRow["ident"] + " Client key: " + fRow["client_key"]);
                                        }
                                        bLoopAltRoute = true;
                                    }
                                }

                                else
                                {
                                    bLoopAltRoute = true;
                                }
                            }

                            else
                            {
                                bLoopAltRoute = true;
                            }
                        }

                        else
                        {
                            bLoopAltRoute = true;
                        }
                    }
                    else
                    {
                        // The last point has no next point, so a segment is drawn only when its
                        // NEXT_PT names a point already visited. For A, B, C with C's NEXT_PT set
                        // to A this draws C to A. The zero length check is not made on this path.
                        if (!Utilities.GetValueIsNull(fRow["NEXT_PT"]) && !string.IsNullOrEmpty(fRow["NEXT_PT"].ToString()))
                        {
                            if (PointIDList.ContainsKey(fRow["NEXT_PT"].ToString()))
                            {
                                ToPoint = PointIDList[fRow["NEXT_PT"].ToString()];
                                enumRouteStyle = ProcessMTRSeg(fRow, FromPoint, ToPoint, FCSeg, sWhereClause, bLoopAltRoute, enumRouteStyle);
                            }
                            else
                            {
                                modGlobalVars.g_Debugger.PrintDebug("Unable to find " + fRow["NEXT_PT"] + " previously in route " + fRow["ROUTE_TYPE"] + fRow["ident"] + " Client key: " + fRow["client_key"]);
                            }
                        }
                    }

                    // The current feature is released and the next one takes its place; the loop
                    // ends after the last point, when the next position is null.
                    Marshal.ReleaseComObject(pPointFeat);
                    pPointFeat = null;
                    pPointFeat = pPointFeatCopy;

                    if (pPointFeat != null)
                    {
                        pPointFeatCopy = pFeatCsrControl.NextFeature();
                    }
                }

                Marshal.ReleaseComObject(pFeatCsrControl);
                pFeatCsrControl = null;
            }

            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }

            finally
            {
                // The point tables are disposed whether or not the rebuild finished.
                if (rstMTRRec != null) rstMTRRec.Dispose();
                if (rstMTRPoints != null) rstMTRPoints.Dispose();
                if (rstMTRPointsClone != null) rstMTRPointsClone.Dispose();
                fRow = null;
                tRow = null;
                rstMTRRec = null;
                rstMTRPoints = null;
                rstMTRPointsClone = null;
                PointIDList = null;
                ToPoint = null;
                FromPoint = null;
            }
        }

        /// <summary>
        /// Rebuilds one refueling track. Point rows for the track are applied with their tran_code
        /// (compared without case), every segment of the track is deleted, and a segment is added
        /// between each pair of consecutive MASTER points in seq_num order. Unlike MTR, there is no
        /// NEXT_PT logic, so the track is always a simple chain.
        /// </summary>
        public void ProcessRefuelingRecord(DataRow Flds, IFeatureClass FCSeg, IFeatureClass FCPt, OleDbConnection dbConn)
        {
            DataTable rstRefuelingRec = new DataTable();
            DataTable rstRefuelingPoints = new DataTable();
            DataTable rstRefuelingPointsClone = new DataTable();
            string sqlString,
                BasedSQLString,
                mapIDString;
            string sWhereClause, sTranCode;
            DataRow fRow;
            DataRow tRow;
            string sAltRouteData;

            IPoint pFirst, pSecond;
            IFeature pPointFeat = null;
            IFeature pPointFeatCopy = null;

            try
            {
                // fc_subtype is placed without quotes or escaping, so it is compared as a number,
                // for example "country = 'X' and fc_subtype = 2 and ident = 'Y'".
                BasedSQLString = "country" + " = '" + EscapeSqlValue(Flds["country"]) + "' " + "and " + "fc_subtype" + " = " + Flds["fc_subtype"] + " " + "and " + "ident" + " = '" + EscapeSqlValue(Flds["ident"]) + "'";
                // Direction is added only when it has a value; a grouped row with an empty
                // direction matches every direction of the same track, and all of their segments
                // are deleted and rebuilt together.
                if (!(Utilities.GetValueIsNull(Flds["direction"])) && !string.IsNullOrEmpty(Flds["direction"].ToString()))
                {
                    BasedSQLString = BasedSQLString + " " + "and " + "direction" + " = '" + EscapeSqlValue(Flds["direction"]) + "'";
                }

                sqlString = "order by " + "seq_num";
                sWhereClause = "";
                sTranCode = "";
                mapIDString = "and MAPID = 'MASTER'";

                sqlString = "select * from " + "Refueling_fc" + " where " + BasedSQLString + " " + sqlString;

                rstRefuelingRec = AeronauticalUpdateUtilities.OpenRecordSet(dbConn, sqlString);
                rstRefuelingRec.BeginInit();
                modGlobalVars.g_Debugger.AddIndent();
                modGlobalVars.g_Debugger.PrintDebug("Record Count: " + rstRefuelingRec.Rows.Count);

                modGlobalVars.g_Debugger.RemoveIndent();

                //Add control points
                foreach (DataRow loopRecord in rstRefuelingRec.Rows)
                {
                    fRow = loopRecord;
                    // Rows with no client key are skipped, because every point edit is matched by
                    // that key.
                    if (!(Utilities.GetValueIsNull(fRow["client_key"])))
                    {
                        sAltRouteData = fRow["client_key"].ToString();
                        sWhereClause = "client_key = '" + EscapeSqlValue(sAltRouteData) + "'";

                        if (!(Utilities.GetValueIsNull(fRow["tran_code"])))
                        {
                            sTranCode = fRow["tran_code"].ToString().ToUpper();

                            switch (sTranCode)
                            {
                                case "A":
                                    modUpdateFeatures.AddPoints(fRow, FCPt, null);
                                    break;

                                case "M":
                                    modUpdateFeatures.ModPoints(fRow, FCPt, sWhereClause, null);
                                    break;

                                case "D":
                                    modUpdateFeatures.DeleteFeat(null, FCPt, sWhereClause);
                                    break;
                            }
                        }
                    }
                }

                //Get list of points in point table
                rstRefuelingPoints = GetDataTable(FCPt, BasedSQLString + " " + mapIDString, "Seq_Num");
                rstRefuelingPointsClone = GetDataTable(FCPt, BasedSQLString + " " + mapIDString, "Seq_Num");

                Dictionary<int, int> PointDictionry = new Dictionary<int, int>();

                //Delete current segments
                IQueryFilter pQF = new QueryFilterClass();
                pQF.WhereClause = BasedSQLString;
                IQueryFilter pQFPoints = new QueryFilterClass();
                pQFPoints.WhereClause = BasedSQLString + " " + mapIDString;
                // The points are selected and sorted before the segments are deleted; deleting
                // affects only the segment class, so the selection stays valid.
                ISelectionSet selectionSet = FCPt.Select(pQFPoints, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, FCPt.FeatureDataset.Workspace);

                TableSortClass tqf = new TableSortClass();
                tqf.Table = (ITable)FCPt;
                tqf.Fields = "seq_num";
                tqf.set_Ascending("seq_num", true);
                tqf.SelectionSet = selectionSet;
                tqf.Sort(null);
                IFeatureCursor pFeatCsr = tqf.Rows as IFeatureCursor;

                // Every existing segment of the track is removed, so the track is rebuilt in full.
                IFeatureCursor pFeatCsrDeletes = FCSeg.Search(pQF, false);
                IFeature pFeatDelete = pFeatCsrDeletes.NextFeature();
                while (pFeatDelete != null)
                {
                    pFeatDelete.Delete();
                    Marshal.ReleaseComObject(pFeatDelete);
                    pFeatDelete = null;
                    pFeatDelete = pFeatCsrDeletes.NextFeature();
                }

                Marshal.ReleaseComObject(pFeatCsrDeletes);
                pFeatCsrDeletes = null;

                //Get list of control points in route
                pPointFeat = pFeatCsr.NextFeature();
                pPointFeatCopy = pFeatCsr.NextFeature();

                // seq_num is cast to int, so a repeated seq_num makes Add throw and the rebuild
                // stops in the catch block.
                rstRefuelingPoints.BeginInit();
                int index = 0;
                foreach (DataRow loopItem in rstRefuelingPoints.Rows)
                {
                    PointDictionry.Add((int)loopItem["seq_num"], index);
                    index++;
                }

                var seqField = FCPt.Fields.FindField("seq_num");

                // Checked after the segments have been deleted, so a missing field leaves the
                // track without segments.
                if (seqField == -1)
                {
                    MessageBox.Show("Seq_Num field does not exist in feature class " + FCPt.AliasName);
                    return;
                }

                while (pPointFeat != null)
                {
                    rstRefuelingPoints.BeginInit();
                    fRow = rstRefuelingPoints.Rows.Find(pPointFeat.Value[seqField]);
                    // The last point has no next point and adds nothing; N points give at most N -
                    // 1 segments.
                    if (pPointFeatCopy != null)
                    {
                        rstRefuelingPointsClone.BeginInit();
                        tRow = rstRefuelingPointsClone.Rows.Find(pPointFeatCopy.Value[seqField]);
                        sAltRouteData = fRow["client_key"].ToString() + tRow["client_key"].ToString();      //individual track/segs are uniquely defined by concatenating their two client keys

                        pFirst = pPointFeat.ShapeCopy as IPoint;
                        pSecond = pPointFeatCopy.ShapeCopy as IPoint;

                        //no track is made when the points are really close
                        if (!AeronauticalUpdateUtilities.PointsWithinDelta(pFirst.X, pSecond.X, pFirst.Y, pSecond.Y, 0.001, 0.001))
                        {
                            modUpdateFeatures.AddRefuelingTrack(fRow, pFirst, pSecond, FCSeg, sAltRouteData);
                        }
                    }

                    // ReleaseComObject returns the remaining reference count, so it is called
                    // until that reaches zero and the feature is fully released, not just one
                    // reference.
                    var refCount = Marshal.ReleaseComObject(pPointFeat);
                    while (refCount > 0)
                    {
                        refCount = Marshal.ReleaseComObject(pPointFeat);
                    }
                    pPointFeat = null;
                    pPointFeat = pPointFeatCopy;

                    // Advances the pair by one point, in the same way as the MTR loop.
                    if (pPointFeat != null)
                    {
                        pPointFeatCopy = pFeatCsr.NextFeature();
                    }
                }

                Marshal.ReleaseComObject(pFeatCsr);
                pFeatCsr = null;
            }

            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }

            finally
            {
                // The three tables are created at the start of the method, so they can be disposed
                // here without a null check.
                rstRefuelingRec.Dispose();
                rstRefuelingPoints.Dispose();
                rstRefuelingPointsClone.Dispose();
                fRow = null;
                tRow = null;
                rstRefuelingRec = null;
                rstRefuelingPoints = null;
                rstRefuelingPointsClone = null;
                pPointFeat = null;
                pPointFeatCopy = null;
                pFirst = null;
                pSecond = null;
            }
        }

        /// <summary>
        /// Copies the features of FCPt that match the where clause into a DataTable. Only integer,
        /// small integer and string fields are kept, plus the named key column, which is typed int
        /// and made the primary key so that Rows.Find can look rows up by seq_num. For fields
        /// OBJECTID, SHAPE, seq_num, POINT_ID and NEXT_PT the table gets seq_num, POINT_ID and
        /// NEXT_PT, since object ID and geometry fields are of other types. On error the rows read
        /// so far are returned.
        /// </summary>
        private DataTable GetDataTable(IFeatureClass FCPt, string sWhereClause, string sPrimaryKeyColumnName)
        {
            DataTable rstMTRPoints = new DataTable(FCPt.AliasName);
            Dictionary<string, int> dcFields = new Dictionary<string, int>();

            try
            {
                DataColumn colPrimary = null;
                for (var i = 0; i < FCPt.Fields.FieldCount; i++)
                {
                    var afld = FCPt.Fields.get_Field(i);
                    // The key column is matched without case, so "Seq_Num" finds a field named
                    // seq_num.
                    if (afld.Name.ToUpper() == sPrimaryKeyColumnName.ToUpper())
                    {
                        colPrimary = rstMTRPoints.Columns.Add(afld.Name, typeof(int));
                        // Remembers each kept column's field index so the copy loop can read
                        // values by position.
                        dcFields.Add(afld.Name, i);
                    }
                    else if (afld.Type == esriFieldType.esriFieldTypeInteger)
                    {
                        rstMTRPoints.Columns.Add(afld.Name, typeof(int));
                        dcFields.Add(afld.Name, i);
                    }
                    else if (afld.Type == esriFieldType.esriFieldTypeString)
                    {
                        rstMTRPoints.Columns.Add(afld.Name, typeof(string));
                        dcFields.Add(afld.Name, i);
                    }
                    else if (afld.Type == esriFieldType.esriFieldTypeSmallInteger)
                    {
                        rstMTRPoints.Columns.Add(afld.Name, typeof(int));
                        dcFields.Add(afld.Name, i);
                    }
                }

                // Without a matching key column the table has no primary key, and Rows.Find would
                // throw on it.
                if (colPrimary != null)
                {
                    DataColumn[] dc = { colPrimary };
                    rstMTRPoints.PrimaryKey = dc;
                }

                IQueryFilter pQF = new QueryFilterClass();

                pQF.WhereClause = sWhereClause;

                // A recycling cursor reuses one feature object, which works here because each
                // value is copied into the row at once.
                IFeatureCursor pFeatCsr = FCPt.Search(pQF, true);

                IFeature pFeat = pFeatCsr.NextFeature();
                while (pFeat != null)
                {
                    DataRow cdRow = rstMTRPoints.NewRow();
                    foreach (string fldName in dcFields.Keys)
                    {
                        cdRow[fldName] = pFeat.Value[dcFields[fldName]];
                    }
                    // A repeated key value makes Add throw; the catch returns the rows added
                    // before it.
                    rstMTRPoints.Rows.Add(cdRow);
                    pFeat = pFeatCsr.NextFeature();
                }

                // After the loop pFeat is null, so only the cursor is released.
                var i1 = 0;
                if (pFeat != null)
                {
                    i1 = Marshal.ReleaseComObject(pFeat);
                    pFeat = null;
                }
                if (pFeatCsr != null)
                {
                    i1 = Marshal.ReleaseComObject(pFeatCsr);
                    pFeatCsr = null;
                }
            }

            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }

            return rstMTRPoints;
        }

        /// <summary>
        /// Loads the tables that the update helpers read through modGlobalVars, chosen by the class
        /// name without its owner prefix. CartoFeatureCreateLUT is reopened on every call.
        /// Waypoints opens ATSRoutes as a feature class and as a table, plus OffRouteMCALUT, and
        /// sets the flag that lets UpdateGDB process it. Airspace, Waypoints and NAVAIDS are opened
        /// only if they are not loaded yet, so they are reused across calls. Errors are reported
        /// and swallowed.
        /// </summary>
        public void OpenFCs(IDataset Dataset)
        {
            try
            {
                modGlobalVars.g_CartoCreateTbl = modGlobalVars.g_pEnrouteFWS.OpenTable("CartoFeatureCreateLUT");

                if (ESRI.Production.Aeronautical.Engine.Utilities.WorkspaceUtilities.GetDatasetLessUser(Dataset).ToString().ToUpper() == "Waypoints".ToUpper())
                {
                    modGlobalVars.g_ATSRoutes = modGlobalVars.g_pEnrouteFWS.OpenFeatureClass("ATSRoutes");
                    modGlobalVars.g_TableATS = modGlobalVars.g_pEnrouteFWS.OpenTable("ATSRoutes");
                    modGlobalVars.g_OffRouteMCALUT = modGlobalVars.g_pEnrouteFWS.OpenTable("OffRouteMCALUT");

                    // A null table shows a schema message and clears the flag, so UpdateGDB skips
                    // the off-route MCA step.
                    if (modGlobalVars.g_OffRouteMCALUT == null)
                    {
                        MessageBox.Show("Database schema has not been updated for Off Route MCA table!", "Schema Error", MessageBoxButtons.OK);
                        modGlobalVars.g_bProcessOffRouteMCA = false;
                    }
                    else
                    {
                        modGlobalVars.g_bProcessOffRouteMCA = true;
                    }

                    if (modGlobalVars.g_NavTable == null)
                    {
                        modGlobalVars.g_NavTable = modGlobalVars.g_pEnrouteFWS.OpenTable("NAVAIDS");
                    }
                }
                else if (ESRI.Production.Aeronautical.Engine.Utilities.WorkspaceUtilities.GetDatasetLessUser(Dataset).ToString().ToUpper() == "ATSRoutes".ToUpper())
                {
                    if (modGlobalVars.g_Airspace == null)
                    {
                        modGlobalVars.g_Airspace = modGlobalVars.g_pEnrouteFWS.OpenFeatureClass("Airspace");
                    }

                    if (modGlobalVars.g_Waypoints == null)
                    {
                        modGlobalVars.g_Waypoints = modGlobalVars.g_pEnrouteFWS.OpenFeatureClass("Waypoints");
                    }
                }
                else if (ESRI.Production.Aeronautical.Engine.Utilities.WorkspaceUtilities.GetDatasetLessUser(Dataset).ToString().ToUpper() == "ORTCA".ToUpper())
                {
                    // ORTCA updates need the companion point class stored in g_ORTCAPoint.
                    modGlobalVars.g_ORTCAPoint = modGlobalVars.g_pEnrouteFWS.OpenFeatureClass(AeroZalteLioTableNames.ORTCAPoint);
                }
                else if (ESRI.Production.Aeronautical.Engine.Utilities.WorkspaceUtilities.GetDatasetLessUser(Dataset).ToString().ToUpper() == "NAVAIDS".ToUpper())
                {
                }
                else if (ESRI.Production.Aeronautical.Engine.Utilities.WorkspaceUtilities.GetDatasetLessUser(Dataset).ToString().ToUpper() == "Airports".ToUpper())
                {
                }
            }

            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
        }

        /// <summary>
        /// Returns the spread between the largest and smallest longitude found in the wgs_dlong0,
        /// wgs_dlong1 and wgs_dlong2 columns. The first row's first value that can be parsed seeds
        /// both ends, or both stay 0 if none can. An empty table makes Rows[0] throw, and the
        /// method returns 0.
        /// </summary>
        private double GetMaxCoordDiff(DataTable rst)
        {
            try
            {
                double dCoordMin = 0, dCoordMax = 0;
                double dCoord;
                rst.BeginInit();

                if (!Utilities.GetValueIsNull(rst.Rows[0]["wgs_dlong0"]) && double.TryParse(rst.Rows[0]["wgs_dlong0"].ToString(), out dCoord))
                {
                    dCoordMin = dCoord;
                    dCoordMax = dCoord;
                }
                else if (!Utilities.GetValueIsNull(rst.Rows[0]["wgs_dlong1"]) && double.TryParse(rst.Rows[0]["wgs_dlong1"].ToString(), out dCoord))
                {
                    dCoordMin = dCoord;
                    dCoordMax = dCoord;
                }
                else if (!Utilities.GetValueIsNull(rst.Rows[0]["wgs_dlong2"]) && double.TryParse(rst.Rows[0]["wgs_dlong2"].ToString(), out dCoord))
                {
                    dCoordMin = dCoord;
                    dCoordMax = dCoord;
                }

                // Each row adds at most one value to each end: the first of the three columns that
                // parses and goes past the current bound. For example, with the maximum at 20 and
                // a row with dlong0 = 30 and dlong1 = 50, the maximum becomes 30 and 50 is not
                // read.
                foreach (DataRow childRow in rst.Rows)
                {
                    if (!Utilities.GetValueIsNull(childRow["wgs_dlong0"]) && double.TryParse(childRow["wgs_dlong0"].ToString(), out dCoord) && dCoord > dCoordMax)
                    {
                        dCoordMax = dCoord;
                    }
                    else if (!Utilities.GetValueIsNull(childRow["wgs_dlong1"]) && double.TryParse(childRow["wgs_dlong1"].ToString(), out dCoord) && dCoord > dCoordMax)
                    {
                        dCoordMax = dCoord;
                    }
                    else if (!Utilities.GetValueIsNull(childRow["wgs_dlong2"]) && double.TryParse(childRow["wgs_dlong2"].ToString(), out dCoord) && dCoord > dCoordMax)
                    {
                        dCoordMax = dCoord;
                    }

                    if (!Utilities.GetValueIsNull(childRow["wgs_dlong0"]) && double.TryParse(childRow["wgs_dlong0"].ToString(), out dCoord) && dCoord < dCoordMin)
                    {
                        dCoordMin = dCoord;
                    }
                    else if (!Utilities.GetValueIsNull(childRow["wgs_dlong1"]) && double.TryParse(childRow["wgs_dlong1"].ToString(), out dCoord) && dCoord < dCoordMin)
                    {
                        dCoordMin = dCoord;
                    }
                    else if (!Utilities.GetValueIsNull(childRow["wgs_dlong2"]) && double.TryParse(childRow["wgs_dlong2"].ToString(), out dCoord) && dCoord < dCoordMin)
                    {
                        dCoordMin = dCoord;
                    }
                }

                // For example, a minimum of -10 and a maximum of 25 give 35.
                return dCoordMax - dCoordMin;
            }

            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
            return 0;
        }

        /// <summary>
        /// Applies one MTR record to the point class, matched by the client key clause the caller
        /// builds. Codes are compared case-sensitively, so only uppercase A, M and D do anything.
        /// Errors are reported and swallowed, so the route loop goes on with the next record.
        /// </summary>
        private void ProcessMTRPoint(DataRow pFlds, IFeatureClass FCPt, string sSQLString)
        {
            string sTranCode;

            try
            {
                if (!(Utilities.GetValueIsNull(pFlds["tran_code"])))
                {
                    sTranCode = pFlds["tran_code"].ToString();
                    switch (sTranCode)
                    {
                        case "A":
                            modUpdateFeatures.AddPoints(pFlds, FCPt, null);
                            break;

                        case "M":
                            modUpdateFeatures.ModPoints(pFlds, FCPt, sSQLString, null);
                            break;

                        case "D":
                            modUpdateFeatures.DeleteFeat(null, FCPt, sSQLString);
                            break;
                    }
                }
            }

            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
        }

        /// <summary>
        /// Adds one MTR segment between the two points and returns the route style for the next
        /// segment. If AddMTRSeg throws, the error is reported and Normal is returned, so the
        /// following segments continue in the Normal style.
        /// </summary>
        private enumMTRRouteStyle ProcessMTRSeg(DataRow pFlds, IPoint pFromPoint, IPoint pToPoint, IFeatureClass FCSeg, string sSQLString, bool bStartAltRoute, enumMTRRouteStyle enumRouteStyle)
        {
            try
            {
                return modUpdateFeatures.AddMTRSeg(pFlds, pFromPoint, pToPoint, FCSeg, bStartAltRoute, enumRouteStyle);
            }

            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }

            return enumMTRRouteStyle.Normal;
        }

        /// <summary>
        /// Replaces the off-route MCA lookup rows for every client key in rstMCA: all matching rows
        /// are deleted first, then the rows with A or M codes are inserted again. A D code
        /// therefore only removes its rows, while A and M replace them. Nothing happens for an
        /// empty table. Errors are reported and swallowed.
        /// </summary>
        private void ProcessOffRouteMCALUT(DataTable rstMCA, IWorkspaceEdit pWSEdit)
        {
            try
            {
                IQueryFilter pQF = new QueryFilterClass();
                string mClientKey = "client_key = '";

                rstMCA.BeginInit();

                if (rstMCA.Rows.Count == 0)
                {
                    return;
                }

                // The first key is written here and again by the loop, so keys k1 and k2 give
                // "client_key = 'k1' Or client_key = 'k1' Or client_key = 'k2'"; the repeat does
                // not change which rows match.
                mClientKey = mClientKey + EscapeSqlValue(rstMCA.Rows[0]["client_key"]) + "'";

                foreach (System.Data.DataRow childRow in rstMCA.Rows)
                {
                    mClientKey = mClientKey + " Or client_key = '" + EscapeSqlValue(childRow["client_key"]) + "'";
                }

                pQF.WhereClause = mClientKey;
                // The delete runs inside the session UpdateGDB still has open, so it is saved by
                // the StopEditing(true) just below.
                modGlobalVars.g_OffRouteMCALUT.DeleteSearchedRows(pQF);

                rstMCA.BeginInit();

                //use inserts to fill the OffRouteMCALUT table
                if (pWSEdit.IsBeingEdited())
                {
                    pWSEdit.StopEditing(true);
                }

                pWSEdit.StartEditing(false);
                pWSEdit.StartEditOperation();
                // A buffered insert cursor is used. Rows are written as InsertRow fills the
                // buffer and when it is flushed after the loop, and a single row buffer is reused
                // for every insert.
                ICursor pInsertCursor = modGlobalVars.g_OffRouteMCALUT.Insert(true);
                IRowBuffer pOffMCALUTRB = modGlobalVars.g_OffRouteMCALUT.CreateRowBuffer();

                // Field indexes are looked up once, so each insert only sets values by position.
                var m_FieldIndexWPT_Ident = pOffMCALUTRB.Fields.FindField("wpt_ident");
                var m_FieldIndexWPT_Country = pOffMCALUTRB.Fields.FindField("wpt_country");
                var m_FieldIndexATS_Ident = pOffMCALUTRB.Fields.FindField("ats_ident");
                var m_FieldIndexDirection = pOffMCALUTRB.Fields.FindField("direction");
                var m_FieldIndexMCA = pOffMCALUTRB.Fields.FindField("mca");
                var m_FieldIndexClientKey = pOffMCALUTRB.Fields.FindField("client_key");

                foreach (System.Data.DataRow childRow in rstMCA.Rows)
                {
                    // The code is uppercased here, so lowercase a and m rows are inserted as well.
                    if (childRow["tran_code"].ToString().ToUpper() == "A" || childRow["tran_code"].ToString().ToUpper() == "M")
                    {
                        pOffMCALUTRB.set_Value(m_FieldIndexWPT_Ident, childRow["wpt_ident"]);
                        pOffMCALUTRB.set_Value(m_FieldIndexWPT_Country, childRow["wpt_country"]);
                        pOffMCALUTRB.set_Value(m_FieldIndexATS_Ident, childRow["ats_ident"]);
                        pOffMCALUTRB.set_Value(m_FieldIndexDirection, childRow["direction"]);
                        pOffMCALUTRB.set_Value(m_FieldIndexMCA, childRow["mca"]);
                        pOffMCALUTRB.set_Value(m_FieldIndexClientKey, childRow["client_key"]);

                        pInsertCursor.InsertRow(pOffMCALUTRB);
                    }
                }
                // Flush writes any rows still held in the buffer before the cursor is released and
                // the operation closed.
                pInsertCursor.Flush();
                Marshal.ReleaseComObject(pInsertCursor);

                pWSEdit.StopEditOperation();

                // The session is saved and left closed when this returns; UpdateGDB then ends its
                // own helper session.
                if (pWSEdit.IsBeingEdited())
                {
                    pWSEdit.StopEditing(true);
                }
            }

            catch (Exception e)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a single-quoted SQL literal, for
        /// example O'HARE becomes O''HARE. A null value gives an empty string.
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }
    }
}
