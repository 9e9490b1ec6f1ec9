using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.CatalogUI;
using System.IO;
using ESRI.Production.Nautical.Views;
using ESRI.Production.Nautical.Utilities;
using ESRI.ArcGIS.CartoUI;

using esriGeometryType = ESRI.ArcGIS.Geometry.esriGeometryType;
using ESRI.ArcGIS.Editor;

namespace ESRI.Production.Nautical.Dialogs
{
    [GuidAttribute("A959B1CA-7C4F-4589-AA3A-C492E73A085A")]
    public partial class NotesEditorDialog : Form
    {
        private IActiveViewEvents_Event m_ipAVEvents;
        private IActiveViewEvents_SelectionChangedEventHandler m_ipAVSelChangeEventHandler;
        private IEditEvents_Event m_ipEditEvents;
        private IEditEvents_OnStartEditingEventHandler m_ipStartEditingEventHandler;
        private IEditEvents_OnStopEditingEventHandler m_ipStopEditingEventHandler;

        private bool m_bDisposed = false;
        private AttachNotes m_anCheckNotes = null;
        private bool m_bNEGetNotesTool = false;
        private bool m_bUserEditNote = false;
        private bool m_bSelectingFeatures2 = false;
        private ITable m_ipRatsNotesTable = null;
        private TreeNode m_tnClickedNode = null;
        private IApplication m_ipApp;
        private IEditor m_ipEditor;
        private IWorkspace m_ipWorkspace = null;
        private bool m_bFeatureClassLevel = false;
        private bool m_bAddEditNote = false;


        // 3. Notes field naming
        private const string GFID_FIELD = "gfid";
        /// <summary>
        /// These field names are looked up by name in the feature classes and both notes tables, so
        /// they must match the schema.
        /// </summary>
        private const string RAT_GFID_FIELD = "rat_gfid";
        private const string GLOBAL_ID_FIELD = "globalid";
        private const string NOTES_TABLE_FC_FIELD = "feature_class";
        private const string NOTES_FIELD = "notes";
        private const string NOTESTABLE_FIELD = "notestable";
        private const string LIBRARY_CHART_TYPE_FIELD = "library_chart_type";

        // 5.DB_FEATURE_VALID_VALUA_TABLE field naming
        private const string DBS_FV_VVT_FEATURECLASS_FIELD = "featureclass";

        public struct Note
        {
            int ID;
            string NoteText;
        };

        /// <summary>
        /// Unknown means no feature has been checked yet. The other states describe whether a note
        /// is on all, none, or only some of the features under a class node.
        /// </summary>
        public enum NoteStatus
        {
            Unknown = 0,
            Attached,
            NotAttached,
            MixedState
        }

        public NotesEditorDialog()
        {
            InitializeComponent();
            m_ipAVSelChangeEventHandler = new IActiveViewEvents_SelectionChangedEventHandler(ActiveViewSelectionChanged);
            m_ipStartEditingEventHandler = new IEditEvents_OnStartEditingEventHandler(OnStartEditing);
            m_ipStopEditingEventHandler = new IEditEvents_OnStopEditingEventHandler(OnStopEditing);
        }

        /// <summary>
        /// Event handlers are removed so the map and the editor stop calling into a disposed form.
        /// m_bDisposed makes the COM clean-up run only once, even if Dispose is called again.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            if (!m_bDisposed)
            {
                if (m_ipAVEvents != null)
                    m_ipAVEvents.SelectionChanged -= m_ipAVSelChangeEventHandler;

                if (m_ipRatsNotesTable != null)
                    Marshal.ReleaseComObject(m_ipRatsNotesTable);

                if (m_ipEditEvents != null)
                {
                    m_ipEditEvents.OnStartEditing -= m_ipStartEditingEventHandler;
                    m_ipEditEvents.OnStopEditing -= m_ipStopEditingEventHandler;
                    m_ipEditEvents = null;
                }
                 

                m_bDisposed = true;
            }
            if (bDisposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(bDisposing);
        }

        public IApplication Application
        {
            get
            {
                return m_ipApp;
            }
            // Setting null removes the selection handler and stops here. A non-null value
            // subscribes to the focus map current at that moment, so a later change of focus map
            // is not followed.
            set
            {
                m_ipApp = value;
                if (m_ipApp == null)
                {
                    if (m_ipAVEvents != null)
                    {
                        m_ipAVEvents.SelectionChanged -= m_ipAVSelChangeEventHandler;
                        m_ipAVEvents = null;
                    }
                    return;
                }
                IMxDocument ipDoc = m_ipApp.Document as IMxDocument;
                m_ipAVEvents = ipDoc.FocusMap as IActiveViewEvents_Event;
                m_ipAVEvents.SelectionChanged += m_ipAVSelChangeEventHandler;
            }
        }

        public IEditor Editor
        {
            get
            {
                return m_ipEditor;
            }
            // The old editor's handlers are always removed first. Setting the same editor twice
            // therefore doesn't subscribe twice.
            set
            {
                m_ipEditor = value;
                if (m_ipEditEvents != null)
                {
                    m_ipEditEvents.OnStartEditing -= m_ipStartEditingEventHandler;
                    m_ipEditEvents.OnStopEditing -= m_ipStopEditingEventHandler;
                    m_ipEditEvents = null;
                }
                if (m_ipEditor != null)
                {
                    m_ipEditEvents = m_ipEditor as IEditEvents_Event;
                    m_ipEditEvents.OnStartEditing += m_ipStartEditingEventHandler;
                    m_ipEditEvents.OnStopEditing += m_ipStopEditingEventHandler;
                }
            }
        }

        public IWorkspace Workspace
        {
            get
            {
                return m_ipWorkspace;
            }
            set
            {
                m_ipWorkspace = value;
            }
        }

        public ITable DBS_FC_VVT 
        { 
            get; 
            set; 
        }

        public ITable NotesJoinTable 
        { 
            get; 
            set; 
        }

		/// <summary>
		/// This function should be called when a selection changes in MapWindow (ArcMap)
		/// </summary>
		public void SelectFeatures()
        {
            if ((m_ipApp == null) || (m_ipEditor==null))
                return;
            IMxDocument ipDoc = m_ipApp.Document as IMxDocument;

            // clear out any ipFeature nodes
            if ((m_treeView != null) && (m_treeView.Nodes != null) && (m_treeView.Visible) && (this.Visible))
                this.m_treeView.Nodes.Clear();

            this.m_listViewNotes.Items.Clear();
            m_rtbNotes.Text = "";

            // With an empty selection the dialog is left empty.
            if (ipDoc.FocusMap.SelectionCount > 0)
                SetUpNodes(ipDoc, m_ipWorkspace);
        }

		/// <summary>
		/// This function finds out whether there exists a note (identified by the strData string represented in RTB Data box)
		/// that is attached to a feature with the given GFID. The GlobalID of the note found in the notes table is returned in
		/// the out sNoteGlobalID parameter. The bool return argument represents the yes/no of whether the note is attached. The
		/// function does an expensive search of both the table RATS_NOTES and the NOTES_JOIN_TABLE, if you want to search the
		/// NOTES_JOIN_TABLE only, use the IsNoteAttachedOnFeature function that accepts the note GlobalID and the GFID of a feature.
		/// </summary>
		/// <param name="ipRatsNotesTable"></param>
		/// <param name="ipNotesJoinTable"></param>
		/// <param name="strData"></param>
		/// <param name="ipFeature"></param>
		/// <param name="sNoteGlobalID"></param>
		/// <returns></returns>
		public static bool IsNoteAttachedToFeature(ITable ipRatsNotesTable, ITable ipNotesJoinTable, string strData, IFeature ipFeature, out string sNoteGlobalID)
        {
            // An empty ID afterwards means the text is in no note, and the method returns false.
            // Errors are handled here and also give false, so false doesn't prove the note is
            // absent.
            sNoteGlobalID = "";
            IDataset ipDataset = null;
            ISQLSyntax ipSQLSyntax = null;
            IQueryFilter ipQueryFilter = null;
            string strSpecialChar1 = null;
            string strSpecialChar2 = null;

            ICursor ipCursor = null;
            IRow ipRow = null;

            ICursor ipCursor2 = null;
            IRow ipRow2 = null;

            try
            {
                //first we must find, in the RATS table, whether there is already a note with the given strData
                // for this ipFeature
                ipCursor = ipRatsNotesTable.Search(new QueryFilterClass(), true);
                ipRow = (ipCursor != null) ? ipCursor.NextRow() : null;
                while (ipRow != null)
                {
                    // if strData matches
                    if (Utilities.DNCUtilities.GetFile(ipRow) == strData)
                    {
                        int iRNT_GlobalIDindex2 = ipRow.Fields.FindField(GLOBAL_ID_FIELD);
                        sNoteGlobalID = ipRow.get_Value(iRNT_GlobalIDindex2).ToString();
                        break;
                    }
                    ipRow = ipCursor.NextRow();
                }
                // if note is not in the database, then return false
                if (sNoteGlobalID.Length == 0)
                    return false;

                // then we need to see if the RAT_GFID attribute embedded within the NOTES_JOIN_TABLE
                // for the given GFID of a ipFeature matches the GlobalID attribute of the pRow that we selected
                // in the above query cursor ipCursor.
                ipDataset = (IDataset)ipRatsNotesTable;
                ipSQLSyntax = (ISQLSyntax)ipDataset.Workspace;
                strSpecialChar1 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
                strSpecialChar2 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);

                int iFeatureGFIDIndex = ipFeature.Fields.FindField(GFID_FIELD);
                if (iFeatureGFIDIndex == -1)
                    return false;
                string strFeatureGFID = ipFeature.get_Value(iFeatureGFIDIndex).ToString();
                string strTableName, strOwnerName, strFeatureClassName;
                ipDataset = (IDataset)ipFeature.Class;
                ipSQLSyntax.ParseTableName(ipDataset.Name, out strTableName, out strOwnerName, out strFeatureClassName);

                ipQueryFilter = new QueryFilterClass();
                // Single quotes are doubled for the SQL literal. For example a gfid of ab'c is
                // written as 'ab''c'. The prefix and suffix from ISQLSyntax delimit the field name
                // in the workspace's own syntax.
                ipQueryFilter.WhereClause = strSpecialChar1 + GFID_FIELD + strSpecialChar2 + " = '" + strFeatureGFID.Replace("'", "''") + "'";
                ipCursor2 = ipNotesJoinTable.Search(ipQueryFilter, false);
                ipRow2 = (ipCursor2 != null) ? ipCursor2.NextRow() : null;

                int iRatGFIDIndex = ipNotesJoinTable.Fields.FindField(RAT_GFID_FIELD);
                while (ipRow2 != null)
                {
                    string value = ipRow2.get_Value(iRatGFIDIndex).ToString();
                    if (value == sNoteGlobalID)
                        return true;
                    ipRow2 = ipCursor2.NextRow();
                }


            }
            catch (Exception exc)
            {
                Utilities.ExceptionsUtilities.HandleException(exc);
            }
            finally
            {
                if (ipRow2 != null)
                    Marshal.ReleaseComObject(ipRow2);
                if (ipCursor2 != null)
                    Marshal.ReleaseComObject(ipCursor2);
                if (ipRow != null)
                    Marshal.ReleaseComObject(ipRow);
                if (ipCursor != null)
                    Marshal.ReleaseComObject(ipCursor);
            }
            return false;
        }

