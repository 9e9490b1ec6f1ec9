/*
 * Compares an aeronautical geodatabase with a second dump workspace and reports how they differ.
 * The two Open buttons choose the workspaces and fill the path boxes. Analyze builds
 * sync_output.mdb beside the dump through Access and imports the structure of each dump table. For
 * each table the user picks, it writes the dump rows whose key the geodatabase's MASTER rows lack,
 * plus a DEL row for each geodatabase key the dump lacks. Summary only compares row counts per
 * class, and the Find Duplicates menu logs repeated client_key values of one geodatabase table.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using Microsoft.Office.Interop.Access;

#endregion

namespace ESRI.Production.Aviation.WelreTo.DB_Synch
{
    /// <summary>
    /// Exposed to COM with a fixed class ID and no generated class interface, so COM clients reach
    /// it only through the interfaces it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("6B06A564-3816-4A49-968C-060A46BFC49F")]
    public class frmDBSynch : BaseDialog
    {
        #region ""

        /// <summary>
        /// Dump workspace chosen by cmdOpenDumpFile_Click. cmdAnalyze_Click lists its tables and
        /// cmdSummary_Click opens its PathName over OLE DB, so it must be set before either button
        /// is used; their checks look only at txtNGADB.
        /// </summary>
        private IWorkspace m_pBELVEDORWorkspace;
        /// <summary>
        /// Geodatabase chosen by cmdOpen_Click, cast to IFeatureWorkspace for the MASTER key
        /// queries, the row counts and every duplicate search.
        /// </summary>
        private IWorkspace m_pAeroWorkspace;
        /// <summary>
        /// Created on Load and used by the two browse dialogs.
        /// </summary>
        private IPLTSDesktopUtils m_pPLTSDesktopUtils;
        /// <summary>
        /// Holds the license initialization done on Load.
        /// </summary>
        private IAoInitialize m_pAOInit;
        /// <summary>
        /// Log folder path, set at the start of each analysis run.
        /// </summary>
        private string m_sLogFilePath;
        /// <summary>
        /// Map ID from the last map dialog, with quotes already doubled for a SQL literal; empty
        /// means all maps. On file geodatabases FindDupes reads this field and not the SQL it is
        /// passed, so each handler that shows the map dialog sets it before calling FindDupes.
        /// </summary>
        private string m_sMapID = "";
        /// <summary>
        /// Set by AssignValuesInTxtSummary when a class has unequal counts. Nothing here resets it,
        /// so it stays true across later Summary runs on the same form.
        /// </summary>
        private bool bTableStillDifferent;
        /// <summary>
        /// True when the chosen local database workspace's factory class ID matches the GUID tested
        /// in cmdOpen_Click. It switches FindDupes from the passed subquery to counting keys
        /// itself, and it is only reassigned for local database workspaces.
        /// </summary>
        private bool bIsFileGDB;

        #endregion

        /// <summary>
        /// Designer container, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public frmDBSynch()
        {
            InitializeComponent();
        }

        private void frmDBSynch_Load(object sender, EventArgs e)
        {
            // The license is initialized with the Basic product code before any geodatabase object
            // is used. Load runs before any button can be clicked, so every handler finds it done.
            m_pAOInit = new ESRI.ArcGIS.esriSystem.AoInitializeClass();
            m_pAOInit.Initialize(ESRI.ArcGIS.esriSystem.esriLicenseProductCode.esriLicenseProductCodeBasic);
            // Needed by both browse buttons.
            m_pPLTSDesktopUtils = new PLTSDesktopUtilsClass();
        }


        /// <summary>
        /// Drops the workspace and utility references when the dialog closes.
        /// </summary>
        private void frmDBSynch_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_pAeroWorkspace = null;
            m_pBELVEDORWorkspace = null;
            m_pPLTSDesktopUtils = null;
        }

        /// <summary>
        /// Creates sync_output.mdb in the dump's folder and copies into it the empty structure of
        /// each dump table that imports. After the user picks tables, WriteOutput fills each one
        /// with new dump rows and DEL rows, and an OleDbDataAdapter saves them. Both OLE DB
        /// connections are reopened for each table. The finally block closes them and quits Access
        /// even when a step fails.
        /// </summary>
        private void cmdAnalyze_Click(object sender, EventArgs e)
        {
            // Access automation instance; the finally block quits it.
            var oAccess = new Microsoft.Office.Interop.Access.Application();
            var oADO = new OleDbConnection();
            var oADONGA = new OleDbConnection();
            try
            {
                // Only the text boxes are checked here. The workspace fields behind them are
                // filled by the browse buttons.
                if (txtAeroGDB.Text == "")
                {
                    MessageBox.Show(Properties.Resources.EnterPathAeronauticalDatabase, Properties.Resources.DB_Synch,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (txtNGADB.Text == "")
                {
                    MessageBox.Show(Properties.Resources.EnterPathBELVEDOROutputFile, Properties.Resources.DB_Synch,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The output goes beside the dump: for a dump at D:\work\dump.mdb, sPath is
                // D:\work and the output is D:\work\sync_output.mdb.
                string sPath = Directory.GetParent(txtNGADB.Text).FullName;
                string BELVEDOROutPutFile = string.Empty;
                BELVEDOROutPutFile = Path.Combine(sPath, "sync_output.mdb");
                m_sLogFilePath = AeroLogPaths.GetUserLogPath();
                string sLockFilePath = string.Empty;
                // An .ldb file beside the output means Access still has that database open, so the
                // run stops rather than replacing it.
                sLockFilePath = Path.Combine(sPath, "sync_output.ldb");
                var oFile = new FileInfo(BELVEDOROutPutFile);
                var oLockFile = new FileInfo(sLockFilePath);
                if (oFile.Exists)
                {
                    if (oLockFile.Exists)
                    {
                        MessageBox.Show(Properties.Resources.EnterPathBELVEDOROutputFile, Properties.Resources.DB_Synch,
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // The existing file is deleted only on Yes; the database is created at the
                    // same path right after.
                    if (MessageBox.Show(Properties.Resources.OutputFileAlreadyExists, Properties.Resources.DB_Synch,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        oFile.Delete();
                    }
                }
                // A new Access 2002-format database is created, then closed and reopened as the
                // current database so the DoCmd imports below go into it.
                oAccess.NewCurrentDatabase(BELVEDOROutPutFile, AcNewDatabaseFormat.acNewDatabaseFormatAccess2002);
                oAccess.CloseCurrentDatabase();
                oAccess.OpenCurrentDatabase(BELVEDOROutPutFile);
                // Only table datasets of the dump workspace are enumerated.
                IEnumDataset oEnumDataset = m_pBELVEDORWorkspace.get_Datasets(esriDatasetType.esriDTTable);
                var oDataSetList = new List<IDataset>();
                IDataset oDataset = oEnumDataset.Next();
                while (oDataset != null)
                {
                    try
                    {
                        // With the final argument true, TransferDatabase copies only the table
                        // structure, so every output table starts empty and under the dump's own
                        // table name.
                        oAccess.DoCmd.TransferDatabase(AcDataTransferType.acImport, "Microsoft Access",
                                                       txtNGADB.Text, AcObjectType.acTable, oDataset.Name,
                                                       oDataset.Name, true);
                        // Only tables that imported are added to the list offered to the user; a
                        // table whose import throws is skipped without a message.
                        oDataSetList.Add(oDataset);
                    }
                    catch (Exception)
                    {
                    }
                    oDataset = oEnumDataset.Next();
                }

                // frmTables offers the imported tables. A null SelectedDatasets skips the analysis
                // entirely, and finally still quits Access.
                var frm = new frmTables { Icon = Icon.Clone() as Icon, ShowIcon = true };
                frm.Initialize(oDataSetList);
                frm.ShowDialog();
                List<IDataset> oSelectedDatasets = frm.SelectedDatasets;
                if (oSelectedDatasets != null)
                {
                    // The geodatabase side is queried through a feature workspace cast of
                    // m_pAeroWorkspace.
                    var pFWorkspace = (IFeatureWorkspace) (m_pAeroWorkspace);
                    DataTable rsAero = new DataTable();
                    DataTable rsBELVEDOR = new DataTable();
                    ITable pTable;
                    String sSQL = string.Empty;
                    Int32 i;
                    ICursor pCursor;
                    IQueryFilter pQFilter;
                    IRow pRow;
                    List<String> AeroKeys;
                    DataTable rsOutPut = new DataTable();
                    foreach (IDataset pBELVEDORDataset in oSelectedDatasets)
                    {
                        i = 0;
                        txtSummary.Text = Properties.Resources.DBSynch_Analyzing + " " + pBELVEDORDataset.Name;
                        Refresh();
                        string sTableName = pBELVEDORDataset.Name;
                        string sClass = pBELVEDORDataset.Name;
                        oADO.Close();
                        // rsAero is loaded from the output table imported above, still empty, and
                        // later receives the rows WriteOutput adds.
                        oADO = AeronauticalUpdateUtilities.OpenADODB(BELVEDOROutPutFile);
                        rsAero = AeronauticalUpdateUtilities.OpenRecordSet(oADO,
                                                                           "select * from " + pBELVEDORDataset.Name);
                        // The adapter's select command lets the command builder generate the
                        // INSERT that ssda.Update uses, and the bracket quote characters wrap
                        // table and column names in that statement.
                        String SELECT = "select * from " + pBELVEDORDataset.Name;
                        var ssda = new OleDbDataAdapter();
                        ssda.SelectCommand = new OleDbCommand(SELECT, oADO);
                        var cmdb = new OleDbCommandBuilder(ssda);
                        cmdb.QuotePrefix = "[";
                        cmdb.QuoteSuffix = "]";
                        OleDbCommand objADOInsertCmd;
                        objADOInsertCmd = cmdb.GetInsertCommand();
                        oADONGA.Close();
                        oADONGA = AeronauticalUpdateUtilities.OpenADODB(txtNGADB.Text);
                        // The dump is read with the IsOutput form of the query, so the grouped
                        // classes arrive as full rows sorted by their key parts, as WriteOutput
                        // needs.
                        rsBELVEDOR = AeronauticalUpdateUtilities.OpenRecordSet(oADONGA, GetSQLForDump(GetTableName(pBELVEDORDataset.Name), true));
                        // FixFieldSize runs ALTER TABLE on the output table. When that fails, the
                        // table is skipped and the loop moves on to the next selected table.
                        if (!FixFieldSize(oADO, pBELVEDORDataset.Name))
                        {
                            i = i + 1;
                            if (i > 4)
                            {
                                MessageBox.Show(Properties.Resources.DBSynchUnablePerform);
                                return;
                            }
                            continue;
                        }

                        // From here sTableName is the geodatabase name; for example, ARPT becomes
                        // Airports.
                        sTableName = GetTableName(pBELVEDORDataset.Name);
                        pTable = pFWorkspace.OpenTable(sTableName);
                        pQFilter = new QueryFilter();
                        // Only MASTER rows are compared, under the same conditions the summary
                        // uses. ATSRoutes leaves out fc_subtype 7 and 8, Waypoints leaves out
                        // client_key UNK, and ORTCA keeps DegreeSpacing 0. ChartNotes gets no
                        // filter, so all its rows count.
                        switch (sTableName.ToString().ToUpper())
                        {
                            case "CHARTNOTES":
                                break;
                            case "ATSROUTES":
                                pQFilter.WhereClause =
                                    $"{"MAPID"} = 'MASTER' AND {"fc_subtype"} <> {8} AND {"fc_subtype"} <> {7}";
                                break;
                            case "WAYPOINTS":
                                pQFilter.WhereClause = $"{"MapID"} = 'MASTER' and {"client_key"} <> 'UNK'";
                                break;
                            case "ORTCA":
                                pQFilter.WhereClause = $"{"MapID"} = 'MASTER' AND {"DegreeSpacing"}={0}";
                                break;
                            default:
                                pQFilter.WhereClause = $"{"MapID"} = 'MASTER'";
                                break;
                        }
                        // Each row's client_key is copied into a string before the row is released
                        // and the next one is fetched.
                        pCursor = pTable.Search(pQFilter, true);
                        pRow = pCursor.NextRow();
                        // AeroKeys holds each distinct client_key of the filtered rows.
                        // WriteOutput removes the keys it finds in the dump and turns the rest
                        // into DEL rows.
                        AeroKeys = new List<string>();
                        if (pRow != null)
                        {
                            // The bar is sized only when at least one row exists; RowCount runs
                            // the same filter again to get the maximum.
                            ProgressBar1.Minimum = 0;
                            ProgressBar1.Maximum = pTable.RowCount(pQFilter);
                            ProgressBar1.Value = 0;
                        }
                        while (pRow != null)
                        {
                            ProgressBar1.Value = ProgressBar1.Value + 1;
                            if (!AeroKeys.Contains(pRow.get_Value(pRow.Fields.FindField("client_key")).ToString()))
                            {
                                AeroKeys.Add(pRow.get_Value(pRow.Fields.FindField("client_key")).ToString());
                            }
                            if (pRow != null)
                            {
                                Marshal.ReleaseComObject(pRow);
                                pRow = null;
                            }
                            pRow = pCursor.NextRow();
                        }
                        // WriteOutput adds rows to rsAero, then ssda.Update inserts every added
                        // row into the output table through the generated INSERT.
                        WriteOutput(AeroKeys, rsBELVEDOR, rsAero, GetTableName(pBELVEDORDataset.Name));
                        ssda.Update(rsAero);
                        AeroKeys = null;
                    }
                    // Shown once after all selected tables, with the output file path.
                    MessageBox.Show(string.Format(Properties.Resources.DBSynch_OutputFile, BELVEDOROutPutFile),
                                    Properties.Resources.DB_Synch, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Any failure goes to the shared handler; finally still closes both connections
                // and Access.
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                oADO.Close();
                oADONGA.Close();
                // acQuitSaveAll saves open Access objects without prompting before the instance
                // ends.
                oAccess.Quit(AcQuitOption.acQuitSaveAll);
            }
        }

        /// <summary>
        /// Appends, for each class, the dump row count and the geodatabase count to txtSummary, and
        /// notes at the end whether any pair differed. The dump is read over OLE DB at the dump
        /// workspace's path. The geodatabase side uses the MASTER filter with the same extra
        /// conditions as cmdAnalyze_Click.
        /// </summary>
        private void cmdSummary_Click(object sender, EventArgs e)
        {
            if (txtAeroGDB.Text == "")
            {
                MessageBox.Show(Properties.Resources.EnterPathAeronauticalDatabase, Properties.Resources.DB_Synch,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (txtNGADB.Text == "")
            {
                MessageBox.Show(Properties.Resources.EnterPathBELVEDOROutputFile, Properties.Resources.DB_Synch,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The wait cursor is restored after the last class.
            Cursor = Cursors.WaitCursor;
            ITable pAeroTable;
            Int32 lAeroRowCount, lBELVEDORRowCount;
            IFeatureWorkspace pAeroFWorkspace;
            IFeatureWorkspace pNGAFWorkspace;

            // The dump is opened at its workspace path, so m_pBELVEDORWorkspace must already be
            // set by cmdOpenDumpFile_Click.
            OleDbConnection objADO = AeronauticalUpdateUtilities.OpenADODB(m_pBELVEDORWorkspace.PathName);
            DataTable rsBELVEDOR = new DataTable();
            IQueryFilter pQFilter = new QueryFilter();
            pQFilter.WhereClause = $"{"MapID"} = 'MASTER'";
            pAeroFWorkspace = (IFeatureWorkspace) (m_pBELVEDORWorkspace);
            // pNGAFWorkspace wraps the geodatabase, and every OpenTable below goes through it.
            pNGAFWorkspace = (IFeatureWorkspace) (m_pAeroWorkspace);
            // Boundaries are counted as distinct icao_rgn & bdry_ident pairs. Subgroups 1, 2, 3,
            // 10 and 11 are left out, but rows with no subgroup are kept, so a boundary stored as
            // several rows counts once.
            rsBELVEDOR = AeronauticalUpdateUtilities.OpenRecordSet(objADO, $"select {"icao_rgn"} & {"bdry_ident"} as sID from {"BDRY"} where ((NOT subgroup In ('1','2','3','10','11')) Or isNull(subgroup)) group by {"icao_rgn"} & {"bdry_ident"};");
            lBELVEDORRowCount = rsBELVEDOR.Rows.Count;
            pAeroTable = pNGAFWorkspace.OpenTable("AirBoundaryArea");
            lAeroRowCount = pAeroTable.RowCount(pQFilter);
            AssignValuesInTxtSummary(lBELVEDORRowCount, lAeroRowCount, Properties.Resources.AirboundaryArea);
            // Only airports with symbol H, J, K, L, A, B, C or D are counted, the same set
            // GetSQLForDump reads for Airports.
            rsBELVEDOR = AeronauticalUpdateUtilities.OpenRecordSet(objADO, $"select * from {"ARPT"} where ({"symbol"} = 'H' or {"symbol"} = 'J' or {"symbol"} = 'K' or {"symbol"} = 'L' or {"symbol"} = 'A' or {"symbol"} = 'B' or {"symbol"} = 'C' or {"symbol"} = 'D')");
            lBELVEDORRowCount = rsBELVEDOR.Rows.Count;
            pAeroTable = pNGAFWorkspace.OpenTable("Airports");
            lAeroRowCount = pAeroTable.RowCount(pQFilter);
            AssignValuesInTxtSummary(lBELVEDORRowCount, lAeroRowCount, "Airports");
            rsBELVEDOR = AeronauticalUpdateUtilities.OpenRecordSet(objADO, $"select * from {"ATS"}");
            lBELVEDORRowCount = rsBELVEDOR.Rows.Count;
            pAeroTable = pNGAFWorkspace.OpenTable("ATSRoutes");
            // The filter is widened only for this count and put back right after, because the
            // following classes expect the plain MASTER filter.
            pQFilter.WhereClause = pQFilter.WhereClause + " AND fc_subtype<>" + 8 + " AND fc_subtype <> " + 7 + "";
            lAeroRowCount = pAeroTable.RowCount(pQFilter);
            pQFilter.WhereClause = $"{"MapID"} = 'MASTER'";
            AssignValuesInTxtSummary(lBELVEDORRowCount, lAeroRowCount, "ATSRoutes");
            rsBELVEDOR = AeronauticalUpdateUtilities.OpenRecordSet(objADO, $"select * from {"CHART"}");
            lBELVEDORRowCount = rsBELVEDOR.Rows.Count;
            // ChartNotes is counted as distinct client_key values over all rows, with no MapID
            // filter, by walking the query definition's cursor one row at a time.
            IQueryDef pQDef;
            pQDef = pNGAFWorkspace.CreateQueryDef();
            pQDef.Tables = "ChartNotes";
            pQDef.SubFields = $"DISTINCT ({"client_key"})";
            ICursor pCursor;
            pCursor = pQDef.Evaluate();
            lAeroRowCount = 0;
            IRow pRow;
            pRow = pCursor.NextRow();
            while (pRow != null)
            {
                lAeroRowCount++;
                pRow = pCursor.NextRow();
            }
            AssignValuesInTxtSummary(lBELVEDORRowCount, lAeroRowCount, "ChartNotes");
            pQFilter.WhereClause = $"{"MapID"} = 'MASTER'";
            rsBELVEDOR = AeronauticalUpdateUtilities.OpenRecordSet(objADO, $"select * from {"NAV"}");
            lBELVEDORRowCount = rsBELVEDOR.Rows.Count;
            pAeroTable = pNGAFWorkspace.OpenTable("NAVAIDS");
            lAeroRowCount = pAeroTable.RowCount(pQFilter);
            AssignValuesInTxtSummary(lBELVEDORRowCount, lAeroRowCount, "NAVAIDS");
            rsBELVEDOR = AeronauticalUpdateUtilities.OpenRecordSet(objADO, $"select * from {"ORTCA"}");
            lBELVEDORRowCount = rsBELVEDOR.Rows.Count;
            pAeroTable = pNGAFWorkspace.OpenTable("ORTCA");
            // ORTCA counts only MASTER rows with DegreeSpacing 0, then the filter is reset.
            pQFilter.WhereClause = pQFilter.WhereClause + " AND DegreeSpacing = " + 0 + "";
            lAeroRowCount = pAeroTable.RowCount(pQFilter);
            pQFilter.WhereClause = $"{"MAPID"} = 'MASTER'";
            AssignValuesInTxtSummary(lBELVEDORRowCount, lAeroRowCount, "ORTCA");
            // Special use airspaces are counted once per suas_ident, however many sectors the dump
            // holds for each.
            rsBELVEDOR = AeronauticalUpdateUtilities.OpenRecordSet(objADO, $"select {"suas_ident"} from {"SUAS"} group by {"suas_ident"}");
            lBELVEDORRowCount = rsBELVEDOR.Rows.Count;
            pAeroTable = pNGAFWorkspace.OpenTable("specialuseairspace");
            lAeroRowCount = pAeroTable.RowCount(pQFilter);
            AssignValuesInTxtSummary(lBELVEDORRowCount, lAeroRowCount, "specialuseairspace");
            // On the dump side, waypoints with usage_code G are left out; on the geodatabase side,
            // client_key UNK is left out.
            rsBELVEDOR = AeronauticalUpdateUtilities.OpenRecordSet(objADO, $"select * from {"WPT"} where usage_code NOT In ('G')");
            lBELVEDORRowCount = rsBELVEDOR.Rows.Count;
            pAeroTable = pNGAFWorkspace.OpenTable("Waypoints");
            pQFilter.WhereClause = $"{"MapID"} = 'MASTER' and {"client_key"} <> 'UNK'";
            lAeroRowCount = pAeroTable.RowCount(pQFilter);
            pQFilter.WhereClause = $"{"MAPID"} = 'MASTER'";
            AssignValuesInTxtSummary(lBELVEDORRowCount, lAeroRowCount, "Waypoints");
            rsBELVEDOR = AeronauticalUpdateUtilities.OpenRecordSet(objADO, $"select * from {"Refueling"}");
            lBELVEDORRowCount = rsBELVEDOR.Rows.Count;
            pAeroTable = pNGAFWorkspace.OpenTable("RefuelingPoints");
            // RefuelingPoints, MTRPoints and Avoidance each count MASTER rows whose client_key
            // isn't UNK, and each resets the filter afterwards.
            pQFilter.WhereClause = $"{"MAPID"} = 'MASTER' and {"client_key"} <> 'UNK'";
            lAeroRowCount = pAeroTable.RowCount(pQFilter);
            pQFilter.WhereClause = $"{"MAPID"} = 'MASTER'";
            AssignValuesInTxtSummary(lBELVEDORRowCount, lAeroRowCount, "RefuelingPoints");
            rsBELVEDOR = AeronauticalUpdateUtilities.OpenRecordSet(objADO, $"select * from {"MTR"}");
            lBELVEDORRowCount = rsBELVEDOR.Rows.Count;
            pAeroTable = pNGAFWorkspace.OpenTable("MTRPoints");
            pQFilter.WhereClause = $"{"MAPID"} = 'MASTER' and {"client_key"} <> 'UNK'";
            lAeroRowCount = pAeroTable.RowCount(pQFilter);
            pQFilter.WhereClause = $"{"MAPID"} = 'MASTER'";
            AssignValuesInTxtSummary(lBELVEDORRowCount, lAeroRowCount, "MTRPoints");
            rsBELVEDOR = AeronauticalUpdateUtilities.OpenRecordSet(objADO, $"select * from {"Avoidance"}");
            lBELVEDORRowCount = rsBELVEDOR.Rows.Count;
            pAeroTable = pNGAFWorkspace.OpenTable("Avoidance");
            pQFilter.WhereClause = $"{"MAPID"} = 'MASTER' and {"client_key"} <> 'UNK'";
            lAeroRowCount = pAeroTable.RowCount(pQFilter);
            pQFilter.WhereClause = $"{"MAPID"} = 'MASTER'";
            AssignValuesInTxtSummary(lBELVEDORRowCount, lAeroRowCount, "Avoidance");
            Cursor = Cursors.Default;
            // The difference note appears whenever bTableStillDifferent is set, which can come
            // from this run or from an earlier one.
            if (bTableStillDifferent)
            {
                MessageBox.Show(Properties.Resources.Complete + "\r\n" + Properties.Resources.DBSynchFClassDifference,
                                Properties.Resources.DB_Synch, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(Properties.Resources.Complete);
            }
        }

        /// <summary>
        /// Lets the user pick the geodatabase; cancelling leaves the previous choice in place. The
        /// Find Duplicates menu is disabled only for file system workspaces.
        /// </summary>
        private void cmdOpen_Click(object sender, EventArgs e)
        {
            m_pAeroWorkspace = m_pPLTSDesktopUtils.BrowseForWorkspace(Handle.ToInt32(),
                                                                      Properties.Resources.SelectAeroGeodatabase,
                                                                      Properties.Resources.Select, "");
            if (m_pAeroWorkspace != null)
            {
                txtAeroGDB.Text = m_pAeroWorkspace.PathName;
                if (m_pAeroWorkspace.Type == esriWorkspaceType.esriLocalDatabaseWorkspace)
                {
                    UID c = m_pAeroWorkspace.WorkspaceFactory.GetClassID();
                    // The factory's class ID string, in upper case, is compared with this GUID;
                    // other workspace types leave bIsFileGDB as it was.
                    bIsFileGDB = c.Value.ToString().ToUpper() == "{71FE75F0-EA0C-4406-873E-B7D53748AE7E}";
                    mnuFindDupes.Enabled = true;
                }
                else if (m_pAeroWorkspace.Type == esriWorkspaceType.esriFileSystemWorkspace)
                {
                    mnuFindDupes.Enabled = false;
                }
                else
                {
                    mnuFindDupes.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Lets the user pick the dump workspace; cancelling leaves the previous workspace and path
        /// in place.
        /// </summary>
        private void cmdOpenDumpFile_Click(object sender, EventArgs e)
        {
            m_pBELVEDORWorkspace = m_pPLTSDesktopUtils.BrowseForWorkspace(Handle.ToInt32(),
                                                                     Properties.Resources.SelectBELVEDOROutputDatabase,
                                                                     Properties.Resources.Select, "");
            if (m_pBELVEDORWorkspace != null)
            {
                txtNGADB.Text = m_pBELVEDORWorkspace.PathName;
            }
        }

        #region "Methods"

        /// <summary>
        /// Adds to rsOutput the dump rows whose GetClientKey value is not in pAeroKeysDict, and
        /// removes each key it does find. It then adds a DEL row for every key left over, so
        /// pAeroKeysDict is changed in place. sClass is the geodatabase table name and must match
        /// GetClientKey's cases exactly. Errors go to the shared handler, and rows added so far
        /// stay in rsOutput.
        /// </summary>
        private void WriteOutput(
            List<String> pAeroKeysDict,
            DataTable rsBELVEDOR,
            DataTable rsOutput,
            String sClass)
        {
            try
            {
                // Each row written by the ungrouped branch is logged to dbSync.log in the user log
                // folder, with a running count and its key.
                ITraceDebugger objTrace = new TraceDebuggerClass();
                objTrace.SetDebugFile(AeroLogPaths.GetUserLogPath() + "dbSync.log");
                String firstBELVEDORKey = string.Empty;
                String nextBELVEDORKey = string.Empty;
                Boolean subfeatureclass, hasMatchFound = false;
                Int32 i;
                List<String> AeroDictForStealth;
                Int32 dictIndex = 0;
                Dictionary<Int32, String> rowCollection = null;
                Dictionary<Int32, Dictionary<Int32, String>> rowColKeyed = new Dictionary<Int32, Dictionary<int, String>>();
                Int32 j;
                Int32 progressCounter = 0, rowDictCounter = 0;
                Int32 m;

                // SpecialUseAirspace and AirBoundaryArea have several dump rows per feature. Rows
                // are collected into groups of consecutive equal keys, and each group is judged as
                // a whole. This only works if rsBELVEDOR is sorted by the key parts, which the IsOutput
                // queries of GetSQLForDump do.
                if ((sClass.ToString().ToUpper() == "SPECIALUSEAIRSPACE") || (sClass.ToString().ToUpper() == "AIRBOUNDARYAREA"))
                {
                    subfeatureclass = true;

                    if ((rsBELVEDOR != null) && (rsBELVEDOR.Rows.Count != 0))
                    {
                        ProgressBar1.Minimum = 0;
                        // The maximum and the counter are both halved, so they end level: with 7
                        // rows the maximum is 3, and the last row sets 7/2 = 3.
                        ProgressBar1.Maximum = rsBELVEDOR.Rows.Count/2;
                        ProgressBar1.Value = 0;
                    }

                    if ((rsBELVEDOR != null) && (rsBELVEDOR.Rows.Count != 0))
                    {
                        // Seeding firstBELVEDORKey with the first row's key makes that row open the
                        // first group, so no empty group is flushed.
                        DataRow dr = rsBELVEDOR.Rows[0];
                        firstBELVEDORKey = GetClientKey(dr, sClass);
                    }

                    // Trace for keys A, A, B with A in pAeroKeysDict. Rows one and two form a
                    // group. Row three closes it, A is removed and nothing is written. B then
                    // starts a new group, which the check after the loop writes out because B is
                    // not in the list.
                    foreach (DataRow belvedorRow in rsBELVEDOR.Rows)
                    {
                        progressCounter = progressCounter + 1;
                        ProgressBar1.Value = progressCounter/2;
                        nextBELVEDORKey = GetClientKey(belvedorRow, sClass);
                        if (nextBELVEDORKey == firstBELVEDORKey)
                        {
                            // Each row is stored as column position to text, and rowDictCounter
                            // numbers the rows of the group from 0.
                            rowCollection = new Dictionary<Int32, String>();
                            for (j = 0; j <= rsBELVEDOR.Columns.Count - 1; j++)
                            {
                                if (!rowCollection.ContainsKey(j))
                                {
                                    rowCollection.Add(j, belvedorRow[j].ToString());
                                }
                            }
                            if (!rowColKeyed.ContainsKey(rowDictCounter))
                            {
                                rowColKeyed.Add(rowDictCounter, rowCollection);
                            }
                            rowDictCounter = rowDictCounter + 1;
                        }
                        else
                        {
                            //remove from Event Dictionary so as to ignore DelFtr
                            if (pAeroKeysDict.Contains(firstBELVEDORKey))
                            {
                                pAeroKeysDict.Remove(firstBELVEDORKey);
                            }
                            else
                            {
                                // A group whose key the geodatabase lacks is written in full, one
                                // output row per dump row.
                                var keyedDictForStealth = new List<Int32>(rowColKeyed.Keys);
                                for (i = 0; i <= rowColKeyed.Count - 1; i++)
                                {
                                    rowCollection = rowColKeyed[keyedDictForStealth[i]];
                                    DataRow dr = rsOutput.NewRow();
                                    for (j = 0; j <= rowCollection.Count - 1; j++)
                                    {
                                        // Null and empty values are left unset in the new row; the
                                        // rest are assigned as text to the matching output column.
                                        if (!Utilities.GetValueIsNull(rowCollection[j]) && rowCollection[j] != "")
                                        {
                                            // The group keeps only column positions, so the column
                                            // name is taken from rsBELVEDOR.
                                            dr[belvedorRow.Table.Columns[j].ToString()] = rowCollection[j];
                                        }
                                    }
                                    rsOutput.Rows.Add(dr);
                                }
                            }

                             // The row that closed the group starts the next group.
                             rowDictCounter = 0;
                             rowColKeyed.Clear();
                             rowCollection = new Dictionary<Int32, String>();
                             for (j = 0; j <= rsBELVEDOR.Columns.Count - 1; j++)
                             {
                                 if (!rowCollection.ContainsKey(j))
                                 {
                                     rowCollection.Add(j, belvedorRow[j].ToString());
                                 }
                             }
                             if (!rowColKeyed.ContainsKey(rowDictCounter))
                             {
                                 rowColKeyed.Add(rowDictCounter, rowCollection);
                             }
                             rowDictCounter = rowDictCounter + 1;
                           }
                            // firstBELVEDORKey now holds the key of the row just read. A different key
                            // on the next row closes the group.
                            firstBELVEDORKey = nextBELVEDORKey;
                    }
                    // The last group has no following key to close it, so it is judged here.
                    if (rowColKeyed.Count > 0)
                    {
                        // A match removes the key, so it gets no DEL row later.
                        if (pAeroKeysDict.Contains(firstBELVEDORKey))
                        {
                            pAeroKeysDict.Remove(firstBELVEDORKey);
                        }
                        else
                        {
                            foreach (Dictionary<Int32, String> lastRow in rowColKeyed.Values)
                            {
                                DataRow drLast = rsOutput.NewRow();
                                for (j = 0; j <= lastRow.Count - 1; j++)
                                {
                                    if (!Utilities.GetValueIsNull(lastRow[j]) && lastRow[j] != "")
                                    {
                                        drLast[rsBELVEDOR.Columns[j].ToString()] = lastRow[j];
                                    }
                                }
                                rsOutput.Rows.Add(drLast);
                            }
                        }
                    }

                   }
                else
                {
                    if (rsBELVEDOR != null)
                    {
                        ProgressBar1.Minimum = 0;
                        ProgressBar1.Maximum = rsBELVEDOR.Rows.Count;
                        ProgressBar1.Value = 0;
                    }
                    // A matched key is removed only when the next row is read, so a later row with
                    // the same key no longer finds it. For keys A, A with A in the list, the first
                    // row matches and the second is written out.
                    foreach (DataRow dr in rsBELVEDOR.Rows)
                    {
                        ProgressBar1.Value = ProgressBar1.Value + 1;
                        nextBELVEDORKey = GetClientKey(dr, sClass);
                        if (hasMatchFound == true)
                        {
                            if (pAeroKeysDict.Contains(firstBELVEDORKey))
                            {
                                pAeroKeysDict.Remove(firstBELVEDORKey);
                            }
                            hasMatchFound = false;
                        }
                        if (pAeroKeysDict.Contains(nextBELVEDORKey))
                        {
                            hasMatchFound = true;
                        }
                        else
                        {
                            progressCounter = progressCounter + 1;
                            DataRow drOut = rsOutput.NewRow();
                            objTrace.PrintDebug(progressCounter + " : " + nextBELVEDORKey);
                            // Values are copied by position. This relies on rsOutput having the
                            // dump query's column order: the output table was imported from the
                            // same dump table, and the query selects every column.
                            for (m = 0; m <= rsBELVEDOR.Columns.Count - 1; m++)
                            {
                                if (!Utilities.GetValueIsNull(dr[m]))
                                {
                                    drOut[m] = dr[m];
                                }
                            }
                            rsOutput.Rows.Add(drOut);
                        }
                        firstBELVEDORKey = nextBELVEDORKey;
                    }
                    // The last row's match has no following row to remove its key, so it is
                    // removed here.
                    if (hasMatchFound && pAeroKeysDict.Contains(firstBELVEDORKey))
                    {
                        pAeroKeysDict.Remove(firstBELVEDORKey);
                    }
                }
                // The key list is copied so that a null key can be written as the text NULL
                // without changing pAeroKeysDict.
                AeroDictForStealth = new List<string>(pAeroKeysDict);
                String sAeroKeyField = GetKeyField(sClass);
                for (i = 0; i <= pAeroKeysDict.Count - 1; i++)
                {
                    // Each remaining geodatabase key becomes one row with action DEL and the key
                    // in GetKeyField's column; for example, keys X and Y left over give two DEL
                    // rows.
                    DataRow DRO = rsOutput.NewRow();
                    DRO["action"] = "DEL";
                    if (Utilities.GetValueIsNull(AeroDictForStealth[i]))
                    {
                        AeroDictForStealth[i] = "NULL";
                    }
                    DRO[sAeroKeyField] = AeroDictForStealth[i];
                    // Airports and NAVAIDS DEL rows also get a fixed symbol or usage_cd value.
                    if (sClass.ToString().ToUpper() == "AIRPORTS")
                    {
                        DRO["symbol"] = "A";
                    }
                    else if (sClass.ToString().ToUpper() == "NAVAIDS")
                    {
                        DRO["usage_cd"] = "B";
                    }
                    rsOutput.Rows.Add(DRO);
                }
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(base.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Names the output column that receives the key on DEL rows. The geodatabase table name is
        /// matched case-insensitively, and an unlisted name gives null.
        /// </summary>
        private String GetKeyField(object sClass)
        {
            try
            {
                switch (sClass.ToString().ToUpper())
                {
                    case "AIRPORTS":
                        return "wac_innr";

                    case "ATSROUTES":
                        return "ats_ident";

                    case "AIRBOUNDARYAREA":
                        return "icao_rgn";

                    case "NAVAIDS":
                        return "nav_ident";

                    case "WAYPOINTS":
                        return "wpt_ident";

                    case "HOLDINGPATTERN":
                        return "wpt_ident";

                    case "ORTCA":
                        return "wac";

                    case "SPECIALUSEAIRSPACE":
                        return "suas_ident";

                    case "CHARTNOTES":
                        return "rec_id";

                    case "REFUELINGPOINTS":
                        return "air_ref_ident";

                    case "MTRPOINTS":
                        return "mtr_ident";

                    case "AVOIDANCE":
                        return "Type";
                }
                return null;
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
                return null;
            }
        }

        /// <summary>
        /// Builds the dump-side key compared with the geodatabase client_key by joining field
        /// values, trimmed for every class except Airports. Waypoints with wpt_ident ABC and
        /// wpt_country XY give ABCXY. Names are matched case-sensitively, so sClass must be spelled
        /// as GetTableName returns it; any other spelling gives null.
        /// </summary>
        private String GetClientKey(DataRow rs, String sClass)
        {
            try
            {
                string sClientKey = string.Empty;
                switch (sClass.ToString())
                {
                    case "Airports":
                        return rs["wac_innr"].ToString();

                    case "ATSRoutes":
                        return rs["ats_ident"].ToString().Trim() + rs["ats_type"].ToString().Trim() +
                               rs["wpt1_ident"].ToString().Trim() +
                               rs["wpt1_country"].ToString().Trim() + rs["wpt2_ident"].ToString().Trim() +
                               rs["wpt2_country"].ToString().Trim();

                    case "AirBoundaryArea":
                        return rs["icao_rgn"].ToString().Trim() + rs["bdry_ident"].ToString().Trim();

                    case "NAVAIDS":
                        return rs["nav_ident"].ToString().Trim() + rs["ctry"].ToString().Trim() +
                               rs["nav_key_cd"].ToString().Trim() +
                               rs["nav_type"].ToString().Trim();

                    case "Waypoints":
                        return rs["wpt_ident"].ToString().Trim() + rs["wpt_country"].ToString().Trim();

                    case "HoldingPattern":
                        return rs["wpt_ident"].ToString().Trim() + rs["wpt_country"].ToString().Trim() +
                               rs["dup"].ToString().Trim();

                    case "ORTCA":
                        return rs["wac_cell"].ToString().Trim() + rs["wac"].ToString().Trim();

                    case "SpecialUseAirspace":
                        return rs["suas_ident"].ToString().Trim() + rs["suas_sctr"].ToString().Trim();

                    case "CHART":
                        return rs["rec_id"].ToString().Trim();

                    case "RefuelingPoints":
                        return rs["air_ref_ident"].ToString().Trim() + rs["direc"].ToString().Trim() +
                               rs["point_seq"].ToString().Trim();

                    case "MTRPoints":
                        return rs["mtr_route_type"].ToString().Trim() + rs["mtr_ident"].ToString().Trim() +
                               rs["point_id"].ToString().Trim() +
                               rs["country"].ToString().Trim() + rs["next_pt"].ToString().Trim();

                    case "Avoidance":
                        // The prefix comes from the type text: NUCLEAR POWER PLANTS gives POWER,
                        // RADIOACTIVE WASTE SITES gives WASTE, and anything else gives OTHER.
                        // seq_num follows, so a power plant with seq_num 12 gives POWER12.
                        if (rs["type"].ToString().Trim() == "NUCLEAR POWER PLANTS")
                        {
                            return "POWER" + rs["seq_num"].ToString().Trim();
                        }
                        if (rs["type"].ToString().Trim() == "RADIOACTIVE WASTE SITES")
                        {
                            return "WASTE" + rs["seq_num"].ToString().Trim();
                        }
                        return "OTHER" + rs["seq_num"].ToString().Trim();

                    case "ChartNotes":
                        return rs["rec_id"].ToString().Trim();
                }
                return null;
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
                return null;
            }
        }

        /// <summary>
        /// Maps a dump table name, matched case-insensitively, to the geodatabase name the other
        /// helpers expect; for example, SUAS gives SpecialUseAirspace. Unlisted names give null.
        /// </summary>
        public String GetTableName(String ClassName)
        {
            try
            {
                switch (ClassName.ToString().ToUpper())
                {
                    case "ARPT":
                        return "Airports";

                    case "ATS":
                        return "ATSRoutes";

                    case "BDRY":
                        return "AirBoundaryArea";

                    case "HOLDING":
                        return "HoldingPattern";

                    case "NAV":
                        return "NAVAIDS";

                    case "WPT":
                        return "Waypoints";

                    case "ORTCA":
                        return "ORTCA";

                    case "SUAS":
                        return "SpecialUseAirspace";

                    case "CHART":
                        return "ChartNotes";

                    case "REFUELING":
                        return "RefuelingPoints";

                    case "MTR":
                        return "MTRPoints";

                    case "AVOIDANCE":
                        return "Avoidance";
                }
                return null;
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the dump query for a geodatabase table name, matched case-insensitively. With
        /// IsOutput set, AirBoundaryArea and SpecialUseAirspace return full rows sorted by their
        /// key parts, as WriteOutput's grouping needs; without it they return one key per group.
        /// Unlisted names give an empty string, and a failure gives null.
        /// </summary>
        public string GetSQLForDump(string sClass, bool IsOutput = false)
        {
            try
            {
                switch (sClass.ToString().ToUpper())
                {
                    case "AIRPORTS":
                        return
                            $"select * from {"ARPT"} where ({"symbol"} = 'H' or {"symbol"} = 'J' or {"symbol"} = 'K' or {"symbol"} = 'L' or {"symbol"} = 'A' or {"symbol"} = 'B' or {"symbol"} = 'C' or {"symbol"} = 'D')";
                    case "ATSROUTES":
                        return $"select * from {"ATS"}";
                    case "AIRBOUNDARYAREA":
                        if (IsOutput)
                            return
                                $"select * from {"BDRY"} where ({"subgroup"} <> '2' and {"subgroup"} <> '1' and {"subgroup"} <> '3') Or isNull({"subgroup"}) order by {"icao_rgn"}, {"bdry_ident"}";
                        return
                            $"select {"icao_rgn"} & {"bdry_ident"} as sID from {"BDRY"} group by {"icao_rgn"} & {"bdry_ident"} order by {"bdry_ident"}";
                    case "NAVAIDS":
                        return $"select * from {"NAV"}";
                    case "WAYPOINTS":
                        return
                            $"select * from {"WPT"} where {"usage_code"} <> 'P' and {"usage_code"} <> 'E' and {"usage_code"} <> 'G' and {"usage_code"} <> 'S'";
                    case "HOLDINGPATTERN":
                        return $"select * from {"Holding"}";
                    case "ORTCA":
                        return $"select * from {"ORTCA"}";
                    case "SPECIALUSEAIRSPACE":
                        if (IsOutput)
                            return $"select * from {"SUAS"} order by {"suas_ident"}, {"suas_sctr"}";
                        return
                            $"select {"suas_ident"}, {"suas_sctr"} as sID from {"SUAS"} group by sID order by sID";
                    case "CHARTNOTES":
                        return $"select * from {"CHART"}";
                    case "REFUELINGPOINTS":
                        return
                            $"select * from {"Refueling"} order by {"air_ref_ident"}, {"direc"}, {"point_seq"}";
                    case "MTRPOINTS":
                        return
                            $"select * from {"MTR"} order by {"mtr_route_type"}, {"mtr_ident"}, {"SeqNo"}";
                    case "AVOIDANCE":
                        return $"select * from {"Avoidance"} order by {"seq_num"}";
                }
                return "";
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
                return null;
            }
        }

        /// <summary>
        /// Runs ALTER TABLE on the output database to set the key column of a dump-named table to
        /// Text(50) before rows are written; for BDRY that is alter table BDRY Alter column
        /// icao_rgn Text(50). Names with no listed field change nothing and still return true.
        /// False means the statement failed, and cmdAnalyze_Click then skips the table.
        /// </summary>
        private Boolean FixFieldSize(OleDbConnection db, String sClass)
        {
            try
            {
                String fldName = string.Empty;

                switch (sClass.ToString().ToUpper())
                {
                    case "ARPT":
                        fldName = "wac_innr";
                        break;
                    case "ATS":
                        fldName = "ats_ident";
                        break;
                    case "BDRY":
                        fldName = "icao_rgn";
                        break;
                    case "NAV":
                        fldName = "nav_ident";
                        break;
                    case "WPT":
                        fldName = "wpt_ident";
                        break;
                    case "SUAS":
                        fldName = "suas_ident";
                        break;
                    case "ORTCA":
                        fldName = "wac";
                        break;
                    case "HOLDING":
                        fldName = "wpt_ident";
                        break;
                    case "CHART":
                        fldName = "rec_id";
                        break;
                    case "REFUELING":
                        fldName = "air_ref_ident";
                        break;
                    case "MTR":
                        fldName = "mtr_ident";
                        break;
                    case "AVOIDANCE":
                        fldName = "type";
                        break;
                }
                if (!string.IsNullOrEmpty(fldName))
                {
                    String sSQL = "alter table " + sClass + " Alter column " + fldName + " Text(50)";
                    var objSQLCMD = new OleDbCommand(sSQL, db);
                    objSQLCMD.ExecuteNonQuery();
                }

                return true;
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
                return false;
            }
        }

        /// <summary>
        /// Logs the duplicated client_key values of TableName to File in the user log folder and
        /// opens the log in Notepad when any are found. On a file geodatabase Sql is ignored: all
        /// rows of m_sMapID (of every map when it is empty) are read, and a key seen a second time is a duplicate. Elsewhere Sql
        /// already returns only duplicated keys, so each distinct key read is listed.
        /// </summary>
        private void FindDupes(String Sql, String Fields, String File, String TableName)
        {
            // Declared outside the try so the finally block can release the cursor and any last
            // row, even after a failure.
            IRow pRow = null;
            ICursor pCursor = null;
            try
            {
                ITraceDebugger pTrace = new TraceDebuggerClass();
                string sLogFile = AeroLogPaths.GetUserLogPath();
                // The log is cleared and tracing turned on before the header is written, so each
                // search starts a fresh file.
                pTrace.SetDebugFile(sLogFile + File);
                pTrace.ClearDebugFile();
                pTrace.TurnOn();
                pTrace.PrintDebug(TableName.ToString().ToUpper() + "\r\n**********************************************");
                var pFWorkspace = (IFeatureWorkspace) (m_pAeroWorkspace);
                ITable pTable = pFWorkspace.OpenTable(TableName);
                IQueryFilter pQFilter = new QueryFilter();
                // Only client_key is fetched.
                pQFilter.SubFields = Fields;
                // On a file geodatabase the passed SQL is replaced by a MapID filter, or none when
                // m_sMapID is empty. ATSRoutes and ORTCA get the same extra conditions the menu
                // subqueries use. For map M1 on ATSRoutes this gives MapID = 'M1' AND fc_subtype
                // <> 7 and fc_subtype <> 8.
                String sWhereSql = bIsFileGDB
                                       ? (m_sMapID != "" ? $"{"MapID"} = '{m_sMapID}'" : "")
                                       : Sql;
                if (bIsFileGDB)
                {
                    switch (TableName)
                    {
                        case "ATSRoutes":
                            sWhereSql = (sWhereSql == "" ? "" : sWhereSql + " AND ") + $"{"fc_subtype"} <> 7 and {"fc_subtype"} <> 8";
                            break;
                        case "ORTCA":
                            sWhereSql = (sWhereSql == "" ? "" : sWhereSql + " AND ") + $"{"DegreeSpacing"} = {0}";
                            break;
                    }
                }
                pQFilter.WhereClause = sWhereSql;
                // A non-recycling cursor returns a new row object each time, and each is released
                // once its key is read.
                pCursor = pTable.Search(pQFilter, false);
                var lstDupes = new List<String>();
                pRow = pCursor.NextRow();
                Int32 iClientKeyField = -1;
                var lstFinder = new List<string>();

                if (pRow != null)
                {
                    // The field index is looked up once, from the first row, and reused for every
                    // row.
                    iClientKeyField = pRow.Fields.FindField("client_key");
                }

                while (pRow != null)
                {
                    if (bIsFileGDB)
                    {
                        // Here a key counts as a duplicate on its second sighting: keys K1, K2,
                        // K1, K1 list K1 once.
                        if (!lstFinder.Contains(pRow.get_Value(iClientKeyField).ToString()))
                        {
                            lstFinder.Add(pRow.get_Value(iClientKeyField).ToString());
                        }
                        else
                        {
                            if (!lstDupes.Contains(pRow.get_Value(iClientKeyField).ToString()))
                            {
                                lstDupes.Add(pRow.get_Value(iClientKeyField).ToString());
                            }
                        }
                    }
                    else
                    {
                        // The SQL already limited rows to duplicated keys, so each distinct key
                        // read is logged.
                        if (!lstDupes.Contains(pRow.get_Value(iClientKeyField).ToString()))
                        {
                            lstDupes.Add(pRow.get_Value(iClientKeyField).ToString());
                        }
                    }
                    if (pRow != null)
                    {
                        Marshal.ReleaseComObject(pRow);
                        pRow = null;
                    }
                    pRow = pCursor.NextRow();
                }
                if (lstDupes.Count > 0)
                {
                    pTrace.PrintDebug(string.Format("{0} duplicate features found in {1}", lstDupes.Count,
                                                    TableName));
                    foreach (String s in lstDupes)
                    {
                        pTrace.PrintDebug(s);
                    }

                    // The log opens in Notepad only when duplicates were found; otherwise a
                    // message box says there are none.
                    var proc = new Process();
                    proc.StartInfo.FileName = "notepad.exe";
                    proc.StartInfo.Arguments = sLogFile + File;
                    proc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    proc.Start();
                }
                else
                {
                    MessageBox.Show("No Duplicate Features Found for " + TableName.ToString(), "Find Duplicates",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                pTrace.TurnOff();
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                if (pCursor != null)
                {
                    Marshal.ReleaseComObject(pCursor);
                    pCursor = null;
                }
                if (pRow != null)
                {
                    Marshal.ReleaseComObject(pRow);
                    pRow = null;
                }
            }
        }

        /// <summary>
        /// Asks for a map ID and, on OK, logs duplicate AirBoundaryArea client_key values of that
        /// map, or of all maps when the box is empty. The subquery picks keys with more than one
        /// row, restricted to the same MapID when one is given.
        /// </summary>
        private void mnuFindDupeBdry_Click(object sender, EventArgs e)
        {
            try
            {
                String sSQL;
                var frm = new frmInputMapID(m_pAeroWorkspace, "AirBoundaryArea")
                              {Icon = Icon.Clone() as Icon, ShowIcon = true};
                frm.ShowDialog();
                // m_sMapID is stored even when the dialog is cancelled. Doubling quotes keeps a
                // map ID such as O'X a valid literal in both the subquery and FindDupes' file
                // geodatabase filter.
                m_sMapID = frm.cboMapID.Text.Replace("'", "''");
                if (frm.g_bOK)
                {
                    if (m_sMapID != "")
                    {
                        sSQL =
                            $"{"MAPID"} = '{m_sMapID}' and {"client_key"} in (select {"client_key"} From {"AirBoundaryArea"} where {"MAPID"} = '{m_sMapID}' group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "BDRY"),
                                  "AirBoundaryArea");
                    }
                    else
                    {
                        sSQL =
                            $"{"client_key"} in (select {"client_key"} From {"AirBoundaryArea"} group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "BDRY"),
                                  "AirBoundaryArea");
                    }
                    // The dialog is closed explicitly only on OK.
                    frm.Close();
                }
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Same steps as the boundary search, for Airports, with ARPT in the log name.
        /// </summary>
        private void mnuFindDupeArpt_Click(object sender, EventArgs e)
        {
            try
            {
                String sSQL = String.Empty;
                var frm = new frmInputMapID(m_pAeroWorkspace, "Airports")
                              {Icon = Icon.Clone() as Icon, ShowIcon = true};
                {
                    frm.ShowDialog();
                    m_sMapID = frm.cboMapID.Text.Replace("'", "''");
                    if (frm.g_bOK)
                    {
                        if (m_sMapID != "")
                        {
                            sSQL =
                                $"{"MAPID"} = '{m_sMapID}' and {"client_key"} in (select {"client_key"} From {"Airports"} where {"MAPID"} = '{m_sMapID}' group by {"client_key"} having count(*)>1)";
                            FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "ARPT"),
                                      "Airports");
                        }
                        else
                        {
                            sSQL =
                                $"{"client_key"} in (select {"client_key"} From {"Airports"} group by {"client_key"} having count(*)>1)";
                            FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "ARPT"),
                                      "Airports");
                        }
                        frm.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Same steps for ATSRoutes; the subquery also leaves out fc_subtype 7 and 8, as the
        /// analysis and summary do.
        /// </summary>
        private void mnuFindDupeAts_Click(object sender, EventArgs e)
        {
            try
            {
                String sSQL = String.Empty;
                var frm = new frmInputMapID(m_pAeroWorkspace, "ATSRoutes")
                              {Icon = Icon.Clone() as Icon, ShowIcon = true};
                frm.ShowDialog();
                m_sMapID = frm.cboMapID.Text.Replace("'", "''");
                if (frm.g_bOK)
                {
                    if (m_sMapID != "")
                    {
                        sSQL =
                            $"{"MAPID"} = '{m_sMapID}' and {"client_key"} in (select {"client_key"} From {"ATSRoutes"} where {"MAPID"} = '{m_sMapID}' and {"fc_subtype"} <> 7 and {"fc_subtype"} <> 8 group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "ATS"),
                                  "ATSRoutes");
                    }
                    else
                    {
                        sSQL =
                            $"{"client_key"} in (select {"client_key"} From {"ATSRoutes"} where {"fc_subtype"} <> 7 and {"fc_subtype"} <> 8 group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "ATS"),
                                  "ATSRoutes");
                    }
                    frm.Close();
                }
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// ChartNotes is searched over all maps without a map dialog. On a file geodatabase,
        /// FindDupes still applies whatever m_sMapID the last map dialog left.
        /// </summary>
        private void mnuFindDupeChartNotes_Click(object sender, EventArgs e)
        {
            try
            {
                String sSQL = String.Empty;
                sSQL =
                    $"{"client_key"} in (select {"client_key"} From {"ChartNotes"} group by {"client_key"} having count(*)>1)";
                FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "ChartNotes"),
                          "ChartNotes");
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Same steps for NAVAIDS, with NAV in the log name.
        /// </summary>
        private void mnuFindDupeNav_Click(object sender, EventArgs e)
        {
            try
            {
                String sSQL = String.Empty;
                var frm = new frmInputMapID(m_pAeroWorkspace, "NAVAIDS")
                              {Icon = Icon.Clone() as Icon, ShowIcon = true};
                frm.ShowDialog();
                m_sMapID = frm.cboMapID.Text.Replace("'", "''");
                if (frm.g_bOK)
                {
                    if (m_sMapID != "")
                    {
                        sSQL =
                            $"{"MAPID"} = '{m_sMapID}' and {"client_key"} in (select {"client_key"} From {"NAVAIDS"} where {"MAPID"} = '{m_sMapID}' group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "NAV"),
                                  "NAVAIDS");
                    }
                    else
                    {
                        sSQL =
                            $"{"client_key"} in (select {"client_key"} From {"NAVAIDS"} group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "NAV"),
                                  "NAVAIDS");
                    }
                    frm.Close();
                }
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Same steps for HoldingPattern, with Holding in the log name.
        /// </summary>
        private void mnuFindDupeHolding_Click(object sender, EventArgs e)
        {
            try
            {
                String sSQL = String.Empty;
                var frm = new frmInputMapID(m_pAeroWorkspace, "HoldingPattern")
                              {Icon = Icon.Clone() as Icon, ShowIcon = true};
                frm.ShowDialog();
                m_sMapID = frm.cboMapID.Text.Replace("'", "''");
                if (frm.g_bOK)
                {
                    if (m_sMapID != "")
                    {
                        sSQL =
                            $"{"MAPID"} = '{m_sMapID}' and {"client_key"} in (select {"client_key"} From {"HoldingPattern"} where {"MAPID"} = '{m_sMapID}' group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "Holding"),
                                  "HoldingPattern");
                    }
                    else
                    {
                        sSQL =
                            $"{"client_key"} in (select {"client_key"} From {"HoldingPattern"} group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "Holding"),
                                  "HoldingPattern");
                    }
                    frm.Close();
                }
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Same steps for ORTCA; only rows with DegreeSpacing 0 are considered.
        /// </summary>
        private void mnuFindDupeOrtca_Click(object sender, EventArgs e)
        {
            try
            {
                String sSQL = String.Empty;
                var frm = new frmInputMapID(m_pAeroWorkspace, "ORTCA") {Icon = Icon.Clone() as Icon, ShowIcon = true};
                frm.ShowDialog();
                m_sMapID = frm.cboMapID.Text.Replace("'", "''");
                if (frm.g_bOK)
                {
                    if (m_sMapID != "")
                    {
                        sSQL =
                            $"{"MAPID"} = '{m_sMapID}' and {"client_key"} in (select {"client_key"} From {"ORTCA"} where {"MAPID"} = '{m_sMapID}' and {"DegreeSpacing"} = {0} group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "ORTCA"),
                                  "ORTCA");
                    }
                    else
                    {
                        sSQL =
                            $"{"client_key"} in (select {"client_key"} From {"ORTCA"} where {"DegreeSpacing"} = {0} group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "ORTCA"),
                                  "ORTCA");
                    }
                    frm.Close();
                }
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Same steps for SpecialUseAirspace, with SUAS in the log name.
        /// </summary>
        private void mnuFindDupeSuas_Click(object sender, EventArgs e)
        {
            try
            {
                String sSQL = String.Empty;
                var frm = new frmInputMapID(m_pAeroWorkspace, "SpecialUseAirspace")
                              {Icon = Icon.Clone() as Icon, ShowIcon = true};
                frm.ShowDialog();
                m_sMapID = frm.cboMapID.Text.Replace("'", "''");
                if (frm.g_bOK)
                {
                    if (m_sMapID != "")
                    {
                        sSQL =
                            $"{"MAPID"} = '{m_sMapID}' and {"client_key"} in (select {"client_key"} From {"SpecialUseAirspace"} where {"MAPID"} = '{m_sMapID}' group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "SUAS"),
                                  "SpecialUseAirspace");
                    }
                    else
                    {
                        sSQL =
                            $"{"client_key"} in (select {"client_key"} From {"SpecialUseAirspace"} group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "SUAS"),
                                  "SpecialUseAirspace");
                    }
                    frm.Close();
                }
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Same steps for Waypoints, with WPT in the log name.
        /// </summary>
        private void mnuFindDupeWpt_Click(object sender, EventArgs e)
        {
            try
            {
                String sSQL = String.Empty;
                var frm = new frmInputMapID(m_pAeroWorkspace, "Waypoints") {Icon = Icon.Clone() as Icon, ShowIcon = true};
                frm.ShowDialog();
                m_sMapID = frm.cboMapID.Text.Replace("'", "''");
                if (frm.g_bOK)
                {
                    if (m_sMapID != "")
                    {
                        sSQL =
                            $"{"MAPID"} = '{m_sMapID}' and {"client_key"} in (select {"client_key"} From {"Waypoints"} where {"MAPID"} = '{m_sMapID}' group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "WPT"),
                                  "Waypoints");
                    }
                    else
                    {
                        sSQL =
                            $"{"client_key"} in (select {"client_key"} From {"Waypoints"} group by {"client_key"} having count(*)>1)";
                        FindDupes(sSQL, "client_key", string.Format(Properties.Resources.N_Synch_log, "WPT"),
                                  "Waypoints");
                    }
                    frm.Close();
                }
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosed, which drops the workspace references.
            this.Close();
        }

        /// <summary>
        /// Appends one block per class to txtSummary: a blank line, the class name, a dash line and
        /// the two labelled counts. Unequal counts set bTableStillDifferent.
        /// </summary>
        private void AssignValuesInTxtSummary(Int32 lBELVEDORRowCount, Int32 lAeroRowCount, String FCName)
        {
            txtSummary.Text = txtSummary.Text + "\r\n\r\n" + FCName;
            txtSummary.Text = txtSummary.Text + "\r\n" + Properties.Resources.MultiDash;
            txtSummary.Text = txtSummary.Text + "\r\n" + Properties.Resources.NGADB + lBELVEDORRowCount.ToString();
            txtSummary.Text = txtSummary.Text + "\r\n" + Properties.Resources.AeroDB + lAeroRowCount.ToString();
            if (lBELVEDORRowCount != lAeroRowCount)
            {
                bTableStillDifferent = true;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. tableLayoutPanel1 inside groupBox1 stacks the path boxes with their
        /// browse buttons, the summary box and the progress bar, and tableLayoutPanel2 holds
        /// Summary and Analyze. Each File and Find Duplicates menu item is wired to its handler,
        /// and Load and FormClosed are hooked at the end.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDBSynch));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ProgressBar1 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSummary = new System.Windows.Forms.TextBox();
            this.txtAeroGDB = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmdOpen = new System.Windows.Forms.Button();
            this.cmdOpenDumpFile = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtNGADB = new System.Windows.Forms.TextBox();
            this.cmdAnalyze = new System.Windows.Forms.Button();
            this.cmdSummary = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFindDupes = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFindDupeBdry = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFindDupeArpt = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFindDupeAts = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFindDupeChartNotes = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFindDupeNav = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFindDupeHolding = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFindDupeOrtca = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFindDupeSuas = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFindDupeWpt = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.ProgressBar1, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtSummary, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.txtAeroGDB, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.cmdOpen, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cmdOpenDumpFile, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtNGADB, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ProgressBar1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.ProgressBar1, 2);
            resources.ApplyResources(this.ProgressBar1, "ProgressBar1");
            this.ProgressBar1.Name = "ProgressBar1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 2);
            this.label1.Name = "label1";
            // 
            // txtSummary
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtSummary, 2);
            resources.ApplyResources(this.txtSummary, "txtSummary");
            this.txtSummary.Name = "txtSummary";
            // 
            // txtAeroGDB
            // 
            resources.ApplyResources(this.txtAeroGDB, "txtAeroGDB");
            this.txtAeroGDB.Name = "txtAeroGDB";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.tableLayoutPanel1.SetColumnSpan(this.label3, 2);
            this.label3.Name = "label3";
            // 
            // cmdOpen
            // 
            resources.ApplyResources(this.cmdOpen, "cmdOpen");
            this.cmdOpen.Name = "cmdOpen";
            this.cmdOpen.UseVisualStyleBackColor = true;
            this.cmdOpen.Click += new System.EventHandler(this.cmdOpen_Click);
            // 
            // cmdOpenDumpFile
            // 
            resources.ApplyResources(this.cmdOpenDumpFile, "cmdOpenDumpFile");
            this.cmdOpenDumpFile.Name = "cmdOpenDumpFile";
            this.cmdOpenDumpFile.UseVisualStyleBackColor = true;
            this.cmdOpenDumpFile.Click += new System.EventHandler(this.cmdOpenDumpFile_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.tableLayoutPanel1.SetColumnSpan(this.label2, 2);
            this.label2.Name = "label2";
            // 
            // txtNGADB
            // 
            resources.ApplyResources(this.txtNGADB, "txtNGADB");
            this.txtNGADB.Name = "txtNGADB";
            // 
            // cmdAnalyze
            // 
            resources.ApplyResources(this.cmdAnalyze, "cmdAnalyze");
            this.cmdAnalyze.Name = "cmdAnalyze";
            this.cmdAnalyze.UseVisualStyleBackColor = true;
            this.cmdAnalyze.Click += new System.EventHandler(this.cmdAnalyze_Click);
            // 
            // cmdSummary
            // 
            resources.ApplyResources(this.cmdSummary, "cmdSummary");
            this.cmdSummary.Name = "cmdSummary";
            this.cmdSummary.UseVisualStyleBackColor = true;
            this.cmdSummary.Click += new System.EventHandler(this.cmdSummary_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.mnuFindDupes});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExit});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            resources.ApplyResources(this.mnuExit, "mnuExit");
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuFindDupes
            // 
            this.mnuFindDupes.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFindDupeBdry,
            this.mnuFindDupeArpt,
            this.mnuFindDupeAts,
            this.mnuFindDupeChartNotes,
            this.mnuFindDupeNav,
            this.mnuFindDupeHolding,
            this.mnuFindDupeOrtca,
            this.mnuFindDupeSuas,
            this.mnuFindDupeWpt});
            resources.ApplyResources(this.mnuFindDupes, "mnuFindDupes");
            this.mnuFindDupes.Name = "mnuFindDupes";
            // 
            // mnuFindDupeBdry
            // 
            this.mnuFindDupeBdry.Name = "mnuFindDupeBdry";
            resources.ApplyResources(this.mnuFindDupeBdry, "mnuFindDupeBdry");
            this.mnuFindDupeBdry.Click += new System.EventHandler(this.mnuFindDupeBdry_Click);
            // 
            // mnuFindDupeArpt
            // 
            this.mnuFindDupeArpt.Name = "mnuFindDupeArpt";
            resources.ApplyResources(this.mnuFindDupeArpt, "mnuFindDupeArpt");
            this.mnuFindDupeArpt.Click += new System.EventHandler(this.mnuFindDupeArpt_Click);
            // 
            // mnuFindDupeAts
            // 
            this.mnuFindDupeAts.Name = "mnuFindDupeAts";
            resources.ApplyResources(this.mnuFindDupeAts, "mnuFindDupeAts");
            this.mnuFindDupeAts.Click += new System.EventHandler(this.mnuFindDupeAts_Click);
            // 
            // mnuFindDupeChartNotes
            // 
            this.mnuFindDupeChartNotes.Name = "mnuFindDupeChartNotes";
            resources.ApplyResources(this.mnuFindDupeChartNotes, "mnuFindDupeChartNotes");
            this.mnuFindDupeChartNotes.Click += new System.EventHandler(this.mnuFindDupeChartNotes_Click);
            // 
            // mnuFindDupeNav
            // 
            this.mnuFindDupeNav.Name = "mnuFindDupeNav";
            resources.ApplyResources(this.mnuFindDupeNav, "mnuFindDupeNav");
            this.mnuFindDupeNav.Click += new System.EventHandler(this.mnuFindDupeNav_Click);
            // 
            // mnuFindDupeHolding
            // 
            this.mnuFindDupeHolding.Name = "mnuFindDupeHolding";
            resources.ApplyResources(this.mnuFindDupeHolding, "mnuFindDupeHolding");
            this.mnuFindDupeHolding.Click += new System.EventHandler(this.mnuFindDupeHolding_Click);
            // 
            // mnuFindDupeOrtca
            // 
            this.mnuFindDupeOrtca.Name = "mnuFindDupeOrtca";
            resources.ApplyResources(this.mnuFindDupeOrtca, "mnuFindDupeOrtca");
            this.mnuFindDupeOrtca.Click += new System.EventHandler(this.mnuFindDupeOrtca_Click);
            // 
            // mnuFindDupeSuas
            // 
            this.mnuFindDupeSuas.Name = "mnuFindDupeSuas";
            resources.ApplyResources(this.mnuFindDupeSuas, "mnuFindDupeSuas");
            this.mnuFindDupeSuas.Click += new System.EventHandler(this.mnuFindDupeSuas_Click);
            // 
            // mnuFindDupeWpt
            // 
            this.mnuFindDupeWpt.Name = "mnuFindDupeWpt";
            resources.ApplyResources(this.mnuFindDupeWpt, "mnuFindDupeWpt");
            this.mnuFindDupeWpt.Click += new System.EventHandler(this.mnuFindDupeWpt_Click);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.cmdAnalyze, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.cmdSummary, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // frmDBSynch
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel3);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmDBSynch";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDBSynch_FormClosed);
            this.Load += new System.EventHandler(this.frmDBSynch_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private GroupBox groupBox1;
        private Button cmdAnalyze;
        private Button cmdSummary;
        private Label label3;
        private Button cmdOpenDumpFile;
        /// <summary>
        /// Path of the dump workspace; Analyze uses it both as the import source and to place
        /// sync_output.mdb.
        /// </summary>
        private TextBox txtNGADB;
        private Label label2;
        private Button cmdOpen;
        /// <summary>
        /// Path of the geodatabase, filled by cmdOpen_Click and only checked for being empty.
        /// </summary>
        private TextBox txtAeroGDB;
        private Label label1;
        /// <summary>
        /// Receives the per-table progress text of Analyze and the count blocks of Summary.
        /// </summary>
        private TextBox txtSummary;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        /// <summary>
        /// Shared by every loop that reports progress; each loop sets its own range first.
        /// </summary>
        private ProgressBar ProgressBar1;
        private ToolStripMenuItem mnuExit;
        /// <summary>
        /// Enabled or disabled by cmdOpen_Click according to the workspace type.
        /// </summary>
        private ToolStripMenuItem mnuFindDupes;
        private ToolStripMenuItem mnuFindDupeBdry;
        private ToolStripMenuItem mnuFindDupeArpt;
        private ToolStripMenuItem mnuFindDupeAts;
        private ToolStripMenuItem mnuFindDupeChartNotes;
        private ToolStripMenuItem mnuFindDupeNav;
        private ToolStripMenuItem mnuFindDupeHolding;
        private ToolStripMenuItem mnuFindDupeOrtca;
        private ToolStripMenuItem mnuFindDupeSuas;
        private ToolStripMenuItem mnuFindDupeWpt;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
    }
}
