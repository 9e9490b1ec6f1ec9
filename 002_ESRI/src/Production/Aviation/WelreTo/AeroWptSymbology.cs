/*
 * Recomputes waypoint symbology for each product instance in the production database. For each
 * waypoint it derives a subtype, frequency class, flag color and flag type; in an AIXM-model
 * workspace it derives a single rep_atc_start_end code instead. These values come from the ATS
 * routes that reference the waypoint or, when none do, from a matching navaid. Init must run first
 * to capture the instance list, workspace, debug log and cancel tracker; Validate checks them and
 * Execute does the work. For each MapID, Execute loads the routes and navaids into lists, and
 * CalcWptSymbolFields stores one result per waypoint OID in m_ATSRouteDict. An update-cursor pass
 * then writes only the values that differ, inside an edit session that is saved on success and
 * discarded on cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using System.Data.OleDb;

using ESRI.ArcGIS.ADF;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Aeronautical.Engine;

using System.Windows.Forms;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using Infragistics.Win.UltraWinGrid;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Summary description for waypoint symbology process.
    /// </summary>
    [Guid("792FD89C-5578-41EE-AE39-ED87F02E97EA"), ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class AeroWptSymbology :  IAeroProcess
    {
        #region COM Registration Function(s)
        /// <summary>
        /// Runs when the assembly is registered for COM and adds this class to the aero process
        /// component category through IAeroProcessComponenetCategory.Register with the given
        /// registry key.
        /// </summary>
        [ComRegisterFunction()]
        static void Reg(string regKey)
        {
            IAeroProcessComponenetCategory.Register(regKey);
        }
        /// <summary>
        /// Runs when the assembly is unregistered for COM and removes the class from the same
        /// component category.
        /// </summary>
        [ComUnregisterFunction()]
        static void Unreg(string regKey)
        {
            IAeroProcessComponenetCategory.UnRegister(regKey);
        }
        #endregion

        /// <summary>
        /// Workspace that is edited and checked for the AIXM model; Init takes it from the
        /// production database's Workspace.
        /// </summary>
        private IWorkspace m_pAeroWorkspace = null;
        private DatabaseLoadingUtils dbloadutil = new DatabaseLoadingUtils();
        /// <summary>
        /// Cancel tracker passed to Init. Execute polls it after each waypoint and after each
        /// instance, and resets it in its finally block.
        /// </summary>
        private ITrackCancel m_pTrackCancel = null;
        private string m_pAeroProcessName = null;
        private string m_pAeroProcessDescription = null;
        /// <summary>
        /// Production database captured in Init. Validate requires its Workspace to be non-null.
        /// </summary>
        private IProductionDatabase m_pProductionDatabase = null;
        /// <summary>
        /// Product library. It is only fetched when the production database is non-null, and
        /// Validate requires its Workspace to be non-null.
        /// </summary>
        private IProductLibrary m_pProductLibrary = null;
        private IPCatEnvironment m_pPCatEnvironment = null;
        /// <summary>
        /// Product instances to process. Each instance's PCatID.Path is used as the MapID value
        /// that filters all three tables.
        /// </summary>
        private IPCatInstanceList m_ipPCatInstanceList = null;
        /// <summary>
        /// Progressor obtained from the cancel tracker with an "as" cast, so it is null when the
        /// tracker's progressor is not a step progressor.
        /// </summary>
        private IStepProgressor m_pStepProg = null;
        /// <summary>
        /// Debug writer whose log file is cleared in every Init, so the log only covers the latest
        /// run.
        /// </summary>
        private ITraceDebugger m_pDebugger = null;
        /// <summary>
        /// Only used by Validate, to check the navaid route state of an AIXM workspace.
        /// </summary>
        private NavUtilities navUtil = new NavUtilities();
        /// <summary>
        /// Computed symbology keyed by waypoint OID. CalcWptSymbolFields adds or replaces the
        /// entry, and the update pass in Execute reads it to decide which fields to write;
        /// waypoints without an entry are left untouched.
        /// </summary>
        private Dictionary<int, WaypointSymbologyUpdate> m_ATSRouteDict = new Dictionary<int, WaypointSymbologyUpdate>();

        /// <summary>
        /// Loads the process name and description from resources; if that throws, the exception is
        /// handled and both stay null.
        /// </summary>
        public AeroWptSymbology()
        {
            try
            {
                this.m_pAeroProcessDescription = Properties.Resources.CalWaypoint_connATSRoutes;
                this.m_pAeroProcessName = Properties.Resources.CalWaypointSymbology;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWptSymbology).Namespace, ex);

            }
        }

        #region Implementation of IAeroProcess

        /// <summary>
        /// Description of the process.
        /// </summary>
        public string Description
        {
            get { return m_pAeroProcessDescription; }
        }

        /// <summary>
        /// Returns Skipped for an empty instance list; the list must already be set by Init because
        /// this check runs before the try block. Returns Successful, Cancelled or Failed otherwise.
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
            if (m_ipPCatInstanceList.Count == 0) return aeroProcessExecuteResult.aeroProcessExecuteResultSkipped;
            // These are declared outside the try so that the catch and finally blocks can release
            // whatever was opened before a failure.
            ITable pATS, pWPT, pNavaids;
            pATS = pWPT = pNavaids = null;
            IQueryFilter navFilter = null;
            ICursor navCursor = null;
            IFeature pNavFeature = null;
            IWorkspaceEdit pWorkspaceEdit = null;
            IRow navRow = null;
            ICursor pATSCursor = null;
            ICursor pNavCursor = null;
            IFeatureCursor navUpdateCursor = null;
            // Becomes true when no edit session was open before this call, so the catch block only
            // stops a session that this method started.
            bool bStartedEditing = false;
            try
            {

                bool bCancelled = false;
                pWorkspaceEdit = (IWorkspaceEdit)m_pAeroWorkspace;
                Boolean isAIXM = false;
                int iCnt = 0;
                
                m_pDebugger.PrintDebug(Properties.Resources.IAeroExecute);
                m_pDebugger.AddIndent();
                m_pDebugger.PrintDebug(Properties.Resources.OFC_ATS_Way_Nav);
                // The tables are opened from the production database's workspace and cast to
                // ITable so generic row cursors can read them.
                pATS = (ITable)GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "ATSRoutes");
                pWPT = (ITable)GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "Waypoints");
                pNavaids = (ITable)GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "NAVAIDS");
                m_pDebugger.PrintDebug(Properties.Resources.OFC_Exe);

                IPCatInstance pPCatInstance;
                string sMapId;

                ESRI.Production.Aeronautical.Engine.EditSessionHelper hlp = new ESRI.Production.Aeronautical.Engine.EditSessionHelper((IWorkspaceEdit2)m_pAeroWorkspace);
                // Computed before StartEditing, because afterwards the workspace is always being
                // edited and the test would lose its meaning.
                bStartedEditing = !pWorkspaceEdit.IsBeingEdited();
                hlp.StartEditing(false);


                // Chooses both the field lists below and the calculation branch in
                // CalcWptSymbolFields.
                isAIXM = m_pAeroWorkspace.IsAixmModel();
                // The loop ends after the last instance, or after the instance during which a
                // cancel was seen.
                while ((iCnt < m_ipPCatInstanceList.Count) && (!bCancelled))
                {
                    pPCatInstance = m_ipPCatInstanceList.Item(iCnt);
                    // The instance path serves directly as the MapID value in the three where
                    // clauses.
                    sMapId = pPCatInstance.PCatID.Path;


                    // The AIXM list adds rep_atc_start_end, rep_atc_start and rep_atc_end; the
                    // rest of the fields are shared by both models.
                    string[] atsAttributes = (isAIXM) ? new string[]{
                                                           "fc_subtype", "freq_class",
                                                           "rep_atc_start_end", "MapID",
                                                           "OBJECTID", "client_key", "rep_atc_start", "rep_atc_end",
                                                           "mileage_breakdown", "wpt1_key", "wpt2_key",
                                                           "wpt1_desc_3", "wpt2_desc_3", "wpt_mra",
                                                           "wpt_mca", "flt_level", "wpt1_flyover", "wpt2_flyover",
                                                           "ShowIt", "Product", "special_exclusion",
                                                           "wpt1_ident", "wpt2_ident", "wpt1_desc_1", "wpt2_desc_1" 
                                                                 } : new string[]{
                                                           "fc_subtype", "freq_class", 
                                                           "MapID",
                                                           "OBJECTID", "client_key", 
                                                           "mileage_breakdown", "wpt1_key", "wpt2_key",
                                                           "wpt1_desc_3", "wpt2_desc_3", "wpt_mra",
                                                           "wpt_mca", "flt_level", "wpt1_flyover", "wpt2_flyover",
                                                           "ShowIt", "Product", "special_exclusion",
                                                           "wpt1_ident", "wpt2_ident", "wpt1_desc_1", "wpt2_desc_1" };

                    // Maps each listed field name to its index in the ATSRoutes table so
                    // ATSRoutesRow can read values by name.
                    Dictionary<string, int> atsfieldcollection = SummaryTableUtilities.GetFieldIndices(pATS.Fields,atsAttributes, true);
                    IQueryFilter atsFilter = new QueryFilterClass();
                    // Single quotes in the MapID are doubled so it stays one SQL literal, and a
                    // null path becomes an empty literal. For example, A'B gives MAPID = 'A''B'.
                    atsFilter.WhereClause = "MAPID = '" + (sMapId ?? string.Empty).Replace("'", "''") + "'";
                    // Recycling cursor: each row is copied into an ATSRoutesRow before NextRow is
                    // called again.
                    pATSCursor = pATS.Search(atsFilter, true);
                    IRow pATSRow = pATSCursor.NextRow();
                    // In-memory snapshot of this MapID's routes, so CalcWptSymbolFields can filter
                    // them per waypoint without querying the table again.
                    List<ATSRoutesRow> aeroATSTable = new List<ATSRoutesRow>();
                    while (pATSRow != null)
                    {
                        ATSRoutesRow pAeroATSRow = new ATSRoutesRow(pATSRow, atsfieldcollection, isAIXM);
                        aeroATSTable.Add(pAeroATSRow);
                        if (pATSRow != null)
                        {
                            Marshal.ReleaseComObject(pATSRow);
                            pATSRow = null;
                        }
                        pATSRow = pATSCursor.NextRow();

                    }
                    // The route cursor is released as soon as the snapshot is complete, before the
                    // navaid query opens its own cursor.
                    if (pATSCursor != null)
                    {
                        Marshal.ReleaseComObject(pATSCursor);
                        pATSCursor = null;
                    }
                    if (pATSRow != null)
                    {
                        Marshal.ReleaseComObject(pATSRow);
                        pATSRow = null;
                    }


                    // In an AIXM workspace NavFlagKey is also read from the navaids.
                    string[] navAttributes = (isAIXM) ? new string[]{
                                                        "fc_subtype","MapID", "client_key", "NavFlagKey" }
                                                      : new string[]{
                                                        "fc_subtype", "MapID", "client_key" }; 
                    Dictionary<string, int> navFileds = SummaryTableUtilities.GetFieldIndices(pNavaids.Fields, navAttributes, true);
                    IQueryFilter pNavFilter = new QueryFilterClass();
                    pNavFilter.WhereClause = "MAPID = '" + (sMapId ?? string.Empty).Replace("'", "''") + "'";
                    pNavFilter.SubFields = "*";

                    // Non-recycling cursor over this MapID's navaids.
                    pNavCursor = pNavaids.Search(pNavFilter, false);
                    IRow pNavRow = pNavCursor.NextRow();
                    // Navaid snapshot, consulted only for waypoints that no ATS route references.
                    List<NavaidsRow> aeroNavaidTable = new List<NavaidsRow>();
                    while (pNavRow != null)
                    {
                        NavaidsRow pNavRows = new NavaidsRow(pNavRow, navFileds, isAIXM);
                        aeroNavaidTable.Add(pNavRows);
                        if (pNavRow != null)
                        {
                            Marshal.ReleaseComObject(pNavRow);
                            pNavRow = null;
                        }
                        pNavRow = pNavCursor.NextRow();
                        
                    }
                    if (pNavRow != null)
                    {
                        Marshal.ReleaseComObject(pNavRow);
                        pNavRow = null;
                    }
                    if (pNavCursor != null)
                    {
                        Marshal.ReleaseComObject(pNavCursor);
                        pNavCursor = null;
                    }
                     
                    // Waypoint fields read into WayPointRow. The AIXM list adds rep_atc_start_end,
                    // which is the only field the AIXM update pass compares.
                    string[] wptAttributes = (isAIXM) ? new string[]{
                                                        "fc_subtype", "freq_class", "flag_color","flag_type", "rep_atc_start_end", "MapID", 
                                                        "client_key", "wpt_ident", "original_note", "ATS_OID", "NavFlagKey" } 
                                                        :new string[]{
                                                        "fc_subtype", "freq_class", "flag_color", "flag_type","MapID", 
                                                        "client_key", "wpt_ident", "original_note", "ATS_OID", "NavFlagKey" }; 
                    Dictionary<string, int> wptFields = SummaryTableUtilities.GetFieldIndices(pWPT.Fields, wptAttributes, true);
                    navFilter = new QueryFilterClass();
                    navFilter.WhereClause = "MAPID = '" + (sMapId ?? string.Empty).Replace("'", "''") + "'";
                    // First pass over this MapID's waypoints, which computes the symbology; the
                    // update pass below reuses the same filter.
                    navCursor = pWPT.Search(navFilter, false);
                    m_pStepProg.Message = Properties.Resources.WptSymb + sMapId;
                    m_pStepProg.Position = 0;
                    m_pStepProg.MinRange = 0;
                    // The range is the waypoint count, but at least 1, so a MapID with no
                    // waypoints still gets a valid range of 0 to 1.
                    m_pStepProg.MaxRange = pWPT.RowCount(navFilter) <= 0 ? 1 : pWPT.RowCount(navFilter);
                    m_pStepProg.StepValue = 1;
                    m_pStepProg.Show();
                    navRow = navCursor.NextRow();
                    List<WayPointRow> aeroWptTable = new List<WayPointRow>();
                    // Each waypoint is stepped on the progressor. Its result goes into
                    // m_ATSRouteDict, computed with an empty Altitude, so CalcWptSymbolFields uses
                    // its unfiltered route query here.
                    while (navRow != null)
                    {
                        m_pStepProg.Step();
                        WayPointRow aeroWptRow = new WayPointRow(navRow, wptFields, isAIXM);
                        CalcWptSymbolFields(navRow as IFeature, aeroWptRow, "", aeroATSTable, aeroNavaidTable);
                        if (isAIXM)
                        {
                            // For AIXM, rows whose rep_atc_start_end is null go into aeroWptTable
                            // and non-null values are written to the debug log.
                            if (Utilities.GetValueIsNull(aeroWptRow.repAtcStartEnd))
                            {
                                aeroWptTable.Add(aeroWptRow);
                            }
                            if (!Utilities.GetValueIsNull(aeroWptRow.repAtcStartEnd))
                            {
                                m_pDebugger.PrintDebug(aeroWptRow.repAtcStartEnd.ToString());
                            }
                        }
                        else if (Utilities.GetValueIsNull(aeroWptRow.fcSubtype) || Utilities.GetValueIsNull(aeroWptRow.freqClass) || Utilities.GetValueIsNull(aeroWptRow.flagColor ) || Utilities.GetValueIsNull(aeroWptRow.flagType))
                        {
                            aeroWptTable.Add(aeroWptRow);
                        }

                        if (navRow != null)
                        {
                            Marshal.ReleaseComObject(navRow);
                            navRow = null;
                        }

                        navRow = navCursor.NextRow();

                        // A cancel only sets the flag. This loop still runs to its last row and
                        // the update pass below still runs; the outer loop then stops and the
                        // edits are discarded.
                        if (m_pTrackCancel.Continue() == false)
                            bCancelled = true;

                    }

                   
                    
                    navUpdateCursor = null;
                    // Returns -1 when the table has no LastUpdate field, in which case the
                    // timestamp write below is skipped.
                    int iLastUpdateField = pWPT.FindField("LastUpdate");
                    // The update pass runs only when at least one of the requested waypoint fields
                    // was found.
                    if (wptFields.Count > 0)
                    {
                        // Second pass over the same filter with an update cursor. The values
                        // written come from m_ATSRouteDict, not from the feature just read.
                        navUpdateCursor = (IFeatureCursor)pWPT.Update(navFilter, false);
                        pNavFeature = navUpdateCursor.NextFeature();
                        while (pNavFeature != null)
                        {
                            WayPointRow aeroWptRow = new WayPointRow(pNavFeature, wptFields, isAIXM);
                            // Waypoints with no computed entry, for example because the
                            // calculation threw for them, are left unchanged.
                            if (m_ATSRouteDict.ContainsKey(aeroWptRow.OID))
                            {
                                bool bEdit = false;

                                WaypointSymbologyUpdate ATSRow = m_ATSRouteDict[aeroWptRow.OID];
                                // AIXM compares only rep_atc_start_end. The other model compares
                                // frequency class, flag color, flag type and, when one is set, the
                                // subtype.
                                if (isAIXM)
                                {
                                    if (aeroWptRow.repAtcStartEnd != ATSRow.rep_atc_start_end)
                                    {
                                        pNavFeature.set_Value(wptFields["rep_atc_start_end"], ATSRow.rep_atc_start_end);
                                        bEdit = true;
                                    }
                                }
                                else
                                {
                                    if (aeroWptRow.freqClass != ATSRow.freqClass)
                                    {
                                        pNavFeature.set_Value(wptFields["freq_class"], ATSRow.freqClass);
                                        bEdit = true;
                                    }
                                    if (aeroWptRow.flagColor != ATSRow.flagColor)
                                    {
                                        pNavFeature.set_Value(wptFields["flag_color"], ATSRow.flagColor);
                                        bEdit = true;
                                    }

                                    if (aeroWptRow.flagType != ATSRow.flagType)
                                    {
                                        pNavFeature.set_Value(wptFields["flag_type"], ATSRow.flagType);
                                        bEdit = true;
                                    }
                                    // A Subtype of -1 is treated as nothing to write.
                                    // CalcWptSymbolFields assigns Subtype only for waypoints whose
                                    // subtype is not 8, 9 or 10.
                                    if (ATSRow.Subtype != -1 && aeroWptRow.fcSubtype != ATSRow.Subtype)
                                    {
                                        pNavFeature.set_Value(wptFields["fc_subtype"], ATSRow.Subtype);
                                        bEdit = true;
                                    }
                                }

                                // A feature is stored only when at least one value differs, so
                                // unchanged waypoints keep their LastUpdate. For example, if only
                                // flag_color changes from 0 to 1, one field plus LastUpdate is
                                // written.
                                if (bEdit)
                                {
                                    if (iLastUpdateField >= 0)
                                    {
                            			// The stamp uses the local time of the machine running the
                            			// process.
                            			pNavFeature.set_Value(iLastUpdateField, System.DateTime.Now);
                                    }
                                    pNavFeature.Store();
                                }
                            }

                            if (pNavFeature != null)
                            {
                                Marshal.ReleaseComObject(pNavFeature);
                                pNavFeature = null;
                            }

                            pNavFeature = navUpdateCursor.NextFeature();
                        }
                    }

                    // The update cursor is released per instance, so the next instance opens a
                    // fresh one.
                    if (navUpdateCursor != null)
                    {
                        Marshal.ReleaseComObject(navUpdateCursor);
                        navUpdateCursor = null;
                    }
                    // The cancel tracker is polled again here, so a cancel seen during the update
                    // pass also stops the loop after this instance.
                    iCnt++;
                    if (m_pTrackCancel.Continue() == false)
                        bCancelled = true;

                }
              
                 
                // Without a cancel, the helper stops editing and saves every stored change for all
                // instances at once.
                if (bCancelled == false)
                {
                    hlp.StopEditing(true);
                    return aeroProcessExecuteResult.aeroProcessExecuteResultSuccessful;
                }
                else
                {
                    // On cancel, editing stops without saving, so changes made for the instances
                    // already processed are discarded too.
                    hlp.StopEditing(false);
                   MessageBox.Show(Properties.Resources.ProcessCancle);
                    return aeroProcessExecuteResult.aeroProcessExecuteResultCancelled;
                }

            }
            catch (Exception ex)
            {
                // On an exception the open cursors are released and an edit session started here
                // is stopped without saving.
                if (pATSCursor != null)
                {
                    Marshal.ReleaseComObject(pATSCursor);
                    pATSCursor = null;
                }
                if (pNavCursor != null)
                {
                    Marshal.ReleaseComObject(pNavCursor);
                    pNavCursor = null;
                }
                if (navUpdateCursor != null)
                {
                    Marshal.ReleaseComObject(navUpdateCursor);
                    navUpdateCursor = null;
                }
                // Any open edit operation is aborted before the session is stopped, so pending
                // changes are not committed.
                IWorkspaceEdit2 pEdit2 = pWorkspaceEdit as IWorkspaceEdit2;
                if (pEdit2 != null && pEdit2.IsInEditOperation)
                {
                    pEdit2.AbortEditOperation();
                }
                // The session is stopped only when this call started it. An outer session that was
                // already open is left for its owner to finish.
                if (bStartedEditing && pWorkspaceEdit != null && pWorkspaceEdit.IsBeingEdited())
                {
                    pWorkspaceEdit.StopEditing(false);
                }
                ExceptionHandler.HandleException(typeof(AeroWptSymbology).Namespace, ex);
                return aeroProcessExecuteResult.aeroProcessExecuteResultFailed;
            }
            finally
            {
                // Releases the tables, the waypoint filter and read cursor, the last feature and
                // the edit interface, whichever were obtained before the method returned.
                if (pATS != null)
                {
                    Marshal.ReleaseComObject(pATS);
                    pATS = null;
                }
                if (pWPT != null)
                {
                    Marshal.ReleaseComObject(pWPT);
                    pWPT = null;
                }
                if (pNavaids != null)
                {
                    Marshal.ReleaseComObject(pNavaids);
                    pNavaids = null;
                }
                if (navFilter != null)
                {
                    Marshal.ReleaseComObject(navFilter);
                    navFilter = null;
                }
                if (navCursor != null)
                {
                    Marshal.ReleaseComObject(navCursor);
                    navCursor = null;
                }
                if (pNavFeature != null)
                {
                    Marshal.ReleaseComObject(pNavFeature);
                    pNavFeature = null;
                }
                if (pWorkspaceEdit != null)
                {
                    Marshal.ReleaseComObject(pWorkspaceEdit);
                    pWorkspaceEdit = null;
                }

                // The progressor is hidden and the cancel tracker reset on every exit path, so the
                // next run starts clean.
                m_pStepProg.Hide();
                m_pTrackCancel.Reset();
            }
        }

        /// <summary>
        /// Initalizes the process object with the given parameters
        /// </summary>
        public void Init(IPCatInstanceList pPCatInstanceList, int lHWnd, ITrackCancel pTrackCancel)
        {
            // Any exception is handled and Init returns normally, so the remaining fields may stay
            // null; Validate is where those gaps are reported.
            try
            {
                m_ipPCatInstanceList = pPCatInstanceList;
                // The product library and production catalog environment are fetched only when the
                // production database exists; otherwise they stay null and Validate fails.
                m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;
                if (m_pProductionDatabase != null)
                {
                    m_pProductLibrary = AeroReferenceUtilities.ProductLibrary;
                    m_pPCatEnvironment = AeroReferenceUtilities.PCatEnvironment;
                }
                m_pAeroWorkspace = m_pProductionDatabase.Workspace;
                m_pDebugger = new TraceDebuggerClass();
                // The log path is the aeronautical debug log folder joined with a resource file
                // name.
                m_pDebugger.SetDebugFile(AeroLogPaths.GetDebugLogPath() + Properties.Resources.Wpt_Symblog);
                m_pDebugger.ClearDebugFile();
                m_pTrackCancel = pTrackCancel;
                // Execute later uses this progressor for the message, the range and the steps.
                this.m_pStepProg = pTrackCancel.Progressor as IStepProgressor;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroWptSymbology).Namespace, ex);
            }
        }
        /// <summary>
        /// Name of the process.
        /// </summary>
        public string Name
        {
            get { return m_pAeroProcessName; }
        }

        /// <summary>
        /// The checks run in a fixed order. The first one that fails shows a message box and
        /// returns Failed; if all pass, OK is returned.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                // This fails when either workspace is null; both are needed to go on.
                if ((m_pProductionDatabase.Workspace == null) || (m_pProductLibrary.Workspace == null))
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.WSNotValid,
                        Properties.Resources.Waypointsymbology, System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return aeroProcessValidateResult.aeroProcessValidateResultFailed;
                }

                // Execute reads the instance list's Count before its try block, so a missing list
                // is rejected here.
                if (m_ipPCatInstanceList == null)
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.NotSetPCatInstanceList,
                         Properties.Resources.WaypointNotes, System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return aeroProcessValidateResult.aeroProcessValidateResultFailed;

                }
                if (m_pPCatEnvironment == null)
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.NoValidPCat,
                        Properties.Resources.WaypointNotes,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return aeroProcessValidateResult.aeroProcessValidateResultFailed;
                }
                IFeatureWorkspace pFeatureWorkspace = (IFeatureWorkspace)m_pAeroWorkspace;
                // An AIXM workspace additionally requires the navaid route check of NavUtilities
                // to pass.
                if(m_pAeroWorkspace.IsAixmModel() && !navUtil.CheckNavRouteStat())
                {
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.NAVFCField,
                        Properties.Resources.Waypointsymbology, System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return aeroProcessValidateResult.aeroProcessValidateResultFailed;
                }
                
                return aeroProcessValidateResult.aeroProcessValidateResultOK;
            }
            catch (Exception ex)
            {
                // When an exception is thrown, Validate returns Failed.
                ExceptionHandler.HandleException(typeof(AeroPopulateChartType).Namespace, ex);
                return aeroProcessValidateResult.aeroProcessValidateResultFailed;
            }
        }
        #endregion


        /// <summary>
        /// Computes the symbology for one waypoint from the route and navaid snapshots and stores
        /// it in m_ATSRouteDict under the waypoint's OID. Returns true after storing, and false
        /// when an exception was handled, in which case any earlier entry for that OID is kept.
        /// </summary>
        private bool CalcWptSymbolFields(IFeature pFeature, WayPointRow pAeroWptRow,
           string Altitude, List<ATSRoutesRow> pATSTabLst, List<NavaidsRow> pNavaidTabLst)
        {
            try
            {
                String sWptMapId = string.Empty;
                String sWptClientKey = string.Empty;
                String sWptIdent = string.Empty;
                String sWptOrigNote = string.Empty;

                String sFltClass = string.Empty;
                int iFcSubType = 0;
                int iTmpAltitude = 0;
                int iFlagType = 0;

                Boolean bConv = false;
                Boolean bMapGenName = false;
                Boolean bCDR = false;
                Boolean bMileageBrk = false;
                Boolean bLLE = false;
                Boolean bEndWPT = false;
                String sFlyOverValue = string.Empty;

                IDataset pDataset;
                // The AIXM test uses the workspace of the feature's own class.
                IFeatureClass pWptFtClass = (IFeatureClass)pFeature.Class;
                pDataset = (IDataset)pWptFtClass;
                IWorkspace pGDBWorkspace = pDataset.Workspace;
                IFeatureWorkspace pFeatureWorkspace = (IFeatureWorkspace)pGDBWorkspace;
                List<ATSRoutesRow> aeroATSRowStart = new List<ATSRoutesRow>();
                List<ATSRoutesRow> aeroATSRowEnd = new List<ATSRoutesRow>();
                List<NavaidsRow> aeroNAVStart = new List<NavaidsRow>();
                if (pGDBWorkspace.IsAixmModel())
                {
              
                    // Routes that start at the waypoint match on wpt1_key and routes that end
                    // there match on wpt2_key. No MapID test is needed because Execute already
                    // filtered the snapshot by MapID.
                    aeroATSRowStart = pATSTabLst.Where(x => x.wpt1_key == pAeroWptRow.clientkey).ToList();
                    aeroATSRowEnd = pATSTabLst.Where(x => x.wpt2_key == pAeroWptRow.clientkey).ToList();
                    Boolean isEmptyOrConvStart = true;
                    Boolean isEnd = false;
                    // An empty start list leaves isEnd false, but the end-list checks below run
                    // afterwards and decide isEnd on their own.
                    if (aeroATSRowStart.Count <= 0)
                    {
                        isEnd = false;
                    }
                    foreach (ATSRoutesRow atsRow  in aeroATSRowStart)
                    {
                        isEnd = true;
                        // The first start row whose start value is null, empty or C (in any case)
                        // marks the waypoint as conventional and stops the scan.
                        if (Utilities.GetValueIsNull(atsRow.RepActStart) || string.IsNullOrEmpty(atsRow.RepActStart) || atsRow.RepActStart.ToUpper() == "C")
                        {
                            isEmptyOrConvStart = false;
                            break;
                        }
                    }
                    // An empty end list resets isEnd to false even if start rows were found, so a
                    // waypoint with no ending route always gets C.
                    if (aeroATSRowEnd.Count <= 0)
                    {
                        isEnd = false;
                    }
                    foreach (ATSRoutesRow atsRow in aeroATSRowEnd)
                    {
                        isEnd = true;
                        if (Utilities.GetValueIsNull(atsRow.RepActEnd) || string.IsNullOrEmpty(atsRow.RepActEnd) || atsRow.RepActEnd.ToUpper() == "C")
                        {
                            isEmptyOrConvStart = false;
                            break;
                        }

                    }
                   
                    // The result is N only when at least one route ends at the waypoint and none
                    // of the scanned rows has a null, empty or C value. For example, one start row
                    // with R and one end row with R gives N; with no ending rows it gives C.
                    string sEndStart = (!isEmptyOrConvStart || !isEnd) ? "C" : "N";
                    WaypointSymbologyUpdate startEndStatus = new WaypointSymbologyUpdate();
                    startEndStatus.rep_atc_start_end = sEndStart;
                    // A later calculation for the same OID replaces the stored entry instead of
                    // adding a duplicate.
                    if (!m_ATSRouteDict.ContainsKey(pAeroWptRow.OID))
                    {
                        m_ATSRouteDict.Add(pAeroWptRow.OID, startEndStatus);
                    }
                    else
                    {
                        m_ATSRouteDict[pAeroWptRow.OID] = startEndStatus;
                    }

                    return true;
                }

                // 1st - Get Waypoint field values for later compare.
                sWptMapId = string.Empty;
                sWptClientKey = string.Empty;
                sWptIdent = string.Empty;
                sWptOrigNote = string.Empty;
                // Get Waypoint Values - PreDetermined
                WayPointRow pWptRow;
                pWptRow = pAeroWptRow;
                sWptMapId = pWptRow.MapId; 
                sWptClientKey = pWptRow.clientkey;
                sWptOrigNote = pWptRow.WptOrigNote;
                // The ident is trimmed and its parentheses removed before it is compared with the
                // route idents. For example, "(ABC) " becomes ABC.
                sWptIdent = pWptRow.WptIdent.ToString().Trim().Replace(")", "").Replace("(", "");
                // A waypoint with a positive AtsOld value and the client key UNK (trimmed, any
                // case) is flagged as an end waypoint, which forces subtype 3 below.
                if (!Utilities.GetValueIsNull(pWptRow.AtsOld) && Convert.ToInt32(pWptRow.AtsOld) > 0)
                {
                    if (sWptClientKey.Trim().ToUpper() == "UNK")
                    {
                        bEndWPT = true;
                    }
                }
                // 2nd - Start Searching for Info.
                sFltClass = string.Empty;
                bConv = false;
                bMapGenName = false;
                iFcSubType = 0;
                sFlyOverValue = string.Empty;
                bCDR = false;
                bMileageBrk = false;

                bLLE = false;
                bool isEmptyATS = true;
                bool bNoATSRoutes = true;
                     
                List<ATSRoutesRow>  aeroATSTabLst = new List<ATSRoutesRow>();
                
                // With an altitude, only routes at that flight level or at level B count. Execute
                // always passes an empty string, so it takes the branch without the altitude
                // filter.
                if (!String.IsNullOrEmpty(Altitude))
                {
                    aeroATSTabLst = pATSTabLst.Where(ATSRouteRow => ATSRouteRow.MapId == sWptMapId && (ATSRouteRow.wpt1_key == sWptClientKey || ATSRouteRow.wpt2_key == sWptClientKey)
                    && ((ATSRouteRow.flt_level == Altitude) || ATSRouteRow.flt_level == "B")).ToList();
               }
                else
                {
                    aeroATSTabLst = pATSTabLst.Where(ATSRouteRow => ATSRouteRow.MapId == sWptMapId && (ATSRouteRow.wpt1_key == sWptClientKey || ATSRouteRow.wpt2_key == sWptClientKey)).ToList();
                }
                // isEmptyATS starts true only when routes match. Any route whose subtype is not 9,
                // or whose desc_1 is N or V, clears it, so it stays true only when every matching
                // route has subtype 9 and no naming code.
                isEmptyATS = (aeroATSTabLst.Count() > 0 ) ? true :false;
                foreach (ATSRoutesRow ATSRouteRow in aeroATSTabLst)
                {
                    #region Check ATS route wpt field values.
                    // Get Freq Class
                    bNoATSRoutes = false;
                    // bLLE is set by an A or HIGHFREQUENCY route whose subtype is not 9, or by any
                    // route with subtype 3.
                    if ((ATSRouteRow.freqClass.ToUpper() == "A" || ATSRouteRow.freqClass.ToUpper() == "HIGHFREQUENCY") )
                    {
                        if (Convert.ToInt32(ATSRouteRow.fcSubtype) != 9)
                            bLLE = true;
                    }
                    if (Convert.ToInt32(ATSRouteRow.fcSubtype) == 3)
                        bLLE = true;
                    // Does ATS Start at Wpt
                    if (ATSRouteRow.wpt1Ident == sWptIdent)
                    {
                        // Set Wpt Type TP/FBP/FOP/PO
                        if (Convert.ToInt32(ATSRouteRow.fcSubtype) == 9)
                        {
                            if (Utilities.GetValueIsNull(ATSRouteRow.wpt1_flyover))
                            {
                                sFlyOverValue = "FlyBy";
                            }
                            else if (Convert.ToInt32(ATSRouteRow.wpt1_flyover) == 0)
                            {
                                sFlyOverValue = "FlyBy";
                            }
                            else
                            {
                                sFlyOverValue = "FlyOver";
                            }
                        }
                        else
                        {
                            isEmptyATS = false;
                        }
                        // Check for Named or Map Gen Name
                        if ((ATSRouteRow.wpt1_desc_1).ToString() == "N")
                        {
                            bConv = true;
                            isEmptyATS = false;
                        }
                        else if ((ATSRouteRow.wpt1_desc_1).ToString() == "V")
                        {
                            bMapGenName = true;
                            isEmptyATS = false;
                        }
                        // Check first point for (.CDR) in name.
                        if ((ATSRouteRow.wpt1_desc_3).ToString() == "C")
                            bCDR = true;
                        // Check for mileage Break
                        if (!Utilities.GetValueIsNull(ATSRouteRow.MileageBreakdown))
                        {
                            if (Convert.ToInt32(ATSRouteRow.MileageBreakdown) == 1 || Convert.ToInt32(ATSRouteRow.MileageBreakdown) == 3)
                                bMileageBrk = true;
                        }
                        // Get MEA
                        if (Convert.ToInt32(ATSRouteRow.wpt_mra) == 1 || Convert.ToInt32(ATSRouteRow.wpt_mra) == 3)
                        {
                            if ((ATSRouteRow.freqClass.ToString()).ToUpper() == "A" || (ATSRouteRow.freqClass.ToString()).ToUpper() == "HIGHFREQUENCY")
                            {
                                iFlagType = 1;
                            }
                            else if (iFlagType != 1)
                            { iFlagType = 0; }

                            // iTmpAltitude combines the flags across all routes: MRA moves 0 to 2
                            // and moves 3 or 4 to 6, while MCA moves 0 to 4 and moves 1 or 2 to 6.
                            // For example, an MRA on one route and an MCA on another give 0 to 2
                            // to 6.
                            switch (iTmpAltitude)
                            {
                                case 0:
                                    // Set to Low
                                    iTmpAltitude = 2;
                                    break;
                                case 3:
                                case 4:
                                    iTmpAltitude = 6;
                                    break;
                            }
                        }
                        // Get MCA
                        if (Convert.ToInt32(ATSRouteRow.wpt_mca) == 1 || Convert.ToInt32(ATSRouteRow.wpt_mca) == 3)
                        {
                            if ((ATSRouteRow.freqClass.ToString()).ToUpper() == "A" || (ATSRouteRow.freqClass.ToString()).ToUpper() == "HIGHFREQUENCY")
                            {
                                iFlagType = 1;
                            }
                            else if (iFlagType != 1)
                            { iFlagType = 0; }

                            switch (iTmpAltitude)
                            {
                                case 0:
                                    // Set to High
                                    iTmpAltitude = 4;
                                    break;
                                case 1:
                                case 2:
                                    iTmpAltitude = 6;
                                    break;
                            }
                        }
                    }
                    else // Ats End at Wpt
                    {
                        // Set Wpt Type TP/FBP/FOP
                        if (Convert.ToInt16(ATSRouteRow.fcSubtype) == 9)
                        {
                            if (Utilities.GetValueIsNull(ATSRouteRow.wpt2_flyover))
                            {
                                sFlyOverValue = "FlyBy";
                            }
                            else if (Convert.ToInt16(ATSRouteRow.wpt2_flyover) == 0)
                            {
                                sFlyOverValue = "FlyBy";
                            }
                            else
                            {
                                sFlyOverValue = "FlyOver";
                            }
                        }
                        else
                        {
                            isEmptyATS = false;
                        }
                        // Check for Named or Map Gen Name
                        if ((ATSRouteRow.wpt2_desc_1).ToString().ToUpper() == "N")
                        {
                            bConv = true;
                            isEmptyATS = false;
                        }
                        else if ((ATSRouteRow.wpt2_desc_1).ToString().ToUpper() == "V")
                        {
                            bMapGenName = true;
                            isEmptyATS = false;
                        }
                        // Check end point for (.CDR) in name.
                        if ((ATSRouteRow.wpt2_desc_3).ToString().ToUpper() == "C")
                            bCDR = true;
                        // Check for mileage Break
                        if (!Utilities.GetValueIsNull(ATSRouteRow.MileageBreakdown))
                        {
                            if (Convert.ToInt16(ATSRouteRow.MileageBreakdown) == 2 || Convert.ToInt16(ATSRouteRow.MileageBreakdown) == 3)
                                bMileageBrk = true;
                        }
                        // Get MEA
                        if (Convert.ToInt16(ATSRouteRow.wpt_mra) == 2 || Convert.ToInt16(ATSRouteRow.wpt_mra) == 3)
                        {
                            if ((ATSRouteRow.freqClass.ToString()).ToUpper() == "A" || (ATSRouteRow.freqClass.ToString()).ToUpper() == "HIGHFREQUENCY")
                            {
                                iFlagType = 1;
                            }
                            else if (iFlagType != 1)
                            { iFlagType = 0; }

                            switch (iTmpAltitude)
                            {
                                case 0:
                                    // Set to Low
                                    iTmpAltitude = 2;
                                    break;
                                case 3:
                                case 4:
                                    iTmpAltitude = 6;
                                    break;
                            }
                        }
                        // Get MCA
                        if (Convert.ToInt16(ATSRouteRow.wpt_mca) == 2 || Convert.ToInt16(ATSRouteRow.wpt_mca) == 3)
                        {
                            if ((ATSRouteRow.freqClass.ToString()).ToUpper() == "A" || (ATSRouteRow.freqClass.ToString()).ToUpper() == "HIGHFREQUENCY")
                            {
                                iFlagType = 1;
                            }
                            else if (iFlagType != 1)
                            { iFlagType = 0; }

                            switch (iTmpAltitude)
                            {
                                case 0:
                                    // Set to High
                                    iTmpAltitude = 4;
                                    break;
                                case 1:
                                case 2:
                                    iTmpAltitude = 6;
                                    break;
                            }
                        }
                    }

                    #endregion
                } // End For each ats.

                // The frequency class is chosen in priority order: a low-level route gives A, or B
                // when a route names the waypoint; a map-generated name gives A; no routes means a
                // navaid lookup; otherwise B.
                if (bLLE)
                {
                    sFltClass = (!bConv) ? "A" : "B";
                }
                else if (bMapGenName)
                {
                    sFltClass = "A";
                }
                else if (bNoATSRoutes)
                {
                    // The match compares each navaid's client key with the waypoint's navflagkey
                    // in lower case, and a null navflagkey is replaced by a single space. Only the
                    // first match is used.
                    List<NavaidsRow> aeroNAV  = pNavaidTabLst.Where(x => x.clientkey == (Utilities.GetValueIsNull(pAeroWptRow.navflagkey) ? " " : pAeroWptRow.navflagkey.ToString().ToLower())).ToList();
                    if (aeroNAV.Count() <= 0)
                    {
                        sFltClass = "A"; 
                    }
                    else
                    {
                        isEmptyATS = false;
                        // A navaid with subtype 4 gives class B without a CDR; any other matched
                        // navaid gives class A, a CDR and flag type 1.
                        if (Convert.ToInt16(aeroNAV[0].fcSubtype) == 4)
                        {
                            sFltClass = "B";
                            bCDR = false;
                            if (iFlagType != 1) iFlagType = 0;
                        }
                        else
                        {
                            sFltClass = "A";
                            bCDR = true;
                            iFlagType = 1;
                        }
                    }
                }
                else
                {
                    sFltClass = "B";
                }


                // For a waypoint with no routes that still lacks a CDR, an original note
                // containing (.CRP) supplies one.
                if (bNoATSRoutes)
                {
                    if (!bCDR)
                    {
                        if (sWptOrigNote.IndexOf("(.CRP)") >= 0)
                        {
                            bCDR = true;
                        }
                    }
                }
            
               // The subtype is chosen in priority order: an end waypoint gives 3; subtype-9-only
               // routes give 4 or 5 with a CDR and 6 or 7 without, with FlyBy taking the lower
               // number; a mileage break gives 2; a CDR gives 0; otherwise 1.
               if (bEndWPT)
                {
                    iFcSubType = 3;
                }
                else if (isEmptyATS)
                {
                    // Not connected. but has a CDR
                    iFlagType = 2;
                    if (bCDR)
                    {
                        iFcSubType = (sFlyOverValue.ToUpper() == "FlyBy".ToUpper()) ? 4 : 5;
                    }
                    else
                    {   
						// Not connected and does not have a CDR then check if it is a flyBy / flyOver
                        iFcSubType = (sFlyOverValue.ToUpper() == "FlyBy".ToUpper()) ? 6 : 7;
                    }
                }
                else if (bMileageBrk)
                {
                    iFcSubType = 2;
                }
                else if (bCDR)
                {
                    iFcSubType = 0;
                }
                else
                {
                    iFcSubType = 1;
                }
                WaypointSymbologyUpdate status = new WaypointSymbologyUpdate();
                // The combined altitude code becomes the flag type and iFlagType becomes the flag
                // color. The frequency class defaults to A.
                status.flagType = iTmpAltitude;
                status.freqClass = "A";
                // Waypoints already of subtype 8, 9 or 10 get a fixed flag color (2, 3 and 1) and
                // keep class A with no subtype set. Only other subtypes receive the computed
                // color, class and subtype.
                switch (pAeroWptRow.fcSubtype)
                {
                    case 8:
                        status.flagColor = 2;
                        break;
                    case 9:
                        status.flagColor = 3;
                        break;
                    case 10:
                        status.flagColor = 1;
                        break;
                    default:
                        status.flagColor = iFlagType;
                        status.freqClass = sFltClass;
                        status.Subtype = iFcSubType;
                        break;
                }
                // Adds or replaces the entry, so the update pass in Execute sees the latest result
                // for this OID.
                if (!m_ATSRouteDict.ContainsKey(pAeroWptRow.OID))
                {
                    m_ATSRouteDict.Add(pAeroWptRow.OID, status);
                }else
                {
                    m_ATSRouteDict[pAeroWptRow.OID] = status;
                }
                return true;

            }

            catch (Exception ex)
            {
                // The exception is logged under the DatabaseLoadingUtils namespace and the method
                // falls through to return false.
                ExceptionHandler.HandleException(typeof(DatabaseLoadingUtils).Namespace, ex);
            }

            return false;

        }

    }
}
