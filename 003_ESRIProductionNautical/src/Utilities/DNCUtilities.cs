/*
 * Static helpers for DNC notes editing in ArcMap. They find tables in a geodatabase workspace,
 * read and write note text held in blob fields by way of temporary files, and merge chart scale
 * codes. NoteExistsInNotesTable finds a note's global id by comparing text read through GetFile.
 * ConflateNoteToFeatureScale takes such an id and uses ConflateScalesTogether to widen that note's
 * LIBRARY_CHART_TYPE so it covers a feature's scale. The class holds no instance state; it shares
 * only constants for field names, unit names and form sizes, and several lookups swallow
 * exceptions and return false or null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geoprocessor;

using ESRI.Production.Engine;


namespace ESRI.Production.Nautical.Utilities
{
    /// <summary>
    /// The fixed Guid gives the class a stable identity when it is exposed to COM.
    /// </summary>
    [Guid("9DB0D507-FA7F-4E23-98D4-F4AE5AF150F9")]
    public class DNCUtilities
    {
        public const int cMinWidth = 5100; //Default minimum width of the form
        public const int cMinHeight = 2445; //Default minimum height of the form
        /// <summary>
        /// Values 1 to 4 are single chart scales, ordered from harbor to general. Values 5 to 10
        /// each name a run from the first scale to the second. ConflateScalesTogether reads
        /// HARBOR_COASTAL, for example, as harbor, approach and coastal together.
        /// </summary>
        public enum DNCScale
        {
            HARBOR = 1,
            APPROACH = 2,
            COASTAL = 3,
            GENERAL = 4,
            HARBOR_APPROACH = 5,
            HARBOR_COASTAL = 6,
            HARBOR_GENERAL = 7,
            APPROACH_COASTAL = 8,
            APPROACH_GENERAL = 9,
            COASTAL_GENERAL = 10
        }
        //Distance Units
        public const string c_sInches = "inches";
        public const string c_sFeet = "feet";
        public const string c_sYards = "yards";
        public const string c_sMiles = "miles";
        public const string c_sNauticalMiles = "nautical miles";
        public const string c_sMeters = "meters";
        public const string c_sKilometers = "kilometers";

        private const string m_sDBS_FC_VVT_FCFieldName = "FEATURECLASS";
        /// <summary>
        /// CheckForTables rejects a DBS_FC_VVT table that lacks this field.
        /// </summary>
        private const string m_sDBS_FC_VVT_NotesTableFieldName = "NOTESTABLE";
        /// <summary>
        /// GetFile reads this blob field when the row has it, and otherwise falls back to the first
        /// blob field it meets.
        /// </summary>
        private const string m_sNotesTable_NotesFieldName = "NOTES";
        
        #region 1648737: Added from DNC Editor (DNCUtilities) v1.0
        /* Zooms to DNC feature in arcmap */
        public static void ZoomToFeature(IMxDocument doc, IGeometry geom)
        {
            IEnvelope envelope = geom.Envelope.Envelope;
            // Points and straight horizontal or vertical lines give a zero-width or zero-height
            // envelope, which expanding cannot fix. Instead, a window one sixteenth the size of
            // the current view is centred on the geometry. A 1600 x 800 view becomes 100 x 50, and
            // a zero dimension becomes 0.01.
            if (envelope.Width == 0 || envelope.Height == 0 || envelope.IsEmpty)
            {
                envelope = doc.ActiveView.Extent;
                envelope.Width = (envelope.Width == 0) ? 0.01 : envelope.Width / 16;
                envelope.Height = (envelope.Height == 0) ? 0.01 : envelope.Height / 16;
                IArea area = geom.Envelope as IArea;
                envelope.CenterAt(area.Centroid);
            }
            else
            {
                // Grows the envelope by 10% each way, as a ratio, so the feature is not flush
                // against the view edges.
                envelope.Expand(1.1, 1.1, true);
            }
            // Assigning the extent does not repaint the view, so Refresh follows.
            doc.ActiveView.Extent = envelope;
            doc.ActiveView.Refresh();
        }

        /* Checks to see if the workspace contains the table */
        public static bool TableExists(IWorkspace ws, string name)
        {
            ISQLSyntax syntax = null;
            IEnumDatasetName enumDS = null;
            IDatasetName dsName = null;
            try
            {
                // An empty or all-space name returns false at once. A null name throws inside the
                // try and also ends in false.
                if ((ws == null) || (name.Trim().Length == 0)) return false;

                syntax = ws as ISQLSyntax;
                enumDS = ws.get_DatasetNames(esriDatasetType.esriDTTable);
                enumDS.Reset();
                dsName = enumDS.Next();

                // Local geodatabases list bare names, so they are compared directly. Remote
                // database names are parsed first so that only the table part is compared. Any
                // other workspace type falls through and returns false.
                switch (ws.Type)
                {
                    case esriWorkspaceType.esriLocalDatabaseWorkspace:
                        while (dsName != null)
                        {
                            if (string.Equals(dsName.Name, name, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return true;
                            }
                            dsName = enumDS.Next();
                        }
                        break;
                    case esriWorkspaceType.esriRemoteDatabaseWorkspace:
                        while (dsName != null)
                        {
                            string db;
                            string owner;
                            string table;
                            // For a qualified name such as OWNER.DBS_FC_VVT, only the DBS_FC_VVT
                            // part is compared with the requested name.
                            syntax.ParseTableName(dsName.Name, out db, out owner, out table);
                            if (string.Equals(table, name, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return true;
                            }
                            dsName = enumDS.Next();
                        }
                        break;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Parses every dataset name with ISQLSyntax for all workspace types, and opens the first
        /// table whose unqualified name matches, ignoring case. A workspace without ISQLSyntax, or
        /// any other failure, ends in null.
        /// </summary>
        public static ITable GetTable(IWorkspace inWS, string tableName)
        {
            ITable table = null;

            ISQLSyntax pSyntax = null;
            IEnumDatasetName enumTables = null;
            IDatasetName tableName2;

            try
            {
                pSyntax = inWS as ISQLSyntax;
                enumTables = inWS.get_DatasetNames(esriDatasetType.esriDTTable);
                enumTables.Reset();

                tableName2 = enumTables.Next();
                while (tableName2 != null)
                {
                    string db, owner, table1;
                    pSyntax.ParseTableName(tableName2.Name, out db, out owner, out table1);

                    if (string.Equals(table1, tableName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        table = (tableName2 as IName).Open() as ITable;
                        return table;
                    }
                    tableName2 = enumTables.Next();
                }
            }
            catch
            {
            }

            return table;
        }

        /* Get the Notes Table File */
        public static string GetFile(IRow row)
        {
            // Scans for the first blob field and stops after a single read. A row with no blob
            // field, or with a null blob value, returns an empty string.
            string st = string.Empty;
            for (int i = 0; i < row.Fields.FieldCount; i++)
            {
                if (row.Fields.get_Field(i).Type == esriFieldType.esriFieldTypeBlob)
                {
                    int index = row.Fields.FindField(m_sNotesTable_NotesFieldName);
                    IMemoryBlobStream bstream = row.get_Value(index != -1 ? index : i) as IMemoryBlobStream;
                    if (bstream == null) break;
                    // The blob is copied into a temporary file with SaveToFile and read back with
                    // File.ReadAllText, mirroring SaveToBlob, which writes note text the same way.
                    string temp = System.IO.Path.GetTempFileName();
                    bstream.SaveToFile(temp);
                    st = File.ReadAllText(temp);
                    st.Trim();
                    File.Delete(temp);
                    break;
                }
            }
            return st;
        }

        /// <summary>
        /// Executes the ArcMap command identified by the uid
        /// </summary>
        /// <param name="uid">The uid of the command to execute</param>
        /// <param name="doc">The document whose command bars hold the command</param>
        /// <returns>True if the command execution is successful</returns>
        public static bool CallArcMapButton(UID uid, IDocument doc)
        {
            if (doc == null) return false;

            // The looked-up UID must match a command on the document's command bars.
            ICommandItem cmd = doc.CommandBars.Find(uid, true, false);
            // A UID that is not found returns false without executing anything.
            if (cmd == null) return false;

            cmd.Execute();
            // True only means Execute was called without throwing; the command's own outcome is
            // not checked.
            return true;
        }

        /// <summary>
        /// Joins the non-blank lines of a string with "; " and cuts each line at its first '\r'.
        /// For example, "a\r\nb\r\n" splits into "a\r", "b\r" and an empty entry that is dropped,
        /// which builds "; a; b" and then gives "a; b". A null input throws in Split.
        /// </summary>
        public static string RemoveCarriageReturn(string sourceStr)
        {
            string retStr = "";
            string[] lines = sourceStr.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // The array is empty only when the input is empty or consists only of '\n', and in
            // that case the input is returned unchanged.
            if (lines.Length != 0)
            {
                foreach (string item in lines)
                {
                    if (item.Trim() == "" || item.Trim()[0] == '\r') continue;

                    int indexOfCarriage = item.IndexOfAny(new char[] { '\r' });
                    if (indexOfCarriage != -1)
                    {
                        retStr = retStr + "; " + item.Substring(0, indexOfCarriage).Trim();
                    }
                    else
                    {
                        retStr = retStr + "; " + item.Trim();
                    }
                }
                //remove leading ";" and space
                if (retStr.Length > 3)
                {
                    // Drops the "; " that was put in front of the first line.
                    retStr = retStr.Substring(2);
                }
            }
            else
            {
                retStr = sourceStr;
            }

            return retStr;
        }

        //validate the string by removing any blank spaces
        /// <summary>
        ///  Tests the string for empty spaces and carriage returns and turn var to true if there is a string. 
        /// </summary>
        /// <param name="userNote">string to test</param>
        /// <returns>true for valid notes</returns>
        public static bool ValidateNote(string userNote)
        {
            bool bValidUserNote = false;
            // Splits on spaces only, then accepts the note as soon as any piece is non-empty after
            // Trim. Trim also strips '\r', '\n' and tabs, so " \r\n " is rejected and " x " is
            // accepted. A null note throws in Split.
            string[] sDomainParts = userNote.Split(new char[] { ' ' });

            foreach (string sp in sDomainParts)
            {
                string temp = sp.Trim();
                //A valid user note is one which does not contain and/or does not start with a carriage return
                if (!String.IsNullOrEmpty(temp) && temp[0] != '\r')
                {
                    bValidUserNote = true;
                    break;
                }
            }

            return bValidUserNote;
        }

        /// <summary>
        /// Save a string in a temporary file and then use the temporary file to let IMemoryBloStream store the string to a blob field
        /// </summary>
        /// <param name="strData">String to be stored</param>
        /// <param name="gdbRow">The row of the blob field</param>
        /// <param name="gdbIndx">The blob field index</param>
        /// <param name="app">The ESRI IApplication instance</param>
        public static void SaveToBlob(string strData, IRow gdbRow, int gdbIndx, IApplication app)
        {
            // The stream is created through the application's IObjectFactory, which builds it in
            // the ArcMap process, using the class GUID in braced "B" format.
            string sMemoryBlobStreamClassID = typeof(MemoryBlobStreamClass).GUID.ToString("B");
            IMemoryBlobStream MemBlobStream = (IMemoryBlobStream)(app as IObjectFactory).Create(sMemoryBlobStreamClassID);
            (new ObjectStreamClass()).Stream = (IStream)MemBlobStream;
            string sTempPath = System.IO.Path.GetTempFileName();
            //Save data in the temporary file by using File.WriteAllText for each notes search
            File.WriteAllText(sTempPath, strData);
            // The stream is filled from the temporary file that File.WriteAllText wrote, so
            // GetFile can read the text back with File.ReadAllText.
            MemBlobStream.LoadFromFile(sTempPath);
            // set_Value only stages the blob on the row; the caller still has to store the row or
            // update it through a cursor for the blob to persist.
            gdbRow.set_Value(gdbIndx, MemBlobStream);
            //Delete the temporary file when blob field is done
            File.Delete(sTempPath);
        }

        /// <summary>
        /// Checks if the note already exist
        /// </summary>
        /// <param name="ipNotesTable">NotesTable</param>
        /// <param name="sNoteText">Note text</param>
        /// <param name="sNoteGlobalID">Note global id if note exist. Empty string if otherwise</param>
        /// <returns>True if the note exists. False if otherwise.</returns>
        public static bool NoteExistsInNotesTable(ITable ipNotesTable, string sNoteText, out string sNoteGlobalID)
        {
            // Reads every row through a recycling cursor and compares each row's full note text
            // exactly, case-sensitively, with sNoteText. The globalid of the first match is
            // returned, and sNoteGlobalID stays empty when nothing matches.
            sNoteGlobalID = "";
            ICursor ipNoteNotesCursor = null;
            IRow ipNoteNotesRow = null;

            try
            {
                //Note Global ID method is used because cannot compare blob fields
                ipNoteNotesCursor = ipNotesTable.Search(new QueryFilterClass(), true);
                ipNoteNotesRow = ipNoteNotesCursor == null ? null : ipNoteNotesCursor.NextRow();
                while (ipNoteNotesRow != null)
                {
                    if (GetFile(ipNoteNotesRow) == sNoteText)
                    {
                        sNoteGlobalID = ipNoteNotesRow.get_Value(ipNoteNotesRow.Fields.FindField("globalid")).ToString();
                        return true;
                    }
                    ipNoteNotesRow = ipNoteNotesCursor.NextRow();
                }
            }
            finally
            {
                // Releases the last row and the cursor even on an early return or an exception,
                // rather than leaving their COM references for the garbage collector.
                if (ipNoteNotesRow != null) Marshal.ReleaseComObject(ipNoteNotesRow);
                if (ipNoteNotesCursor != null) Marshal.ReleaseComObject(ipNoteNotesCursor);
            }

            return false;
        }

        /// <summary>
        /// Scale conflation logic
        /// </summary>
        /// <param name="ipNotesTable">NotesTable</param>
        /// <param name="sNoteGlobalID">Global id of the note to update</param>
        /// <param name="eFeatureScale">LIBRARY_CHART_TYPE (Scale) of feature</param>
        public static void ConflateNoteToFeatureScale(ITable ipNotesTable, string sNoteGlobalID, DNCScale eFeatureScale)
        {
            // Takes the identifier delimiters from the workspace's own SQL syntax, so the quoted
            // globalid column suits whichever database holds the table.
            ISQLSyntax ipWsSqlSyntax = (ipNotesTable as IDataset).Workspace as ISQLSyntax;
            string sLeftSpecialChar = ipWsSqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
            string sRightSpecialChar = ipWsSqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
            IQueryFilter ipNotesFilter = new QueryFilterClass();
            // Doubles any single quotes so the id stays one SQL string literal, and turns a null
            // id into ''.
            ipNotesFilter.WhereClause = sLeftSpecialChar + "globalid" + sRightSpecialChar + " = '" + (sNoteGlobalID ?? "").Replace("'", "''") + "'";
            ICursor ipNoteUpdateCursor = null;
            IRow ipNoteUpdateRow = null;
            try
            {
                // Only the first matching row is read, because a global id identifies a single
                // row.
                ipNoteUpdateCursor = ipNotesTable.Update(ipNotesFilter, false);
                ipNoteUpdateRow = ipNoteUpdateCursor == null ? null : ipNoteUpdateCursor.NextRow();
                if (ipNoteUpdateCursor == null || ipNoteUpdateRow == null)
                {
                    throw new System.Exception("Failed to find note GlobalID '" + sNoteGlobalID + "' to update its LIBRARY_CHART_TYPE!");
                }

                int noteScaleindx = ipNotesTable.Fields.FindField("library_chart_type");
                // The stored integer is cast to DNCScale without a range check. A value outside 1
                // to 10 throws later in ConflateScalesTogether, and a null value throws here in
                // Convert.ToInt32.
                DNCScale eNoteScale = (DNCScale)Convert.ToInt32(ipNoteUpdateRow.get_Value(noteScaleindx));

                DNCScale eNewNoteScale = ConflateScalesTogether(eNoteScale, eFeatureScale);
                // The row is written back only when merging actually widens the note's scale.
                if (eNewNoteScale != eNoteScale)
                {
                    ipNoteUpdateRow.set_Value(noteScaleindx, (int)eNewNoteScale);
                    ipNoteUpdateCursor.UpdateRow(ipNoteUpdateRow);
                }
            }
            finally
            {
                if (ipNoteUpdateRow != null) Marshal.ReleaseComObject(ipNoteUpdateRow);
                if (ipNoteUpdateCursor != null) Marshal.ReleaseComObject(ipNoteUpdateCursor);
            }
        }
        
        /// <summary>
        /// Scale conflation logic
        /// </summary>
        /// <param name="eFirstScale">Scale to be prioritized</param>
        /// <param name="eSecondScale">Scale to be conflated with first scale</param>
        /// <returns>Prioritized scale</returns>
        public static DNCScale ConflateScalesTogether(DNCScale eFirstScale, DNCScale eSecondScale)
        {
            // Expands each input, single or combined, into flags for the four base scales it
            // covers. It unions the flags of both inputs and returns the value spanning from the
            // most detailed flagged scale to the least detailed. For example, HARBOR with
            // COASTAL_GENERAL returns HARBOR_GENERAL, and APPROACH with COASTAL returns
            // APPROACH_COASTAL; the order of the arguments does not change the result.
            bool bHarbor = false;
            bool bApproach = false;
            bool bCoastal = false;
            bool bGeneral = false;

            List<DNCScale> ScalesToConflate = new List<DNCScale>();
            ScalesToConflate.Add(eFirstScale);
            ScalesToConflate.Add(eSecondScale);

            foreach (DNCScale s in ScalesToConflate)
            {
                switch (s)
                {
                    case DNCScale.HARBOR:
                        bHarbor = true;
                        break;
                    case DNCScale.APPROACH:
                        bApproach = true;
                        break;
                    case DNCScale.COASTAL:
                        bCoastal = true;
                        break;
                    case DNCScale.GENERAL:
                        bGeneral = true;
                        break;
                    case DNCScale.HARBOR_APPROACH:
                        bHarbor = true;
                        bApproach = true;
                        break;
                    case DNCScale.HARBOR_COASTAL:
                        bHarbor = true;
                        bApproach = true;
                        bCoastal = true;
                        break;
                    case DNCScale.HARBOR_GENERAL:
                        bHarbor = true;
                        bApproach = true;
                        bCoastal = true;
                        bGeneral = true;
                        break;
                    case DNCScale.APPROACH_COASTAL:
                        bApproach = true;
                        bCoastal = true;
                        break;
                    case DNCScale.APPROACH_GENERAL:
                        bApproach = true;
                        bCoastal = true;
                        bGeneral = true;
                        break;
                    case DNCScale.COASTAL_GENERAL:
                        bCoastal = true;
                        bGeneral = true;
                        break;
                    // Zero or any value outside 1 to 10 throws, so both inputs must be valid
                    // codes.
                    default:
                        throw new System.Exception("Unexpected LIBRARY_CHART_TYPE scale encountered!");
                }
            }

            // Tests run from harbor outward and, for each lower end, from the widest upper end
            // down. The first test that passes therefore names both ends of the span.
            if (bHarbor && bGeneral)
            {
                return DNCScale.HARBOR_GENERAL;
            }
            else if (bHarbor && bCoastal)
            {
                return DNCScale.HARBOR_COASTAL;
            }
            else if (bHarbor && bApproach)
            {
                return DNCScale.HARBOR_APPROACH;
            }
            else if (bHarbor)
            {
                return DNCScale.HARBOR;
            }
            else if (bApproach && bGeneral)
            {
                return DNCScale.APPROACH_GENERAL;
            }
            else if (bApproach && bCoastal)
            {
                return DNCScale.APPROACH_COASTAL;
            }
            else if (bApproach)
            {
                return DNCScale.APPROACH;
            }
            else if (bCoastal && bGeneral)
            {
                return DNCScale.COASTAL_GENERAL;
            }
            else if (bCoastal)
            {
                return DNCScale.COASTAL;
            }
            else
            {
                return DNCScale.GENERAL;
            }
        }

        /// <summary>
        /// Verify that the DBS_FC_VVT table exists in the database, that there is an active connection to a file geodatabase, and both DBS_FC_VVT and NotesJoinTable tables exist.
        /// </summary>
        /// <param name="app">The ESRI arcmap IApplication instance</param>
        /// <param name="ws">The workspace of a file geodatabase</param>
        /// <param name="dbsTable">ITable instance of the DBS_FC_VVT feature class</param>
        /// <param name="njtTable">ITable instance of the NotesJoinTable table</param>
        /// <returns>True if both tables and the NOTESTABLE field were found. False if otherwise.</returns>
        public static bool CheckForTables(IApplication app, IWorkspace ws, ref ITable dbsTable, ref ITable njtTable)
        {
            // Every failed check shows a warning box and clears the status bar before returning
            // false, so no progress message is left behind.
            if (app == null) return false;
            //Get the DBS_FC_VVT table from the workspace
            app.StatusBar.set_Message(0, "Retrieving DBS_FC_VVT...");
            // TableExists recognises only local and remote database workspaces, so other workspace
            // types fail at this check.
            if (!DNCUtilities.TableExists(ws, "DBS_FC_VVT"))
            {
                MessageBox.Show("DBS_FC_VVT table is missing", ESRI.Production.Nautical.Properties.Resources.NotesEditorCmdName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                app.StatusBar.set_Message(0, "");
                return false;
            }
            // The ref parameters are set as each table is found, so dbsTable can hold a table even
            // when the method later returns false.
            dbsTable = DNCUtilities.GetTable(ws, "DBS_FC_VVT");
            if (dbsTable == null)
            {
                MessageBox.Show("Unable to retrieve DBS_FC_VVT table", ESRI.Production.Nautical.Properties.Resources.NotesEditorCmdName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                app.StatusBar.set_Message(0, "");
                return false;
            }
            //Get the NotesJoinTable table from the workspace
            app.StatusBar.set_Message(0, "Retrieving NotesJoinTable...");
            if (!DNCUtilities.TableExists(ws, "NotesJoinTable"))
            {
                MessageBox.Show("NotesJoinTable table is missing", ESRI.Production.Nautical.Properties.Resources.NotesEditorCmdName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                app.StatusBar.set_Message(0, "");
                return false;
            }
            njtTable = DNCUtilities.GetTable(ws, "NotesJoinTable");
            if (njtTable == null)
            {
                MessageBox.Show("Unable to retrieve NotesJoinTable table", ESRI.Production.Nautical.Properties.Resources.NotesEditorCmdName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                app.StatusBar.set_Message(0, "");
                return false;
            }
            //Check DBS_FC_VVT for mandatory NOTESTABLE field for NotesJoinTable
            if (dbsTable.Fields.FindField(DNCUtilities.m_sDBS_FC_VVT_NotesTableFieldName) == -1)
            {
                MessageBox.Show("NOTESTABLE field is not in the DBS_FC_VVT", ESRI.Production.Nautical.Properties.Resources.NotesEditorCmdName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                app.StatusBar.set_Message(0, "");
                return false;
            }

            return true;
        }

        public static IWorkspace OpenWorkspace(string fullPath, out bool wksIsNew)
        {
            // wksIsNew becomes true only when Create succeeds.
            wksIsNew = false;
            IWorkspaceFactory wsfSource = null;
            IWorkspace inWorkspace = null;
            // A path containing ".mdb" or ".gdb" anywhere, in any case, is handled as a
            // geodatabase. Any other path is opened as a shapefile folder.
            if ((fullPath.ToUpper().IndexOf(".MDB") != -1) || (fullPath.ToUpper().IndexOf(".GDB") != -1))
            {
                string wksDir = System.IO.Path.GetDirectoryName(fullPath);
                string wksName = System.IO.Path.GetFileName(fullPath);

                //personal geodatabase for .mdb, otherwise file geodatabase
                if (fullPath.ToUpper().IndexOf(".MDB") != -1)
                {
                    wsfSource = new AccessWorkspaceFactoryClass();
                }
                else
                {
                    wsfSource = new FileGDBWorkspaceFactoryClass();
                }

                IWorkspaceName wKSName;
                try
                {
                    // Tries to create the geodatabase first. For C:\data\nav.gdb, the directory is
                    // C:\data and the name is nav.gdb.
                    wKSName = wsfSource.Create(wksDir, wksName, new PropertySetClass(), 0);
                    wksIsNew = true;
                }
                catch
                {
                    // If Create throws, for example because the geodatabase already exists, the
                    // path is wrapped in a workspace name and opened as it stands.
                    wKSName = new WorkspaceNameClass();
                    wKSName.PathName = fullPath;
                }

                // Both branches open the workspace from the workspace name's PathName.
                inWorkspace = wsfSource.OpenFromFile(wKSName.PathName, 0);
            }
            else
            {
                wsfSource = new ShapefileWorkspaceFactoryClass();
                inWorkspace = wsfSource.OpenFromFile(fullPath, 0);
            }

            return inWorkspace;
        }

        /// <summary>
        /// Runs a QueryDef that selects DISTINCT(fieldName) from the table's dataset name, and
        /// collects column 0 of each result row. Any error returns false, and outColl then holds
        /// whatever was gathered before the failure.
        /// </summary>
        public static bool GetUniqueValues(ITable table, string fieldName, out IList<object> outColl)
        {
            ICursor cur = null;
            IRow row = null;
            outColl = new List<object>();
            try
            {
                IDataset pDataset = table as IDataset;
                IFeatureWorkspace featureWorkspace = pDataset.Workspace as IFeatureWorkspace;
                IQueryDef queryDef = featureWorkspace.CreateQueryDef();

                queryDef.Tables = pDataset.Name;
                // fieldName is inserted into the select list as given, without delimiters.
                queryDef.SubFields = "DISTINCT(" + fieldName + ")";
                cur = queryDef.Evaluate();

                row = cur.NextRow();
                while (row != null)
                {
                    outColl.Add(row.get_Value(0));
                    row = cur.NextRow();
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                if (row != null) Marshal.ReleaseComObject(row);
                if (cur != null) Marshal.ReleaseComObject(cur);
            }
            return true;
        }

        /// <summary>
        /// Returns the first table dataset that opens as an ITable, or null when there is none.
        /// DoesDBS_FC_VVTExists uses it as a sample table. Unlike the other overload, this one does
        /// not catch errors.
        /// </summary>
        public static ITable GetTable(IWorkspace ws)
        {
            ITable table = null;
            IEnumDatasetName enumTables = ws.get_DatasetNames(esriDatasetType.esriDTTable);
            enumTables.Reset();

            IDatasetName tableName = enumTables.Next();
            while (tableName != null)
            {
                table = (tableName as ESRI.ArcGIS.esriSystem.IName).Open() as ITable;
                if (table != null)
                    break;

                tableName = enumTables.Next();
            }

            return table;
        }

        /// <summary>
        /// Matches dataset names by their unqualified table part, compared in upper case, and
        /// returns the IDatasetName without opening the table.
        /// </summary>
        public static IDatasetName GetDatasetByName(IWorkspace workspace, string tableName)
        {
            if (workspace == null || string.IsNullOrEmpty(tableName))
            {
                return null;
            }

            IDatasetName outDBTable = null;
            string DB, Owner, Table;
            // A hard cast, so a workspace without ISQLSyntax throws InvalidCastException instead
            // of returning null.
            ISQLSyntax SQLSyntax = (ISQLSyntax)workspace;


            //Workspace is not a local geodatabase
            if (workspace.Type != esriWorkspaceType.esriLocalDatabaseWorkspace)
            {
                IPropertySet PropSet = workspace.ConnectionProperties;
                string User = Convert.ToString(PropSet.GetProperty("USER"));
                string Instance = "";

                if (PropSet.Count == 6)
                {
                    User = Convert.ToString(PropSet.GetProperty("DATABASE"));
                }

                SQLSyntax.QualifyTableName(Instance, User, tableName);
            }

            IEnumDatasetName EnumDataSets = workspace.get_DatasetNames(esriDatasetType.esriDTTable);
            EnumDataSets.Reset();
            IDatasetName TableName = EnumDataSets.Next();

            while (TableName != null)
            {
                SQLSyntax.ParseTableName(TableName.Name, out DB, out Owner, out Table);

                // ToUpper uses the current culture, unlike the invariant comparisons in
                // TableExists and GetTable.
                if (Table.ToUpper() == tableName.ToUpper())
                {
                    outDBTable = TableName;
                    break;
                }
                TableName = EnumDataSets.Next();
            }

            return outDBTable;
        }

        /// <summary>
        /// Checks if the workspace contains DBS_FC_VVT. Note: Assumes it to be created using the DB name and owner name returned from the first table of the workspace
        /// </summary>
        /// <param name="workspace">Workspace to search</param>
        /// <returns>True if exists. False if otherwise.</returns>
        public static bool DoesDBS_FC_VVTExists(IWorkspace workspace)
        {
            //get db and owner names base on the first table
            ITable firstTable = GetTable(workspace);
            // A workspace with no tables shows a message and returns false.
            if (firstTable == null)
            {
                MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.NotTablesFoundInGDB);
                return false;
            }
            ESRI.Production.Engine.PLTSUtilsClass plts = new PLTSUtilsClass();
            // The database and owner names come from the first table, so DBS_FC_VVT is found only
            // when it carries the same qualifier.
            string databaseName = plts.Table_GetDatabase(firstTable);
            string ownerName = plts.Table_GetOwner(firstTable);

            //Generate DBS_FC_VVT table using db and owner names
            ISQLSyntax sqlSyntax = (ISQLSyntax)workspace;
            string strDBS_FC_VVT = sqlSyntax.QualifyTableName(databaseName, ownerName, "DBS_FC_VVT");


            // The casts require the workspace to support both ISQLSyntax and IFeatureWorkspace.
            return plts.Workspace_TableExists((IFeatureWorkspace)workspace, strDBS_FC_VVT);
        }

        /// <summary>
        /// Finds the largest value in the ID column of a given table
        /// </summary>
        /// <param name="inTable">Input Table</param>
        /// <returns>Largest value in ID column</returns>
        public static long GetLargestID(ITable inTable)
        {
            // A null table returns 0, and an empty table also returns 0 below.
            if (inTable == null)
                return 0;

            // Sorts all rows by ID in descending order with an empty filter, then reads just the
            // first row of the sorted result.
            ITableSort pLastIDTableSort = new TableSortClass();
            IQueryFilter queryFilter = new QueryFilterClass();
            IDataset pDataset = (IDataset)inTable;
            pLastIDTableSort.Fields = "ID";
            pLastIDTableSort.set_Ascending("ID", false);
            pLastIDTableSort.QueryFilter = queryFilter;
            pLastIDTableSort.Table = inTable;
            ESRI.ArcGIS.esriSystem.ITrackCancel trackCancel = new CancelTrackerClass();
            pLastIDTableSort.Sort(trackCancel);
            IRow row = pLastIDTableSort.Rows.NextRow();
            // Reads field index 1 of the top row, rather than looking up a field by name, and
            // converts it with Convert.ToInt32 before widening to long.
            if (row != null)
                return Convert.ToInt32(row.get_Value(1));
            return 0;
        }
        #endregion
    }
}