		/// <summary>
		/// This function edits or adds a note for the given ipFeature. If the user is editing a note, the note whose text
		/// is sExistingNoteText is replaced by sModifiedNoteText. Otherwise sModifiedNoteText (what is there in the RTB Data
		/// box) is added: if that note already exists in the notes table, it is only attached to the feature through the
		/// notes join table, else it is first created in the notes table and then attached. Notes that fail validation are
		/// not stored and false is returned.
		/// 
		/// IMPORTANT NOTE: This function expect an edit operation to already have got started, it does not start or
		/// stop the edit operation, it only issues errors to abort those operations.
		/// </summary>
		/// <param name="ipFeature"></param>
		/// <param name="sExistingNoteText"></param>
		/// <param name="sModifiedNoteText"></param>
		/// <param name="ipApp"></param>
		/// <param name="ipRatsNotesTable"></param>
		/// <param name="ipNotesJoinTable"></param>
		/// <param name="sNoteGlobalID"></param>
		/// <returns></returns>
		public bool ProcessNote(IFeature ipFeature, string sExistingNoteText, string sModifiedNoteText, IApplication ipApp, ITable ipRatsNotesTable, ITable ipNotesJoinTable, out string sNoteGlobalID)
        {
            // Callers read sNoteGlobalID, so it starts empty. It holds the note's GlobalID only on
            // the paths that find or create one.
            sNoteGlobalID = "";
            ICursor ipCursor = null;
            IRow ipRow = null;
            try
            {
                IDataset ipDataset = (IDataset)ipFeature.Class;
                // find GLOBAL_ID_FIELD from rats_notes table
                int ixGlobalIDField = ipRatsNotesTable.Fields.FindField(GLOBAL_ID_FIELD);
                // find NOTES_FIELD from rats_notes table
                int ixNotesField = ipRatsNotesTable.Fields.FindField(NOTES_FIELD);
                // find NOTES_TABLE_FC_FIELD field from notes_join table
                int iNotesTable_FC_Field = ipNotesJoinTable.Fields.FindField(NOTES_TABLE_FC_FIELD);
                // find GFID_FIELD field from notes_join table
                int iGFIDField = ipNotesJoinTable.Fields.FindField(GFID_FIELD);
                // find RAT_GFID_FIELD field from notes_join table
                int iRatGFIDField = ipNotesJoinTable.Fields.FindField(RAT_GFID_FIELD);
                // find LIBRARY_CHART_TYPE_FIELD field from notes_join table
                int iLibChartTp = ipNotesJoinTable.Fields.FindField(LIBRARY_CHART_TYPE_FIELD);

                // find the GFID_FIELD field from ipFeature
                int feature_GFID_FIELD = ipFeature.Fields.FindField(GFID_FIELD);
                // find the LIBRARY_CHART_TYPE_FIELD field from ipFeature
                int feature_LIBRARY_CHART_TYPE_FIELD = ipFeature.Fields.FindField(LIBRARY_CHART_TYPE_FIELD);
                // Get the GFID value from the ipFeature
                if (feature_GFID_FIELD == -1)
                {
                    MessageBox.Show(Properties.Resources.GFIDFieldIsAbsent, Properties.Resources.NotesEditorCmdName);

                    return false;
                }

                string strFeatureGFID = ipFeature.get_Value(feature_GFID_FIELD).ToString();

                // A field index of 0 is treated the same as -1 here, so the chart type then counts
                // as missing.
                var feature_LIBRARY_CHART_TYPE_INDEX = feature_LIBRARY_CHART_TYPE_FIELD > 0 ? ipFeature.get_Value(feature_LIBRARY_CHART_TYPE_FIELD) : DBNull.Value;
                // DBNull becomes null, and a null chart type skips scale conflation. The raw
                // value, DBNull included, is still copied into the chart-type fields below.
                int? feature_LIBRARY_CHART_TYPE =
                    feature_LIBRARY_CHART_TYPE_INDEX is DBNull
                        ? (int?)null
                        : Convert.ToInt32(feature_LIBRARY_CHART_TYPE_INDEX);

                // Every notes-table and join-table field used below must exist before anything is
                // written. The chart-type field is optional.
                if ((ixGlobalIDField == -1) || (ixNotesField == -1) || (iNotesTable_FC_Field == -1) ||
                    (iGFIDField == -1) || (iRatGFIDField == -1))
                {
                    MessageBox.Show(Properties.Resources.UnableAttachNote, Properties.Resources.NotesEditorCmdName);

                    return false;
                }

                string strTableName, strOwnerName, strFeatureClassName;
                ISQLSyntax ipSQLSyntax = (ISQLSyntax)ipDataset.Workspace;
                ipSQLSyntax.ParseTableName(ipDataset.Name, out strTableName, out strOwnerName, out strFeatureClassName);


                // if user attempted to edit the note
                if (m_bUserEditNote)
                {
                    // Carriage returns are removed before validation and storage, so the stored
                    // text and later text matches use the same line breaks.
                    string sgEditTextBuff = Utilities.DNCUtilities.RemoveCarriageReturn(sModifiedNoteText);
                    if (!Utilities.DNCUtilities.ValidateNote(sgEditTextBuff))
                    {
                        MessageBox.Show(Properties.Resources.UnableEditNote, Properties.Resources.NotesEditorCmdName);
                        return false;
                    }

                    // if user made no changes to note, then return
                    if (Equals(sgEditTextBuff, Properties.Resources.DefaultRtbDataText))
                    {
                        m_bUserEditNote = false;
                        return true;
                    }

                    // if the note does not exist in the note table, there's a serious problem, it should
                    // already be in the note table! Since a note in list view cannot exist without a RAT_GFID attribute
                    if (!Utilities.DNCUtilities.NoteExistsInNotesTable(ipRatsNotesTable, sExistingNoteText, out sNoteGlobalID))
                        throw new Exception("Unexpectedly failed to find existing note GlobalID!");

                    string strSpecialChar1 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
                    string strSpecialChar2 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);

                    // otherwise, simply edit the note
                    IQueryFilter ipQueryFilter = new QueryFilterClass();
                    ipQueryFilter.WhereClause = strSpecialChar1 + GLOBAL_ID_FIELD + strSpecialChar2 + " = '" + sNoteGlobalID.Replace("'", "''") + "'";

                    ipCursor = ipRatsNotesTable.Search(ipQueryFilter, false);

                    ipRow = (ipCursor != null) ? ipCursor.NextRow() : null;
                    if (ipRow == null)
                        throw new Exception("Unexpectedly failed to find existing note GlobalID!");

                    DNCUtilities.SaveToBlob(sgEditTextBuff, ipRow, ixNotesField, ipApp);
                    // The new text goes into the same row, so every feature linked to this note
                    // through its GlobalID shows the change.
                    ipRow.Store(); 
                    m_bUserEditNote = false;
                    return true;
                }

                // if user is attempting to add a new note
                if ((!Equals( sModifiedNoteText, Properties.Resources.DefaultRtbDataText)) && (!m_bUserEditNote))
                {
                    // retrieve the text from the RTB Data box
                    string sgAddTextBuff = Utilities.DNCUtilities.RemoveCarriageReturn(sModifiedNoteText);
                    // Text that is empty after removing carriage returns is not stored and gives
                    // false without a message.
                    if (String.IsNullOrEmpty(sgAddTextBuff))
                        return false;

                    // validate the note
                    if (!Utilities.DNCUtilities.ValidateNote(sgAddTextBuff))
                    {
                        MessageBox.Show(Properties.Resources.UnableAddNote, Properties.Resources.NotesEditorCmdName);
                        return false;
                    }

                    // if the note exists in the note table, find its globalID
                    // then check if that GlobalID appears in the notes_join_table for this ipFeature
                    if (Utilities.DNCUtilities.NoteExistsInNotesTable(ipRatsNotesTable, sgAddTextBuff, out sNoteGlobalID))
                    {
                        string strDNCGlobalID;
                        if (!IsNoteAttachedToFeature(ipRatsNotesTable, ipNotesJoinTable, sgAddTextBuff, ipFeature, out strDNCGlobalID))
                        {
                            if (feature_LIBRARY_CHART_TYPE != null)
                            {
                                Nautical.Utilities.DNCUtilities.ConflateNoteToFeatureScale(
                                    ipRatsNotesTable,
                                    sNoteGlobalID,
                                    (Nautical.Utilities.DNCUtilities.DNCScale)feature_LIBRARY_CHART_TYPE); 
                            }

                            // add a note in the notes_join_tables
                            var insertCursor = ((ITableWrite) ipNotesJoinTable).InsertRows(true);

                            var row = ipNotesJoinTable.CreateRowBuffer();
                            row.set_Value(iNotesTable_FC_Field, strFeatureClassName);

                            row.set_Value(iGFIDField, strFeatureGFID);

                            row.set_Value(iRatGFIDField, sNoteGlobalID);
                            if (iLibChartTp > 0)
                            {
                                row.set_Value(iLibChartTp, feature_LIBRARY_CHART_TYPE_INDEX);
                            }

                            insertCursor.InsertRow(row);
                            insertCursor.Flush();
                            Marshal.ReleaseComObject(insertCursor);

                            return true;
                        }

                        // The note was already linked to this feature, so nothing is added and
                        // this still counts as success.
                        return true;
                    }

                    // the note does not exist already, so the note represented by the text buffer needs to be created in the RATS_NOTES table,
                    // and then attach that to this feature via a row in the notes join table

                    // create the note in the ratsnotes table
                    ipRow = ipRatsNotesTable.CreateRow();
                    // Under the RATS_NOTES table, we need to put a CHART_TYPE_ID
                    int iLibChartTypeIndex = ipRatsNotesTable.FindField(LIBRARY_CHART_TYPE_FIELD);
                    if (iLibChartTypeIndex > 0)
                    {
                        ipRow.set_Value(iLibChartTypeIndex, feature_LIBRARY_CHART_TYPE_INDEX);
                    }

                    DNCUtilities.SaveToBlob(sgAddTextBuff, ipRow, ixNotesField, ipApp);

                    // The row must be stored before its GlobalID is read, because that value is
                    // the one the new join row refers to.
                    ipRow.Store();
                    // get the global id of the inserted row (it should have one because
                    // it's an object class table)
                    string sStr = ipRow.get_Value(ipRow.Fields.FindField(GLOBAL_ID_FIELD)).ToString();
                    sNoteGlobalID = sStr;
                    // add a note in the notes_join_tables
                    var insertCursor1 = ((ITableWrite) ipNotesJoinTable).InsertRows(true);
                        
                    var ipNotesJoinTableRow = ipNotesJoinTable.CreateRowBuffer();

                    ipNotesJoinTableRow.set_Value(iNotesTable_FC_Field, strFeatureClassName);

                    ipNotesJoinTableRow.set_Value(iGFIDField, strFeatureGFID);

                    ipNotesJoinTableRow.set_Value(iRatGFIDField, sStr);
                    
                    if (iLibChartTp > 0)
                    {
                        ipNotesJoinTableRow.set_Value(iLibChartTp, feature_LIBRARY_CHART_TYPE_INDEX);
                    }

                    insertCursor1.InsertRow(ipNotesJoinTableRow);
                    insertCursor1.Flush();
                    Marshal.ReleaseComObject(insertCursor1);
                    return true;
                }
                return false;
            }
            finally
            {
                if (ipRow != null)
                    Marshal.ReleaseComObject(ipRow);
                if (ipCursor != null)
                    Marshal.ReleaseComObject(ipCursor);
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {

        }

        public void ActiveViewSelectionChanged()
        {
            try
            {
                // An empty selection just clears the dialog.
                var doc = m_ipApp.Document as IMxDocument;
                var map = doc.FocusMap;

                // needs checking the number of selected features
                if (map.SelectionCount == 0)
                {
                    SelectFeatures();
                }
                else
                {
                    // SelectFeaturesWithNotes clears and rebuilds the map selection itself, and
                    // each change raises SelectionChanged again. While it runs this flag is set,
                    // so those nested events return at once instead of refilling the tree halfway
                    // through.
                    if (m_bSelectingFeatures2)
                    {
                        return;
                    }
                    // if the select features tool of this dialog made the selection
                    if (m_bNEGetNotesTool)
                    {
                        // if there's an error preventing selection of notes-attached notes
                        if (!SelectFeaturesWithNotes(doc, Workspace))
                        {
                            MessageBox.Show(Properties.Resources.UnableSelFature, Properties.Resources.NotesEditorCmdName);
                        }
                        else
                        {
                            // otherwise, deselect the select features tool
                            m_chbtnGetNotes.Checked = false;
                            SelectFeatures();
                            if (m_ipApp != null)
                                m_ipApp.CurrentTool = null;
                        }
                        if (m_ipApp != null)
                        {
                            // The status bar shows how many features are selected after the
                            // narrowing.
                            m_ipApp.StatusBar.set_Message(0, doc.FocusMap.SelectionCount + " ipFeature(s)");
                        }

                        m_bNEGetNotesTool = false;
                    }
                    else
                    {
                        // in case the select features button was enabled by the user manually, we need to uncheck it
                        SelectFeatures();
                        m_chbtnGetNotes.Checked = false;

                        if (!m_splitContainer2.Panel2Collapsed)
                        {
                            m_listViewNotes.Items.Clear();
                            m_rtbNotes.Text = "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.ExceptionsUtilities.HandleException(ex);
            }
        }

        public void OnStartEditing()
        {
            ITable ipDBS_FC_VVT = null;
            ITable ipNotesJoinTable = null;
            // if editing started in the same workspace as the one is which dialog was invoked, it's okay
            if (m_ipEditor.EditWorkspace == Workspace)
            {
                this.Text = Properties.Resources.NotesEditorCmdName + " " + Path.GetFileName(m_ipEditor.EditWorkspace.PathName) + Properties.Resources.Editing;
            }
            // if not in the same workspace, prompt user if they want to switch to editing the new, else, simply return
            else
            {
                if (MessageBox.Show(Properties.Resources.WorkspacesDiffer, Properties.Resources.NotesEditorCmdName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // check for the presence of the db_feature_valid_value_table in new workspace
                    if (Utilities.DNCUtilities.CheckForTables(m_ipApp, m_ipEditor.EditWorkspace, ref ipDBS_FC_VVT, ref ipNotesJoinTable))
                    {
                        this.Text = Properties.Resources.NotesEditorCmdName + " " + Path.GetFileName(m_ipEditor.EditWorkspace.PathName) + Properties.Resources.Editing;
                        // Old tree nodes point to features of the previous workspace, so they are
                        // dropped.
                        this.m_treeView.Nodes.Clear();
                        DBS_FC_VVT = ipDBS_FC_VVT;
                        NotesJoinTable = ipNotesJoinTable;
                        Workspace = m_ipEditor.EditWorkspace;
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.MissingTableMsg, Properties.Resources.NotesEditorCmdName);
                    }
                }
            }
        }

        public void OnStopEditing(bool save)
        {
            this.Text = Properties.Resources.NotesEditorCmdName + " " + Path.GetFileName(Workspace.PathName);
            // The edit panel is closed because note changes are only allowed while editing.
            m_splitContainer2.Panel2Collapsed = true;
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu item starts disabled and is enabled only once every check below has passed.
            m_addEditNoteToolStripMenuItem.Enabled = false;
            if ((m_treeView.Nodes.Count <= 0) || (m_tnClickedNode==null))
            {
                e.Cancel = true;
                return;
            }

            IFeature ipSelectedFeature = null; 
            // A class node uses its first child feature to decide the workspace, and sets group
            // mode for the later add or edit.
            if (m_tnClickedNode.Level == 0)
            {
                m_bFeatureClassLevel = true;
                ipSelectedFeature = m_tnClickedNode.FirstNode.Tag as IFeature;
            }
            else
            {
                m_bFeatureClassLevel = false;
                ipSelectedFeature = m_tnClickedNode.Tag as IFeature;
            }

            m_addEditNoteToolStripMenuItem.Enabled = true;
            var srcDataset = ipSelectedFeature.Class as IDataset;
            // don't allow saving of notes unless in an edit session
            if ((m_ipEditor == null) || (m_ipEditor.EditState != esriEditState.esriStateEditing))
            {   
                MessageBox.Show(Properties.Resources.NotEditingMsg, Properties.Resources.NotesEditorCmdName);
                m_addEditNoteToolStripMenuItem.Enabled = false;
                e.Cancel = true;
                return;
            }

            // also don't allow any editing if the current workspace's not in edit mode
            if (srcDataset.Workspace == m_ipEditor.EditWorkspace)
            {
                m_addEditNoteToolStripMenuItem.Enabled = true;
                e.Cancel = false;
            }
            else
            {
                MessageBox.Show(Properties.Resources.WkspErr, Properties.Resources.NotesEditorCmdName);

                m_addEditNoteToolStripMenuItem.Enabled = false;
                // this is to close the notes editor if the workspaces are different
                btnCancel_Click(null, null);
                e.Cancel = true;
            }

        }

        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            IMouseCursor ipMouseCursorArc = new MouseCursorClass();
            try
            {
                // set an hour glass mouse cursor
                ipMouseCursorArc.SetCursor(2);

                // The clicked node is kept even for a right click, because the context menu that
                // opens next works on it. A right click then stops here without changing the
                // selected node.
                m_tnClickedNode = e.Node;
                if (e.Node == null || e.Button == MouseButtons.Right)
                    return;

                // once a ipFeature is clicked, we need to flash it to usher user's selected feature
                // only for feature level
                if (e.Node.Level != 0)
                {
                    m_bFeatureClassLevel = false;
                    FlashFeature(e.Node.Tag as IFeature, m_ipApp.Document as IMxDocument);
                }


                // in case the feature is already the selected feature in the node, don't do
                // shows the notes, or call anything, just return
                if (e.Node== m_treeView.SelectedNode)
                    return;

                this.m_treeView.SelectedNode = m_tnClickedNode;

                if (e.Node.Level == 0)
                {
                    m_bFeatureClassLevel = true;
                    m_rtbNotes.Text = "";
                    // The edit list is reloaded only while the add/edit panel is in use. At class
                    // level the upper notes box is hidden, since no single feature's notes apply.
                    if (m_bAddEditNote)
                    {
                        m_splitContainer2.Panel1Collapsed = true;
                        InitializeListView(e.Node.FirstNode.Tag as IFeature);
                    }
                }
                else
                {
                    if (m_bAddEditNote)
                        m_splitContainer2.Panel1Collapsed = false;
                    ShowFeature(e.Node.Tag as IFeature);
                }
            }
            catch (Exception ecx)
            {
                Utilities.ExceptionsUtilities.HandleException(ecx);
            }
            finally
            {
                ipMouseCursorArc.SetCursor(0);
            }
        }

        private void addEditNoteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // set an hour glass mouse cursor
            IMouseCursor ipMouseCursorArc = new MouseCursorClass();
            ipMouseCursorArc.SetCursor(2);
            try
            {
                if (m_tnClickedNode != null)
                {
                    // Marks the add/edit panel as in use, so later tree clicks keep the list in
                    // step with the node.
                    m_bAddEditNote = true;
                    // if it's the attribute level node that we clicked, we need to get its parent node
                    // because ShowFeature() depends on it
                    if (!m_bFeatureClassLevel)
                    {
                        this.m_treeView.SelectedNode = m_tnClickedNode;
                        ShowFeature(m_tnClickedNode.Tag as IFeature);
                        // The clicked node is cleared, so the next context menu needs a fresh
                        // click on a node.
                        m_tnClickedNode = null;
                        // Clear the clicked Node here
                        this.m_splitContainer2.Panel1Collapsed = false;
                        InitializeListView(m_treeView.SelectedNode.Tag as IFeature);
                    }
                    else // if it's the featureclass level node that we clicked, don't call show feature
                    {
                        this.m_treeView.SelectedNode = m_tnClickedNode;
                        m_tnClickedNode = null;
                        // Clear the clicked Node here
                        this.m_rtbNotes.Text = "";
                        this.m_splitContainer2.Panel1Collapsed = true;
                        InitializeListView(m_treeView.SelectedNode.FirstNode.Tag as IFeature);
                    }

                }
            }
            finally
            {
                ipMouseCursorArc.SetCursor(0);
            }
        }
    
        private void chbtnGetNotes_CheckedChanged(object sender, EventArgs e)
        {
            // Setting the selection method to "new" makes the next selection replace the current
            // one. The flag tells the selection handler to narrow it to features with notes.
            if ((m_ipApp != null) && (m_chbtnGetNotes.Checked))
            {
                m_bNEGetNotesTool = true;
                ((IMxApplication)m_ipApp).SelectionEnvironment.CombinationMethod = esriSelectionResultEnum.esriSelectionResultNew;
                IMxDocument ipDoc = m_ipApp.Document as IMxDocument;
                m_rtbData.Enabled = true;
                ESRI.ArcGIS.esriSystem.UID selectFeathures = new ESRI.ArcGIS.esriSystem.UIDClass();
                // The map command identified by this UID is run to let the user make the
                // selection.
                selectFeathures.Value = "{78FFF793-98B4-11D1-873B-0000F8751720}";
                if (!Utilities.DNCUtilities.CallArcMapButton(selectFeathures, m_ipApp.Document))
                {
                    MessageBox.Show(Properties.Resources.SelToolFailed, Properties.Resources.NotesEditorCmdName);
                    return;
                }
            }
        }
    
        /// <summary>
        /// The text box is applied first through ProcessNote. The check boxes are then compared
        /// with the snapshot taken in InitializeListView: a changed, checked row gets a join row if
        /// it lacks one, and a changed, unchecked row has its join row deleted.
        /// </summary>
        private void ProcessOneFeature(IFeature ipFeature, string sFCName, string sSelectedNoteText, int iNJT_FeatureClassIndex, int iNJT_FeatureGFIDIndex, int iNJT_RAT_GFIDIndex)
        {
            // we need to compare the notes between the old ones (m_anCheckNotes.Notes) and new ones (m_anCheckNotes.NonEmptyViewNotes) 
            // in order to find out what remained unedited (and we can then safely ignore those), new ones that were attached (and we must 
            // attach them now) and the old ones that were deleted (and we must detach them now). For reasons of efficiency, we first 
            // atach new notes and then we detach the old ones
    
            string sNoteGlobalID;
            ISQLSyntax ipSQLSyntax = (ISQLSyntax)((IDataset)ipFeature.Class).Workspace;
            int iFeatureGFIDIndex = ipFeature.Fields.FindField(GFID_FIELD);
            string strFeatureGFID = (iFeatureGFIDIndex != -1) ? ipFeature.get_Value(iFeatureGFIDIndex).ToString() : "";

            ProcessNote(ipFeature, sSelectedNoteText, m_rtbData.Text, m_ipApp, m_ipRatsNotesTable, NotesJoinTable, out sNoteGlobalID);
    
            // recheck the notes after the edit
            m_anCheckNotes.ChangedNotes = GetGridNotes();
            m_anCheckNotes.GetNotes();

            IList<GridNote> listChangedNotes = m_anCheckNotes.ChangedNotes;
            for (int i = 0; i < m_listViewNotes.Items.Count; i++)
            {
                bool bFound = false;
                foreach (GridNote gn in listChangedNotes)
                {
                    if (gn.NoteIndex == i)
                    {
                        bFound = true;
                        break;
                    }
                }
                // if this note was changed through an edit
                if (bFound)
                {
                    if (m_listViewNotes.Items[i].Checked)
                    {
                        // add the note, if it's not already there
                        string strDNCGlobalID;
                        // The note's GlobalID comes back through the out parameter only when its
                        // text is found in the notes table. That ID becomes the rat_gfid of the
                        // new join row.
                        if (!IsNoteAttachedToFeature(m_ipRatsNotesTable, NotesJoinTable, m_listViewNotes.Items[i].SubItems[1].Text, ipFeature, out strDNCGlobalID))
                        {
                            var insertCursor = ((ITableWrite) NotesJoinTable).InsertRows(true);
                            var ipNewRow = NotesJoinTable.CreateRowBuffer();

                            ipNewRow.set_Value(iNJT_FeatureClassIndex, sFCName);
                            ipNewRow.set_Value(iNJT_FeatureGFIDIndex, strFeatureGFID);
                            ipNewRow.set_Value(iNJT_RAT_GFIDIndex, strDNCGlobalID);

                            var iLibChartTypeIndex = ipFeature.Fields.FindField(LIBRARY_CHART_TYPE_FIELD);
                            var feature_LIBRARY_CHART_TYPE_INDEX = iLibChartTypeIndex > 0 ? ipFeature.get_Value(iLibChartTypeIndex) : DBNull.Value;
                            int? feature_LIBRARY_CHART_TYPE = 
                                feature_LIBRARY_CHART_TYPE_INDEX is DBNull 
                                    ? (int?)null 
                                    : Convert.ToInt32(feature_LIBRARY_CHART_TYPE_INDEX);

                            // Under the NOTES_JOIN_TABLE, we need to put a CHART_TYPE_ID
                            int iLibChartTypeIndex2 = NotesJoinTable.Fields.FindField(LIBRARY_CHART_TYPE_FIELD);
                            if (iLibChartTypeIndex2 > 0)
                            {
                                ipNewRow.set_Value(iLibChartTypeIndex2, feature_LIBRARY_CHART_TYPE_INDEX);
                            }

                            insertCursor.InsertRow(ipNewRow);
                            insertCursor.Flush();
                            Marshal.ReleaseComObject(insertCursor);

                            // A note newly linked to a feature with a chart type is also passed to
                            // ConflateNoteToFeatureScale with that chart type. Features without
                            // one skip this step.
                            if(feature_LIBRARY_CHART_TYPE != null)
                            {
                                Nautical.Utilities.DNCUtilities
                                       .ConflateNoteToFeatureScale(
                                            m_ipRatsNotesTable, 
                                            strDNCGlobalID, 
                                            (Nautical.Utilities.DNCUtilities.DNCScale) feature_LIBRARY_CHART_TYPE);
                            }
                        }
                    }
                    else
                    {
                        // remove the note, if it's already there
                        string strDNCGlobalID;
                        if (IsNoteAttachedToFeature(m_ipRatsNotesTable, NotesJoinTable, m_listViewNotes.Items[i].SubItems[1].Text, ipFeature, out strDNCGlobalID))
                        {
                            string strSpecialChar1 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
                            string strSpecialChar2 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
                            IQueryFilter qf = new QueryFilterClass();
                            // Deleting by both the feature's gfid and the note's GlobalID removes
                            // only this one link. The note row and its links to other features are
                            // kept.
                            qf.WhereClause = strSpecialChar1 + GFID_FIELD + strSpecialChar2 + " = '" + strFeatureGFID.Replace("'", "''") + "' AND " +
                                             strSpecialChar1 + RAT_GFID_FIELD + strSpecialChar2 + " = '" + strDNCGlobalID.Replace("'", "''") + "'";
                            NotesJoinTable.DeleteSearchedRows(qf);
                        }
                    }
                }
            }
            
        }

		/// <summary>
		/// This function processes those features that were selected were selected before editing was started. That
		/// information is available in the m_anCheckNotes data structure. The checkboxes that are checked define notes
		/// that must be attached to all those selected features and the ones that are unchecked must be removed from
		/// the selected features.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnUpdate_Click(object sender, EventArgs e)
        {
            bool bStarted = false;
            IFeature ipFeature = null;
            IMxDocument ipDoc = m_ipApp.Document as IMxDocument;
            IMouseCursor ipMouseCursorArc = new MouseCursorClass();
            // set an hour glass mouse cursor
            bool bResult = false;
            try
            {
                ipMouseCursorArc.SetCursor(2);
                // The operation starts before the checks below. Every early return leaves bResult
                // false, so the finally block aborts it instead of leaving it open.
                m_ipEditor.StartOperation();

                if ((ipDoc.FocusMap.SelectionCount == 0) || (m_treeView.SelectedNode == null))
                {
                    MessageBox.Show(Properties.Resources.SelFeatureMsg, Properties.Resources.NotesEditorCmdName);
                    return;
                }
                // if it's a group edit
                if (m_bFeatureClassLevel)
                {
                    // For a group edit the first child node stands for the whole class. Its class
                    // name is the one written into the join table for every feature.
                    ipFeature = m_treeView.SelectedNode.FirstNode.Tag as IFeature;
                }
                else
                {
                    ipFeature = m_treeView.SelectedNode.Tag as IFeature;
                }
                if (ipFeature == null)
                {
                    MessageBox.Show(Properties.Resources.SelFeatureMsg, Properties.Resources.NotesEditorCmdName);
                    return;
                }

                // if the rats table hasn't already been retrieved, return
                if (m_ipRatsNotesTable == null)
                {
                    MessageBox.Show(Properties.Resources.RatsNotesTableFailed, Properties.Resources.NotesEditorCmdName);
                    return;
                }

                // This is set only after every precondition has passed. The tree and list are then
                // refreshed only when something may have been written.
                bStarted = true;

                // primarily find out the index of fields in Notes Join Table we need for insertion of new records
                int iNJT_FeatureClassIndex = NotesJoinTable.Fields.FindField(NOTES_TABLE_FC_FIELD);
                int iNJT_FeatureGFIDIndex = NotesJoinTable.Fields.FindField(GFID_FIELD);
                int iNJT_RAT_GFIDIndex = NotesJoinTable.Fields.FindField(RAT_GFID_FIELD);
                // get the index of the note (for when there's only one feature selected)
                string sSelectedNoteText = (m_listViewNotes.SelectedItems.Count > 0) ? m_listViewNotes.SelectedItems[0].SubItems[1].Text : "";

                // find out the GFID of this feature
                int iFeatureGFIDIndex = ipFeature.Fields.FindField(GFID_FIELD);
                string strFeatureGFID = (iFeatureGFIDIndex != -1) ? ipFeature.get_Value(iFeatureGFIDIndex).ToString() : "";

                // parse the table name of the ipFeature to make the entry into the notes_join_table
                string strTableName, strOwnerName, strFeatureClassName;
                ISQLSyntax ipSQLSyntax = (ISQLSyntax)((IDataset)ipFeature.Class).Workspace;
                ipSQLSyntax.ParseTableName(((IDataset)ipFeature.Class).Name, out strTableName, out strOwnerName, out strFeatureClassName);

                // if all features were selected
                if (m_bFeatureClassLevel == true)
                {
                    // Each child of the class node is one selected feature of that class, and each
                    // is processed in turn within the same operation.
                    TreeNode tn = m_treeView.SelectedNode.FirstNode;
                    while (tn != null)
                    {
                        ProcessOneFeature(tn.Tag as IFeature, strFeatureClassName, sSelectedNoteText, iNJT_FeatureClassIndex, iNJT_FeatureGFIDIndex, iNJT_RAT_GFIDIndex);
                        tn = tn.NextNode;
                    }
                }
                // if only one ipFeature was selected
                else
                {
                    ProcessOneFeature(ipFeature, strFeatureClassName, sSelectedNoteText, iNJT_FeatureClassIndex, iNJT_FeatureGFIDIndex, iNJT_RAT_GFIDIndex);
                }

                bResult = true;
            }
            catch (Exception exc)
            {
            	// Leave edit mode on failure, so the next Update adds text instead of replacing a
            	// note.
            	m_bUserEditNote=false;
            	Utilities.ExceptionsUtilities.HandleException(exc);
            }
            finally
            {
                ipMouseCursorArc.SetCursor(0);

                // Everything written for every processed feature becomes one operation that can be
                // undone as a unit. Any exception rolls all of it back.
                if (bResult)
                {
                    m_ipEditor.StopOperation(Properties.Resources.EditOperMsg);
                }
                else
                {
                    m_ipEditor.AbortOperation();
                }


                if (bStarted == true)
                {
                    m_bUserEditNote = false;
                    // A feature-class node has no single feature whose notes belong in the upper
                    // box. So only a feature node refreshes it, while the list is rebuilt in both
                    // cases from the stored state.
                    if (!m_bFeatureClassLevel)
                        ShowNotes(ipFeature, DBS_FC_VVT, NotesJoinTable, true);
                    InitializeListView(ipFeature);
                }
            }
        }

        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.m_listViewNotes.SelectedItems.Count > 0)
            {
                m_rtbData.Text = m_listViewNotes.SelectedItems[0].SubItems[1].Text;
                // Edit mode makes Update replace the selected note instead of adding a new one. It
                // also keeps rtbData_Enter from clearing the text just loaded.
                m_bUserEditNote = true;
                m_rtbData.Focus();
                m_btnUpdate.Enabled = true;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Hides the edit panel and ends add/edit mode. At class level the notes box is cleared
            // too, since no single feature is shown.
            m_splitContainer2.Panel2Collapsed = true;
            m_bAddEditNote = false;

            if (m_bFeatureClassLevel)
                m_rtbNotes.Text = "";
        }

        private void listViewNotes_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
        {
            m_btnUpdate.Enabled = true;
        }

        private void rtbData_TextChanged(object sender, EventArgs e)
        {
            // Valid text enables Update, but invalid text never disables it again.
            if (Utilities.DNCUtilities.ValidateNote(m_rtbData.Text))
                m_btnUpdate.Enabled = true;
        }

        private void rtbData_Enter(object sender, EventArgs e)
        {
            // Entering the box clears the prompt unless a note was loaded for editing.
            if (!m_bUserEditNote)
                m_rtbData.Text = "";
        }

        private void rtbData_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This function goes throgh selected features, finds out if they are in the given workspace and if so, adds
        /// them to the dependents of the tree view and the root node in the dependents of the tree view.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="workspace"></param>
        private void SetUpNodes(IMxDocument doc, IWorkspace workspace)
        {
            string strFCName;
            ICursor ipDBSFVVTCursor = null;
            IRow ipDBSFVVTRow = null;
                   
            try
            {
                // We want to ensure that the NOTESTABLE of the features shown in the dialog match a 
                // value in the FeatureValidValuesTable. Otherwise, the existing notes for a feature 
                // won't be shown and any new note will get inserted in the NOTES JOIN table under a 
                // NOTESTABLE name that's different from what the symbology definition is looking for.
                Dictionary<string, string> notesTables = new Dictionary<string, string>();
                ipDBSFVVTCursor = DBS_FC_VVT.Search(new QueryFilterClass(), true);
                ipDBSFVVTRow = (ipDBSFVVTCursor != null) ? ipDBSFVVTCursor.NextRow() : null; 
                while (ipDBSFVVTRow != null)
                {
                    strFCName = Convert.ToString(ipDBSFVVTRow.get_Value(ipDBSFVVTRow.Fields.FindField(DBS_FV_VVT_FEATURECLASS_FIELD)));
                    String sNotesTable = Convert.ToString(ipDBSFVVTRow.get_Value(ipDBSFVVTRow.Fields.FindField(NOTESTABLE_FIELD)));
                    if (!string.IsNullOrEmpty(strFCName))
                    {
                        // Keys are lowercased so the lookup by short class name below ignores
                        // case. A later row for the same class replaces an earlier one.
                        notesTables[strFCName.ToLower()] = sNotesTable;
                    }
                    ipDBSFVVTRow = ipDBSFVVTCursor.NextRow();
                }

                ((IEnumFeatureSetup)doc.FocusMap.FeatureSelection).AllFields = true;
                IEnumFeature ipEnumFeature = doc.FocusMap.FeatureSelection as IEnumFeature;
                ipEnumFeature.Reset();
                IFeature ipFeature = ipEnumFeature.Next();
                // The first pass creates one expanded node per feature class, keyed by the full
                // dataset name. The second pass can then hang each feature under its class node.
                while (ipFeature != null)
                {
                    IDataset ipDataset = ipFeature.Class as IDataset;
                    strFCName = ipDataset.Name;
                    string shortName = ESRI.Production.Desktop.DesktopUtilities.GetTableName((ITable)ipFeature.Class).ToLower();

                    if (ipDataset.Workspace == workspace)
                    {
                        if (notesTables.Keys.Contains(shortName))
                        {
                            if (!m_treeView.Nodes.ContainsKey(strFCName))
                            {
                                TreeNode tn = this.m_treeView.Nodes.Add(strFCName, strFCName, "Layer");
                                this.m_treeView.Nodes[tn.Index].Expand();
                            }
                        }
                    }

                    ipFeature = ipEnumFeature.Next();
                }

                ipEnumFeature.Reset();
                ipFeature = ipEnumFeature.Next();
                while (ipFeature != null)
                {
                    IDataset ipDataset = ipFeature.Class as IDataset;
                    strFCName = ipDataset.Name;
                    // Features without an ObjectID are left out, because the node key and label
                    // are built from the OID, as in name_12.
                    if ((ipDataset.Workspace == workspace) && (ipFeature.HasOID))
                    {
                        TreeNode[] t = this.m_treeView.Nodes.Find(strFCName, false);
                        if ((t != null) && (t.Length != 0))
                            t[0].Nodes.Add(strFCName + "_" + ipFeature.OID.ToString(), ipFeature.OID.ToString(), GetImageText(ipFeature)).Tag = ipFeature;
                    }
                    ipFeature = ipEnumFeature.Next();
                }
                this.m_treeView.ExpandAll();
            }
            catch (Exception exc)
            {
                Utilities.ExceptionsUtilities.HandleException(exc);
            }
            finally
            {
                if (ipDBSFVVTRow != null)
                    Marshal.ReleaseComObject(ipDBSFVVTRow);
                if (ipDBSFVVTCursor != null)
                    Marshal.ReleaseComObject(ipDBSFVVTCursor);

            }
        }
    
        /// <summary>
        /// Rebuilds the edit list for a feature or, at class level, for the whole class, and takes
        /// a snapshot of the check states. Update compares against that snapshot to find what
        /// changed, so the snapshot must be taken after the list is filled.
        /// </summary>
        private void InitializeListView(IFeature feature)
        {
            try 
            {
                m_listViewNotes.Columns.Clear();
                // The first column (check and state) is 145 pixels wide, and the text column gets
                // the rest. A 600 pixel wide list gives the text column 455.
                m_listViewNotes.Columns.Add(Properties.Resources.ColumnHeader1, 145);
                m_listViewNotes.Columns.Add(Properties.Resources.ColumnHeader2, m_listViewNotes.Size.Width - m_listViewNotes.Columns[0].Width);
                m_listViewNotes.Items.Clear();
                
                if (feature != null) ShowAllNotes(feature, DBS_FC_VVT, NotesJoinTable);
                
                // An empty list is disabled, so nothing can be checked.
                m_listViewNotes.Enabled = (m_listViewNotes.Items.Count > 0);

                m_bUserEditNote = false;
                // Writing the prompt text resets the box. ProcessNote treats this exact text as
                // "nothing typed".
                m_rtbData.Text = Properties.Resources.DefaultRtbDataText;

                m_splitContainer2.Panel2Collapsed = false;

                // We need to create one of these to track "checks" on "Update" button click
                m_anCheckNotes = new AttachNotes();

                // we need a copy of the notes initially
                m_anCheckNotes.Notes = GetGridNotes();

                // Update stays off until a check changes, a valid text is typed, or Edit is
                // chosen.
                m_btnUpdate.Enabled = false;
            } 
            catch (Exception exc) 
            {
                Utilities.ExceptionsUtilities.HandleException(exc);
            }
        }

        /// <summary>
        /// The returned strings are used as the tree node image keys. Any geometry other than
        /// point, polyline or polygon gets an empty key.
        /// </summary>
        public string GetImageText(IFeature inFeature)
        {
            if (inFeature.Shape.GeometryType == esriGeometryType.esriGeometryPoint)
                return "Point";
            if (inFeature.Shape.GeometryType == esriGeometryType.esriGeometryPolyline)
                return "Polyline";
            if (inFeature.Shape.GeometryType == esriGeometryType.esriGeometryPolygon)
                return "Polygon";
            return "";
        }

		/// <summary>
		/// This goes through the entire dependents and tries to find a ipFeature (using feature ObjectID) and
		/// populates the lisview notes control with the notes of the corresponding ipFeature
		/// </summary>
		/// <param name="feature"></param>
		private void ShowFeature(IFeature feature)
        {
            m_addEditNoteToolStripMenuItem.Enabled = false;
            m_rtbNotes.Text = "";
            m_rtbData.Enabled = true;

            m_listViewNotes.Items.Clear();
            if (feature == null)
                return;


            IDataset ipDataset = (IDataset)feature.Class;
            IMxDocument ipDoc = m_ipApp.Document as IMxDocument;
            
            ShowNotes(feature, DBS_FC_VVT, NotesJoinTable, true);
            m_addEditNoteToolStripMenuItem.Enabled = true;
            // Zooms only when the zoom check box is ticked.
            if (m_chkZoomToFeature.Checked) Utilities.DNCUtilities.ZoomToFeature(ipDoc, feature.ShapeCopy);

            if ((m_ipEditor.EditState == esriEditState.esriStateEditing) && (ipDataset.Workspace == m_ipEditor.EditWorkspace) && (!m_splitContainer2.Panel2Collapsed))
            {
                InitializeListView(feature);
            }

            
        }

        /// <summary>
        /// It's a Dictionary of relative path of the notes file key'ed against the GlobalID of the corresponding
        /// row (note) in the RATS Notes Table
        /// </summary>
        /// <param name="ipRatsNotesTable"></param>
        /// <returns></returns>
        private Dictionary<string, string> GetNotes(ITable ipRatsNotesTable) 
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
		    if (ipRatsNotesTable == null)
			    return dict;

            // find GLOBAL_ID_FIELD from rats_notes table
            int ixGlobalIDField = ipRatsNotesTable.Fields.FindField(GLOBAL_ID_FIELD);
            // find NOTES_FIELD from rats_notes table
            int ixNotesField = ipRatsNotesTable.Fields.FindField(NOTES_FIELD);

            // The ComReleaser releases the cursor and each row it is handed when the block ends.
            using (ComReleaser cr = new ComReleaser())
            {
                ICursor ipCursor = ipRatsNotesTable.Search(null, false);
                cr.ManageLifetime(ipCursor);

                IRow ipRow;
                if (ipCursor != null)
                    ipRow = ipCursor.NextRow();
                else
                    ipRow = null;

                while (ipRow != null)
                {
                    cr.ManageLifetime(ipRow);

                    String globalID = ipRow.get_Value(ixGlobalIDField).ToString();
                    String notesFile = DNCUtilities.GetFile(ipRow);
                    if (!dict.ContainsKey(globalID)) dict.Add(globalID, notesFile);
                    ipRow = ipCursor.NextRow();
                }
            }

            return dict;
        }

