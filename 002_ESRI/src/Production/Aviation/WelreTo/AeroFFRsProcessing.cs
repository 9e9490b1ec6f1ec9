/*
 * Builds, refreshes and deletes facility forming radial line features for each chart product in a
 * product catalog instance list. Init stores the chart list, the cancel tracker and its step
 * progressor, and resolves the production database. Validate checks that the workspace holds the
 * Waypoints, NAVAIDS and FacilityFormingRadials classes with their required fields. Execute loads
 * all three classes into in-memory lists once, then, inside one edit session and for each chart,
 * deletes radials whose waypoint or navaid is gone, updates radials driven by the chart's
 * waypoints, and then updates radials driven by the chart's navaids. A per-chart dictionary of
 * processed waypoint client keys passes from the waypoint pass to the navaid pass so the navaid
 * pass skips those waypoints. Methods whose names end in Old do the same work against feature
 * cursors and the FacilityRadials helper instead of the cached lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Aero Charts Ffrs.
    /// Summary description for AeroFFRsProcessing.
    /// </summary>
    [Guid("CA23DF2D-54F4-4E72-BC66-760F25935824")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AeroFFRsProcessing : IAeroProcess
    {
        /// <summary>
        /// Production database workspace taken from Init. Validate checks its feature classes, and
        /// Execute opens FacilityFormingRadials from it; the finalizer clears the reference.
        /// </summary>
        private IWorkspace m_pAeroWorkspace = null;
        /// <summary>
        /// Cancel tracker passed to Init. Execute polls Continue after each chart and calls Reset
        /// in its finally block, and its Progressor becomes m_pStepProg.
        /// </summary>
        private ITrackCancel m_pTrackCancel = null;
        /// <summary>
        /// Radial helper used only by the cursor-based Old methods; those set its
        /// RadialCutbackLength before they create, update or validate radials through it.
        /// </summary>
        private IFacilityRadials m_ipFacilityRadials = new FacilityRadials();
        /// <summary>
        /// Trace log writer, created lazily by InitDebugger. Execute calls RemoveIndent on it
        /// without a null check, so Init must have run first.
        /// </summary>
        private ITraceDebugger m_pDebugger = null;
        /// <summary>
        /// Production database, product library and PCat environment are copied from
        /// AeroReferenceUtilities in Init, and Validate rejects a run when any of them is missing a
        /// workspace or is null.
        /// </summary>
        private IProductionDatabase m_pProductionDatabase = null;
        private IProductLibrary m_pProductLibrary = null;
        private IPCatEnvironment m_pPCatEnvironment = null;
        /// <summary>
        /// Charts to process, set by Init; an empty list makes Execute return FFRNoProductFound
        /// before any class is opened.
        /// </summary>
        private IPCatInstanceList m_ipPCatInstanceList = null;
        /// <summary>
        /// Caption, name, description and log file name all come from resources in the constructor;
        /// the caption prefixes every progressor message and titles the warning boxes.
        /// </summary>
        private string FFR_CAPTION;
        private string m_pAeroProcessName;
        private string m_pAeroProcessDescription;
        private string m_pLogFileName;
        /// <summary>
        /// Cached waypoints filled by PrepareFCList; only rows whose secondary_nav_key is not null
        /// are loaded, MASTER rows and chart rows together, so a waypoint without a navaid key is
        /// never found in later lookups.
        /// </summary>
        private List<WayPointFC> m_listFFRWaypoint = new List<WayPointFC>();
        /// <summary>
        /// Cached navaids for every map, matched to waypoints by comparing ClientKey with a
        /// waypoint's SecNavKey.
        /// </summary>
        private List<NavaidFC> m_listFFRNavaid = new List<NavaidFC>();
        /// <summary>
        /// Cached radials as they stood at load time; features created or deleted later in Execute
        /// are not added to or removed from this list.
        /// </summary>
        private List<FFRFC> m_listFFR = new List<FFRFC>();
        /// <summary>
        /// Step progressor taken from the cancel tracker; each loading or processing phase resets
        /// its message and range before use.
        /// </summary>
        private IStepProgressor m_pStepProg;

        /// <summary>
        /// Runs during COM registration and adds this class to the aero process component category
        /// under the given registry key.
        /// </summary>
        [ComRegisterFunction()]
        private static void Reg(String regKey)
        {
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory.Register(regKey);
        }

        /// <summary>
        /// Runs during COM unregistration and removes the class from the same component category
        /// that Reg added it to.
        /// </summary>
        [ComUnregisterFunction()]
        private static void Unreg(String regKey)
        {
            ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.IAeroProcessComponenetCategory.UnRegister(regKey);
        }

        /// <summary>
        /// Creates the trace log at the debug log folder plus the resource log name, switches it on
        /// and writes a timestamped separator header. Any failure is passed to the exception
        /// handler, and m_pDebugger may then stay null.
        /// </summary>
        private void InitDebugger()
        {
            try
            {
                m_pDebugger = new TraceDebuggerClass();

                m_pDebugger.SetDebugFile(AeroLogPaths.GetDebugLogPath() + m_pLogFileName);
                m_pDebugger.TurnOn();
                m_pDebugger.PrintDebug(Environment.NewLine + Environment.NewLine + DateTime.Now.ToString() + Environment.NewLine +
                                       "=====================================================================");
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
        }

        /// <summary>
        /// Writes every radial attribute and the radial geometry onto a feature that the caller
        /// either created or fetched. It does not call Store; the caller stores only when this
        /// returns true. A field name missing from ipFFRFieldIndices, or any other exception, is
        /// reported and gives false, possibly after some fields were already set.
        /// </summary>
        private bool UpdateAttribute(IFeature ipFFR, WayPointFC oFFRMasterWayPoint, NavaidFC oFFRAssociatedNavaid, double dFfrCutbackLen, string sMapID, Dictionary<string, int> ipFFRFieldIndices, IPolygon pMapShape = null)
        {
            var bRet = false;
            try
            {
                // Geometry is built before any field is written, so the line and the locator test
                // both use the cutback length of the current chart.
                var pOutLine = CreateRadialLineGeometry(oFFRMasterWayPoint, oFFRAssociatedNavaid, dFfrCutbackLen);
                var pWPTType = oFFRAssociatedNavaid.FCSubtype == aeroNavaidsSubtype.LF_NDB ? "B" : "A";
                // facilitylocator is 1 only when a map polygon is supplied and TrimLocator finds
                // the radial crossing its boundary; both update passes call this method without
                // the polygon, so they write 0.
                var nLocator = pMapShape != null ? TrimLocator(pMapShape, pOutLine) : 0;
                // wptOID links the radial to the master waypoint's object ID;
                // DeleteInvalidFFRsOnMap and both update passes find radials through this value.
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["wptOID"], oFFRMasterWayPoint.ObjectID, false);
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["facilitylocator"], nLocator, false);
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["freq"], oFFRAssociatedNavaid.Freq,
                    string.IsNullOrEmpty(oFFRAssociatedNavaid.Freq));
                // Distance and bearing come from the master waypoint's secondary navaid values,
                // while frequency, channel, identifier, exclusion and voice come from the navaid.
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["distance"], oFFRMasterWayPoint.SecNavDistance, false);
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["bearing"], oFFRMasterWayPoint.SecNavBearing,
                    string.IsNullOrEmpty(oFFRMasterWayPoint.SecNavBearing));
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["channel"], oFFRAssociatedNavaid.Channel,
                    string.IsNullOrEmpty(oFFRAssociatedNavaid.Channel));
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["MAPID"], sMapID, false);
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["nav_ident"], oFFRAssociatedNavaid.NavIdent,
                    string.IsNullOrEmpty(oFFRAssociatedNavaid.NavIdent));
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["freq_class"], oFFRMasterWayPoint.FreqClass,
                    string.IsNullOrEmpty(oFFRMasterWayPoint.FreqClass));
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["special_exclusion"], oFFRAssociatedNavaid.SpecExclusion, false);
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["voice"], oFFRAssociatedNavaid.Voice, false);
                // LastUpdate receives the current local time as text; later runs compare it with
                // the waypoint and navaid timestamps to decide whether the radial must be
                // rewritten.
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["LastUpdate"], DateTime.Now.ToString(), false);
                // ShowIt, fc_subtype and dme_abbrit are written as the fixed values 1, 0 and 0 on
                // every update.
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["ShowIt"], 1, false);
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["fc_subtype"], 0, false);
                WorkspaceUtilities.SetValue(ipFFR, ipFFRFieldIndices["dme_abbrit"], 0, false);
                // Shape is set last, after all attribute writes have succeeded.
                ipFFR.Shape = pOutLine;
                bRet = true;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }

            return bRet;
        }

        /// <summary>
        /// Builds a one-segment polyline between the navaid and the master waypoint and shortens it
        /// by the cutback length. On any exception the error is reported and null is returned.
        /// </summary>
        private IPolyline CreateRadialLineGeometry(WayPointFC oFFRMasterWayPoint, NavaidFC oFFRAssociatedNavaid, double dFfrCutbackLen)
        {
            ILine pLine = new LineClass();
            try
            {
                var pWPT = (IPoint) oFFRMasterWayPoint.Geometry;
                pWPT.SpatialReference = oFFRMasterWayPoint.Geometry.SpatialReference;

                var pNVA = (IPoint) oFFRAssociatedNavaid.Geometry;
                pNVA.SpatialReference = oFFRAssociatedNavaid.Geometry.SpatialReference;

                pWPT.Project(oFFRMasterWayPoint.Geometry.SpatialReference);

                // Create the Line using the 2 points.
                pLine.PutCoords(pNVA, pWPT);

                // Get Sub-curve and Reverse direction if needed
                ICurve pCurve = pLine;
                // For an LF_NDB navaid, 1.5 times the cutback is removed from the navaid end and
                // the curve is then reversed, so it runs from the waypoint toward the navaid.
                // Example: cutback 0.011 on a line of length 0.1 removes 0.0165 and leaves 0.0835.
                if (oFFRAssociatedNavaid.FCSubtype == aeroNavaidsSubtype.LF_NDB)
                {
                    // When the cutback is zero, or the line is not longer than 1.5 times the
                    // cutback, pCurve remains the whole line, and that full line is reversed.
                    if (dFfrCutbackLen > 0 && pLine.Length - (dFfrCutbackLen * 1.50) > 0)
                    {
                        pLine.GetSubcurve((dFfrCutbackLen * 1.50), pLine.Length, false, out pCurve);
                    }
                    pCurve.ReverseOrientation();
                }
                else
                {
                    // For every other subtype, the cutback is removed from the waypoint end and
                    // the direction stays from navaid to waypoint. Example: cutback 0.011 on
                    // length 0.1 keeps 0 to 0.089; a line no longer than the cutback is kept
                    // whole.
                    if (dFfrCutbackLen > 0 && pLine.Length - dFfrCutbackLen > 0)
                    {
                        pLine.GetSubcurve(0, pLine.Length - dFfrCutbackLen, false, out pCurve);
                    }
                }
                pLine = pCurve as ILine;

                // Create Polyline
                ISegmentCollection pPath = new PathClass();
                // The resulting segment is wrapped in a path and then a polyline, the same
                // wrapping that BuildPolyline performs.
                pPath.AddSegment(pCurve as ISegment);
                IGeometry pGeom = pPath as IGeometry;
                IGeometryCollection pPolyline = new PolylineClass();
                pPolyline.AddGeometries(1, ref pGeom);
                return pPolyline as IPolyline;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(FacilityRadials).Namespace, e);
                return null;
            }
        }

        /// <summary>
        /// Clears the three caches and refills them from full scans of Waypoints, NAVAIDS and
        /// FacilityFormingRadials, so every later lookup in Execute works in memory. The cursors
        /// are non-recycling, so each NextFeature returns a separate feature object that the
        /// wrapper constructors receive.
        /// </summary>
        private void PrepareFCList(IFeatureClass pNavaidFC, IFeatureClass pWptFC, IFeatureClass pFfrFC,
            Dictionary<string, int> ipWayPointFieldIndices, Dictionary<string, int> ipNavaidFieldIndices, Dictionary<string, int> ipFFRFieldIndices)
        {
            // Only waypoints with a secondary navaid key are cached, because both update passes
            // and the delete pass match waypoints to navaids through that key.
            var oWPTQueryFilter = new QueryFilterClass()
            {
                WhereClause = "(NOT secondary_nav_key IS NULL)"
            };

            // Clearing first keeps repeated Execute calls on the same instance from duplicating
            // entries.
            m_listFFRWaypoint.Clear();
            m_listFFRNavaid.Clear();
            m_listFFR.Clear();

            var oWPTCursor = pWptFC.Search(oWPTQueryFilter, false);
            var oNavCursor = pNavaidFC.Search(null, false);
            var oFFRCursor = pFfrFC.Search(null, false);

            var pWPT = oWPTCursor.NextFeature();
            var pNAV = oNavCursor.NextFeature();
            var pFFR = oFFRCursor.NextFeature();

            // Each load phase resets the progressor message and range; a feature count of zero
            // becomes 1 so the range is never empty.
            m_pStepProg.Message = FFR_CAPTION + " - " + Properties.Resources.Loading  + " " + pWptFC.AliasName;
            m_pStepProg.Position = 0;
            m_pStepProg.MinRange = 0;
            m_pStepProg.MaxRange = pNavaidFC.FeatureCount(null) > 0 ? pNavaidFC.FeatureCount(null) : 1;
            m_pStepProg.StepValue = 1;
            m_pStepProg.Show();
            while (pWPT != null)
            {
                var oFFRWayPoint = new WayPointFC(pWPT, ipWayPointFieldIndices);
                m_listFFRWaypoint.Add(oFFRWayPoint);
                pWPT = oWPTCursor.NextFeature();
            }

            m_pStepProg.Message = FFR_CAPTION + " - " + Properties.Resources.Loading  + " " + pNavaidFC.AliasName;
            m_pStepProg.Position = 0;
            m_pStepProg.MinRange = 0;
            m_pStepProg.MaxRange = pWptFC.FeatureCount(null) > 0 ? pWptFC.FeatureCount(null) : 1;
            m_pStepProg.StepValue = 1;
            m_pStepProg.Show();
            while (pNAV != null)
            {
                var oFFRNavaid = new NavaidFC(pNAV, ipNavaidFieldIndices, -1);
                m_listFFRNavaid.Add(oFFRNavaid);
                pNAV = oNavCursor.NextFeature();
            }

            m_pStepProg.Message = FFR_CAPTION + " - " + Properties.Resources.Loading  + " " + pFfrFC.AliasName;
            m_pStepProg.Position = 0;
            m_pStepProg.MinRange = 0;
            m_pStepProg.MaxRange = pFfrFC.FeatureCount(null) > 0 ? pFfrFC.FeatureCount(null) : 1;
            m_pStepProg.StepValue = 1;
            m_pStepProg.Show();
            while (pFFR != null)
            {
                var oFFR = new FFRFC(pFFR, ipFFRFieldIndices);
                m_listFFR.Add(oFFR);
                pFFR = oFFRCursor.NextFeature();
            }

        }

        /// <summary>
        /// Loads the process description, name, log file name and caption from the resource
        /// strings; a failure is passed to the exception handler and leaves those strings null.
        /// </summary>
        public AeroFFRsProcessing()
        {
            try
            {
                m_pAeroProcessDescription = Properties.Resources.AFFRPostLoadProcess;
                m_pAeroProcessName = Properties.Resources.AFFR;
                m_pLogFileName = Properties.Resources.AFFRLog;
                FFR_CAPTION = ESRI.Production.Aviation.WelreTo.Properties.Resources.FFR;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
        }

        /// <summary>
        /// Turns off the trace log, if one was created, and drops the workspace reference when the
        /// object is finalized.
        /// </summary>
        ~AeroFFRsProcessing()
        {
            try
            {
                if (m_pDebugger != null)
                {
                    m_pDebugger.TurnOff();
                    m_pDebugger = null;
                }
                m_pAeroWorkspace = null;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
        }

        #region Members

        /// <summary>
        /// Description and Name expose the resource strings loaded by the constructor.
        /// </summary>
        public string Description => m_pAeroProcessDescription;

        public string Name => m_pAeroProcessName;

        /// <summary>
        /// Runs the whole process in one edit session: it opens the three classes, caches their
        /// rows, and then runs the delete, waypoint and navaid passes for each chart. It saves
        /// edits on success, discards them on cancellation or exception, and always releases the
        /// COM objects and resets the progressor and cancel tracker.
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
            // An empty chart list returns FFRNoProductFound before any class is opened or edit
            // session started.
            if (m_ipPCatInstanceList.Count == 0)
                return aeroProcessExecuteResult.FFRNoProductFound;

            IFeatureWorkspace worksp = null;
            IFeatureClass pWptFC = null, pNavaidFC = null, pFfrFC = null;
            IPolygon pMapShape = null;
            var dicProcessedWpts = new Dictionary<string, string>();
            EditSessionHelper oEditSessionHelper = null;
            try
            {
                var bUserCancelled = false;
                worksp = (IFeatureWorkspace)m_pAeroWorkspace;

                // NAVAIDS and Waypoints come from AeroReferenceUtilities' production workspace,
                // and the radial class comes from m_pAeroWorkspace, which Init took from that same
                // production database.
                pNavaidFC = ESRI.Production.Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "NAVAIDS");
                pWptFC = ESRI.Production.Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "Waypoints");
                pFfrFC = worksp.OpenFeatureClass("FacilityFormingRadials");

                // The field name lists must include every key that UpdateAttribute and the
                // WayPointFC, NavaidFC and FFRFC wrappers read from the index dictionaries.
                var dicNavaidFieldIndices = WorkspaceUtilities.GetFieldIndices(pNavaidFC.Fields, new[] { "client_key", "fc_subtype", "nav_ident", "usage_code", "MAPID", "freq", "channel", "wpt_nav_flg", "voice", "special_exclusion", "LastUpdate" }, true);
                var dicWayPointFieldIndices = WorkspaceUtilities.GetFieldIndices(pWptFC.Fields, new[] { "client_key", "wpt_ident", "freq_class", "MAPID", "secondary_nav_key", "secondary_nav_ident", "fc_subtype", "NavFlagKey", "secondary_nav_bearing", "secondary_nav_distance", "LastUpdate", "MasterOID", "usage_code" }, true);
                var dicFFRFieldIndices = WorkspaceUtilities.GetFieldIndices(pFfrFC.Fields, new[] { "wptOID", "facilitylocator", "freq", "distance", "bearing", "MAPID", "channel", "nav_ident", "freq_class", "special_exclusion", "voice", "LastUpdate", "ShowIt", "fc_subtype", "dme_abbrit" }, true);

                // Caching happens before the edit session starts and is done only once per run, so
                // the chart loops work against a snapshot of the data taken at load time.
                PrepareFCList(pNavaidFC, pWptFC, pFfrFC, dicWayPointFieldIndices, dicNavaidFieldIndices, dicFFRFieldIndices);

                // The edit session is opened on the waypoint class's workspace, and every radial
                // create, store and delete in the chart loop belongs to it, so they are all saved
                // or discarded together.
                oEditSessionHelper = new EditSessionHelper(pWptFC);
                oEditSessionHelper.StartEditing(false);

                // Cancellation is checked only after a chart has been fully processed, so the
                // current chart always finishes before the loop stops.
                for (var i = 0; i < m_ipPCatInstanceList.Count && !bUserCancelled; i++)
                {
                    var ipAOI = m_ipPCatInstanceList.Item(i);
                    var sChartType = PCatUtilities.GetChartType(ipAOI);
                    // The chart's catalog path serves as the MAPID value that filters waypoints,
                    // navaids and radials for this chart.
                    var sMapId = ipAOI.PCatID.Path;
                    // Map polygon and scale come from the first related AOI of the chart;
                    // pMapShape is overwritten on each chart, and only the last one is released in
                    // finally.
                    pMapShape = (IPolygon)ipAOI.RelatedAOIs.Item(0).Shape;
                    var nMapScale = Convert.ToInt32(ipAOI.RelatedAOIs.Item(0).MapScale);
                    // Cutback grows linearly with scale: a scale of 250000 gives 0.0055 and
                    // 1000000 gives 0.022. The scale is rounded to an integer first by
                    // Convert.ToInt32.
                    var dFfrCutbackLen = 0.000000022 * nMapScale; // Production FFR Cutback Len

                    // A fresh dictionary for each chart keeps waypoints processed on one chart
                    // from being skipped on the next.
                    dicProcessedWpts = new Dictionary<string, string>();

                    // The order matters: invalid radials are removed first, the waypoint pass then
                    // records the client keys it handled, and the navaid pass skips those keys.
                    DeleteInvalidFFRsOnMap(sMapId, pFfrFC);

                    UpdateRadialsForWptsOnMap(sMapId, pFfrFC, dFfrCutbackLen, pMapShape, sChartType, dicProcessedWpts, dicFFRFieldIndices);

                    UpdateRadialsForNavaidsOnMap(sMapId, pFfrFC, dFfrCutbackLen, pMapShape, sChartType, dicProcessedWpts, dicFFRFieldIndices);

                    m_pDebugger.RemoveIndent();
                    dicProcessedWpts = null;

                    if (!m_pTrackCancel.Continue())
                        bUserCancelled = true;
                }

                // Only an uncancelled run saves; a cancel discards the edits for every chart
                // processed so far and shows a message.
                if (!bUserCancelled)
                {
                    oEditSessionHelper.StopEditing(true);
                    return aeroProcessExecuteResult.AllSuccessful;
                }

                oEditSessionHelper.StopEditing(false);
                MessageBox.Show(Properties.Resources.ProcessingCanceled);
                return aeroProcessExecuteResult.UserCancelled;
            }
            catch (Exception e)
            {
                // On an exception the edit session, if one was started, is stopped without saving,
                // so no partial chart results are kept.
                ExceptionHandler.HandleException(GetType().Namespace, e);
                oEditSessionHelper?.StopEditing(false);
                return aeroProcessExecuteResult.Error;
            }
            finally
            {
                // The finally block releases the feature classes, the last map polygon and the
                // workspace interface, then hides the progressor and resets the cancel tracker,
                // whatever result was returned.
                dicProcessedWpts = null;

                if (pWptFC != null)
                {
                    Marshal.ReleaseComObject(pWptFC);
                    pWptFC = null;
                }

                if (pNavaidFC != null)
                {
                    Marshal.ReleaseComObject(pNavaidFC);
                    pNavaidFC = null;
                }

                if (pFfrFC != null)
                {
                    Marshal.ReleaseComObject(pFfrFC);
                    pFfrFC = null;
                }

                if (pMapShape != null)
                {
                    Marshal.ReleaseComObject(pMapShape);
                    pMapShape = null;
                }

                if (worksp != null)
                {
                    Marshal.ReleaseComObject(worksp);
                    worksp = null;
                }

                m_pStepProg.Hide();
                m_pTrackCancel.Reset();
            }
        }

        /// <summary>
        /// Must be called before Validate and Execute. It creates the trace log once, stores the
        /// chart list and cancel tracker, resolves the production database, product library, PCat
        /// environment and workspace, and takes the tracker's progressor.
        /// </summary>
        public void Init(IPCatInstanceList ipPCatInstanceList, int lHWD, ITrackCancel pTrackCancel)
        {
            try
            {
                if (m_pDebugger == null)
                {
                    InitDebugger();
                }

                m_ipPCatInstanceList = ipPCatInstanceList;
                m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;
                m_pProductLibrary = AeroReferenceUtilities.ProductLibrary;
                m_pPCatEnvironment = AeroReferenceUtilities.PCatEnvironment;
                m_pAeroWorkspace = m_pProductionDatabase.Workspace;
                m_pTrackCancel = pTrackCancel;

                // The progressor is cast to IStepProgressor; if it is not one, the cast throws and
                // the exception handler reports it.
                m_pStepProg = (IStepProgressor)pTrackCancel.Progressor;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
        }

        /// <summary>
        /// Checks preconditions in a fixed order: the production and product library workspaces,
        /// the chart list, the PCat environment, and then the feature classes. The first failure
        /// shows its warning and returns Error, and an exception also ends in Error.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                if (m_pProductionDatabase.Workspace == null || m_pProductLibrary.Workspace == null)
                {
                    MessageBox.Show(Properties.Resources.NoValidAWS, FFR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.Error;
                }

                if (m_ipPCatInstanceList == null)
                {
                    MessageBox.Show(Properties.Resources.CudNotSetPcatInstList, Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.Error;
                }

                if (m_pPCatEnvironment == null)
                {
                    MessageBox.Show(Properties.Resources.NoValidPCat, Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.Error;
                }

                // ValidateAeroFeatureClasses shows its own detailed warning before FCNotValid is
                // shown here, so an invalid workspace produces two messages.
                if (!ValidateAeroFeatureClasses(m_pAeroWorkspace))
                {
                    MessageBox.Show(Properties.Resources.FCNotValid);
                    return aeroProcessValidateResult.Error;
                }

                return aeroProcessValidateResult.OK;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
            return aeroProcessValidateResult.Error;
        }

        /// <summary>
        /// Validate Feature Class and Fields needed to process Facility Forming Radials
        /// </summary>
        public bool ValidateAeroFeatureClasses(IWorkspace pAeroWorkspace)
        {
            // Checks that NAVAIDS, Waypoints and FacilityFormingRadials exist and carry their
            // required fields, and adds a line to one message for each problem. The message is
            // shown once, from finally, when the result is false. The finally block also runs when
            // the try block returns.
            var sMessage = string.Empty;
            var bValidWks = false;
            IFeatureClass pWptFC = null;
            IFeatureClass pNavaidFC = null;
            IFeatureClass pFfrFC = null;

            try
            {
                var pWorksp = (IFeatureWorkspace)pAeroWorkspace;
                // The NAVAIDS field check sets the result directly, and each later check combines
                // with it using AND, so any single failure keeps the result false.
                bValidWks = true;
                // If opening a class throws, the outer catch adds the exception text to the
                // message and marks the workspace invalid.
                pNavaidFC = pWorksp.OpenFeatureClass("NAVAIDS");
                pWptFC = pWorksp.OpenFeatureClass("Waypoints");
                pFfrFC = pWorksp.OpenFeatureClass("FacilityFormingRadials");

                // Check if all FCs exist
                if (pNavaidFC == null)
                {
                    sMessage += string.Format(Properties.Resources.FCNotExistsMessage, "NAVAIDS", pAeroWorkspace.PathName) + Environment.NewLine;
                    bValidWks = false;
                }
                else
                {
                    // Required fields per class: NAVAIDS needs client_key, MapID and LastUpdate;
                    // Waypoints also needs secondary_nav_key; FacilityFormingRadials needs MapID
                    // and LastUpdate.
                    var sNavaidFieldList = new[] { "client_key", "MapID", "LastUpdate" };
                    try
                    {
                        bValidWks = Utilities.GetFieldsValid(pNavaidFC.Fields, sNavaidFieldList);
                    }
                    catch (MissingFieldException e)
                    {
                        sMessage += string.Format(Properties.Resources.MissingFieldMessage, e.Message, "NAVAIDS") + Environment.NewLine;
                        bValidWks = false;
                    }
                }

                if (pWptFC == null)
                {
                    sMessage += string.Format(Properties.Resources.FCNotExistsMessage, "Waypoints", pAeroWorkspace.PathName) + Environment.NewLine;
                    bValidWks = false;
                }
                else
                {
                    var sWptFieldList = new[] { "client_key", "MapID", "LastUpdate", "secondary_nav_key" };
                    try
                    {
                        bValidWks = Utilities.GetFieldsValid(pWptFC.Fields, sWptFieldList) && bValidWks;
                    }
                    catch (MissingFieldException e)
                    {
                        sMessage += string.Format(Properties.Resources.MissingFieldMessage, e.Message, "Waypoints") + Environment.NewLine;
                        bValidWks = false;
                    }
                }

                if (pFfrFC == null)
                {
                    sMessage += string.Format(Properties.Resources.FCNotExistsMessage, "FacilityFormingRadials", pAeroWorkspace.PathName) + Environment.NewLine;
                    bValidWks = false;
                }
                else
                {
                    var sFfrFieldList = new[] { "MapID", "LastUpdate" };
                    try
                    {
                        bValidWks = Utilities.GetFieldsValid(pFfrFC.Fields, sFfrFieldList) && bValidWks;
                    }
                    catch (MissingFieldException e)
                    {
                        sMessage += string.Format(Properties.Resources.MissingFieldMessage, e.Message, "FacilityFormingRadials") + Environment.NewLine;
                        bValidWks = false;
                    }
                }
                return bValidWks;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
                sMessage += e.Message + Environment.NewLine;
                bValidWks = false;
            }
            finally
            {
                // The feature classes are released before the warning box is shown, and the box
                // appears only for an invalid result.
                if (pWptFC != null)
                {
                    Marshal.ReleaseComObject(pWptFC);
                    pWptFC = null;
                }

                if (pNavaidFC != null)
                {
                    Marshal.ReleaseComObject(pNavaidFC);
                    pNavaidFC = null;
                }

                if (pFfrFC != null)
                {
                    Marshal.ReleaseComObject(pFfrFC);
                    pFfrFC = null;
                }

                if (!bValidWks)
                {
                    MessageBox.Show(sMessage, FFR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // Reached only after the catch block, with bValidWks already set to false.
            return bValidWks;
        }

        /// <summary>
        /// Get the MASTER way point feature
        /// </summary>
        public IFeature GetMasterWpt(string sClientKey, IFeatureClass pWptFC)
        {
            // Returns the first waypoint whose MAPID is 'MASTER' and whose client_key equals the
            // given key, or null when there is no match or an exception occurs. The query filter
            // and cursor are released before the method returns.
            IFeature pMstWpt = null;
            IQueryFilter2 pQueryFilter = null;
            IFeatureCursor pFtrCursor = null;

            try
            {
                pQueryFilter = new QueryFilterClass();
                // Single quotes are doubled so a key such as AB'C becomes AB''C in the clause; a
                // null key becomes an empty string literal.
                pQueryFilter.WhereClause = string.Format("{0} = 'MASTER' AND {1} = '{2}'", "MAPID", "client_key", sClientKey?.Replace("'", "''"));

                pFtrCursor = pWptFC.Search(pQueryFilter, true);
                pMstWpt = pFtrCursor.NextFeature();

                return pMstWpt;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
            finally
            {
                if (pQueryFilter != null)
                {
                    Marshal.ReleaseComObject(pQueryFilter);
                    pQueryFilter = null;
                }
                if (pFtrCursor != null)
                {
                    Marshal.ReleaseComObject(pFtrCursor);
                    pFtrCursor = null;
                }
            }

            return null;
        }

        public void DeleteInvalidFFRsOnMapOld(string sMapId, IFeatureClass pWptFC, IFeatureClass pNavaidFC, IFeatureClass pFfrFC)
        {
            // Checks every radial on the map with the FacilityRadials helper and deletes the ones
            // it reports invalid, then logs how many were removed. Each radial is released after
            // it is checked.
            IQueryFilter2 pQueryFilter = null;
            IFeatureCursor pFftRadials = null;
            IFeature pRadial = null;

            try
            {
                var lCount = 0;
                // The trace log is created here if needed, because this method writes to it and
                // indents its output.
                if (m_pDebugger == null)
                {
                    InitDebugger();
                }

                m_pDebugger.PrintDebug(string.Format(Properties.Resources.DelInvalidFFROnMap, sMapId));
                m_pDebugger.AddIndent();

                pQueryFilter = new QueryFilterClass();
                pQueryFilter.WhereClause = string.Format("{0}='{1}'", "MAPID", sMapId?.Replace("'", "''"));

                var recCount = pFfrFC.FeatureCount(pQueryFilter);
                m_pStepProg.Message = FFR_CAPTION + " - " + sMapId + Properties.Resources.DelInvalidRadials;
                m_pStepProg.Position = 0;
                m_pStepProg.MinRange = 0;
                // A map with no radials still gets a progressor range of 1.
                m_pStepProg.MaxRange = recCount <= 0 ? 1 : recCount;
                m_pStepProg.StepValue = 1;
                m_pStepProg.Show();

                pFftRadials = pFfrFC.Search(pQueryFilter, false);
                pRadial = pFftRadials.NextFeature();

                while (pRadial != null)
                {
                    m_pStepProg.Step();
                    if (!m_ipFacilityRadials.IsValid(pRadial, pWptFC, pNavaidFC))
                    {
                        m_pDebugger.PrintDebug(string.Format(Properties.Resources.DelInvalidFFROID, pRadial.OID));
                        // DeleteRadial takes its argument by ref, so it receives a copy; pRadial
                        // keeps the feature for the error message and for release.
                        var pDelRadial = pRadial;
                        if (m_ipFacilityRadials.DeleteRadial(ref pDelRadial))
                        {
                            lCount++;
                        }
                        else
                        {
                            m_pDebugger.PrintDebug(string.Format(Properties.Resources.DelRadialError, pRadial.OID));
                        }
                    }
                    if (pRadial != null)
                    {
                        Marshal.ReleaseComObject(pRadial);
                        pRadial = null;
                    }
                    pRadial = pFftRadials.NextFeature();
                }

                m_pDebugger.PrintDebug(string.Format(Properties.Resources.DelFFRMessage, lCount.ToString()));
                m_pDebugger.RemoveIndent();
                m_pDebugger.PrintDebug(Properties.Resources.DelCompleted);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
            finally
            {
                if (pQueryFilter != null)
                {
                    Marshal.ReleaseComObject(pQueryFilter);
                    pQueryFilter = null;
                }

                if (pRadial != null)
                {
                    Marshal.ReleaseComObject(pRadial);
                    pRadial = null;
                }

                if (pFftRadials != null)
                {
                    Marshal.ReleaseComObject(pFftRadials);
                    pFftRadials = null;
                }
            }
        }

        public void DeleteInvalidFFRsOnMap(string sMapId, IFeatureClass pFfrFC)
        {
            // Deletes radials on this map that no longer have a usable waypoint and navaid, using
            // only the cached lists, and removes them all with a single DeleteSearchedRows call.
            var oFFRs = m_listFFR.Where(o => o.MapID == sMapId).ToList();

            m_pStepProg.MaxRange = oFFRs.Count > 0 ? oFFRs.Count : 1;
            m_pStepProg.StepValue = 1;
            m_pStepProg.Show();

            var lstOIDtoDel = new List<int>();
            foreach (var oFFR in oFFRs)
            {
                // A negative wptOID means the radial has no waypoint link, so it is deleted
                // without a lookup.
                if (oFFR.WPTOID < 0)
                {
                    lstOIDtoDel.Add(oFFR.ObjectID);
                    continue;
                }

                // The waypoint must be in the cache, which holds only waypoints that have a
                // secondary navaid key, so a waypoint that lost its key also causes its radial to
                // be deleted.
                var oFFRWayPoint = m_listFFRWaypoint.FirstOrDefault(o => o.ObjectID == oFFR.WPTOID);
                if (oFFRWayPoint == null)
                {
                    lstOIDtoDel.Add(oFFR.ObjectID);
                    continue;
                }

                // The navaid match uses the == operator on strings, so keys that differ only in
                // case do not match.
                var oFFRNavaid = m_listFFRNavaid.FirstOrDefault(k => k.ClientKey == oFFRWayPoint.SecNavKey);
                if (oFFRNavaid == null)
                {
                    lstOIDtoDel.Add(oFFR.ObjectID);
                }
            }

            // Example: OIDs 12, 40 and 41 produce a where clause such as OBJECTID IN (12,40,41),
            // with the class's own OID field name used in place of OBJECTID.
            if (lstOIDtoDel.Count > 0)
            {
                IQueryFilter pQueryFilter = new QueryFilterClass();
                pQueryFilter.WhereClause = $"{pFfrFC.OIDFieldName} IN ({string.Join(",", lstOIDtoDel.Select(o => o.ToString()).ToArray())})";
                ((ITable) pFfrFC).DeleteSearchedRows(pQueryFilter);
            }
        }

        /// <summary>
        /// For each waypoint on the map that has a secondary navaid key, this looks up its MASTER
        /// waypoint by client key and fetches the existing radial through the helper. It creates a
        /// radial when none exists, or updates it when FfrNeedsUpdate finds newer waypoint or
        /// navaid data. Client keys it handles go into dicProcessedWpts.
        /// </summary>
        public void UpdateRadialsForWptsOnMapOld(string sMapId, IFeatureClass pWptFC, IFeatureClass pNavaidFC, IFeatureClass pFfrFC, double dFfrCutbackLen, IPolygon pMapShape, Dictionary<string, string> dicProcessedWpts, string sChartType)
        {
            IQueryFilter2 pQueryFilter = null;
            IFeatureCursor pWptCursor = null;
            IFeature pMstWpt = null;
            IFeature pRadial = null;
            IFeature pWaypoint = null;
            IFeature pNavaid = null;

            try
            {
                var lCount = 0;
                var lCreateCount = 0;
                m_ipFacilityRadials.RadialCutbackLength = dFfrCutbackLen;
                if (m_pDebugger == null)
                {
                    InitDebugger();
                }

                m_pDebugger.PrintDebug(string.Format(Properties.Resources.UpdtRadOnMap, sMapId));
                m_pDebugger.AddIndent();

                // When the caller passes null, a local dictionary is used instead, so keys added
                // during this call are not visible to the caller.
                if (dicProcessedWpts == null)
                {
                    dicProcessedWpts = new Dictionary<string, string>();
                }

                pQueryFilter = new QueryFilterClass();
                pQueryFilter.WhereClause = string.Format("({0} = '{1}') AND (NOT {2} IS NULL)", "MAPID", sMapId?.Replace("'", "''"), "secondary_nav_key");

                var lCntWPT = pWptFC.FeatureCount(pQueryFilter);

                m_pDebugger.PrintDebug(string.Format(Properties.Resources.TotCntWPTOnChart, lCntWPT.ToString()));

                m_pStepProg.Message = FFR_CAPTION + " - " + sMapId + Properties.Resources.UpdtRadForWPT;
                m_pStepProg.Position = 0;
                m_pStepProg.MinRange = 0;
                m_pStepProg.MaxRange = lCntWPT <= 0 ? 1 : lCntWPT;
                m_pStepProg.StepValue = 1;
                m_pStepProg.Show();

                // The client_key index is looked up once and reused for every waypoint row.
                var pWptClientKeyIndex = pWptFC.FindField("client_key");
                pWptCursor = pWptFC.Search(pQueryFilter, false);
                pWaypoint = pWptCursor.NextFeature();
                while (pWaypoint != null)
                {
                    m_pStepProg.Step();
                    if (!Utilities.GetValueIsNull(pWaypoint.Value[pWptClientKeyIndex]))
                    {
                        var sClientKey = pWaypoint.Value[pWptClientKeyIndex].ToString();
                        pMstWpt = GetMasterWpt(sClientKey, pWptFC);

                        if (pMstWpt == null)
                        {
                            m_pDebugger.PrintDebug($"{string.Format(Properties.Resources.MastWPTNotFoundError, sClientKey)}");
                        }
                        else
                        {
                            pRadial = m_ipFacilityRadials.GetRadial(pMstWpt, pFfrFC, sMapId);
                            var sMstWptFreqClass = Convert.ToString(pMstWpt.Value[pMstWpt.Fields.FindField("freq_class")]);
                            var bFCSubTypeValid = true;
                            if (pRadial == null)
                            {
                                if (bFCSubTypeValid)
                                {
                                    pRadial = m_ipFacilityRadials.CreateRadial(pMstWpt, pNavaidFC, pFfrFC, sMapId, pMapShape);
                                    if (pRadial != null)
                                    {
                                        pRadial.Value[pWptFC.FindField("LastUpdate")] = DateTime.Now;
                                        lCreateCount++;
                                    }
                                    else
                                    {
                                        m_pDebugger.PrintDebug($"{string.Format(Properties.Resources.MastWPTNotCreatedError, sClientKey)}");
                                    }
                                }
                            }
                            else
                            {
                                if (bFCSubTypeValid)
                                {
                                    pNavaid = GetRadialNavaidFromWaypoint(pWaypoint, pNavaidFC);
                                    // The update test compares the chart waypoint and its navaid
                                    // against the radial, while the update itself uses the MASTER
                                    // waypoint.
                                    if (FfrNeedsUpdate(pRadial, pWaypoint, pNavaid))
                                    {
                                        if (m_ipFacilityRadials.UpdateRadial(pRadial, pMstWpt, pNavaidFC, sMapId, pMapShape))
                                        {
                                            pRadial.Value[pWptFC.FindField("LastUpdate")] = DateTime.Now;
                                            lCount++;
                                        }
                                        else
                                        {
                                            m_pDebugger.PrintDebug(string.Format(Properties.Resources.MastWPTNotUpdatedError, sClientKey));
                                        }
                                    }
                                }
                                else
                                {
                                    var pDelRadial = pRadial;
                                    m_ipFacilityRadials.DeleteRadial(ref pDelRadial);
                                }
                            }

                            // Key and value are both the client key, so the ContainsValue test
                            // also keeps Add from throwing on a duplicate key.
                            if (!dicProcessedWpts.ContainsValue(sClientKey) && bFCSubTypeValid)
                            {
                                dicProcessedWpts.Add(sClientKey, sClientKey);
                            }
                        }
                    }

                    // Per-row features are released at the end of each iteration so that only the
                    // cursor stays alive across the loop.
                    if (pMstWpt != null)
                    {
                        Marshal.ReleaseComObject(pMstWpt);
                        pMstWpt = null;
                    }

                    if (pRadial != null)
                    {
                        Marshal.ReleaseComObject(pRadial);
                        pRadial = null;
                    }

                    if (pNavaid != null)
                    {
                        Marshal.ReleaseComObject(pNavaid);
                        pNavaid = null;
                    }

                    if (pWaypoint != null)
                    {
                        Marshal.ReleaseComObject(pWaypoint);
                        pWaypoint = null;
                    }
                    pWaypoint = pWptCursor.NextFeature();
                }

                m_pDebugger.PrintDebug(string.Format(Properties.Resources.CreateFFRMessage, lCreateCount.ToString()));
                m_pDebugger.PrintDebug(string.Format(Properties.Resources.UpdateFFRMessage, lCount.ToString()));
                m_pDebugger.RemoveIndent();
                m_pDebugger.PrintDebug(Properties.Resources.UpdateCompleted);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
            finally
            {
                if (pWaypoint != null)
                {
                    Marshal.ReleaseComObject(pWaypoint);
                    pWaypoint = null;
                }

                if (pWptCursor != null)
                {
                    Marshal.ReleaseComObject(pWptCursor);
                    pWptCursor = null;
                }

                if (pMstWpt != null)
                {
                    Marshal.ReleaseComObject(pMstWpt);
                    pMstWpt = null;
                }

                if (pQueryFilter != null)
                {
                    Marshal.ReleaseComObject(pQueryFilter);
                    pQueryFilter = null;
                }

                if (pRadial != null)
                {
                    Marshal.ReleaseComObject(pRadial);
                    pRadial = null;
                }

                if (pNavaid != null)
                {
                    Marshal.ReleaseComObject(pNavaid);
                    pNavaid = null;
                }
            }
        }


        public void UpdateRadialsForWptsOnMap(string sMapId, IFeatureClass pFfrFC, double dFfrCutbackLen, IPolygon pMapShape, string sChartType, Dictionary<string, string> dicProcessedWpts, Dictionary<string, int> ipFFRFieldIndices)
        {
            try
            {
                // Handles the chart's own waypoints that have a navaid key. Each is resolved to
                // its master waypoint, its navaid and its existing radial on this chart through
                // the cached lists. An exception stops the remaining waypoints of this chart.
                var oFFRWayPoints = m_listFFRWaypoint.Where(o => o.MapID == sMapId && !string.IsNullOrEmpty(o.SecNavKey)).ToList();

                m_pStepProg.Message = FFR_CAPTION + " - " + sMapId + Properties.Resources.UpdtRadForWPT;
                m_pStepProg.Position = 0;
                m_pStepProg.MinRange = 0;
                m_pStepProg.MaxRange = oFFRWayPoints.Count > 0 ? oFFRWayPoints.Count : 1;
                m_pStepProg.StepValue = 1;
                m_pStepProg.Show();

                foreach (var oFFRWayPoint in oFFRWayPoints)
                {
                    m_pStepProg.Step();
                    // The master is the cached waypoint whose ObjectID equals this waypoint's
                    // MasterOID and whose client key matches. An empty client key, or a master
                    // without a navaid key, leaves it null, and the waypoint is then skipped with
                    // nothing created or deleted.
                    var oFFRMasterWayPoint = string.IsNullOrEmpty(oFFRWayPoint.ClientKey) ? null : m_listFFRWaypoint.FirstOrDefault(o => o.ObjectID == oFFRWayPoint.MasterOID && o.ClientKey == oFFRWayPoint.ClientKey);
                    var oFFRNavaid = oFFRMasterWayPoint == null ? null : m_listFFRNavaid.FirstOrDefault(o => o.ClientKey == oFFRMasterWayPoint.SecNavKey);
                    // The existing radial is found by the master's ObjectID and this chart's
                    // MAPID, matching the wptOID written by UpdateAttribute.
                    var oFFR = oFFRMasterWayPoint == null ? null : m_listFFR.FirstOrDefault(o => o.WPTOID == oFFRMasterWayPoint.ObjectID && o.MapID == sMapId);
                    if (oFFRNavaid != null && oFFRMasterWayPoint != null && oFFRNavaid.IsValidNavaid(sChartType) && oFFRMasterWayPoint.IsValidWaypoint(sChartType))
                    {
                        // There are three outcomes: no radial gives a new feature; a radial older
                        // than either the navaid's or the master waypoint's LastUpdate gives the
                        // fetched feature; otherwise null, and nothing is written. Example: a
                        // master edited after the radial's LastUpdate causes a rewrite.
                        var oFFRFeature = oFFR == null ? pFfrFC.CreateFeature() : oFFRNavaid.NavaidLastUpdate > oFFR.FFRLastUpdate || oFFRMasterWayPoint.WayPointLastUpdate > oFFR.FFRLastUpdate ? pFfrFC.GetFeature(oFFR.ObjectID) : null;
                        if (oFFRFeature != null && UpdateAttribute(oFFRFeature, oFFRMasterWayPoint, oFFRNavaid, dFfrCutbackLen, sMapId, ipFFRFieldIndices))
                            oFFRFeature.Store();
                    }
                    else
                    {
                        // When the master exists but its navaid is missing or not valid for this
                        // chart type, the existing radial on this chart is deleted.
                        var oDelFFRFeature = oFFR == null ? null : pFfrFC.GetFeature(oFFR.ObjectID);
                        oDelFFRFeature?.Delete();
                    }

                    // Only waypoints with a valid master and navaid are recorded, so the navaid
                    // pass can still handle the others.
                    if (!dicProcessedWpts.ContainsValue(oFFRWayPoint.ClientKey) && oFFRNavaid != null && oFFRMasterWayPoint != null && oFFRNavaid.IsValidNavaid(sChartType) && oFFRMasterWayPoint.IsValidWaypoint(sChartType))
                        dicProcessedWpts.Add(oFFRWayPoint.ClientKey, oFFRWayPoint.ClientKey);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
        }

        /// <summary>
        /// Collects the navaid keys of every MASTER waypoint that has one. It then walks the
        /// navaids on this map whose client key is in that set and, for each, processes the MASTER
        /// waypoints pointing at it that were not already handled. Each radial is created or
        /// updated through the helper and stored right away.
        /// </summary>
        public void UpdateRadialsForNavaidsOnMapOld(string sMapId, IFeatureClass pWptFC, IFeatureClass pNavaidFC, IFeatureClass pFfrFC, double dFfrCutbackLen,
                                                    IPolygon pMapShape, Dictionary<string, string> dicProcessedWpts, string sChartType)
        {
            IQueryFilter2 pQueryFilter = null;
            IFeatureCursor pNavCursor = null;
            IFeatureCursor pWptCursor = null;
            IFeature pRadial = null;
            IFeature pNavaid = null;
            IFeature pWaypoint = null;

            try
            {
                var lCount = 0;
                var lCreateCount = 0;
                m_ipFacilityRadials.RadialCutbackLength = dFfrCutbackLen;
                if (m_pDebugger == null)
                {
                    InitDebugger();
                }

                m_pDebugger.PrintDebug(string.Format(Properties.Resources.UpdtRadOnMap, sMapId));
                m_pDebugger.AddIndent();

                if (dicProcessedWpts == null)
                {
                    dicProcessedWpts = new Dictionary<string, string>();
                }

                pQueryFilter = new QueryFilterClass();
                // The first query reads MASTER waypoints, and it reuses the variables named
                // pNavCursor and pNavaid for those waypoint rows.
                pQueryFilter.WhereClause = string.Format("({0} = '{1}') AND (NOT {2} IS NULL)", "MAPID", "MASTER", "secondary_nav_key");

                var pWptClientKeyIndex = pWptFC.FindField("client_key");
                var pNavClientKeyIndex = pNavaidFC.FindField("client_key");

                pNavCursor = pWptFC.Search(pQueryFilter, false);
                pNavaid = pNavCursor.NextFeature();

                var pWptSecNavKey = pWptFC.FindField("secondary_nav_key");
                var ltNAVKeys = new List<string>();
                while (pNavaid != null)
                {
                    var sMstWptFreqClass = Convert.ToString(pNavaid.Value[pNavaid.Fields.FindField("freq_class")]);
                    var bFCSubTypeValid = true;
                    if (bFCSubTypeValid)
                    {
                        var tempNAVKey = pNavaid.Value[pWptSecNavKey].ToString();
                        // Keys are upper-cased here and when tested later, so the set membership
                        // check ignores case.
                        ltNAVKeys.Add(tempNAVKey.ToUpper());
                    }

                    if (pNavaid != null)
                    {
                        Marshal.ReleaseComObject(pNavaid);
                        pNavaid = null;
                    }
                    pNavaid = pNavCursor.NextFeature();
                }

                if (pNavCursor != null)
                {
                    Marshal.ReleaseComObject(pNavCursor);
                    pNavCursor = null;
                }

                // The same filter object is reused: first to count and search this map's navaids,
                // and later for the per-navaid MASTER waypoint query.
                pQueryFilter.WhereClause = string.Format("{0} = '{1}'", "MAPID", sMapId?.Replace("'", "''"));

                var lCntNav = pNavaidFC.FeatureCount(pQueryFilter);

                m_pDebugger.PrintDebug(string.Format(Properties.Resources.TotCntNavAids, lCntNav.ToString()));

                m_pStepProg.Message = FFR_CAPTION + " - " + sMapId + Properties.Resources.UpdtRadForNavaids;
                m_pStepProg.Position = 0;
                m_pStepProg.MinRange = 0;
                m_pStepProg.MaxRange = lCntNav <= 0 ? 1 : lCntNav;
                m_pStepProg.StepValue = 1;
                m_pStepProg.Show();

                pNavCursor = pNavaidFC.Search(pQueryFilter, false);
                pNavaid = pNavCursor.NextFeature();
                while (pNavaid != null)
                {
                    m_pStepProg.Step();
                    var tempNAVKey = pNavaid.Value[pNavClientKeyIndex].ToString();
                    var sNavUsageCode = Convert.ToString(pNavaid.Value[pNavaid.Fields.FindField("usage_code")]);
                    var bFCSubTypeValid = true;
                    // Navaids with no MASTER waypoint pointing at them are released and skipped
                    // before any waypoint query runs.
                    if (!ltNAVKeys.Contains(tempNAVKey.ToUpper()) || !bFCSubTypeValid)
                    {
                        if (pNavaid != null)
                        {
                            Marshal.ReleaseComObject(pNavaid);
                            pNavaid = null;
                        }
                        pNavaid = pNavCursor.NextFeature();
                        continue;
                    }

                    // The navaid cursor is already open, so rewriting the shared filter's clause
                    // here does not change the rows it returns.
                    pQueryFilter.WhereClause = string.Format("{0} = 'MASTER' AND {1} = '{2}'", "MAPID", "secondary_nav_key", tempNAVKey?.Replace("'", "''"));
                    pWptCursor = pWptFC.Search(pQueryFilter, false);
                    pWaypoint = pWptCursor.NextFeature();

                    var lCntIndex = pWptFC.FindField("LastUpdate");
                    while (pWaypoint != null)
                    {
                        var sClientKey = pWaypoint.Value[pWptClientKeyIndex].ToString();
                        // Waypoints already recorded by the waypoint pass for this chart are
                        // skipped, but their features are still released.
                        if (!dicProcessedWpts.ContainsValue(sClientKey))
                        {
                            pRadial = m_ipFacilityRadials.GetRadial(pWaypoint, pFfrFC, sMapId);
                            var sMstWptFreqClass = Convert.ToString(pWaypoint.Value[pWaypoint.Fields.FindField("freq_class")]);
                            var bWptFCSubTypeValid = true;
                            if (pRadial == null)
                            {
                                if (bWptFCSubTypeValid)
                                {
                                    pRadial = m_ipFacilityRadials.CreateRadial(pWaypoint, pNavaidFC, pFfrFC, sMapId, pMapShape);
                                    if (pRadial != null)
                                    {
                                        pRadial.Value[lCntIndex] = DateTime.Now;
                                        pRadial.Store();
                                        lCreateCount++;
                                    }
                                    else
                                    {
                                        m_pDebugger.PrintDebug(string.Format(Properties.Resources.MastWPTNotCreatedError, sClientKey));
                                    }
                                }
                            }
                            else
                            {
                                if (bWptFCSubTypeValid)
                                {
                                    if (FfrNeedsUpdate(pRadial, pWaypoint, pNavaid))
                                    {
                                        if (m_ipFacilityRadials.UpdateRadial(pRadial, pWaypoint, pNavaidFC, sMapId, pMapShape))
                                        {
                                            pRadial.Value[lCntIndex] = DateTime.Now;
                                            pRadial.Store();
                                            lCount++;
                                        }
                                        else
                                        {
                                            m_pDebugger.PrintDebug(string.Format(Properties.Resources.MastWPTNotUpdatedError, sClientKey));
                                        }
                                    }
                                }
                                else
                                {
                                    var pDelRadial = pRadial;
                                    m_ipFacilityRadials.DeleteRadial(ref pDelRadial);
                                }
                            }
                        }

                        if (pRadial != null)
                        {
                            Marshal.ReleaseComObject(pRadial);
                            pRadial = null;
                        }

                        if (pWaypoint != null)
                        {
                            Marshal.ReleaseComObject(pWaypoint);
                            pWaypoint = null;
                        }
                        pWaypoint = pWptCursor.NextFeature();
                    }

                    if (pNavaid != null)
                    {
                        Marshal.ReleaseComObject(pNavaid);
                        pNavaid = null;
                    }

                    if (pWptCursor != null)
                    {
                        Marshal.ReleaseComObject(pWptCursor);
                        pWptCursor = null;
                    }

                    pNavaid = pNavCursor.NextFeature();
                }

                if (pNavCursor != null)
                {
                    Marshal.ReleaseComObject(pNavCursor);
                    pNavCursor = null;
                }

                m_pDebugger.PrintDebug(string.Format(Properties.Resources.CreateFFRMessage, lCreateCount.ToString()));
                m_pDebugger.PrintDebug(string.Format(Properties.Resources.UpdateFFRMessage, lCount.ToString()));
                m_pDebugger.RemoveIndent();
                m_pDebugger.PrintDebug(Properties.Resources.UpdateCompleted);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
            finally
            {
                if (pRadial != null)
                {
                    Marshal.ReleaseComObject(pRadial);
                    pRadial = null;
                }

                if (pNavaid != null)
                {
                    Marshal.ReleaseComObject(pNavaid);
                    pNavaid = null;
                }

                if (pWaypoint != null)
                {
                    Marshal.ReleaseComObject(pWaypoint);
                    pWaypoint = null;
                }

                if (pWptCursor != null)
                {
                    Marshal.ReleaseComObject(pWptCursor);
                    pWptCursor = null;
                }

                if (pNavCursor != null)
                {
                    Marshal.ReleaseComObject(pNavCursor);
                    pNavCursor = null;
                }
                if (pQueryFilter != null)
                {
                    Marshal.ReleaseComObject(pQueryFilter);
                    pQueryFilter = null;
                }
            }
        }

        public void UpdateRadialsForNavaidsOnMap(string sMapId, IFeatureClass pFfrFC, double dFfrCutbackLen, IPolygon pMapShape, string sChartType, Dictionary<string, string> dicProcessedWpts, Dictionary<string, int> ipFFRFieldIndices)
        {
            try
            {
                // Finds MASTER waypoints whose navaid lies on this chart, so radials are built for
                // them even when the chart has no waypoint row of its own for them. Both lists are
                // filtered for chart type validity before the loop.
                var oFFRWayPoints = m_listFFRWaypoint.Where(o => o.MapID == "MASTER" && !string.IsNullOrEmpty(o.SecNavKey) && o.IsValidWaypoint(sChartType)).ToList();
                var oFFRNavaids = m_listFFRNavaid.Where(o => o.MapID == sMapId && o.IsValidNavaid(sChartType)).ToList();

                m_pStepProg.Message = FFR_CAPTION + " - " + sMapId + Properties.Resources.UpdtRadForNavaids;
                m_pStepProg.Position = 0;
                m_pStepProg.MinRange = 0;
                m_pStepProg.MaxRange = oFFRNavaids.Count > 0 ? oFFRNavaids.Count : 1;
                m_pStepProg.StepValue = 1;
                m_pStepProg.Show();

                foreach (var oFFRNavaid in oFFRNavaids)
                {
                    m_pStepProg.Step();

                    // Example: a navaid with client key N1 on chart M matches every MASTER
                    // waypoint whose SecNavKey is N1. Each waypoint whose client key was not
                    // recorded by the waypoint pass then gets its radial on M created or
                    // refreshed.
                    var oFFRMasterWayPoints = oFFRWayPoints.Where(o => o.SecNavKey == oFFRNavaid.ClientKey).ToList();

                    foreach (var oFFRWayPoint in oFFRMasterWayPoints)
                    {
                        if (dicProcessedWpts.ContainsValue(oFFRWayPoint.ClientKey))
                            continue;

                        // The radial is looked up in the cache snapshot taken at load time, using
                        // the waypoint's ObjectID and this chart's MAPID.
                        var oFFR = m_listFFR.FirstOrDefault(o => o.WPTOID == oFFRWayPoint.ObjectID && o.MapID == sMapId);
                        if (oFFRNavaid.IsValidNavaid(sChartType) && oFFRWayPoint.IsValidWaypoint(sChartType))
                        {
                            // The same create, refresh-if-older or skip rule as in the waypoint
                            // pass applies, comparing the navaid and MASTER waypoint LastUpdate
                            // values with the radial's.
                            var oFFRFeature = oFFR == null ? pFfrFC.CreateFeature() : oFFRNavaid.NavaidLastUpdate > oFFR.FFRLastUpdate || oFFRWayPoint.WayPointLastUpdate > oFFR.FFRLastUpdate ? pFfrFC.GetFeature(oFFR.ObjectID) : null;
                            if (oFFRFeature != null && UpdateAttribute(oFFRFeature, oFFRWayPoint, oFFRNavaid, dFfrCutbackLen, sMapId, ipFFRFieldIndices))
                                oFFRFeature.Store();
                        }
                        else
                        {
                            var oDelFFRFeature = oFFR == null ? null : pFfrFC.GetFeature(oFFR.ObjectID);
                            oDelFFRFeature?.Delete();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
        }

        /// <summary>
        /// Returns Associated Radial Navigation Aid
        /// </summary>
        public IFeature GetRadialNavaidFromWaypoint(IFeature pWaypoint, IFeatureClass pNavaids)
        {
            // Reads the waypoint's secondary_nav_key, trims it, and returns the first navaid whose
            // client_key equals it. It returns null for a null or blank key, when no navaid
            // matches, or on an exception.
            int nNavaidFieldIndex;
            string sNavClientKey = string.Empty;
            IQueryFilter pQueryFilter = null;
            IFeature pNavaid = null;
            IFeatureCursor pSearchCursor = null;

            try
            {
                nNavaidFieldIndex = pWaypoint.Fields.FindField("secondary_nav_key");
                if (!Utilities.GetValueIsNull(pWaypoint.Value[nNavaidFieldIndex]))
                {
                    sNavClientKey = pWaypoint.Value[nNavaidFieldIndex].ToString().Trim();
                }

                // A key made only of spaces trims to an empty string and is treated like a null
                // key, so no query runs.
                if (sNavClientKey == "")
                {
                    pNavaid = null;
                }
                else
                {
                    pQueryFilter = new QueryFilterClass();
                    // Quotes in the key are doubled before being placed in the where clause, as in
                    // the other key queries.
                    pQueryFilter.WhereClause = string.Format("{0} = '{1}'", "client_key", sNavClientKey.Replace("'", "''"));

                    pSearchCursor = pNavaids.Search(pQueryFilter, true);
                    pNavaid = pSearchCursor.NextFeature();
                }

                return pNavaid;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
            finally
            {
                if (pQueryFilter != null)
                {
                    Marshal.ReleaseComObject(pQueryFilter);
                    pQueryFilter = null;
                }

                if (pSearchCursor != null)
                {
                    Marshal.ReleaseComObject(pSearchCursor);
                    pSearchCursor = null;
                }
            }

            return null;
        }

        public bool FfrNeedsUpdate(IFeature pFfr, IFeature pWaypoint, IFeature pNavaid)
        {
            // Returns true when the navaid or the waypoint has a LastUpdate later than the
            // radial's. A null LastUpdate counts as DateTime.MinValue, so a radial with no date is
            // stale whenever either source has one. A null argument or an exception gives false.
            try
            {
                if (pFfr == null || pWaypoint == null || pNavaid == null)
                {
                    return false;
                }

                var oCreatedate = new DateTime();
                var oWptDate = new DateTime();
                var oNavDate = new DateTime();

                var lIndex = pFfr.Fields.FindField("LastUpdate");
                if (!Utilities.GetValueIsNull(pFfr.Value[lIndex]))
                {
                    oCreatedate = Convert.ToDateTime(pFfr.Value[lIndex]);
                }

                lIndex = pWaypoint.Fields.FindField("LastUpdate");
                if (!Utilities.GetValueIsNull(pWaypoint.Value[lIndex]))
                {
                    oWptDate = Convert.ToDateTime(pWaypoint.Value[lIndex]);
                }

                lIndex = pNavaid.Fields.FindField("LastUpdate");
                if (!Utilities.GetValueIsNull(pNavaid.Value[lIndex]))
                {
                    oNavDate = Convert.ToDateTime(pNavaid.Value[lIndex]);
                }

                // Example: if the radial's date is null and the waypoint's is set, the waypoint
                // date is later than MinValue and the result is true; if all three are null, none
                // is later and the result is false.
                if (oNavDate > oCreatedate || oWptDate > oCreatedate)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(GetType().Namespace, e);
            }
            return false;
        }

        /// <summary>
        /// Returns 1 if Polyline needed to be trimmed to fit inside the AOI Else return 0
        /// </summary>
        public int TrimLocator(IPolygon pPolygon, IPolyline pPolyline)
        {
            // Projects the map polygon and the radial to WGS 1984 in place, then looks for the
            // first polygon edge that the radial crosses. If one is found, the radial is cut at
            // that edge, the part inside the polygon is kept and shortened slightly, and the
            // caller's polyline is overwritten with it and 1 is returned. Otherwise 0 is returned.
            try
            {
                var pWGS84SR = ESRI.Production.Engine.GeometryUtilities.SpatialReference_GetWGS1984() as
                    IGeographicCoordinateSystem;
                // Projection changes the caller's polygon and polyline objects themselves, so they
                // stay in WGS 1984 after this call.
                pPolygon.Project(pWGS84SR);
                pPolyline.Project(pWGS84SR);

                var pPolySegColl = pPolygon as ISegmentCollection;

                IPolyline pNewCutLine = null;
                IMultipoint pPolyIntPoints = null;
                IGeometryCollection pIntPointsColl = null;

                // Each edge is turned into its own polyline and intersected with the radial as
                // points; the loop stops at the first edge that yields any point.
                for (int i = 0; i < pPolySegColl.SegmentCount; i++)
                {
                    // An exception on one edge is reported, and the loop moves on to the next
                    // edge.
                    try
                    {
                        var pPolySeg = pPolySegColl.Segment[i];
                        pNewCutLine = BuildPolyline(pPolySeg);
                        pPolyIntPoints = (pNewCutLine as ITopologicalOperator).Intersect(pPolyline,
                            esriGeometryDimension.esriGeometry0Dimension) as IMultipoint;
                        pIntPointsColl = pPolyIntPoints as IGeometryCollection;
                        if (pIntPointsColl.GeometryCount > 0)
                        {
                            // Intersection found
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        ExceptionHandler.HandleException(typeof(FacilityRadials).Namespace, e);
                    }
                }

                // No edges, or no crossing on any edge, leaves the radial unchanged and returns 0.
                if (pIntPointsColl == null)
                {
                    return 0;
                }

                if (pIntPointsColl.GeometryCount == 0)
                {
                    return 0;
                }

                // Both the edge and the radial are simplified before the cut.
                var topOpLine = pNewCutLine as ITopologicalOperator;
                topOpLine.Simplify();

                var pTopOp = pPolyline as ITopologicalOperator;
                pTopOp.Simplify();
                IGeometry pFirstCutPart = new PolylineClass(); // Expected to be inside
                IGeometry pSecondCutPart = new PolylineClass(); // Expected to be outside the boundary
                pTopOp.Cut(pNewCutLine, out pFirstCutPart, out pSecondCutPart);

                // The piece the polygon contains is kept; if the first piece is not contained, the
                // second piece is used.
                var pCutRelOp = pPolygon as IRelationalOperator;

                // Test for the part that is expected to be insde the boundary
                if (pCutRelOp.Contains(pFirstCutPart))
                {
                    pPolyline = pFirstCutPart as IPolyline;
                }
                else // It should be the second the one on the boundary
                {
                    pPolyline = pSecondCutPart as IPolyline;
                }

                // The kept piece is shortened by 0.04 at its end, measured in the degrees of WGS
                // 1984. Example: a piece of length 0.3 ends at 0.26 along it.
                var pPt = new ESRI.ArcGIS.Geometry.Point();
                pPolyline.QueryPoint(esriSegmentExtension.esriNoExtension, pPolyline.Length - 0.04, false, pPt);
                var pLine = new Line();
                pLine.PutCoords(pPolyline.FromPoint, pPt);
                // The rebuilt single-segment line replaces the segments of the caller's polyline
                // through pTopOp, so the trim is visible to the caller without being returned.
                pPolyline = BuildPolyline(pLine);
                ((ISegmentCollection)pTopOp).SetSegmentCollection((ISegmentCollection)pPolyline);
                return 1;
            }

            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(FacilityRadials).Namespace, e);
                return 0;
            }
        }

        /// <summary>
        /// Returns the new built polyline
        /// </summary>
        public IPolyline BuildPolyline(ISegment pSegment)
        {
            // Wraps one segment in a new path and that path in a new polyline, and returns the
            // polyline. On any exception the error is reported and null is returned.
            try
            {
                ISegmentCollection pPath = new PathClass();
                pPath.AddSegment(pSegment);
                var pGeom = pPath as IGeometry;
                IGeometryCollection pPolyline = new PolylineClass();
                pPolyline.AddGeometries(1, ref pGeom);

                return pPolyline as IPolyline;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(FacilityRadials).Namespace, e);
                return null;
            }
        }
        #endregion
    }
}
