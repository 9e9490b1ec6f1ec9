/*
 * A catalog command that cleans up duplicated notes in the geodatabase selected in the catalog
 * tree. For each notes table named in the NotesTable column of DBS_FC_VVT, rows whose note text
 * repeats keep the first row read. That row's library_chart_type becomes the conflation of all the
 * duplicates' scales, the later rows are deleted, and their notesjointable rat_gfid references are
 * repointed to the kept row. Afterwards notesjointable rows with a repeated GFID and rat_gfid pair
 * are deleted. So are rows whose rat_gfid is not in the note GUID set that ProcessNoteTable
 * filled, or whose GFID is not in the feature class named by FEATURE_CLASS in the DNC feature
 * dataset. All writes share one edit operation opened in OnClick, and the progress dialog fields
 * are created lazily by OffsetProgressMsg and released in OnClick's finally block.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using EngineConstants = ESRI.Production.Nautical.Constants;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Utilities;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Properties;
using static ESRI.Production.Nautical.StaticUtilities;

namespace ESRI.Production.Nautical.Commands {
	/// <summary>
	/// Summary description for DuplicatedNotesCommand.
	/// </summary>
	[Guid("a359e783-cf08-435f-b4ac-25fe39a1326b")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ESRI.Production.Nautical.Commands.DuplicatedNotesCommand")]
	[ComVisible(true)]
	public sealed class DuplicatedNotesCommand : PLTSBaseCommand {
		#region Data Members
		/// <summary>
		/// Set by OnCreate; while null, OnClick returns at once and Enabled reports false.
		/// </summary>
		private IGxApplication m_ipGxApp;
		/// <summary>
		/// Created together with the step progressor and dialog on the first OffsetProgressMsg call
		/// of a run, and released in OnClick's finally block.
		/// </summary>
		private ITrackCancel m_ipTrackCancel;
		private IStepProgressor m_ipStepProgressor;
		/// <summary>
		/// Also set to null when the user cancels, so the next OffsetProgressMsg call builds a new
		/// dialog.
		/// </summary>
		private IProgressDialog2 m_ipProgressDialog;
		/// <summary>
		/// Column of notesjointable that holds the global id of the note a join row points at.
		/// </summary>
		private const String RAT_GFID_FIELD = "rat_gfid";
		#endregion
		#region COM and ESRI Category Registration
		#region COM Registration Function(s)
		/// <summary>
		/// Required method for ArcGIS Component Category registration -
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		[ComRegisterFunction]
		[ComVisible(false)]
		static void RegisterFunction(Type registerType) {
			ArcGISCategoryRegistration(registerType);
		}

		/// <summary>
		/// Required method for ArcGIS Component Category unregistration -
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		[ComUnregisterFunction]
		[ComVisible(false)]
		static void UnregisterFunction(Type registerType) {
			ArcGISCategoryUnregistration(registerType);
		}

		#region ArcGIS Component Category Registrar generated code
		/// <summary>
		/// Required method for ArcGIS Component Category registration -
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		private static void ArcGISCategoryRegistration(Type registerType)
		{
			// The doubled braces in the format produce literal braces, so the key reads
			// HKEY_CLASSES_ROOT\CLSID\{guid} with the class GUID inside them.
			string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
			// Adds the class to the GxCommands component category so the catalog application can
			// list it.
			GxCommands.Register(regKey);
		}
		/// <summary>
		/// Required method for ArcGIS Component Category unregistration -
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		private static void ArcGISCategoryUnregistration(Type registerType)
		{
			string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
			GxCommands.Unregister(regKey);
		}

		#endregion
		#endregion
		#endregion
		public DuplicatedNotesCommand() : base("", EngineConstants.HC_NAUTICAL_EXTENSION_NAME) {
			m_category = Resources.NauticalCategory;
			m_message = Resources.DuplicatedNotesCmdMessage;
			m_toolTip = Resources.DuplicatedNotesCmdName;
			m_caption = Resources.DuplicatedNotesCmdName;
			m_name = "NauticalDNC_RemoveDuplicateNotes";
			m_bitmap = Resources.DuplicatedNotesImg2;
			m_helpFile = Resources.HelpFile;
			m_helpID = 99950009;
		}
		/// <summary>
		/// A hook that is not an IGxApplication leaves m_ipGxApp null, which disables the command.
		/// </summary>
		public override void OnCreate(Object hook) {
			if (null == hook) { return; }

			m_ipGxApp = hook as IGxApplication;
		}

		#region Command Execution
		public override void OnClick() {
			if (null == m_ipGxApp) { return; }

			Boolean bStartedEditing = false;
			IWorkspaceEdit ipWSEdit = null;
			Int32 iNoteOnlyDuplicatesRemoved = 0, iJoinTableRecordsRemove = 0;
			Boolean bRemovalSuccess = false;
			

			try {
				// Enabled only returns true when the selection is an IGxDatabase2, so this cast
				// matches the state in which the command can be clicked.
				IWorkspace ipWS = (m_ipGxApp.SelectedObject as IGxDatabase2).Workspace;
				IFeatureWorkspace ipFeatWS = ipWS as IFeatureWorkspace;

				ipWSEdit = ipWS as IWorkspaceEdit;
				// Editing is started only when no session is open, and the flag records this so
				// that only a session started here gets stopped later.
				if (!ipWSEdit.IsBeingEdited()) {
					bStartedEditing = true;
					ipWSEdit.StartEditing(true);
				}
				// One edit operation wraps every update and delete below, so a failure can abort
				// them together.
				ipWSEdit.StartEditOperation();

				IList<Object> ipUniqueNotesTables;
				IPLTSUtils ipPLTSUtils = new PLTSUtilsClass();
				// After these early returns the finally block aborts the edit operation and stops
				// any session started here without saving, and the method ends without the result
				// messages below.
				if (!ipPLTSUtils.Workspace_TableExists(ipFeatWS, "DBS_FC_VVT")) { 
					MessageBox.Show(Resources.DBS_FCisMissing, Resources.KnowledgebaseMissing);
					return;
				}
				ITable ipFCVVT =  ipPLTSUtils.Workspace_OpenTable(ipWS, "DBS_FC_VVT");

				if (!ipPLTSUtils.Workspace_TableExists(ipFeatWS, "notesjointable")) { 
					MessageBox.Show(Resources.NJTTableIsMissing, Resources.UnableRemoveDuplicates);
					return;
				}
				ITable ipNotesJoinTable = ipPLTSUtils.Workspace_OpenTable(ipWS, "notesjointable");

				// Each distinct NotesTable value in DBS_FC_VVT is treated as the name of a notes
				// table in this workspace.
				if (!DNCUtilities.GetUniqueValues(ipFCVVT, "NotesTable", out  ipUniqueNotesTables)) {
					MessageBox.Show(Resources.ProblemRetrivingUniqValues);
					return;
				}

				// The first call creates the dialog; parameters run max, min, position, so this
				// sets MaxRange 1 and MinRange Count+1, e.g. 1 and 4 for three tables.
				OffsetProgressMsg(Resources.Format, false, 1, ipUniqueNotesTables.Count + 1, -1);
		
				String sTableName;
				ITable ipNoteTable = null;
				// Shared across all notes tables: the global ids of notes that stay (first
				// occurrences and notes with no scale), used later to find orphan join rows.
				HashSet<String> hs = new HashSet<String>();
				foreach (Object uniqueValue in ipUniqueNotesTables) {
					// A null value becomes an empty name and is skipped by the next check.
					sTableName = (uniqueValue != null) ? Convert.ToString(uniqueValue) : "";
					// With position 0 the progressor just advances by one step per table.
					OffsetProgressMsg(Resources.Information + " " + sTableName, true, 0, -1, 0);
					if (String.IsNullOrEmpty(sTableName) || !ipPLTSUtils.Workspace_TableExists(ipFeatWS, sTableName)) { continue; }

					ipNoteTable = ipPLTSUtils.Workspace_OpenTable(ipWS, sTableName);
					// Tables with no rows are skipped, so none of their GUIDs reach hs.
					if (0 >= ipNoteTable.RowCount(null)) { continue; }

					iNoteOnlyDuplicatesRemoved += ProcessNoteTable(ipNoteTable, hs);
				}

				//process notesjointable
				if (null != ipNotesJoinTable) {
					// Duplicate pairs go before the orphan check; the number of rows deleted here
					// is not part of the reported totals.
					RemoveDuplicateJoinTableRows(ipNotesJoinTable);
					iJoinTableRecordsRemove = RemoveOrphanJoinTableRows(ipNotesJoinTable, hs);
				}
				

				// Commits the operation; the session is saved and stopped only if this command
				// started it.
				ipWSEdit.StopEditOperation();
				if (bStartedEditing) {
					bStartedEditing = false;
					ipWSEdit.StopEditing(true);
				}

				// Reached only after every write succeeded, so any exception leaves the flag false
				// and the finally block undoes the edits.
				bRemovalSuccess = true;
			}
			finally {
				// Runs on success, early return and exception alike, so the dialog never outlives
				// the click.
				if (null != m_ipProgressDialog) { m_ipProgressDialog.HideDialog(); }
				if (null != m_ipTrackCancel) {
					System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ipTrackCancel);
					m_ipTrackCancel = null;
				}
				if (null != m_ipStepProgressor) {
					System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ipStepProgressor);
					m_ipStepProgressor = null;
					m_ipProgressDialog = null;
				}

				// There is no catch clause, so an exception still propagates after this rollback.
				if (!bRemovalSuccess && null != ipWSEdit) {
					ipWSEdit.AbortEditOperation();
					if (bStartedEditing) { ipWSEdit.StopEditing(false); }
				}
			}

			if (bRemovalSuccess) {
				// The first count is deleted duplicate notes, the second is orphan join rows
				// removed.
				if (0 < iNoteOnlyDuplicatesRemoved || 0 < iJoinTableRecordsRemove) {
					MessageBox.Show(String.Format(Resources.RemoveDuplicateNotesSuccess, iNoteOnlyDuplicatesRemoved, iJoinTableRecordsRemove), Resources.DuplicatedNotesCmdName);
				}
				else {
					MessageBox.Show(Resources.NoDuplicateNotesFound, Resources.DuplicatedNotesCmdName);
				}
			}
			else {
				MessageBox.Show(Resources.RemoveDuplicateNotesFailure, Resources.UnableRemoveDuplicates);
			}
		}
		#endregion
		public override bool Enabled {
			get {
				try {
					// Any exception thrown by the COM call while reading the selection is
					// swallowed and reported as disabled.
					return (null != m_ipGxApp && (m_ipGxApp.SelectedObject is IGxDatabase2)) ? true : false;
				} catch { }

				return false;
			}
		}

		#region Helper Functions
		/// <summary>
		/// Show and update the progressor bar dialog
		/// </summary>
		/// <param name="sMsg"></param>
		/// <param name="bIsIncr"></param>
		private void OffsetProgressMsg(String sMsg, Boolean bIsIncr, Int32 iMaxRange, Int32 iMinRange, Int32 iPosition) {
			// The cancel tracker, step progressor and dialog are built only once per run, parented
			// to the application window; the range arguments are applied here on creation.
			if (null == m_ipProgressDialog) {
				m_ipTrackCancel = new CancelTrackerClass();
				m_ipTrackCancel.CancelOnClick = true;
				m_ipTrackCancel.CancelOnKeyPress = true;

				IProgressDialogFactory ipProgressDlgFactory = new ProgressDialogFactoryClass();
				m_ipStepProgressor = ipProgressDlgFactory.Create(m_ipTrackCancel, ((IApplication)m_ipGxApp).hWnd);

				m_ipStepProgressor.MaxRange = iMaxRange;
				m_ipStepProgressor.MinRange = iMinRange;
				
				m_ipProgressDialog = m_ipStepProgressor as IProgressDialog2;
				m_ipStepProgressor.Show();
				m_ipProgressDialog.ShowDialog();
			}

			// After a cancel the dialog is hidden and discarded, but the method simply returns and
			// the caller keeps processing.
			if (!m_ipTrackCancel.Continue()) {
				m_ipTrackCancel.Cancel();
				m_ipProgressDialog.HideDialog();
				m_ipProgressDialog = null;

				return;
			}
			else {
				m_ipTrackCancel.Progressor.Message = sMsg;
				if (bIsIncr) {
					// An explicit position is set only when position and max are above 0 and min
					// is at least 0; any other call, e.g. (0, -1, 0) from the table loop, steps
					// forward by one.
					if (0 < iPosition && 0 < iMaxRange && -1 < iMinRange) {
						m_ipStepProgressor.MaxRange = iMaxRange;
						m_ipStepProgressor.MinRange = iMinRange;
						m_ipStepProgressor.Position = iPosition;
					}
					else {
						m_ipStepProgressor.OffsetPosition(1);
					}
				}
			}
		}

		/// <summary>
		/// For each Note table, we need to analyze each DBS_Notes_GC/DCR record.
		/// We must identify duplicate notes based off of it's sNote and iScaleMaximum/iAutoCheckoutScale
		/// </summary>
		/// <param name="ipNoteTable"></param>
		/// <param name="oSetNoteGUID">List of all notes GUIDs that we report back to not delete because they have a matching join record</param>
		public Int32 ProcessNoteTable(ITable ipNoteTable, HashSet<String> oSetNoteGUID) {
			// oDictNoteInfo maps note text to the first row seen with it; the second dictionary
			// maps each later duplicate's global id to that first row's info.
			IDictionary<String, UniqueNoteInfo> oDictNoteInfo = new Dictionary<String, UniqueNoteInfo>();
			IDictionary<String, UniqueNoteInfo> oDictNonUniqueGFIDToUniqueNoteInfo = new Dictionary<String, UniqueNoteInfo>();
			String sNote;

			ICursor ipNoteCursor = null;
			IRow ipRow = null;
			try {
				IFields ipNoteTableFields = ipNoteTable.Fields;
				// library_chart_type is the column used as the note's scale throughout this
				// command.
				int iGFIDField = ipNoteTableFields.FindField("globalid");
                int iScaleMaximum = ipNoteTableFields.FindField("library_chart_type");
				ipNoteCursor = ipNoteTable.Search(null, false);
				if (null == ipNoteCursor) { throw new Exception("Failed to obtain search cursor for notesjointable!");  }

				ipRow = ipNoteCursor.NextRow();
				while (null != ipRow) {
					sNote = DNCUtilities.GetFile(ipRow);
					String sGUID = (String)ipRow.get_Value(iGFIDField);

					Object objScale = ipRow.get_Value(iScaleMaximum);
					// Notes without a scale are never compared or deleted; their GUID is recorded
					// so join rows pointing at them are not taken for orphans.
					if (null == objScale || objScale is System.DBNull) {
						//note is a linked note only, no scale information
						oSetNoteGUID.Add(sGUID);
					}
					else {
						// A value that is not an integer throws here and aborts the whole run.
						Int32 iScaleMax = Int32.Parse(objScale.ToString());

						// Only one trailing CRLF is stripped, e.g. "A\r\n" matches "A", but
						// "A\r\n\r\n" becomes "A\r\n".
						if (sNote.EndsWith("\r\n")) {//Remove ending carriage returns for final comparisons
							sNote = sNote.Remove(sNote.Length - 2, 2);
						}

						// Comparison is exact and case-sensitive on the text; the first row in
						// cursor order becomes the kept note.
						if (!oDictNoteInfo.Keys.Contains(sNote)) {
							oDictNoteInfo.Add(sNote, new UniqueNoteInfo(sNote, sGUID, iScaleMax));
							oSetNoteGUID.Add(sGUID);
						}
						else {
							oDictNoteInfo[sNote].AddDuplicateNoteScale(iScaleMax);
							// A global id seen twice among duplicates would make Add throw.
							oDictNonUniqueGFIDToUniqueNoteInfo.Add(sGUID, oDictNoteInfo[sNote]);	
						}
					}
					ipRow = ipNoteCursor.NextRow();
				}
				// With no duplicates the table is left untouched, even scales.
				if (0 == oDictNonUniqueGFIDToUniqueNoteInfo.Count) { return 0; }

				// Every kept note is passed, but UpdateNoteScale writes only those whose conflated
				// scale differs from their own.
				foreach (var kvp in oDictNoteInfo) { UpdateNoteScale(ipNoteTable, kvp.Value); }

				//We loop again because we need to first grab all the scales for each unique note, and then update the unique note's scale
				//If we keep deleting the non-unique notes and updating the unique notes scales in the same loop, we lose out on scales.
				IDataset ipDataset = (IDataset)ipNoteTable;
				OffsetProgressMsg(Resources.RemovingDupl + " " + ipDataset.Name, false, 0, -1, -1);
				foreach (String sNonUniqueNoteGUID in oDictNonUniqueGFIDToUniqueNoteInfo.Keys) {
					// Deleting the duplicate and repointing its join rows happen as a pair so no
					// join row is left pointing at a removed note.
					DeleteNoteEntry(sNonUniqueNoteGUID, ipNoteTable);
					UpdateJoinTable(sNonUniqueNoteGUID, oDictNonUniqueGFIDToUniqueNoteInfo[sNonUniqueNoteGUID].GUID, ipNoteTable);	
				}
			}
			finally {
				// After a complete loop ipRow is already null; it is non-null only when an
				// exception left a row open.
				if (null != ipRow) { System.Runtime.InteropServices.Marshal.ReleaseComObject(ipRow); }
				if (null != ipNoteCursor) { System.Runtime.InteropServices.Marshal.ReleaseComObject(ipNoteCursor); }
			}

			// The count is the number of duplicate notes deleted.
			return oDictNonUniqueGFIDToUniqueNoteInfo.Count;
		}
		private void UpdateNoteScale(ITable ipNoteTable, UniqueNoteInfo oNoteInfo) {
			// No write happens when conflation yields the row's current value, e.g. a note with no
			// duplicates of a different scale.
			Int32 iUpdatedScale = oNoteInfo.CalculateUpdatedConflationScale();
			if (iUpdatedScale == oNoteInfo.LibraryChartType) { return; }

			ISQLSyntax ipSQLSyntax = ((IDataset)ipNoteTable).Workspace as ISQLSyntax;
			// The delimiters quote the column name in the SQL dialect of this workspace.
			String sQueryPrefix = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
			String sQuerySuffix = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
            int iScaleMaximum = ipNoteTable.Fields.FindField("library_chart_type");

			IQueryFilter ipQueryFilter = new QueryFilterClass();
			// E.g. GUID "{A1}" yields the quoted globalid column = '{A1}'.
			ipQueryFilter.WhereClause = sQueryPrefix + "globalid" + sQuerySuffix + " = '" + EscapeSqlLiteral(oNoteInfo.GUID) + "'";
			ICursor ipCursor = null;
			IRow ipRow = null;
			try {
				ipCursor = ipNoteTable.Update(ipQueryFilter, false);
				ipRow = (ipCursor != null) ? ipCursor.NextRow() : null;
				// A missing row throws and aborts the run, which rolls back all edits.
				if (null == ipCursor || null == ipRow) { throw new Exception("Failed to find note GlobalID '" + oNoteInfo.GUID + "' to update its LIBRARY_CHART_TYPE!"); }

                ipRow.set_Value(iScaleMaximum, iUpdatedScale);
				ipCursor.UpdateRow(ipRow);
			}
			finally {
				if (null != ipRow) { System.Runtime.InteropServices.Marshal.FinalReleaseComObject(ipRow); }
				if (null != ipCursor) { System.Runtime.InteropServices.Marshal.FinalReleaseComObject(ipCursor); }
			}
		}
		/// <summary>
		/// Deletes every row of the table whose globalid equals the given value.
		/// </summary>
		private static void DeleteNoteEntry(String sNonUniqueNoteGUID, ITable ipTable) {
			ISQLSyntax ipSQLSyntax = ((IDataset) ipTable).Workspace as ISQLSyntax;
			String sQueryPrefix = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
			String sQuerySuffix = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
			
			IQueryFilter ipQueryFilter = new QueryFilterClass();
			ipQueryFilter.WhereClause = sQueryPrefix + "globalid" + sQuerySuffix + " = '" + EscapeSqlLiteral(sNonUniqueNoteGUID) + "'";

			ipTable.DeleteSearchedRows(ipQueryFilter);
		}
		/// <summary>
		/// Locate all rat_gfids in the new notesjointable in which are set to delete, but instead should be replaced with the uniqueGUID
		/// </summary>
		/// <param name="sNonUniqueNoteGUID"></param>
		/// <param name="sUniqueNoteGUID"></param>
		/// <param name="ipNoteTable"></param>
		private static void UpdateJoinTable(String sNonUniqueNoteGUID, String sUniqueNoteGUID, ITable ipNoteTable) {
			// Rewrites every notesjointable row whose rat_gfid equals the removed note's GUID to
			// the kept note's GUID, so no join reference is lost.
			ICursor ipCursor = null;
			IRow ipRow = null;
			ISQLSyntax ipSQLSyntax = ((IDataset)ipNoteTable).Workspace as ISQLSyntax;
			String sQueryPrefix = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
			String sQuerySuffix = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
            
			try {
				IPLTSUtils ipPLTSUtils = new PLTSUtilsClass();
				
				IQueryFilter ipQueryFilter = new QueryFilterClass();
				ipQueryFilter.WhereClause = sQueryPrefix + RAT_GFID_FIELD + sQuerySuffix + " = '" + EscapeSqlLiteral(sNonUniqueNoteGUID) + "'";

				// notesjointable is looked up again through the note table on each call, i.e. once
				// per deleted duplicate.
				ITable ipNotesJoinTable = ipPLTSUtils.Table_GetTableFromTable(ipNoteTable, "notesjointable");
				Int32 iRATGFID = ipNotesJoinTable.Fields.FindField(RAT_GFID_FIELD);
				ipCursor = ipNotesJoinTable.Update(ipQueryFilter, false);
				ipRow = (ipCursor != null) ? ipCursor.NextRow() : null;
    			while (ipRow != null) {
					ipRow.set_Value(iRATGFID, sUniqueNoteGUID);

					ipCursor.UpdateRow(ipRow);
					ipRow = ipCursor.NextRow();
				}
			}
			finally {
				if (null != ipRow) { System.Runtime.InteropServices.Marshal.ReleaseComObject(ipRow); }
				if (null != ipCursor) { System.Runtime.InteropServices.Marshal.ReleaseComObject(ipCursor); }
			}
		}
		/// <summary>
		/// Doubles single quotes so a value can be placed inside a quoted SQL literal.
		/// </summary>
		/// <param name="sValue"></param>
		private static String EscapeSqlLiteral(String sValue) {
			// E.g. O'Neil becomes O''Neil; a null value is returned as is, and concatenating it
			// adds nothing to the clause.
			return (null == sValue) ? sValue : sValue.Replace("'", "''");
		}
		/// <summary>
		/// Search for any notesjointable rows which have the same GFID and RAT_GFID combination.
		/// </summary>
		/// <param name="ipJoinTable"></param>
		public void RemoveDuplicateJoinTableRows(ITable ipJoinTable) {
			//Find and delete from the joinedtable any duplicate GFID & RAT_GFID combination pairs
			ISQLSyntax ipSQLSyntax = ((IDataset)ipJoinTable).Workspace as ISQLSyntax;
			String sQueryPrefix = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
			String sQuerySuffix = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
			Int32 iGFIDField = ipJoinTable.Fields.FindField("GFID");
			Int32 iRATGFIDField = ipJoinTable.Fields.FindField(RAT_GFID_FIELD);

			ICursor ipCursor = null;
			IRow ipRow = null;
			try {
				OffsetProgressMsg(Resources.SearchDuplicate, false, -1, -1, -1);
				// The first OID seen for each pair is kept; every later OID with the same pair is
				// collected for deletion.
				IDictionary<String, Int32> ipUniqueGfids = new Dictionary<String, Int32>();
				HashSet<Int32> oSetOID = new HashSet<Int32>();
				ipCursor = ipJoinTable.Search(null, false);
				if (null != ipCursor) {
					ipRow = ipCursor.NextRow();
					while (null != ipRow) {
						String sGFID = (String)ipRow.get_Value(iGFIDField);
						String sRatGFID = (String)ipRow.get_Value(iRATGFIDField);
						// The pair key is the two strings joined with no separator.
						String sHashKey = sGFID + sRatGFID;
						if (ipUniqueGfids.ContainsKey(sHashKey) == true) {
							oSetOID.Add(ipRow.OID);
						} else {
							ipUniqueGfids[sHashKey] = ipRow.OID;
						}
						ipRow = ipCursor.NextRow();
					}
				}

				if (0 < oSetOID.Count) {
					OffsetProgressMsg(Resources.RemoveDupes, false, -1, -1, -1);
					foreach (Int32 value in oSetOID) {
						//We don't need to check for join table match in other feature classes because no notes are involved.
						IQueryFilter ipQueryFilter = new QueryFilterClass();
						// Rows are deleted one at a time by OID.
						ipQueryFilter.WhereClause = sQueryPrefix +  ipJoinTable.OIDFieldName + sQuerySuffix + " = " + value;

						ipJoinTable.DeleteSearchedRows(ipQueryFilter);
					}
				
					// No count is returned, so these deletions stay out of OnClick's totals.
					return;
				}
			}
			finally {
				if (null != ipRow) { System.Runtime.InteropServices.Marshal.ReleaseComObject(ipRow); }
				if (null != ipCursor) { System.Runtime.InteropServices.Marshal.ReleaseComObject(ipCursor); }
			}
		}
		/// <summary>
		/// Remove any joinedtable rows where either the rat_gfid or gfid is not in the notesgc or dcr tables.
		/// </summary>
		/// <param name="ipJoinTable"></param>
		/// <param name="oSetNoteGUID"></param>
		public Int32 RemoveOrphanJoinTableRows(ITable ipJoinTable, HashSet<String> oSetNoteGUID) {
			OffsetProgressMsg(Resources.SearchOrphanNoteJoins, false, -1, -1, -1);
			Int32 iCounter = 0;

			// Maps each feature class name in the DNC dataset to the set of gfid values it holds.
			var hsetGFIDsForAllFeatureClasses = new Dictionary<String, HashSet<String>>();

			IDataset ipDataset = ipJoinTable as IDataset;
			ISQLSyntax ipSQLSyntax = ipDataset.Workspace as ISQLSyntax;
			IWorkspace ipWorkspace = ipDataset.Workspace;
			IFeatureWorkspace ipFeatWS = ipWorkspace as IFeatureWorkspace;
			String sKeyspaceOwner, sKeyspaceName, sDatabaseName;
			// The owner and database parts of the first subset's name are reused to qualify the
			// DNC feature dataset's name.
			ipSQLSyntax.ParseTableName((ipWorkspace as IDataset).Subsets.Next().Name, out sKeyspaceOwner, out sKeyspaceName, out sDatabaseName);
			IEnumDataset ipEnumSubDataset = ipFeatWS.OpenFeatureDataset(ipSQLSyntax.QualifyTableName(sKeyspaceOwner, sKeyspaceName, "DNC")).Subsets;
			IDataset ipFCDataset;
			while (null != (ipFCDataset = ipEnumSubDataset.Next())) {
				String sFCName;
				ipSQLSyntax.ParseTableName(ipFCDataset.Name, out sKeyspaceOwner, out sKeyspaceName, out sFCName);
				// An entry is added even for datasets that are not feature classes or lack gfid,
				// leaving an empty set so every join row naming them counts as an orphan.
				hsetGFIDsForAllFeatureClasses[sFCName] = new HashSet<String>();

				IFeatureClass ipFC = ipFCDataset as IFeatureClass;
				if ( null == ipFC ) { continue; }
				Int32 iGFIDField = ipFC.FindField("gfid");
				if (0 > iGFIDField) { continue; }

				IQueryFilter ipQueryFilter = new QueryFilterClass();
				// Only gfid is fetched, and a recycling cursor is used since each value is copied
				// into the set at once.
				ipQueryFilter.SubFields = "gfid";

				IFeatureCursor ipCursor = ipFC.Search(ipQueryFilter, true);
				try {
					IFeature ipFeat;
					while (null != (ipFeat = ipCursor.NextFeature())) {
						hsetGFIDsForAllFeatureClasses[sFCName].Add((String)ipFeat.get_Value(iGFIDField));
					}
				}
				finally {
					if (null != ipCursor) { System.Runtime.InteropServices.Marshal.ReleaseComObject(ipCursor); }
				}
			}

			Int32 iGFIDFieldIndex = ipJoinTable.Fields.FindField("GFID");
			Int32 iRATGFIDFieldIndex = ipJoinTable.Fields.FindField(RAT_GFID_FIELD);
			Int32 iFeatureClassFieldIndex = ipJoinTable.Fields.FindField("FEATURE_CLASS");
			Int32 iOIDFieldIndex = ipJoinTable.Fields.FindField(ipJoinTable.OIDFieldName);

			HashSet<Int32> oSetToRemove = new HashSet<Int32>();

			ICursor ipCursorJoinTable = ipJoinTable.Search(null, true);
			try {
				IRow ipRow;
				while (null != (ipRow = ipCursorJoinTable.NextRow())) {
					String sFeatureClass = (String)ipRow.get_Value(iFeatureClassFieldIndex);
					String sGFID = (String)ipRow.get_Value(iGFIDFieldIndex);
					String sRatGFID = (String)ipRow.get_Value(iRATGFIDFieldIndex);
					// A join row that names a feature class outside the DNC dataset throws,
					// aborting and rolling back the whole run.
					if (!hsetGFIDsForAllFeatureClasses.ContainsKey(sFeatureClass)) {
						throw new Exception("Failed to cache feature class information to clean orphan note join records!");
					}

					// A row is an orphan if its note is not among the surviving notes in hs or its
					// feature no longer exists in the named feature class.
					if (!oSetNoteGUID.Contains(sRatGFID) || !hsetGFIDsForAllFeatureClasses[sFeatureClass].Contains(sGFID)) {
						oSetToRemove.Add((Int32)ipRow.get_Value(iOIDFieldIndex));
					}
				}
			}
			finally {
				if (null != ipCursorJoinTable) { System.Runtime.InteropServices.Marshal.ReleaseComObject(ipCursorJoinTable); }
			}

			if (oSetToRemove.Count > 0) {
				String sQueryPrefix = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
				String sQuerySuffix = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);

				foreach (Int32 iOIDToDelete in oSetToRemove) {
					IQueryFilter ipQueryFilter = new QueryFilterClass();
					// Each orphan is deleted by OID and counted, so the return value equals the
					// set's size.
					ipQueryFilter.WhereClause = sQueryPrefix + ipJoinTable.OIDFieldName + sQuerySuffix + " = " + iOIDToDelete;
					ipJoinTable.DeleteSearchedRows(ipQueryFilter);
					++iCounter;				
				}
			}

			return iCounter;
		}
		#endregion

		#region Nested Types
		/// <summary>
		/// A unique note with the scales of all notes that duplicate it.
		/// </summary>
		private class UniqueNoteInfo {
			/// <summary>
			/// Scale of the kept row as read; the duplicates' scales never change it.
			/// </summary>
			private Int32 m_iLibraryChartType;
			/// <summary>
			/// Distinct scales from the kept row and all its duplicates; equal scales are stored
			/// once.
			/// </summary>
			private HashSet<Int32> m_setConflationDomainValues = new HashSet<Int32>();

			public UniqueNoteInfo(String _sNote, String _sGUID, Int32 _iLCT) {
				Note = _sNote;
				GUID = _sGUID;
				LibraryChartType = _iLCT;
			}

			public String Note { get; set; }

			public String GUID { get; set; }

			public Int32 LibraryChartType {
				get { return m_iLibraryChartType; }
				// Setting the scale also records it, so the kept row's own scale always takes part
				// in conflation.
				set {
					m_iLibraryChartType = value;
					m_setConflationDomainValues.Add(value);
				}
			}

			/// <summary>
			/// Conflate all collected scales into a single scale value
			/// </summary>
			public Int32 CalculateUpdatedConflationScale() {
				// The constructor always adds one scale, so this guards only against misuse.
				if (0 >= m_setConflationDomainValues.Count) { throw new Exception("Invalid note scales!"); }

				Boolean bFirst = true;
				Int32 iConflatedScale = 0;
				// Scales are folded pairwise in set order, e.g. {a, b, c} gives
				// Conflate(Conflate(a, b), c); a single scale is returned unchanged.
				foreach (Int32 iScale in m_setConflationDomainValues) {
					if (bFirst) {
						iConflatedScale = iScale;
						bFirst = false;
					}
					else {
						iConflatedScale = (Int32)DNCUtilities.ConflateScalesTogether((DNCUtilities.DNCScale)iConflatedScale, (DNCUtilities.DNCScale)iScale);
					}
				}

				return iConflatedScale;
			}

			/// <summary>
			/// Adds a duplicate's scale without touching LibraryChartType, so UpdateNoteScale still
			/// compares with the kept row's stored value.
			/// </summary>
			public void AddDuplicateNoteScale(Int32 _iScaleDomainValue) {
				m_setConflationDomainValues.Add(_iScaleDomainValue);
			}
		}
		#endregion
	}
}