        /// <summary>
        /// This function finds whether a particular note (uniquely identified by its GlobalID attribute) is already attached
        /// to a particular ipFeature.
        /// </summary>
        /// <param name="ipFeature"></param>
        /// <param name="sNoteGlobalID"></param>
        /// <param name="strFeatureGFID"></param>
        /// <returns></returns>
        private bool IsNoteAttachedOnFeature(IFeature ipFeature, string sNoteGlobalID, string strFeatureGFID)
        {
            bool bResult = false;
            IDataset ipDataset = (IDataset)ipFeature.Class;
            ISQLSyntax ipSQLSyntax = (ISQLSyntax)ipDataset.Workspace;
            string strSpecialChar1 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
            string strSpecialChar2 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
            ICursor ipCursor = null;
            IRow ipRow = null;
            try
            {
                // search the notes join table for a record with the given feature gfid and the given note gfid
                string strTableName, strOwnerName, strFeatureClassName;
                ipSQLSyntax.ParseTableName(ipDataset.Name, out strTableName, out strOwnerName, out strFeatureClassName);
                IQueryFilter ipQueryFilter = new QueryFilterClass();
                ipQueryFilter.WhereClause = strSpecialChar1 + GFID_FIELD + strSpecialChar2 + " = '" + strFeatureGFID.Replace("'", "''") + "' AND " + strSpecialChar1 + RAT_GFID_FIELD + strSpecialChar2 + " = '" + sNoteGlobalID.Replace("'", "''") + "'";
                ipCursor = NotesJoinTable.Search(ipQueryFilter, false);
                if (ipCursor == null)
                    return false;

                ipRow = ipCursor.NextRow();
                if (ipRow == null)
                    return false;

                bResult = true;
            }
            catch (Exception exc)
            {
                Utilities.ExceptionsUtilities.HandleException(exc);
            }
            finally
            {
                if (ipRow != null)
                    Marshal.ReleaseComObject(ipRow);
                if (ipCursor != null)
                    Marshal.ReleaseComObject(ipCursor);
            }
            return bResult;
        }

