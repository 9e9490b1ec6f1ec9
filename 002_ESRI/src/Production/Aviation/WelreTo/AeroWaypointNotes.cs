/*
 * Fills the notes field of Waypoints features with MRA and MCA altitude text, one production map
 * at a time. Execute opens an edit session on the Waypoints feature class. For each PCat instance
 * it loads that map's waypoints, its ATS routes flagged for MRA or MCA, and all of the MRA_MCALUT
 * and OffRouteMCALUT rows into row objects. Routes and off-route rows are joined to waypoints by
 * client key into sorted AeroNotesRow sets, and those sets are folded into one note per waypoint
 * OID. Each note is written back only when it differs from the stored value. Init must run before
 * Validate and Execute, because both read the fields Init sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Carto;
using Plts = ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Desktop;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Engine.PCat;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// COM-visible process with a fixed GUID and no class interface, so callers reach it only
    /// through IAeroProcess; the Reg and Unreg functions at the end put it in the aero process
    /// component category.
    /// </summary>
    [ComVisible(true), Guid("A4011ADF-4136-452D-9BAE-3494B4C06A78"), ClassInterface(ClassInterfaceType.None)]
    public class AeroWaypointNotes : IAeroProcess
    {

        #region Members
        /// <summary>
        /// Set in Init from the production database workspace; Execute opens its tables through
        /// Plts.ProductionDatabase.Workspace instead.
        /// </summary>
        private IWorkspace m_pAeroWorkspace = null;
        /// <summary>
        /// Cancel tracker from Init; Execute polls Continue() after each waypoint and after each
        /// map, and resets it before returning.
        /// </summary>
        private ITrackCancel m_pTrackCancel = null;
        private IProductionDatabase m_pProductionDatabase = null;
        private IProductLibrary m_pProductLibrary = null;
        private IPCatEnvironment m_pPCatEnvironment = null;
        /// <summary>
        /// Maps (PCat instances) to process; Execute returns NoSets when it is empty and Validate
        /// fails when it is null.
        /// </summary>
        private IPCatInstanceList m_ipPCatInstanceList = null;
        /// <summary>
        /// Progressor from the cancel tracker, cast with as, so it is null when the progressor is
        /// not an IStepProgressor; Execute sets its range and steps it once per waypoint.
        /// </summary>
        private IStepProgressor m_pStepProg;
        #endregion

        #region Static Members


        /// <summary>
        /// Snapshot of one Waypoints row, read through a field-index dictionary that must hold the
        /// keys original_note, notes, wpt_ident, MapID and client_key, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        internal class AeroNotesWaypointRow
        {
            public string WPTIDent { get; private set; }
            /// <summary>
            /// Source text for the generated note; DatabaseLoadingUtils.GetWptNote derives the base
            /// note from it.
            /// </summary>
            public string WPToriginalNote { get; private set; }
            /// <summary>
            /// Note value already stored on the feature; compared with the freshly derived note in
            /// the first waypoint pass.
            /// </summary>
            public string WPTNote { get; private set; }
            public string MapId { get; private set; }
            /// <summary>
            /// Feature OID; this is the key of the per-map note dictionary that the final update
            /// cursor looks up.
            /// </summary>
            public int OID { get; private set; }
            /// <summary>
            /// Join key; ATS routes match it through wpt1_key and wpt2_key, MRA/MCA notes through
            /// their own client_key, and off-route rows through wpt_ident plus wpt_country.
            /// </summary>
            public string client_key { get; private set; }

            public AeroNotesWaypointRow(IRow ipRow, Dictionary<string, Int32> oDicWorkFlowProcessesFields)
            {
                WPToriginalNote = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["original_note"], null);
                WPTNote = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["notes"], null);
                WPTIDent = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt_ident"], null);
                MapId = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["MapID"], null);
                this.OID = ipRow.OID;
                this.client_key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["client_key"], null);
            }
        }

        /// <summary>
        /// Snapshot of one ATSRoutes row, with its bearings turned into compass sectors at
        /// construction time.
        /// </summary>
        internal class AeroNotesATSRouteRow
        {
            public string client_key { get; private set; }
            /// <summary>
            /// Matched against a waypoint client_key to find the route's first endpoint.
            /// </summary>
            public string wpt1_key { get; private set; }
            public string wpt2_key { get; private set; }
            public string ats_ident { get; private set; }
            /// <summary>
            /// Flag telling which endpoint gets an MRA note: 1 for the first waypoint, 2 for the
            /// second, 3 for both; Execute ignores any other value.
            /// </summary>
            public int wpt_mra { get; private set; }
            /// <summary>
            /// Same 1/2/3 flag scheme as wpt_mra, applied to MCA notes.
            /// </summary>
            public int wpt_mca { get; private set; }
            /// <summary>
            /// Compass sector of wpt1_brg, turned around when wpt1_desc_1 is N; used as the
            /// direction part of MCA notes at the first waypoint.
            /// </summary>
            public string wpt1_Direction { get; private set; }
            public string wpt2_Direction { get; private set; }
            public string Direction { get; private set; }
            /// <summary>
            /// Read with an empty-string default and passed to FindBrokenDirection, which
            /// upper-cases it.
            /// </summary>
            public string wpt1_Desc_1 { get; private set; }
            public string wpt2_Desc_1 { get; private set; }

            public AeroNotesATSRouteRow(IRow ipRow, Dictionary<string, Int32> oDicWorkFlowProcessesFields)
            {
                this.client_key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["client_key"], null);
                this.wpt1_key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_key"], null);
                this.wpt2_key =SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_key"], null);
                this.wpt_mra = SummaryTableUtilities.GetValue<Int32>(ipRow, oDicWorkFlowProcessesFields["wpt_mra"], null);
                this.wpt_mca = SummaryTableUtilities.GetValue<Int32>(ipRow, oDicWorkFlowProcessesFields["wpt_mca"], null);
                this.wpt1_Desc_1 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_desc_1"],"");
                this.wpt2_Desc_1 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_desc_1"], "");

                // The descriptors must be assigned before this line, because FindBrokenDirection
                // reads them to decide whether to reverse the bearing.
                this.wpt1_Direction = FindBrokenDirection(SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_brg"], null), wpt1_Desc_1);
                this.wpt2_Direction = FindBrokenDirection(SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_brg"], null), wpt2_Desc_1);
                this.Direction = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["direction"], null); ;
                this.ats_ident = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["ats_ident"], null);
            }

            /// <summary>
            /// Turns a bearing string into one of eight 45-degree compass sectors. A null or empty
            /// bearing counts as 0, and non-numeric text makes Convert.ToInt32 throw. When strDesc
            /// upper-cases to N, the bearing is turned by 180 degrees before lookup. For example,
            /// 200 with N becomes 20 and gives N, 30 with N becomes 210 and gives SW, and 45 with
            /// any other descriptor gives NE. A value that is negative or above 360 after this step
            /// matches no range and returns an empty string.
            /// </summary>
            private string FindBrokenDirection(string strValue, string strDesc)
            {
                string strDirection = string.Empty;
                Int32 iValue = string.IsNullOrEmpty(strValue) ? 0 : Convert.ToInt32(strValue);
                // Reverses the bearing: values of 180 and above drop by 180 and lower values gain
                // 180, so the result stays within 0..360 for any input from 0 to 360.
                iValue = strDesc.ToUpper() == "N" ? iValue >= 180 ? iValue - 180 : iValue + 180 : iValue;


                // Sector edges sit at 23, 68, 113, and so on, each lower bound inclusive; 22 gives
                // N and 23 gives NE. Both 0..22 and 338..360 map to N.
                if (iValue >= 0 && iValue < 23)
                    strDirection = "N";
                else if (iValue >= 23 && iValue < 68)
                    strDirection = "NE";
                else if (iValue >= 68 && iValue < 113)
                    strDirection = "E";
                else if (iValue >= 113 && iValue < 158)
                    strDirection = "SE";
                else if (iValue >= 158 && iValue < 203)
                    strDirection = "S";
                else if (iValue >= 203 && iValue < 248)
                    strDirection = "SW";
                else if (iValue >= 248 && iValue < 293)
                    strDirection = "W";
                else if (iValue >= 293 && iValue < 338)
                    strDirection = "NW";
                else if (iValue >= 338 && iValue <= 360)
                    strDirection = "N";
                return strDirection;
            }
        }
        /// <summary>
        /// Snapshot of one MRA_MCALUT row. The altitudes are kept as text and later tested by
        /// AeroNotesRow: a value holding FL, or a number over 1000, can be stored.
        /// </summary>
        internal class AeroNotesMRA_MCARow
        {
            /// <summary>
            /// Matched against AeroNotesATSRouteRow.client_key; Execute uses only the first lookup
            /// row found for a route.
            /// </summary>
            public string client_key { get; private set; }
            /// <summary>
            /// Altitude for the route's first waypoint; mra2_alt, mca1_alt and mca2_alt pair the
            /// same way with the second waypoint and with MCA.
            /// </summary>
            public string mra1_alt { get; private set; }
            public string mra2_alt { get; private set; }
            public string mca1_alt { get; private set; }
            public string mca2_alt { get; private set; }

            public AeroNotesMRA_MCARow(IRow ipRow, Dictionary<string, Int32> oDicWorkFlowProcessesFields)
            {
                client_key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["client_key"], null);
                mra1_alt = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["mra1_alt"], null);
                mra2_alt = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["mra2_alt"], null);
                mca1_alt = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["mca1_alt"], null);
                mca2_alt = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["mca2_alt"], null);
            }
        }
        /// <summary>
        /// Snapshot of one OffRouteMCALUT row, giving an MCA note for a waypoint that is tied to it
        /// by identifier and country rather than by a route endpoint.
        /// </summary>
        internal class AeroNotesOffRouteMCARow
        {
            public string client_key { get; private set; }
            public string wpt_ident { get; private set; }
            public string wpt_country { get; private set; }
            public string ats_ident { get; private set; }
            /// <summary>
            /// Used as given, without the bearing-to-sector conversion that route rows go through.
            /// </summary>
            public string direction { get; private set; }
            public string mca { get; private set; }
            public string wptclientKey { get; private set; }

            public AeroNotesOffRouteMCARow(IRow ipRow, Dictionary<string, Int32> oDicWorkFlowProcessesFields)
            {

                client_key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["client_key"], null);
                wpt_ident = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt_ident"], null);
                wpt_country = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt_country"], null);
                mca = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["mca"], null);
                direction = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["direction"], null);
                ats_ident = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["ats_ident"], null);
                // Builds the waypoint join key by plain concatenation, for example ABCDE and XY
                // give ABCDEXY; a null part adds nothing.
                wptclientKey = wpt_ident + wpt_country;


            }
        }
        /// <summary>
        /// One candidate MRA or MCA note fragment for a waypoint. Its ToString value is the key in
        /// the sorted dictionaries Execute builds, so two rows with equal key text count as
        /// duplicates and only the first is kept.
        /// </summary>
        public class AeroNotesRow
        {
            public string client_key { get; private set; }
            public string altitude { get; private set; }
            public string ats_ident { get; private set; }
            public string direction { get; private set; }
            /// <summary>
            /// Letter from GetSortDirection that orders the MCA keys clockwise from north.
            /// </summary>
            public string Sortdirection { get; private set; }
            /// <summary>
            /// Route ident reshaped by GetRouteIdentSortingString so that the numeric part sorts by
            /// width; see that method for examples.
            /// </summary>
            public string Sortats_ident { get; private set; }
            /// <summary>
            /// True for the four-argument MCA constructor and false for the two-argument MRA one;
            /// it picks the ToString key layout.
            /// </summary>
            public bool IsMCA { get; private set; }
            /// <summary>
            /// Set only when the altitude contains FL or parses to a number above 1000; Execute
            /// checks it only before writing MRA notes.
            /// </summary>
            public bool CanStore { get; private set; }

            /// <summary>
            /// MCA constructor: records route ident and direction, and works out their sort forms
            /// before testing the altitude.
            /// </summary>
            public AeroNotesRow(string sClientKey, string sAltitude, string sATSIdent, string sDirection)
            {

                this.IsMCA = true;
                this.client_key = sClientKey;
                this.altitude = sAltitude;
                this.ats_ident = sATSIdent;
                this.direction = sDirection;
                this.Sortdirection = GetSortDirection(sDirection);
                this.Sortats_ident = GetRouteIdentSortingString(sATSIdent);
                this.CanStore = false;
                try
                {
                    // Flight-level text such as FL250 is accepted without parsing; a plain number
                    // such as 1500 passes the next test, while 900 fails it.
                    if (this.altitude.IndexOf("FL") >= 0)
                    {
                        this.CanStore = true;
                    }
                    else if (Convert.ToDouble(this.altitude) > 1000)
                    {
                        this.CanStore = true;
                    }
                }
                catch (Exception ex)
                {
                    //Swallow error - this is no good for storing 
                }
            }

            /// <summary>
            /// Maps the eight compass sectors in clockwise order to the letters A to H, so MCA keys
            /// for a waypoint sort by direction clockwise from north.
            /// </summary>
            private string GetSortDirection(string sDirection)
            {
                switch (sDirection)
                {
                    case "N":
                        return "A";
                    case "NE":
                        return "B";
                    case "E":
                        return "C";
                    case "SE":
                        return "D";
                    case "S":
                        return "E";
                    case "SW":
                        return "F";
                    case "W":
                        return "G";
                    case "NW":
                        return "H";
                    default:
                        // Any other direction, including an empty one, sorts with N.
                        return "A";
                }
            }

            /// <summary>
            /// MRA constructor: no route or direction, so the key is only client key and altitude,
            /// and the same altitude at one waypoint collapses to a single entry.
            /// </summary>
            public AeroNotesRow(string sClientKey, string sAltitude)
            {

                this.IsMCA = false;
                this.client_key = sClientKey;
                this.altitude = sAltitude;
                this.ats_ident = "";
                this.direction = "";
                this.Sortdirection = "";
                this.Sortats_ident = "";
                this.CanStore = false;
                try
                {
                    if (this.altitude.IndexOf("FL") >= 0)
                    {
                        this.CanStore = true;
                    }
                    else if (Convert.ToDouble(this.altitude) > 1000)
                    {
                        this.CanStore = true;
                    }
                }
                catch (Exception ex)
                {
                    //Swallow error - this is no good for storing 
                }
            }
            /// <summary>
            /// Builds a sort form from a route ident. It takes the last run of letters and appends
            /// an underscore and the single run of digits, padded left to width 5. For example,
            /// UL23 becomes UL_ followed by three spaces and 23, so shorter numbers sort ahead of
            /// longer ones as text. An ident with several digit runs, such as J5A7, becomes the
            /// whole ident plus an underscore and five spaces. An ident with no digits stays as its
            /// letters.
            /// </summary>
            private string GetRouteIdentSortingString(string strAtsRouteIdent)
            {
                MatchCollection matchCollection;
                string strSortString = string.Empty;
                matchCollection = System.Text.RegularExpressions.Regex.Matches(strAtsRouteIdent, "[a-zA-Z]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                foreach (System.Text.RegularExpressions.Match match in matchCollection)
                {
                    // Each match overwrites the previous one, so only the last letter run
                    // survives; for AB12C it is C.
                    strSortString = match.Value;
                }
                matchCollection = null;
                matchCollection = System.Text.RegularExpressions.Regex.Matches(strAtsRouteIdent, "[0-9]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // When there is more than one digit run, the letter-based form built above is
                // replaced by the full ident.
                if (matchCollection.Count > 1)
                {
                    // A single space padded to width 5 gives five spaces, so these idents get a
                    // fixed suffix in place of a number.
                    strSortString = strAtsRouteIdent + "_" + " ".PadLeft(5, ' ');
                }
                else
                {
                    foreach (System.Text.RegularExpressions.Match match in matchCollection)
                    {
                        strSortString = strSortString + "_" + match.Value.PadLeft(5, ' ');
                    }
                }
                return strSortString;
            }
            /// <summary>
            /// Key text for the sorted dictionaries. MCA rows give client_key_direction
            /// letter_altitude_route sort form, for example W1_B_5000_UL_   23, so one waypoint's
            /// entries start with the same prefix. MRA rows give client_key_altitude, for example
            /// W1_FL120.
            /// </summary>
            public override string ToString()
            {
                if (IsMCA)
                {
                    return client_key + "_" + Sortdirection + "_" + altitude + "_" + Sortats_ident;
                }
                else
                {
                    return client_key + "_" + altitude;
                }
            }
        }


        #endregion

        #region IAeroProcess Members

        /// <summary>
        /// Description and Name return the same resource string.
        /// </summary>
        public string Description
        {
            get { return Properties.Resources.AeroWaypointNotes; }
        }

        public string Name
        {
            get { return Properties.Resources.AeroWaypointNotes; }
        }

        /// <summary>
        /// Runs the whole note build for every map in the PCat list inside one edit session and
        /// returns Successful, Aborted, NoSets or Error. It needs Init first. An exception anywhere
        /// is passed to ExceptionHandler and the method returns Error without calling the
        /// edit-stopping steps that follow the map loop.
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
            // Starts as Error; only the normal end of the map loop changes it to Successful or
            // Aborted.
            aeroProcessExecuteResult lResult = aeroProcessExecuteResult.aeroProcessExecuteResultError;
            bool bCancel = false;

            try
            {
                #region check Sets
                // No maps selected: returns before any table is opened or editing starts.
                if (m_ipPCatInstanceList.Count == 0)
                {
                    return aeroProcessExecuteResult.aeroProcessExecuteResultNoSets;
                }
                #endregion

                #region Get Tables and Feature classes
                IFeatureWorkspace fw = Plts.ProductionDatabase.Workspace as IFeatureWorkspace;
                // The four datasets are opened by fixed names from the production workspace. The
                // later field-index lookups need these exact datasets and their columns.
                IFeatureClass ifcWaypoint = GeodatabaseUtilities.Workspace_OpenFeatureClass(Plts.ProductionDatabase.Workspace, "Waypoints");
                IFeatureClass ifcATSRoute = GeodatabaseUtilities.Workspace_OpenFeatureClass(Plts.ProductionDatabase.Workspace, "ATSRoutes");
                ITable itbMRA_MCALUT = GeodatabaseUtilities.Workspace_OpenTable(Plts.ProductionDatabase.Workspace, "MRA_MCALUT");
                ITable itbOffRouteMCALUT = GeodatabaseUtilities.Workspace_OpenTable(Plts.ProductionDatabase.Workspace, "OffRouteMCALUT");

                IDataset iDataSet = ifcWaypoint as IDataset;
                // Edit handle for the Waypoints workspace; used after the map loop to stop or
                // abort the edit operation.
                IWorkspaceEdit iWorkspaceEdit = iDataSet.Workspace as IWorkspaceEdit;
                ITable itbWaypoint = ifcWaypoint as ITable;

                //Edit session
                EditSessionHelper oEditSessionHelper = new EditSessionHelper(ifcWaypoint);
                // Editing starts once, before the map loop, so the updates for all maps are
                // committed or discarded together at the end.
                oEditSessionHelper.StartEditing(true);
                #endregion

                #region Validate Fields
                // Field-index dictionaries for each source, built from fixed column-name lists.
                // The row snapshot classes and the update cursor index into them by the same
                // names, so a name missing from a list would make those indexers throw.
                String sMapId;
                //Test if our fields are in place
                Dictionary<string, Int32> oDicWorkFlowProcessesFields = SummaryTableUtilities.GetFieldIndices(ifcWaypoint.Fields, new string[6] { "wpt_ident", "original_note", "notes", "MapID", "client_key", "LastUpdate" }, true);
                Dictionary<string, Int32> oDicAeroNotesFields = SummaryTableUtilities.GetFieldIndices(ifcATSRoute.Fields, new string[11] { "client_key", "wpt1_key", "wpt2_key", "wpt_mra", "wpt_mca", "wpt1_brg", "wpt2_brg", "direction", "ats_ident", "wpt1_desc_1", "wpt2_desc_1" }, true);
                Dictionary<string, Int32> oDicMRAFields = SummaryTableUtilities.GetFieldIndices(itbMRA_MCALUT.Fields, new string[5] { "client_key", "mra1_alt", "mra2_alt", "mca1_alt", "mca2_alt" }, true);
                Dictionary<string, Int32> oDicOffRoutesFields = SummaryTableUtilities.GetFieldIndices(itbOffRouteMCALUT.Fields, new string[6] { "client_key", "wpt_ident", "wpt_country", "mca", "direction", "ats_ident" }, true);
                #endregion

                #region setup addtional Varibles

                // Working note per Waypoints OID for the current map. The base-note pass, the MRA
                // pass and the MCA pass each read and overwrite it in that order, and the update
                // cursor writes its final values.
                Dictionary<Int32, String> oDicOIDAndNotes = new Dictionary<Int32, String>();

                #endregion


                #region Populate Summary

                // One iteration per map. Setting bCancel ends the loop before the next map, after
                // the current map's notes have been written.
                for (int i = 0; i < m_ipPCatInstanceList.Count && (!bCancel); i++)
                {
                    // Notes are rebuilt from scratch for each map; only features with that map ID
                    // are updated, so entries from earlier maps are not needed.
                    oDicOIDAndNotes.Clear();
                    IPCatInstance iPcatInstance = m_ipPCatInstanceList.Item(i);
                    // The PCat path is used as the MapID value that filters both waypoints and ATS
                    // routes.
                    sMapId = iPcatInstance.PCatID.Path;
                    IQueryFilter2 qFilt = new QueryFilterClass();
                    qFilt.SubFields = "*";
                    // Map ID is placed between single quotes as a string literal in the where
                    // clause.
                    qFilt.WhereClause = string.Format("{0} = '{1}'", "MAPID", sMapId);
                    string sChartType = PCatUtilities.GetChartType(iPcatInstance);
                    // Chart type, with B as the fallback when the PCat gives none; passed with
                    // bIsHighChart to GetWptNote.
                    if (Utilities.GetValueIsNull(sChartType)) // No Insurance for a null chart type on the PCat
                        sChartType = "B";
                    // True when the map ID contains " A-"; passed to GetWptNote together with the
                    // chart type.
                    bool bIsHighChart = sMapId.IndexOf(" A-") == -1 ? false : true;
                    string sFinalWpt = string.Empty;
                    string strWptNote = string.Empty;
                    ICursor iCursor = itbWaypoint.Search(qFilt, false);
                    IRow iRow = iCursor.NextRow();
                    List<AeroNotesWaypointRow> lstWaypoints = new List<AeroNotesWaypointRow>();
                    List<AeroNotesATSRouteRow> lstATSRoutes = new List<AeroNotesATSRouteRow>();
                    List<AeroNotesMRA_MCARow> lstMRAMCA = new List<AeroNotesMRA_MCARow>();
                    List<AeroNotesOffRouteMCARow> lstOffRoutes = new List<AeroNotesOffRouteMCARow>();
                    // Both sorted dictionaries use this ascending alphanumeric comparer on the
                    // ToString keys. The MCA pass below depends on that order putting each
                    // waypoint's entries next to each other.
                    PLTSAlphanumericComparer oAlphaComparer = new PLTSAlphanumericComparer();
                    oAlphaComparer.Ascending = true;
                    SortedDictionary<string, AeroNotesRow> oupdatedMRAS = new SortedDictionary<string, AeroNotesRow>(oAlphaComparer);
                    SortedDictionary<string, AeroNotesRow> oupdatedMCAS = new SortedDictionary<string, AeroNotesRow>(oAlphaComparer);

                    m_pStepProg.Message = string.Format("{0} - {1}", Properties.Resources.WaypointNotes, sMapId);
                    m_pStepProg.Position = 0;
                    m_pStepProg.MinRange = 0;
                    // MaxRange is kept at least 1 so the progressor has a non-zero range even when
                    // the map has no waypoints.
                    if (ifcWaypoint.FeatureCount(qFilt) <= 0)
                        m_pStepProg.MaxRange = 1;
                    else
                        m_pStepProg.MaxRange = ifcWaypoint.FeatureCount(qFilt);
                    m_pStepProg.StepValue = 1;
                    m_pStepProg.Show();

                    #region setup lists
                    // Copies each waypoint into a snapshot and releases the COM row at once, so no
                    // cursor rows stay alive during the matching passes.
                    while (iRow != null)
                    {
                        AeroNotesWaypointRow oWaypointRow = new AeroNotesWaypointRow(iRow, oDicWorkFlowProcessesFields);
                        // Rows with OID -99999 are left out of the list and take no part in
                        // matching or notes.
                        if (oWaypointRow.OID != -99999)
                        {
                            lstWaypoints.Add(oWaypointRow);
                        }
                        Marshal.ReleaseComObject(iRow);
                        iRow = null;
                        iRow = iCursor.NextRow();
                    }
                    // The cursor is released before the ATS, lookup and off-route cursors are
                    // opened.
                    Marshal.ReleaseComObject(iCursor);
                    iCursor = null;
                    #endregion

                    #region Waypoint Loop for MRA MCA  update
                    // First pass: derives each waypoint's base note from its original note via
                    // GetWptNote. The note goes into the OID dictionary only when it differs from
                    // the stored note or the stored note is empty.
                    foreach (AeroNotesWaypointRow oWaypointRow in lstWaypoints)
                    {
                        m_pStepProg.Step();

                        //First Read the original note field. IF nothing is there and a stored note exists use this as the original
                        sFinalWpt = string.Empty;
                        // If the OID already has a working note, that note feeds GetWptNote;
                        // otherwise the original note does, and when both are missing an empty
                        // string is used.
                        if (oDicOIDAndNotes.ContainsKey(oWaypointRow.OID)) // not a new process so it exists
                        {
                            sFinalWpt = oDicOIDAndNotes[oWaypointRow.OID];
                        }
                        else if (!string.IsNullOrEmpty(oWaypointRow.WPToriginalNote)) // there is no one there, and thre is something in the original note field
                        {
                            sFinalWpt = oWaypointRow.WPToriginalNote;
                        } 
                        strWptNote = DatabaseLoadingUtils.GetWptNote(sFinalWpt, sChartType, bIsHighChart);
                        // Waypoints whose stored note already equals the derived one get no
                        // dictionary entry here. The later passes then derive their base note
                        // again from the original note.
                        if (oWaypointRow.WPTNote != strWptNote || string.IsNullOrEmpty(oWaypointRow.WPTNote))
                        {
                            if (oDicOIDAndNotes.ContainsKey(oWaypointRow.OID))
                            {
                                oDicOIDAndNotes[oWaypointRow.OID] = strWptNote;
                            }
                            else
                            {
                                oDicOIDAndNotes.Add(oWaypointRow.OID, strWptNote);
                            }
                        }

                        // Cancel is only recorded here; the waypoint loop and the rest of this map
                        // still run to the end.
                        if (!m_pTrackCancel.Continue())
                        {
                            bCancel = true;
                        }
                    }
                    IQueryFilter qATSFilt = new QueryFilterClass();
                    // Only routes on this map with a non-zero MRA or MCA flag are loaded, for
                    // example: (wpt_mra <> 0 or wpt_mca <> 0) and MapID = 'the map id'.
                    qATSFilt.WhereClause = string.Format("({0} <> 0 or {1} <> 0) and {2} = '{3}'", "wpt_mra", "wpt_mca", "MapID", sMapId);
                    // After the waypoint read loop iRow is already null, so this release runs only
                    // if a row was left over.
                    if (iRow != null)
                    {
                        Marshal.ReleaseComObject(iRow);
                        iRow = null;
                    }
                    // The ATS and lookup tables are read with recycling cursors. This works
                    // because each row's values are copied into a new snapshot before the next
                    // NextRow call.
                    iCursor = ifcATSRoute.Search(qATSFilt, true) as ICursor;
                    iRow = iCursor.NextRow();
                    while (iRow != null)
                    {
                        AeroNotesATSRouteRow oATSRouteRow = new AeroNotesATSRouteRow(iRow, oDicAeroNotesFields);
                        lstATSRoutes.Add(oATSRouteRow);
                        Marshal.ReleaseComObject(iRow);
                        iRow = null;
                        iRow = iCursor.NextRow();
                    }
                    Marshal.ReleaseComObject(iCursor);
                    iCursor = null;
                    // Read whole, without a filter, because routes from this map may point at any
                    // lookup row.
                    iCursor = itbMRA_MCALUT.Search(null, true); // not filtered as we need to keep a reference for perimiter lines
                    iRow = iCursor.NextRow();
                    while (iRow != null)
                    {
                        AeroNotesMRA_MCARow oMRA_MCARouteRow = new AeroNotesMRA_MCARow(iRow, oDicMRAFields);
                        lstMRAMCA.Add(oMRA_MCARouteRow);
                        Marshal.ReleaseComObject(iRow);
                        iRow = null;
                        iRow = iCursor.NextRow();
                    }
                    Marshal.ReleaseComObject(iCursor);
                    iCursor = null;
                    // Also read whole. Off-route rows are tied to waypoints only by the built key,
                    // and rows that match no loaded waypoint are skipped later.
                    iCursor = itbOffRouteMCALUT.Search(null, true);
                    iRow = iCursor.NextRow();
                    while (iRow != null)
                    {
                        AeroNotesOffRouteMCARow oOffRoutesRow = new AeroNotesOffRouteMCARow(iRow, oDicOffRoutesFields);
                        lstOffRoutes.Add(oOffRoutesRow);
                        Marshal.ReleaseComObject(iRow);
                        iRow = null;
                        iRow = iCursor.NextRow();
                    }
                    Marshal.ReleaseComObject(iCursor);
                    iCursor = null;
                    #endregion

                    #region populate Matches
                    // Matching pass: each loaded route with a lookup row yields MRA and MCA
                    // candidates for its endpoint waypoints, as chosen by the 1/2/3 flags.
                    // Candidates are added to the sorted sets only under a key not yet present.
                    foreach (AeroNotesATSRouteRow oATSRouteRow in lstATSRoutes)
                    {
                        // All lookup rows with the route's client key are collected, but only the
                        // first one supplies altitudes; a route with none is skipped.
                        List<AeroNotesMRA_MCARow> lsMRA_MCArow = lstMRAMCA.Where(x => x.client_key == oATSRouteRow.client_key).ToList<AeroNotesMRA_MCARow>();
                        if (lsMRA_MCArow.Count > 0)
                        {
                            // Endpoint waypoints are looked up only among this map's waypoints, so
                            // an endpoint on another map gives no note. If several waypoints share
                            // a key, only the first is used.
                            List<AeroNotesWaypointRow> lswpt1 = lstWaypoints.Where(x => x.client_key == oATSRouteRow.wpt1_key).ToList<AeroNotesWaypointRow>();
                            List<AeroNotesWaypointRow> lswpt2 = lstWaypoints.Where(x => x.client_key == oATSRouteRow.wpt2_key).ToList<AeroNotesWaypointRow>();
                            AeroNotesRow oMRANotesRow = null;
                            // Flag 1 or 3 gives the first waypoint an MRA candidate with mra1_alt.
                            // Flag 2 or 3, below, gives the second waypoint one with mra2_alt.
                            if (oATSRouteRow.wpt_mra == 1 || oATSRouteRow.wpt_mra == 3)
                            {
                                if (lswpt1.Count > 0)
                                {
                                    oMRANotesRow = new AeroNotesRow(lswpt1[0].client_key, lsMRA_MCArow[0].mra1_alt);
                                }
                            }
                            // When only the first branch ran, the same row reaches the second
                            // ContainsKey check too and finds itself, so it is not added twice.
                            if (oMRANotesRow != null)
                            {
                                if (!oupdatedMRAS.ContainsKey(oMRANotesRow.ToString()))
                                {
                                    oupdatedMRAS.Add(oMRANotesRow.ToString(), oMRANotesRow);
                                }
                            }
                            if (oATSRouteRow.wpt_mra == 2 || oATSRouteRow.wpt_mra == 3)
                            {
                                if (lswpt2.Count > 0)
                                {
                                    oMRANotesRow = new AeroNotesRow(lswpt2[0].client_key, lsMRA_MCArow[0].mra2_alt);
                                }
                            }
                            if (oMRANotesRow != null)
                            {
                                if (!oupdatedMRAS.ContainsKey(oMRANotesRow.ToString()))
                                {
                                    oupdatedMRAS.Add(oMRANotesRow.ToString(), oMRANotesRow);
                                }
                            }
                            // MCA candidates follow the same flag pattern but carry the route
                            // ident and the endpoint's compass sector, so one waypoint can collect
                            // several MCA entries that differ by route or direction.
                            AeroNotesRow oMCANotesRow = null;
                            if (oATSRouteRow.wpt_mca == 1 || oATSRouteRow.wpt_mca == 3)
                            {
                                if (lswpt1.Count > 0)
                                {
                                    oMCANotesRow = new AeroNotesRow(lswpt1[0].client_key, lsMRA_MCArow[0].mca1_alt, oATSRouteRow.ats_ident, oATSRouteRow.wpt1_Direction);
                                }
                            }
                            if (oMCANotesRow != null)
                            {
                                if (!oupdatedMCAS.ContainsKey(oMCANotesRow.ToString()))
                                {
                                    oupdatedMCAS.Add(oMCANotesRow.ToString(), oMCANotesRow);
                                }
                            }
                            if (oATSRouteRow.wpt_mca == 2 || oATSRouteRow.wpt_mca == 3)
                            {
                                if (lswpt2.Count > 0)
                                {
                                    oMCANotesRow = new AeroNotesRow(lswpt2[0].client_key, lsMRA_MCArow[0].mca2_alt, oATSRouteRow.ats_ident, oATSRouteRow.wpt2_Direction);
                                }
                            }
                            if (oMCANotesRow != null)
                            {
                                if (!oupdatedMCAS.ContainsKey(oMCANotesRow.ToString()))
                                {
                                    oupdatedMCAS.Add(oMCANotesRow.ToString(), oMCANotesRow);
                                }
                            }

                        }
                    }

                    // Off-route rows add MCA candidates keyed by the first waypoint whose
                    // client_key equals wpt_ident plus wpt_country. Their direction is taken as
                    // stored.
                    foreach (AeroNotesOffRouteMCARow oOffRouteMCARow in lstOffRoutes)
                    {
                        List<AeroNotesWaypointRow> lsWptRow = lstWaypoints.Where(x => x.client_key == oOffRouteMCARow.wptclientKey).ToList<AeroNotesWaypointRow>();
                        if (lsWptRow.Count > 0)
                        {
                            // A constructor never returns null, so the null check below always
                            // passes; duplicates are still dropped by ContainsKey.
                            AeroNotesRow oMCANotesRow = new AeroNotesRow(lsWptRow[0].client_key, oOffRouteMCARow.mca, oOffRouteMCARow.ats_ident, oOffRouteMCARow.direction);
                            if (oMCANotesRow != null)
                            {
                                if (!oupdatedMCAS.ContainsKey(oMCANotesRow.ToString()))
                                {
                                    oupdatedMCAS.Add(oMCANotesRow.ToString(), oMCANotesRow);
                                }
                            }
                        }
                    }
                    #endregion

                    #region write in MRA
                    // MRA pass: in sorted key order, appends each storable altitude to its
                    // waypoint's working note and writes the label only once. For example,
                    // altitudes 5000 and FL120 on a waypoint with an empty note give the MRA label
                    // followed by 5000 and then FL120.
                    foreach (string strkey in oupdatedMRAS.Keys)
                    {
                        AeroNotesRow oMRANotesRow = oupdatedMRAS[strkey];
                        string strWptNotes = "";
                        string strFinalNote = "";
                        // Altitudes that failed the CanStore test (under 1000, non-numeric, null)
                        // are not written as MRA.
                        if (oMRANotesRow.CanStore)
                        {
                            // The note is attached to the first waypoint with the matching client
                            // key; candidates with no matching waypoint are dropped.
                            List<AeroNotesWaypointRow> lsWptRow = lstWaypoints.Where(x => x.client_key == oMRANotesRow.client_key).ToList<AeroNotesWaypointRow>();
                            if (lsWptRow.Count > 0)
                            {
                                //same check as above but has to be here
                                if (oDicOIDAndNotes.ContainsKey(lsWptRow[0].OID))// check if it has been modified this loop
                                {
                                    strWptNotes = oDicOIDAndNotes[lsWptRow[0].OID];
                                }
                                else
                                {
                                    // No working note yet, because the first pass found the stored
                                    // note already right, so the base note is derived again from
                                    // the original note.
                                    strWptNotes = DatabaseLoadingUtils.GetWptNote(lsWptRow[0].WPToriginalNote, sChartType, bIsHighChart);
                                }
                                //check if the variables are there
                                if (string.IsNullOrEmpty(strWptNotes) || strWptNotes.ToUpper() == "UNK")
                                {
                                    // An empty base note or UNK (any case) is replaced, not
                                    // appended to.
                                    strFinalNote = Properties.Resources.MRA + " " + oMRANotesRow.altitude;
                                }
                                else if (strWptNotes.IndexOf(Properties.Resources.MRA) < 0) //write the MRA label only once
                                {
                                    strFinalNote = strWptNotes + " " + Properties.Resources.MRA + " " + oMRANotesRow.altitude;
                                }
                                else
                                {
                                    strFinalNote = strWptNotes + " " + oMRANotesRow.altitude;
                                }
                                // The updated note goes back into the dictionary, so the next MRA
                                // altitude for the same waypoint, and the MCA pass after this one,
                                // build on it.
                                if (oDicOIDAndNotes.ContainsKey(lsWptRow[0].OID))
                                {
                                    oDicOIDAndNotes[lsWptRow[0].OID] = strFinalNote;
                                }
                                else
                                {
                                    oDicOIDAndNotes.Add(lsWptRow[0].OID, strFinalNote);
                                }

                            }

                        }
                    }
                    #endregion

                    #region write in MCA
                    // State of the MCA fold: the previous entry's key fields, plus the note being
                    // built for the current waypoint and the waypoint it belongs to.
                    string strcurrClientKey = "";
                    string strcurrDirection = "";
                    string strcurralt = "";
                    string strcurrAts_Ident = "";
                    string strcurrWptNotes = "";
                    string strTempFinalValue = "";
                    AeroNotesWaypointRow oValidWptRow = null;

                    // Folds the sorted MCA entries into one text per waypoint, writing each
                    // altitude once after the group it ends. For example, entries (N, 5000, UL1),
                    // (N, 5000, UL2), (N, 6000, UL3), (E, 6000, UL4) on an empty note give the MCA
                    // label, then N UL1 UL2 5000 UL3 6000 E UL4 6000. This needs the sorted order
                    // to keep one waypoint's entries together, grouped by direction letter and
                    // then by altitude.
                    foreach (string strkey in oupdatedMCAS.Keys)
                    {
                        AeroNotesRow oMCANotesRow = oupdatedMCAS[strkey];
                        // Same waypoint as the previous entry: the new entry is appended to the
                        // text being built.
                        if (oMCANotesRow.client_key == strcurrClientKey)
                        {
                            if (oMCANotesRow.direction == strcurrDirection)
                            {
                                // Same direction and altitude: only a route ident not yet seen is
                                // added. An exact repeat of the previous ident adds nothing.
                                if (oMCANotesRow.altitude == strcurralt)
                                {
                                    if (oMCANotesRow.ats_ident != strcurrAts_Ident)
                                    {
                                        strTempFinalValue = strTempFinalValue + " " + oMCANotesRow.ats_ident;
                                    }
                                }
                                else
                                {
                                    // Altitude changed within one direction: the previous altitude
                                    // closes the earlier group before the new ident starts the
                                    // next one.
                                    strTempFinalValue = strTempFinalValue + " " + strcurralt + " " + oMCANotesRow.ats_ident;
                                }
                            }
                            else
                            {
                                // Direction changed: the previous altitude closes the group, and
                                // the new direction and ident start a new group.
                                strTempFinalValue = strTempFinalValue + " " + strcurralt + " " + oMCANotesRow.direction + " " + oMCANotesRow.ats_ident; ;

                            }
                        }
                        else
                        {
                            // Store previous kDirection
                            if (oValidWptRow != null)
                            {
                                strTempFinalValue = strTempFinalValue + " " + strcurralt ;
                                if (oDicOIDAndNotes.ContainsKey(oValidWptRow.OID))
                                {
                                    oDicOIDAndNotes[oValidWptRow.OID] = strTempFinalValue;
                                }
                                else
                                {
                                    oDicOIDAndNotes.Add(oValidWptRow.OID, strTempFinalValue);
                                }
                            }

                            //Get the Row of the waypoint
                            List<AeroNotesWaypointRow> lsWptRow = lstWaypoints.Where(x => x.client_key == oMCANotesRow.client_key).ToList<AeroNotesWaypointRow>();
                            // When a waypoint is found it becomes the current target, and its base
                            // note comes from the working note or is derived again from the
                            // original note.
                            if (lsWptRow.Count > 0)
                            {
                                oValidWptRow = lsWptRow[0];
                                //Check the current notes
                                if (oDicOIDAndNotes.ContainsKey(oValidWptRow.OID))
                                {
                                    strcurrWptNotes = oDicOIDAndNotes[oValidWptRow.OID];
                                }
                                else
                                {
                                    strcurrWptNotes = DatabaseLoadingUtils.GetWptNote(oValidWptRow.WPToriginalNote, sChartType, bIsHighChart);
                                }

                                //Store initial kDirection
                                string sDirAtCombined = oMCANotesRow.direction + " " + oMCANotesRow.ats_ident;
                                // Starts the text with the MCA label unless the note already
                                // contains the MCA resource text; an empty or UNK note is
                                // replaced, as in the MRA pass.
                                if (string.IsNullOrEmpty(strcurrWptNotes) || strcurrWptNotes.ToUpper() == "UNK")
                                {
                                    strTempFinalValue = Properties.Resources.MCA +" "+ sDirAtCombined ;
                                }
                                 else if (strcurrWptNotes.IndexOf(Properties.Resources.MCA) < 0)
                                {
                                    strTempFinalValue = strcurrWptNotes + " " + Properties.Resources.MCA + " " + sDirAtCombined;
                                }
                                else
                                {
                                    strTempFinalValue = strcurrWptNotes + " " + sDirAtCombined;
                                }

                            }
                        }
                        // Remembers this entry's fields so the next one can tell whether waypoint,
                        // direction or altitude changed.
                        strcurrClientKey = oMCANotesRow.client_key;
                        strcurrDirection = oMCANotesRow.direction;
                        strcurralt = oMCANotesRow.altitude;
                        strcurrAts_Ident = oMCANotesRow.ats_ident;
                    }

                    // The last waypoint's text never reaches the new-waypoint branch, so its final
                    // altitude is appended and stored here.
                    if (oValidWptRow != null)
                    {
                        strTempFinalValue = strTempFinalValue + " " + strcurralt;
                        if (oDicOIDAndNotes.ContainsKey(oValidWptRow.OID))
                        {
                            oDicOIDAndNotes[oValidWptRow.OID] = strTempFinalValue;
                        }
                        else
                        {
                            oDicOIDAndNotes.Add(oValidWptRow.OID, strTempFinalValue);
                        }
                    }
                    #endregion

                    #region Write Notes
                    // Update cursor over the same MapID filter as the waypoint read. Only features
                    // with a working note are looked at.
                    IFeatureCursor ifCursor = ifcWaypoint.Update(qFilt, false);
                    IFeature ifElecFeature = ifCursor.NextFeature();
                    while (ifElecFeature != null)
                    {
                        if (oDicOIDAndNotes.ContainsKey(ifElecFeature.OID))
                        {
                            //Just incase there is a difference
                            string strCheckSame = SummaryTableUtilities.GetValue<string>(ifElecFeature, oDicWorkFlowProcessesFields["notes"], "");
                            // The stored note is upper-cased before it is compared with the
                            // computed note, and the feature is written only when they differ.
                            Boolean bDontCheckSame = strCheckSame.ToUpper() != oDicOIDAndNotes[ifElecFeature.OID];
                            if (bDontCheckSame)
                            {
                                // Writes the new note, sets LastUpdate to the current local time,
                                // and commits the feature with Store.
                                ifElecFeature.set_Value(oDicWorkFlowProcessesFields["notes"], oDicOIDAndNotes[ifElecFeature.OID]);
                                ifElecFeature.set_Value(oDicWorkFlowProcessesFields["LastUpdate"], System.DateTime.Now);
                                ifElecFeature.Store();
                            }
                        }
                        Marshal.ReleaseComObject(ifElecFeature);
                        ifElecFeature = null;
                        ifElecFeature = ifCursor.NextFeature();
                    }
                    #endregion
                    // Checked after each map's notes are written, so a cancel stops before the
                    // next map starts.
                    if (!m_pTrackCancel.Continue())
                    {
                        bCancel = true;
                    }
                }
                #endregion

                // Normal end: the edit operation and session are stopped and saved. On cancel, the
                // edit operation is aborted and the session stopped without saving, which discards
                // the notes written for every map.
                if (!bCancel)
                {
                    iWorkspaceEdit.StopEditOperation();
                    oEditSessionHelper.StopEditing(true);
                    lResult = aeroProcessExecuteResult.aeroProcessExecuteResultSuccessful;
                }
                else
                {
                    iWorkspaceEdit.AbortEditOperation();
                    oEditSessionHelper.StopEditing(false);
                    lResult = aeroProcessExecuteResult.aeroProcessExecuteResultAborted;
                    MessageBox.Show(Properties.Resources.ProcessingCanceled);
                }
                // Progress is hidden and the cancel tracker reset on both the saved and the
                // cancelled path, but not when an exception is thrown.
                m_pStepProg.Hide();
                m_pTrackCancel.Reset();
                return lResult;

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                return aeroProcessExecuteResult.aeroProcessExecuteResultError;
            }
        }

        /// <summary>
        /// Caches the map list, the production objects and the cancel and progress objects that
        /// Validate and Execute rely on. lHWnd is not used. If a step throws, the fields assigned
        /// before it keep their values and the rest stay null.
        /// </summary>
        public void Init(IPCatInstanceList pPCatInstanceList, int lHWnd, ITrackCancel pTrackCancel)
        {
            try
            {
                m_ipPCatInstanceList = pPCatInstanceList;
                m_pProductionDatabase = Plts.ProductionDatabase as IProductionDatabase;
                m_pProductLibrary = Plts.ProductLibrary as IProductLibrary;
                m_pPCatEnvironment = Plts.PCatEnvironment as IPCatEnvironment;
                m_pAeroWorkspace = m_pProductionDatabase.Workspace;
                m_pTrackCancel = pTrackCancel;
                // Cast with as; a progressor that is not an IStepProgressor leaves this null.
                m_pStepProg = pTrackCancel.Progressor as IStepProgressor;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Checks, in order, that the map list is set, that a workspace exists, that the PCat
        /// environment exists and that waypoint notes are enabled. The first failure shows a
        /// warning box and returns Invalid; any exception also returns Invalid.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                if (m_ipPCatInstanceList == null)
                {
                    MessageBox.Show("Could not set PCat Instance List!", Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.aeroProcessValidateResultInvalid;
                }
                // Non-short-circuit AND: both workspaces are read, and the check fails only when
                // both are null.
                if (m_pProductionDatabase.Workspace == null & m_pProductLibrary.Workspace == null)
                {
                    MessageBox.Show(string.Format(Properties.Resources.NotvalidWorkSpace, "aero"), Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.aeroProcessValidateResultInvalid;
                }
                if (m_pPCatEnvironment == null)
                {
                    MessageBox.Show(string.Format(Properties.Resources.NotvalidWorkSpace, "PCat"), Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.aeroProcessValidateResultInvalid;
                }
                //Make sure the waypoint notes are on
                if (!WptUtilities.CheckWptNotes())
                {
                    MessageBox.Show(Properties.Resources.FCNotValid, Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.aeroProcessValidateResultInvalid;
                }
                return aeroProcessValidateResult.aeroProcessValidateResultValid;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                return aeroProcessValidateResult.aeroProcessValidateResultInvalid;
            }
        }

        /// <summary>
        /// Class-level copy of the nested AeroNotesRow method with the same letter-and-digit rules,
        /// for example UL23 gives UL_ followed by three spaces and 23, but typed as object.
        /// </summary>
        private object GetRouteIdentSortingString(string strAtsRouteIdent)
        {
            MatchCollection matchCollection;
            string strSortString = string.Empty;
            matchCollection = System.Text.RegularExpressions.Regex.Matches(strAtsRouteIdent, "[a-zA-Z]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            foreach (System.Text.RegularExpressions.Match match in matchCollection)
            {
                strSortString = match.Value;
            }
            matchCollection = null;
            matchCollection = System.Text.RegularExpressions.Regex.Matches(strAtsRouteIdent, "[0-9]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (matchCollection.Count > 1)
            {
                strSortString = strAtsRouteIdent + "_" + " ".PadLeft(5, ' ');
            }
            else
            {
                foreach (System.Text.RegularExpressions.Match match in matchCollection)
                {
                    strSortString = strSortString + "_" + match.Value.PadLeft(5, ' ');
                }
            }
            return strSortString;
        }

        /// <summary>
        /// One-argument form of the sector lookup. It does no 180-degree turn and converts the
        /// string again for each comparison. A null string converts to 0 and gives N, text that is
        /// not numeric throws FormatException, and values outside 0..360 give an empty string.
        /// </summary>
        private string FindBrokenDirection(string strValue)
        {
            string strDirection = string.Empty;
            if (Convert.ToInt32(strValue) >= 0 && Convert.ToInt32(strValue) < 23)
                strDirection = "N";
            else if (Convert.ToInt32(strValue) >= 23 && Convert.ToInt32(strValue) < 68)
                strDirection = "NE";
            else if (Convert.ToInt32(strValue) >= 68 && Convert.ToInt32(strValue) < 113)
                strDirection = "E";
            else if (Convert.ToInt32(strValue) >= 113 && Convert.ToInt32(strValue) < 158)
                strDirection = "SE";
            else if (Convert.ToInt32(strValue) >= 158 && Convert.ToInt32(strValue) < 203)
                strDirection = "S";
            else if (Convert.ToInt32(strValue) >= 203 && Convert.ToInt32(strValue) < 248)
                strDirection = "SW";
            else if (Convert.ToInt32(strValue) >= 248 && Convert.ToInt32(strValue) < 293)
                strDirection = "W";
            else if (Convert.ToInt32(strValue) >= 293 && Convert.ToInt32(strValue) < 338)
                strDirection = "NW";
            else if (Convert.ToInt32(strValue) >= 338 && Convert.ToInt32(strValue) <= 360)
                strDirection = "N";
            return strDirection;
        }

        #endregion
        #region COM Registration Function(s)
        /// <summary>
        /// Called at COM registration to add this class to the aero process component category
        /// under the given registry key; Unreg removes it again.
        /// </summary>
        [ComRegisterFunction()]
        static void Reg(String regKey)
        {
            IAeroProcessComponenetCategory.Register(regKey);
        }

        [ComUnregisterFunction()]
        static void Unreg(String regKey)
        {
            IAeroProcessComponenetCategory.UnRegister(regKey);
        }
        #endregion
    }
}