        /// <summary>
        /// This function show all notes that are attached to all feautres
        /// </summary>
        /// <param name="ipDbsTable"></param>
	    private void ShowAllNotesFeatureClassLevel(ITable ipDbsTable)
	    {
		    // The first child feature decides which notes table is used, so every feature under
		    // one class node is assumed to share that class's table.
		    TreeNode tn = this.m_treeView.SelectedNode.FirstNode;
            if (tn == null)
    			return;

            IFeature pFeature = tn.Tag as IFeature;
            IDataset dataset = (IDataset)pFeature.Class;
            IWorkspace workspace = dataset.Workspace;
            ISQLSyntax ipSQLSyntax = workspace as ISQLSyntax;
            string strSpecialChar1 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
            string strSpecialChar2 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
            IQueryFilter ipQueryFilter = new QueryFilterClass(); 

            ICursor ipDBSFVVTCursor = null;
            IRow ipDBSFVVTRow = null;

            ITable ipRatsNotesTable = null;

            try
            {
                int iFeatureGFIDIndex = pFeature.Fields.FindField(GFID_FIELD);
                if (iFeatureGFIDIndex == -1)
                    return;

                string strTableName, strOwnerName, strFeatureClassName;
                ipSQLSyntax.ParseTableName(dataset.Name, out strTableName, out strOwnerName, out strFeatureClassName);
                ipQueryFilter.WhereClause = strSpecialChar1 + DBS_FV_VVT_FEATURECLASS_FIELD + strSpecialChar2 + " = '" + strFeatureClassName.Replace("'", "''") + "'";
                ipDBSFVVTCursor = ipDbsTable.Search(ipQueryFilter, false);
                if (ipDBSFVVTCursor == null)
                    return;

                ipDBSFVVTRow = ipDBSFVVTCursor.NextRow();
                if (ipDBSFVVTRow == null)
                    return;

                // check for existence of this table
                if(!Utilities.DNCUtilities.TableExists(workspace, ipDBSFVVTRow.get_Value(ipDBSFVVTRow.Fields.FindField(NOTESTABLE_FIELD)).ToString()))
                    return;

                // get a reference to the RATS_NOTES table
                ipRatsNotesTable = Utilities.DNCUtilities.GetTable(workspace, ipDBSFVVTRow.get_Value(ipDBSFVVTRow.Fields.FindField(NOTESTABLE_FIELD)).ToString());
                if (ipRatsNotesTable == null)
                    return;

                // store a reference to the notes table, we will need it for attaching text to selected features
                m_ipRatsNotesTable = ipRatsNotesTable;

                Dictionary<string, string> dict = GetNotes(ipRatsNotesTable);

                // for each note in the notes table, find out whether it's attached to the selected features:
                // attached to all of them means checked on, attached to none means checked off, and attached
                // to only some of them is a mixed state that is shown grayed out
                for (int i = dict.Count, index = 0; index < i; index++)
                {
                    var kvp = dict.ElementAt(index);
                    String noteGlobalID = kvp.Key;
                    String noteText = kvp.Value;

                    NotesEditorDialog.NoteStatus noteStatus;
                    // Unknown means no feature has been looked at yet, so the first feature sets
                    // the state. For example, with three features where only the first two have
                    // the note, the state goes Attached, Attached, then MixedState, and the loop
                    // stops there.
                    noteStatus = NotesEditorDialog.NoteStatus.Unknown;
                    
                    // by default the state of the note is invalid
                    tn = m_treeView.SelectedNode.FirstNode;
                    while (tn != null)
                    {
                        pFeature = tn.Tag as IFeature;
                        // find out what this feature's GID is
                        string strFeatureGFID = pFeature.get_Value(iFeatureGFIDIndex).ToString();

                        if (IsNoteAttachedOnFeature(pFeature, noteGlobalID, strFeatureGFID))
                        {
                            if (noteStatus == NotesEditorDialog.NoteStatus.Unknown || noteStatus == NotesEditorDialog.NoteStatus.Attached)
                            {
                                // valid state so far only if no notes were found OR all of notes found were attached, add this note to the notes box for this ipFeature
                                noteStatus = NotesEditorDialog.NoteStatus.Attached;
                            }
                            else
                            {
                                noteStatus = NotesEditorDialog.NoteStatus.MixedState;
                                break;
                            }
                        }
                        else
                        {
                            if (noteStatus == NotesEditorDialog.NoteStatus.Unknown || noteStatus == NotesEditorDialog.NoteStatus.NotAttached)
                            {
                                // valid state so far only if no features was found OR all of features found are notattached, add this note to the notes box for this ipFeature
                                noteStatus = NotesEditorDialog.NoteStatus.NotAttached;
                            }
                            else
                            {
                                noteStatus = NotesEditorDialog.NoteStatus.MixedState;
                                break;
                            }
                        }
                        tn = tn.NextNode;
                    }
                    ListViewItem lv = new ListViewItem(new string[] { "", noteText });
                    switch (noteStatus)
                    {
                        case NoteStatus.Attached:
                            lv.Checked = true;
                            break;
                        case NoteStatus.NotAttached:
                            lv.Checked = false;
                            break;
                        case NoteStatus.MixedState:
                            lv.SubItems[0].Text = "Mixed State";
                            lv.Checked = false;
                            lv.ForeColor = Color.Gray;
                            break;
                    }
                    m_listViewNotes.Items.Add(lv);
                }
            }
            catch (Exception exc)
            {
                Utilities.ExceptionsUtilities.HandleException(exc);
            }
            finally
            {
                if (ipDBSFVVTRow != null)
                    Marshal.ReleaseComObject(ipDBSFVVTRow);
                if (ipDBSFVVTCursor != null)
                    Marshal.ReleaseComObject(ipDBSFVVTCursor);
            }    
        }

		/// <summary>
		/// This function must show in the list view all the notes that are present for this type of ipFeature in the particular edit session
		/// and that are attached, to the given ipFeature with the given check marks on the checkboxes inside thelustview
		/// </summary>
		/// <param name="ipFeature"></param>
		/// <param name="ipDbsTable"></param>
		/// <param name="ipNotesJoinTable"></param>
		private void ShowAllNotes(IFeature ipFeature, ITable ipDbsTable, ITable ipNotesJoinTable)
        {
		    // notes under all selected features are included in this list view
		    // those that are checked have been attached to ALL the selected features in the current map
		    // those that are unchecked, have not been attached to any one of those selected features
		    // those that are disabled represent a mixed state (not attached to one, or more features but attached to ALL, or more
		    // other features) these grayed out of those states cannot be edited for any selected feature

            List<object> goodNotes = new List<object>();

            if ((ipFeature == null) || (ipDbsTable == null) || (ipNotesJoinTable == null))
                return;

		    if (m_bFeatureClassLevel)
		    {
			    ShowAllNotesFeatureClassLevel(ipDbsTable);
			    return;
		    }

            IDataset dataset = (IDataset)ipFeature.Class;
            IWorkspace workspace = dataset.Workspace;
            ISQLSyntax ipSQLSyntax = workspace as ISQLSyntax;
            string strSpecialChar1 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
            string strSpecialChar2 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
            IQueryFilter ipQueryFilter = new QueryFilterClass(); 

            ICursor ipCursor = null;
            IRow ipRow = null;
            ICursor ipDBSFVVTCursor = null;
            IRow ipDBSFVVTRow = null;
            ICursor pCursor2 = null;
            IRow pRow2 = null;
            ICursor pCursor3 = null;
            IRow pRow3 = null;
            
            ITable ipRatsNotesTable = null;

            try
            {
                string strTableName, strOwnerName, strFeatureClassName;
                ipSQLSyntax.ParseTableName(dataset.Name, out strTableName, out strOwnerName, out strFeatureClassName);
                ipQueryFilter.WhereClause = strSpecialChar1 + DBS_FV_VVT_FEATURECLASS_FIELD + strSpecialChar2 + " = '" + strFeatureClassName.Replace("'", "''") + "'";
                ipDBSFVVTCursor = ipDbsTable.Search(ipQueryFilter, false);
                ipDBSFVVTRow = (ipDBSFVVTCursor != null) ? ipDBSFVVTCursor.NextRow() : null;
                if (ipDBSFVVTRow == null)
                    return;

                // The notestable value in the valid-values row names the notes table for this
                // class. It is also kept in m_ipRatsNotesTable for Update.
                int iNotesTableIndex = ipDBSFVVTRow.Fields.FindField(NOTESTABLE_FIELD);
                string strTableRatsNotes = ipDBSFVVTRow.get_Value(iNotesTableIndex).ToString();

                // check for existence of this table
                if (!Utilities.DNCUtilities.TableExists(workspace, strTableRatsNotes))
                    return;

                // get a reference to the RATS_NOTES table
                ipRatsNotesTable = Utilities.DNCUtilities.GetTable(workspace, strTableRatsNotes);
                if (ipRatsNotesTable == null)
                    return;

                // store a reference to the notes table, we will need it for attaching text to selected features
                m_ipRatsNotesTable = ipRatsNotesTable;

                int iFeatureGFIDIndex = ipFeature.Fields.FindField(GFID_FIELD);
                if (iFeatureGFIDIndex == -1)
                    return;
                string tempStr = ipFeature.get_Value(iFeatureGFIDIndex).ToString();
                ipQueryFilter = new QueryFilterClass();
                ipQueryFilter.WhereClause = strSpecialChar1 + GFID_FIELD + strSpecialChar2 + " = '" + tempStr.Replace("'", "''") + "'";
                ipCursor = ipNotesJoinTable.Search(ipQueryFilter, false);
                ipRow = (ipCursor != null) ? ipCursor.NextRow() : null;
                // if no note is attached to this feature yet, all notes of the RATS_NOTES table are shown unchecked
                if (ipRow == null)
                {
                    pCursor2 = ipRatsNotesTable.Search(new QueryFilterClass(), false);
                    pRow2 = pCursor2.NextRow();
                    while (pRow2 != null)
                    {
                        ListViewItem pItem = new ListViewItem(new string[] { "", DNCUtilities.GetFile(pRow2) });
                        pItem.Checked = false;
                        m_listViewNotes.Items.Add(pItem);
                        pRow2 = pCursor2.NextRow();
                    }
                    return;
                }
                // now search the NOTES_JOIN_TABLE and find all notes and their attachment status under this feature
                while (ipRow != null)
                {
                    ipQueryFilter = new QueryFilterClass();
                    ipQueryFilter.WhereClause = strSpecialChar1 + GLOBAL_ID_FIELD + strSpecialChar2 + " = " + "'" + ipRow.get_Value(ipRow.Fields.FindField(RAT_GFID_FIELD)).ToString().Replace("'", "''") + "'";
                    // GlobalIDs already listed as attached are recorded, so the last pass lists
                    // only the remaining notes, unchecked. Attached notes come first in the list,
                    // in join-table order.
                    goodNotes.Add(ipRow.get_Value(ipRow.Fields.FindField(RAT_GFID_FIELD)).ToString());
                    pCursor2 = ipRatsNotesTable.Search(ipQueryFilter, false);
                    pRow2 = (pCursor2!=null)?pCursor2.NextRow():null;
                    while (pRow2 != null)
                    {
                        ListViewItem pItem = new ListViewItem(new string[] { "", DNCUtilities.GetFile(pRow2) });
                        pItem.Checked = true;
                        m_listViewNotes.Items.Add(pItem);
                        pRow2 = pCursor2.NextRow();
                    }
                    ipRow = ipCursor.NextRow();
                }
                
                // print all those notes that were not filtered out as good, _NONE_ of which had any bit of corresponding note attached
                pCursor3 = ipRatsNotesTable.Search(new QueryFilterClass(), false);
                pRow3=(pCursor3 != null) ? pCursor3.NextRow() : null;
                while (pRow3 != null)
                {
                    if (!goodNotes.Contains(pRow3.get_Value(pRow3.Fields.FindField(GLOBAL_ID_FIELD)).ToString()))
                    {
                        ListViewItem pItem = new ListViewItem(new string[] { "", DNCUtilities.GetFile(pRow3) });
                        pItem.Checked = false;
                        m_listViewNotes.Items.Add(pItem);
                    }
                    pRow3 = pCursor3.NextRow();
                }
            }
            catch (Exception exc)
            {
            	Utilities.ExceptionsUtilities.HandleException(exc);
            }
            finally
            {
                if (pRow3 != null)
                    Marshal.ReleaseComObject(pRow3);
                if (pCursor3 != null)
                    Marshal.ReleaseComObject(pCursor3);
                if (pRow2 != null)
                    Marshal.ReleaseComObject(pRow2);
                if (pCursor2 != null)
                    Marshal.ReleaseComObject(pCursor2);
                if (ipRow != null)
                    Marshal.ReleaseComObject(ipRow);
                if (ipCursor != null)
                    Marshal.ReleaseComObject(ipCursor);
                if (ipDBSFVVTRow != null)
                    Marshal.ReleaseComObject(ipDBSFVVTRow);
                if (ipDBSFVVTCursor != null)
                    Marshal.ReleaseComObject(ipDBSFVVTCursor);
            }    
        }

		/// <summary>
		/// This function displays the texts of each of the attached notes in the RTB text box. The bPrintToRtfData determines whether
		/// to print a message to the RtfData box or not. The message indicates that there are no notes attached to this ipFeature and
		/// directs the user how to do one.
		/// </summary>
        /// <param name="ipFeature"></param>
        /// <param name="ipDbsTable"></param>
        /// <param name="ipNotesJoinTable"></param>
        /// <param name="bPrintToRtfData"></param>
		private void ShowNotes(IFeature ipFeature, ITable ipDbsTable, ITable ipNotesJoinTable, bool bPrintToRtfData)
        {
            IDataset dataset = (IDataset)ipFeature.Class;
            IWorkspace workspace = dataset.Workspace;
            ISQLSyntax ipSQLSyntax = workspace as ISQLSyntax;
            string strSpecialChar1 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
            string strSpecialChar2 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
            IQueryFilter ipQueryFilter = new QueryFilterClass();

            ICursor ipDBSFVVTCursor = null;
            IRow ipDBSFVVTRow = null;
            ICursor ipCursor = null;
            IRow ipRow = null;
            ICursor pCursor2 = null;
            IRow pRow2 = null;

            ITable ipRatsNotesTable = null;

            try
            {
                if ((ipFeature == null) || (ipDbsTable == null) || (ipNotesJoinTable == null))
                    return;

                m_rtbNotes.Text = "";
                

                
                string strTableName, strOwnerName, strFeatureClassName;
                ipSQLSyntax.ParseTableName(dataset.Name, out strTableName, out strOwnerName, out strFeatureClassName);

                ipQueryFilter.WhereClause = strSpecialChar1 + DBS_FV_VVT_FEATURECLASS_FIELD + strSpecialChar2 + " = '" + strFeatureClassName.Replace("'", "''") + "'";
                ipDBSFVVTCursor = ipDbsTable.Search(ipQueryFilter, false);
                ipDBSFVVTRow = (ipDBSFVVTCursor != null) ? ipDBSFVVTCursor.NextRow() : null;
                if (ipDBSFVVTRow == null)
                    return;

                int iNotesTableIndex = ipDBSFVVTRow.Fields.FindField(NOTESTABLE_FIELD);
                string strTableRatsNotes = ipDBSFVVTRow.get_Value(iNotesTableIndex).ToString();

                // check for existence of this table
                if (!Utilities.DNCUtilities.TableExists(workspace, strTableRatsNotes))
                    return;

                // get a reference to the RATS_NOTES table
                ipRatsNotesTable = Utilities.DNCUtilities.GetTable(workspace, strTableRatsNotes);
                if (ipRatsNotesTable == null)
                    return;
                
                // store a reference to the notes table, we will need it for attaching text to selected features
                m_ipRatsNotesTable = ipRatsNotesTable;

                int iFeatureGFIDIndex = ipFeature.Fields.FindField(GFID_FIELD);
                if (iFeatureGFIDIndex == -1)
                    return;
                string tempStr = ipFeature.get_Value(iFeatureGFIDIndex).ToString();
                ipQueryFilter = new QueryFilterClass();
                ipQueryFilter.WhereClause = strSpecialChar1 + GFID_FIELD + strSpecialChar2 + " = " + "'" + tempStr.Replace("'", "''") + "'";


                ipCursor = ipNotesJoinTable.Search(ipQueryFilter, false);
                ipRow = (ipCursor != null) ? ipCursor.NextRow() : null;
                if (ipRow == null)
                {
                    if (bPrintToRtfData == true)
                        m_rtbNotes.Text = Properties.Resources.NotesMess + "\r\n" 
                            + Properties.Resources.NoNotesMess + "\r\n";
                    return;
                }

                string strConcatedNotes = "";
                int iRatsNotesTableIndex = ipRow.Fields.FindField(RAT_GFID_FIELD);
                if (iRatsNotesTableIndex != -1)
                {
                    while (ipRow != null)
                    {
                        // A join row with no rat_gfid value is skipped.
                        if (ipRow.get_Value(iRatsNotesTableIndex) != null)
                        {
                            ipQueryFilter = new QueryFilterClass();
                            ipQueryFilter.WhereClause = strSpecialChar1 + GLOBAL_ID_FIELD + strSpecialChar2 + " = " + "'" +
                                                        ipRow.get_Value(iRatsNotesTableIndex).ToString().Replace("'", "''") + "'";

                            pCursor2 = ipRatsNotesTable.Search(ipQueryFilter, false);
                            pRow2 = (pCursor2 != null) ? pCursor2.NextRow() : null;
                            while (pRow2 != null)
                            {
                                if (bPrintToRtfData)
                                {
                                    string strFile = DNCUtilities.GetFile(pRow2);

                                    string newNote = DNCUtilities.RemoveCarriageReturn(strFile);

                                    strConcatedNotes += newNote + "\r\n\r\n";
                                }
                                pRow2 = pCursor2.NextRow();
                            }
                        }
                        ipRow = ipCursor.NextRow();
                    }
                    m_rtbNotes.Text = strConcatedNotes;
                }


                
            }
            catch (Exception exc)
            {
            	Utilities.ExceptionsUtilities.HandleException(exc);
            }
            finally
            {
                if (pRow2 != null)
                    Marshal.ReleaseComObject(pRow2);
                if (pCursor2 != null)
                    Marshal.ReleaseComObject(pCursor2);
                if (ipRow != null)
                    Marshal.ReleaseComObject(ipRow);
                if (ipCursor != null)
                    Marshal.ReleaseComObject(ipCursor);
                if (ipDBSFVVTRow != null)
                    Marshal.ReleaseComObject(ipDBSFVVTRow);
                if (ipDBSFVVTCursor != null)
                    Marshal.ReleaseComObject(ipDBSFVVTCursor);
            }           
        }

        /// <summary>
        /// List index, check state and text of every row, in display order. ProcessOneFeature
        /// matches rows by this index.
        /// </summary>
        private IList<GridNote> GetGridNotes()
        {
            IList<GridNote> gridNotes = new List<GridNote>();
            GridNote gridNote = null;
            try
            {
                for (int i = 0; i < m_listViewNotes.Items.Count; i++)
                {
                    gridNote = new GridNote();
                    gridNote.CheckStatus = m_listViewNotes.Items[i].Checked;
                    gridNote.NoteIndex = i;
                    gridNote.NoteText = m_listViewNotes.Items[i].SubItems[1].Text;
                    gridNotes.Add(gridNote);
                }
            }
            catch
            {
            }
            return gridNotes;
        }

        private void FlashFeature(IFeature ipFeature, IMxDocument ipDoc)
        {
            if ((ipFeature == null) || (ipDoc == null))
                return;

            IFeatureIdentifyObj ipFeatILocIdObj = new FeatureIdentifyObjectClass();
            ipFeatILocIdObj.Feature = ipFeature;
            (ipFeatILocIdObj as IIdentifyObj).Flash(ipDoc.ActiveView.ScreenDisplay);
        }

        /// <summary>
        /// Searches top-level layers and one level inside group layers, and returns the first layer
        /// using the class. Null means no such layer is in the map.
        /// </summary>
        private IFeatureLayer GetFeatureLayer(IMap ipMap, IFeatureClass ipFeatureClass)
        {
            IFeatureLayer ipFL = null;
            for (int i = 0; i < ipMap.LayerCount; i++)
            {
                if (ipMap.get_Layer(i) is IFeatureLayer)
                {
                    ipFL = ipMap.get_Layer(i) as IFeatureLayer;
                    if (ipFL.FeatureClass == ipFeatureClass)
                        return ipFL;
                }
                else if (ipMap.get_Layer(i) is IGroupLayer)
                {
                    ICompositeLayer ipCL = ipMap.get_Layer(i) as ICompositeLayer;
                    for (int j = 0; j < ipCL.Count; j++)
                    {
                        ipFL = ipCL.get_Layer(j) as IFeatureLayer;
                        if ((ipFL != null) && (ipFL.FeatureClass == ipFeatureClass))
                            return ipFL;
                    }
                }
            }
            return null;
        }
    
        /// <summary>
        /// Keeps only selected features whose gfid has at least one row in the notes join table and
        /// whose workspace is ipWS. The selection is cleared and rebuilt from that list. An empty
        /// selection only refreshes and counts as success.
        /// </summary>
        private bool SelectFeaturesWithNotes(IMxDocument ipDoc, IWorkspace ipWS)
        {
            if ((ipDoc == null) || (NotesJoinTable == null))
                return false;

            IActiveView ipActiveView = ipDoc.FocusMap as IActiveView;

            IDataset ipNotesJoinTableDataset = NotesJoinTable as IDataset;
            ISQLSyntax ipSQLSyntax = ipNotesJoinTableDataset.Workspace as ISQLSyntax;
            string strFieldDelimeter1 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
            string strFieldDelimeter2 = ipSQLSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);

            IList<IFeature> listSelectedFeaturesWithNotes = new List<IFeature>();

            IDataset ipDataset = null;
            string strTableName, strOwnerName, strFeatureClassName;
            
            try
            {
                // for a ipTable to be bonafide, it must be in the same workspace as the local NOTES JOIN TABLE
                m_bSelectingFeatures2 = true;

                ((IEnumFeatureSetup)ipDoc.FocusMap.FeatureSelection).AllFields = true;
                IEnumFeature ipEnumFeature = ipDoc.FocusMap.FeatureSelection as IEnumFeature;
                ipEnumFeature.Reset();
                IFeature ipFeature = ipEnumFeature.Next();
                if (ipFeature == null)
                {
                    ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeoSelection, null, ipActiveView.Extent);
                    return true;
                }
                while (ipFeature != null)
                {
                    int iGFIDIndex = ipFeature.Fields.FindField(GFID_FIELD);
                    if (iGFIDIndex != -1)
                    {
                        ipDataset = ipFeature.Class as IDataset;
                        ipSQLSyntax.ParseTableName(ipDataset.Name, out strTableName, out strOwnerName, out strFeatureClassName);

                        // if feature has a notes attached from the same workspace as that of the notesjoin table
                        if (ipFeature.get_Value(iGFIDIndex) != null)
                        {
                            string tempStr = ipFeature.get_Value(iGFIDIndex).ToString();
                            IQueryFilter ipQueryFilter = new QueryFilterClass();
                            ipQueryFilter.WhereClause = strFieldDelimeter1 + GFID_FIELD + strFieldDelimeter2 + " = '" + tempStr.Replace("'", "''") + "'";

                            // One row count query runs per selected feature.
                            if ((NotesJoinTable.RowCount(ipQueryFilter) > 0) && (ipDataset.Workspace == ipWS))
                                listSelectedFeaturesWithNotes.Add(ipFeature);
                        }
                    }
                    ipFeature = ipEnumFeature.Next();
                }
                // now clear the selection and select only those features that fit the above filter
                ipDoc.FocusMap.ClearSelection();
                // Events are held back while the features are reselected one by one, so listeners
                // see one change rather than one per feature.
                ipDoc.FocusMap.DelayEvents(true);
                try
                {
                    for (int i = 0; i < listSelectedFeaturesWithNotes.Count; i++)
                    {
                        ipFeature = listSelectedFeaturesWithNotes[i];
                        IFeatureLayer ipNewSelFeatureLayer = GetFeatureLayer(ipDoc.FocusMap, (IFeatureClass)ipFeature.Class);
                        ipDoc.FocusMap.SelectFeature(ipNewSelFeatureLayer, ipFeature);
                    }
                }
                finally
                {
                    ipDoc.FocusMap.DelayEvents(false);
                }
                ipActiveView = ipDoc.FocusMap as IActiveView;
                ipActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeoSelection, null, ipActiveView.Extent);
            }
            catch (Exception)
            {
                // Any failure reports false, and the caller then shows an error message.
                return false;
            }
            finally
            {
                m_bSelectingFeatures2 = false;
            }

            return true;
        }

        /// <summary>
        /// Rows drawn in gray are the "Mixed State" notes of a feature-class node. Forcing the new
        /// value back to the current one keeps their check box from ever changing, so a click can't
        /// attach or detach such a note across the whole class.
        /// </summary>
        private void m_listViewNotes_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (m_listViewNotes.Items[e.Index].ForeColor == Color.Gray)
                e.NewValue = e.CurrentValue;
        }

        private void m_listViewNotes_MouseClick(object sender, MouseEventArgs e)
        {
            var hit = m_listViewNotes.HitTest(new System.Drawing.Point(e.X, e.Y)).Item;
            bool bMixedState = (hit.Text == "Mixed State");
        }

        private void contextMenuStrip2_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The edit menu opens only when a row is selected and that row isn't a mixed-state
            // note. Mixed rows carry "Mixed State" in their first column, so their text can't be
            // loaded for editing.
            if ((this.m_listViewNotes.SelectedItems.Count == 0) || (this.m_listViewNotes.SelectedItems[0].Text == "Mixed State"))
                e.Cancel = true;
        }

    }
}
