/*
 * Lets the user edit workflows, each a named, ordered list of processes, in memory, and writes the
 * changes to the WorkFlow and WorkFlowProcesses tables when Apply is pressed. Initialize must run
 * before the form loads: it takes the process catalog, the workflow list and the workflow-process
 * list, and opens both tables. The form changes the two lists in place. Choosing a workflow in the
 * combo box fills the two list boxes. Switching to another workflow, or applying, writes the
 * right-hand list's order back into the shared process list. New and deleted workflows are tracked
 * apart so that Apply can insert, delete and then reconcile rows in one edit session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop.Dialogs;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
namespace ESRI.Production.Aviation.WelreTo.Forms
{
    public partial class ManageWorkflow : ESRI.Production.Engine.BaseDialog
    {
        /// <summary>
        /// Process catalog keyed by process ID; each process not linked to the shown workflow is
        /// offered in lstAvailableProcesses.
        /// </summary>
        private Dictionary<int, ProcessInfoRow> m_ipProcessInfoDictionary;
        /// <summary>
        /// The caller's own list; new workflows are added to it and deleted ones removed from it,
        /// so the caller sees these changes even when the dialog is canceled.
        /// </summary>
        private List<WorkFlowRow> m_ipWorkFlowList;
        /// <summary>
        /// Flat list of workflow-process links for all workflows; UpdateDictionary rewrites the
        /// shown workflow's entries from lstProcessInFlow, and Apply reconciles the table against
        /// the whole list.
        /// </summary>
        private List<WorkFlowProcessesRow> m_ipWorkFlowProcessesList;
        private ITable m_ipWorkFlowTable;
        private ITable m_ipWorkFlowProcessesTable;
        /// <summary>
        /// Workflow whose processes are shown in the list boxes; it is compared with the combo
        /// selection to decide whether the lists must be saved before switching.
        /// </summary>
        private WorkFlowRow m_iSelectedWorkFlowRow;
        private int m_iPreviousSelectedIndex = -1;
        /// <summary>
        /// Workflows created in this session, keyed by their in-memory ID; Apply inserts a WorkFlow
        /// row for each and links its processes to the OID the database assigns.
        /// </summary>
        private Dictionary<int, WorkFlowRow> m_ipAddedWorkflowDictionary = new Dictionary<int, WorkFlowRow>();
        /// <summary>
        /// IDs of loaded workflows the user deleted, used by Apply in IN clauses. A workflow
        /// created and deleted in the same session is only dropped from the added dictionary and
        /// never appears here.
        /// </summary>
        private List<int> m_ipDeletedWorkflowList = new List<int>(); 
        private int m_iNewWorkflowID = -1;
        /// <summary>
        /// Set once any process leaves any flow; it forces the reconcile pass in Apply even when no
        /// index changed, so the link rows of removed processes get deleted.
        /// </summary>
        private bool m_blnProcessesRemoved = false;

        public ManageWorkflow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load and the event handlers read these fields without null checks, so this must be
        /// called before the form is shown.
        /// </summary>
        public void Initialize(Dictionary<int, ProcessInfoRow> ipProcessInfoDictionary, List<WorkFlowRow> ipWorkFlowList, List<WorkFlowProcessesRow> ipWorkFlowProcessesList)
        {
            m_ipProcessInfoDictionary = ipProcessInfoDictionary;
            m_ipWorkFlowList = ipWorkFlowList;
            m_ipWorkFlowProcessesList = ipWorkFlowProcessesList;

            // Both tables come from the production database workspace; Apply writes through them.
            m_ipWorkFlowTable = Production.Engine.GeodatabaseUtilities.Workspace_OpenTable(Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase.Workspace, "WorkFlow");
            m_ipWorkFlowProcessesTable = Production.Engine.GeodatabaseUtilities.Workspace_OpenTable(Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase.Workspace, "WorkFlowProcesses");

            // An empty list starts new IDs after 0.
            // For loaded IDs 3, 7 and 9, new workflows get 10, then 11. These IDs live only in
            // memory.
            m_iNewWorkflowID = m_ipWorkFlowList.Select(n => n.ID).DefaultIfEmpty(0).Max() + 1;
        }

        private void ManageWorkflow_Load(object sender, EventArgs e)
        {
            // Set first so that closing by any route other than a successful Apply reports a
            // cancel.
            m_blnWasCanceled = true;

            // The combo items are the WorkFlowRow objects themselves, so SelectedItem casts
            // straight back to a row, and with no DisplayMember the list shows each row's
            // ToString.
            cboProcessFlow.Items.Clear();
            for (int iWorkflowIndex = 0; iWorkflowIndex < m_ipWorkFlowList.Count; iWorkflowIndex++)
            {
                cboProcessFlow.Items.Add(m_ipWorkFlowList[iWorkflowIndex]);
            }
        }

        private void cboProcessFlow_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //-- Update the diction list
            //--
            if (cboProcessFlow.SelectedItem as WorkFlowRow != m_iSelectedWorkFlowRow && m_iSelectedWorkFlowRow != null)
            {
                // Saves the outgoing workflow only on a real switch away from an earlier one; on
                // the first selection nothing has been shown yet, and reselecting the same row
                // leaves it untouched.
                UpdateDictionary();
            }

            m_iPreviousSelectedIndex = cboProcessFlow.SelectedIndex;
            m_iSelectedWorkFlowRow = (WorkFlowRow)cboProcessFlow.SelectedItem;

            // IDs of the processes already linked to the selected workflow, used to keep them out
            // of the available list.
            var ipCurrentWorkFlowProcessIDList = m_ipWorkFlowProcessesList.Where(n => n.WorkFlowID == m_iSelectedWorkFlowRow.ID).Select(n => n.ProcessID).ToList();
            var ipRemainingProcessInfoList = m_ipProcessInfoDictionary.Values.Where(obj => !ipCurrentWorkFlowProcessIDList.Contains(obj.ID));
            List<ProcessInfoRow> oaAvailableProcessInfoRow = ipRemainingProcessInfoList.ToList();
            lstAvailableProcesses.Items.Clear();

            List<WorkFlowProcessesRow> oaAvailableWorkFlowProcessesRow = new List<WorkFlowProcessesRow>();

            lstProcessInFlow.Items.Clear();

            for (int iIndex = 0; iIndex < oaAvailableProcessInfoRow.Count; iIndex++)
            {
                // Each available process is wrapped in a new link row bound to the selected
                // workflow, so moving it into the flow needs no further conversion.
                WorkFlowProcessesRow oWorkFlowProcessesRow = new WorkFlowProcessesRow(oaAvailableProcessInfoRow[iIndex].ID,Convert.ToInt32(m_iSelectedWorkFlowRow.ID),-1,oaAvailableProcessInfoRow[iIndex].Name);
                lstAvailableProcesses.Items.Add(oWorkFlowProcessesRow);
                oaAvailableWorkFlowProcessesRow.Add(oWorkFlowProcessesRow); 
            }

            // Ordered by ProcessIndex so the flow shows its saved or last-edited order; the items
            // are the same objects held in the shared list.
            var m_ipTempProcessesList = m_ipWorkFlowProcessesList.Where(n => n.WorkFlowID == m_iSelectedWorkFlowRow.ID).OrderBy(n => n.ProcessIndex) ;
            List<WorkFlowProcessesRow> oaTemp =  m_ipTempProcessesList.ToList();
            for (int iIndex = 0; iIndex < oaTemp.Count; iIndex++)
            {
                lstProcessInFlow.Items.Add(oaTemp[iIndex]);
            }
        }

        /// <summary>
        /// Replaces every shared-list entry of the shown workflow with the items of
        /// lstProcessInFlow and numbers them by position. For a list showing C, A, B, C gets index
        /// 0, A gets 1 and B gets 2. A process moved out of the flow loses its entry.
        /// </summary>
        private void UpdateDictionary()
        {
            if (m_iSelectedWorkFlowRow != null)
            {
                Dictionary<int, WorkFlowProcessesRow> ipWorkFlowProcessesRowDictionary = new Dictionary<int, WorkFlowProcessesRow>();

                // Removing first and then re-adding keeps one entry per listed item; adding
                // without the removal would duplicate the entries.
                m_ipWorkFlowProcessesList.RemoveAll(n => n.WorkFlowID == m_iSelectedWorkFlowRow.ID);

                for (int iIndex = 0; iIndex < lstProcessInFlow.Items.Count; iIndex++)
                {
                    WorkFlowProcessesRow oWorkFlowProcessesRow = lstProcessInFlow.Items[iIndex] as WorkFlowProcessesRow;
                    oWorkFlowProcessesRow.ProcessIndex = iIndex;
                    m_ipWorkFlowProcessesList.Add(oWorkFlowProcessesRow);

                    // Add throws if the same process ID appears twice in the flow.
                    ipWorkFlowProcessesRowDictionary.Add(oWorkFlowProcessesRow.ProcessID, oWorkFlowProcessesRow);
                }
            }
        }

        /// <summary>
        /// Public wrappers that do the same as the arrow buttons.
        /// </summary>
        public void MoveUp()
        {
          MoveItem(-1);
        }

        public void MoveDown()
        {
          MoveItem(1);
        }

        /// <summary>
        /// Moves the selected flow item one place: -1 up, +1 down. With A, B, C and B selected, -1
        /// gives newIndex 0, B is removed and reinserted to give B, A, C, and B stays selected.
        /// Moving the top item up gives -1 and returns. Only the list box changes; the shared list
        /// picks up the order through UpdateDictionary.
        /// </summary>
        public void MoveItem(int direction)
        {
          // Checking selected item
          if (lstProcessInFlow.SelectedItem == null || lstProcessInFlow.SelectedIndex < 0)
            return; // No selected item - nothing to do

          // Calculate new index using move direction
          int newIndex = lstProcessInFlow.SelectedIndex + direction;

          // Checking bounds of the range
          if (newIndex < 0 || newIndex >= lstProcessInFlow.Items.Count)
            return; // Index out of range - nothing to do

          // With MultiExtended selection this is the first selected item; the arrow buttons are
          // enabled only for a single selection.
          object selected = lstProcessInFlow.SelectedItem;

          // Removing removable element
          lstProcessInFlow.Items.Remove(selected);
          // Insert it in new position
          lstProcessInFlow.Items.Insert(newIndex, selected);
          // Restore selection
          lstProcessInFlow.SetSelected(newIndex, true);
        }

        private void cmdMoveUp_Click(System.Object sender, System.EventArgs e)
        {
            MoveItem(-1);
        }

        private void cmdMoveDown_Click(System.Object sender, System.EventArgs e)
        {
            MoveItem(1);
        }

        private void lstProcessInFlow_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // Moving is offered only when exactly one item is selected, since MoveItem moves only
            // SelectedItem.
            cmdMoveDown.Enabled = (lstProcessInFlow.SelectedItems.Count == 1);
            cmdMoveUp.Enabled = (lstProcessInFlow.SelectedItems.Count == 1);
        }

        /// <summary>
        /// Removing an item also drops it from the selection, so the loop ends once every selected
        /// item has been appended to the end of the flow, taken in selection order.
        /// </summary>
        private void cmdAddToFlow_Click(System.Object sender, System.EventArgs e)
        {
            while (lstAvailableProcesses.SelectedItems.Count > 0)
            {
                lstProcessInFlow.Items.Add(lstAvailableProcesses.SelectedItem);
                lstAvailableProcesses.Items.Remove(lstAvailableProcesses.SelectedItem);
            }
        }

        /// <summary>
        /// Works like the add loop in reverse, and flags the removal so that Apply later deletes
        /// the matching table rows.
        /// </summary>
        private void cmdRemoveFromFlow_Click(System.Object sender, System.EventArgs e)
        {
            while (lstProcessInFlow.SelectedItems.Count > 0)
            {
                m_blnProcessesRemoved = true;
                lstAvailableProcesses.Items.Add(lstProcessInFlow.SelectedItem);
                lstProcessInFlow.Items.Remove(lstProcessInFlow.SelectedItem);
            }
        }

        /// <summary>
        /// Saves the shown workflow, then deletes removed workflows, inserts new ones, and
        /// reconciles the link table with the shared list, all inside one edit session. The dialog
        /// closes only if every step succeeds. If any step throws, the handler reports the error
        /// and the form stays open.
        /// </summary>
        private void cmdApplyProcessFlow_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                //-- Update the dictionary
                //-- Workflow is not updated unless the user switches to a different workflow and then back using drop down. This ensures updates are done to the lastest workflow selected.
                m_iSelectedWorkFlowRow = cboProcessFlow.SelectedItem as WorkFlowRow;
                // Without this the shown workflow's last edits would exist only in the list box,
                // since UpdateDictionary otherwise runs only when the combo selection changes.
                UpdateDictionary();

                // All writes below to both tables happen inside the edit session begun here and
                // ended by StopEditing(true).
                EditSessionHelper oEditSessionHelper = new EditSessionHelper(m_ipWorkFlowProcessesTable);
                oEditSessionHelper.StartEditing(false); 

                // Field ordinals are looked up once by name and reused for every row.
                int iProcessesProcIDOrdinal = m_ipWorkFlowProcessesTable.FindField("ProcID");
                int iWorkflowIndexProcIndexFieldNameFieldOrdinal = m_ipWorkFlowProcessesTable.FindField("ProcIndex");
                int iWorkflowIDOrdinal = m_ipWorkFlowProcessesTable.FindField("WorkFlowID");
                int iWorkflowNameOrdinal = m_ipWorkFlowTable.FindField("Name");

                //-- Delete from table
                //--
                if (m_ipDeletedWorkflowList.Count > 0)
                {
                    // For deleted IDs 4 and 9 this gives "4,9", so the filters become "OBJECTID IN
                    // (4,9)" and "WorkFlowID IN (4,9)", removing the workflows and all their link
                    // rows. The list is non-empty here, so the IN clause is never empty.
                    List<string> oaFeatureIDs = m_ipDeletedWorkflowList.ConvertAll<string>(delegate(int i) { return i.ToString(); });
                    string sFeatureIDs_delimited = string.Join(",", oaFeatureIDs.ToArray());

                    IQueryFilter oWorkflowQueryFilter = new QueryFilterClass();
                    oWorkflowQueryFilter.WhereClause = string.Format("{0} IN ({1})", "OBJECTID", sFeatureIDs_delimited);

                    IQueryFilter oWorkflowProcessesQueryFilter = new QueryFilterClass();
                    oWorkflowProcessesQueryFilter.WhereClause = string.Format("{0} IN ({1})", "WorkFlowID", sFeatureIDs_delimited);

                    m_ipWorkFlowTable.DeleteSearchedRows(oWorkflowQueryFilter);
                    m_ipWorkFlowProcessesTable.DeleteSearchedRows(oWorkflowProcessesQueryFilter);
                }

                //-- Add to table
                //--
                HashSet<string> oaInsertedKeys = new HashSet<string>();
                // Each new workflow row gets its OID when stored, and its links are written with
                // that OID rather than the in-memory ID.
                if (m_ipAddedWorkflowDictionary.Count > 0)
                {
                    foreach (int iWorkflowID in m_ipAddedWorkflowDictionary.Keys)
                    {
                        WorkFlowRow oWorkFlowRow = m_ipAddedWorkflowDictionary[iWorkflowID];

                        IRow oWorkflowRow = m_ipWorkFlowTable.CreateRow();
                        oWorkflowRow.Value[iWorkflowNameOrdinal] = oWorkFlowRow.Name;
                        oWorkflowRow.Store();
                        int iWorkflowOID = oWorkflowRow.OID;

                        IRow oWorkflowProcessRow = null;

                        List<WorkFlowProcessesRow> oaWorkflowProcessList = m_ipWorkFlowProcessesList.Where(i => i.WorkFlowID == oWorkFlowRow.ID).ToList();
                        for (int iProcessesIndex = 0; iProcessesIndex < oaWorkflowProcessList.Count; iProcessesIndex++)
                        {
                            oWorkflowProcessRow = m_ipWorkFlowProcessesTable.CreateRow();
                            oWorkflowProcessRow.Value[iWorkflowIDOrdinal] = iWorkflowOID;
                            oWorkflowProcessRow.Value[iProcessesProcIDOrdinal] = oaWorkflowProcessList[iProcessesIndex].ProcessID;
                            oWorkflowProcessRow.Value[iWorkflowIndexProcIndexFieldNameFieldOrdinal] = oaWorkflowProcessList[iProcessesIndex].ProcessIndex; 
                            oWorkflowProcessRow.Store();
                            // Keys are "OID,ProcessID"; recording them keeps the reconcile pass,
                            // which scans the whole table, from deleting these rows it did not
                            // find in the list.
                            oaInsertedKeys.Add(iWorkflowOID.ToString() + "," + oaWorkflowProcessList[iProcessesIndex].ProcessID.ToString());
                            // Each COM row is released at once rather than left for the garbage
                            // collector.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(oWorkflowProcessRow);
                            oWorkflowProcessRow = null;
                        }

                        // These entries leave the shared list so the reconcile pass does not write
                        // them a second time under the in-memory ID.
                        m_ipWorkFlowProcessesList.RemoveAll(i => i.WorkFlowID == oWorkFlowRow.ID);

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oWorkflowRow);
                        oWorkflowRow = null;
                    }
                }

                //-- Update table
                //--
                List<string> oaKeys = new List<string>();
                List<string> oaDeletedKeys = new List<string>();
                Dictionary<string, WorkFlowProcessesRow> oaNewToBeAdded = new Dictionary<string, WorkFlowProcessesRow>();

                // The update pass runs only if at least one entry's ProcessIndex differs from
                // ProcessOriginalIndex or a process was removed from a flow. When it runs, it
                // reconciles the whole table with the list.
                List<WorkFlowProcessesRow> oWFIl = m_ipWorkFlowProcessesList.Where(i => i.ProcessIndex != i.ProcessOriginalIndex).ToList();

                if (oWFIl.Count > 0 || m_blnProcessesRemoved)
                {
                    // Keys the list as "WorkFlowID,ProcessID", e.g. "3,12"; if two entries share a
                    // key, the later one overwrites the earlier.
                    for (int iIndex = 0; iIndex < m_ipWorkFlowProcessesList.Count; iIndex ++ )
                    {
                        WorkFlowProcessesRow WFPl = m_ipWorkFlowProcessesList[iIndex];
                        string sWorkflowKey = WFPl.WorkFlowID.ToString();
                        string sProcIDKey = WFPl.ProcessID.ToString();
                        string sKey = sWorkflowKey + "," + sProcIDKey;
                        oaNewToBeAdded[sKey] = WFPl;
                    }

                    // A null filter walks every row; recycling is off so each row returned can be
                    // stored or deleted in place.
                    ICursor ipCursor = m_ipWorkFlowProcessesTable.Update(null, false);
                    IRow ipRow = ipCursor.NextRow();

                    while (ipRow != null)
                    {
                        int iProcessID = SummaryTableUtilities.GetValue<int>(ipRow, iProcessesProcIDOrdinal);
                        int iWorkflowID = SummaryTableUtilities.GetValue<int>(ipRow, iWorkflowIDOrdinal);
                        string sKey = iWorkflowID.ToString() + "," + iProcessID.ToString();

                        // Rows still present in memory get their index rewritten only when it
                        // changed; removing the key leaves only the links that have no row yet.
                        if (oaNewToBeAdded.ContainsKey(sKey))
                        {
                            //-- Update if necessary
                            //--
                            WorkFlowProcessesRow oWFPl = oaNewToBeAdded[sKey];
                            int iCurrentProcessIndex = oWFPl.ProcessIndex;
                            int iStoredProcessIndex = oWFPl.ProcessOriginalIndex;
                            if (iCurrentProcessIndex != iStoredProcessIndex)
                            {
                                ipRow.Value[iWorkflowIndexProcIndexFieldNameFieldOrdinal] = iCurrentProcessIndex;
                                ipRow.Store(); 
                            }

                            //-- Remove
                            oaNewToBeAdded.Remove(sKey);

                        }
                        else if (!oaInsertedKeys.Contains(sKey))
                        {
                            // The row matches no link in memory and was not just inserted, so it
                            // is deleted.
                            ipRow.Delete(); 
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(ipRow);
                        ipRow = null;
                        ipRow = ipCursor.NextRow();

                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ipCursor);
                    ipCursor = null;

                    // Leftover keys are links in memory with no row, such as a process added to an
                    // existing workflow; they are created with their in-memory WorkFlowID.
                    foreach (string sKey in oaNewToBeAdded.Keys)
                    {
                        WorkFlowProcessesRow WFPt = oaNewToBeAdded[sKey];
                        ipRow = m_ipWorkFlowProcessesTable.CreateRow();
                        ipRow.Value[iWorkflowIDOrdinal] = WFPt.WorkFlowID;
                        ipRow.Value[iProcessesProcIDOrdinal] = WFPt.ProcessID;
                        ipRow.Value[iWorkflowIndexProcIndexFieldNameFieldOrdinal] = WFPt.ProcessIndex;
                        ipRow.Store();
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(ipRow);
                        ipRow = null;
                    }
                }

                oEditSessionHelper.StopEditing(true);

                // Flags a successful apply before closing.
                m_blnWasCanceled = false;
                m_blnWasOKed = true;

                this.Close();
            }
            catch (Exception exc)
            {
                Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, exc);
            }
        }

        /// <summary>
        /// Asks for a name until it is unique or the prompt is canceled. The check ignores case, so
        /// "Taxi" clashes with "TAXI". An empty name passes the check and ends the loop, but the
        /// empty-string test below then adds nothing.
        /// </summary>
        private void cmdNewProcessFlow_Click(object sender, EventArgs e)
        {
            //-- Validate the selection
            //--
            PreferenceNameInputDialog ipPreferenceNameInputDialog = new PreferenceNameInputDialog();
            bool blnValidWorkflowName = false;
            string sNewWorkflowName = "";

            while (!blnValidWorkflowName)
            {
                ipPreferenceNameInputDialog.DialogText = "Enter New Workflow Name";
                System.Windows.Forms.DialogResult ipDialogResult = ipPreferenceNameInputDialog.ShowDialog();
                string strName = ipPreferenceNameInputDialog.PreferenceName;

                if (ipPreferenceNameInputDialog.WasCanceled)
                {
                    break;
                }

                int iCount = (from n in m_ipWorkFlowList
                              where n.Name.ToUpper() == strName.ToUpper()
                             select n).Count();

                if (iCount == 0)
                {
                    sNewWorkflowName = strName;
                    blnValidWorkflowName = true;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Workflow with same name already exist. Enter a unique name.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            if (!string.IsNullOrEmpty(sNewWorkflowName))
            {
                //-- Add new Work References
                //--
                int iID = m_iNewWorkflowID; m_iNewWorkflowID++;
                WorkFlowRow oWorkFlowRow = new WorkFlowRow(iID, sNewWorkflowName);
                m_ipWorkFlowList.Add(oWorkFlowRow);

                //-- Add to combobox
                //--
                int iIndex = cboProcessFlow.Items.Add(oWorkFlowRow);
                // Selecting the new row raises SelectedIndexChanged, which saves the previously
                // shown workflow and shows the new one with every process available.
                cboProcessFlow.SelectedIndex = iIndex;

                m_ipAddedWorkflowDictionary.Add(iID, oWorkFlowRow);
            }

        }

        /// <summary>
        /// A workflow created this session is simply forgotten; a loaded one is queued so that
        /// Apply deletes its table rows. Either way it leaves the in-memory lists and the combo
        /// box.
        /// </summary>
        private void cmdDeleteProcessFlow_Click(object sender, EventArgs e)
        {
            if (m_iSelectedWorkFlowRow == null || cboProcessFlow.SelectedIndex < 0)
            {
                return;
            }

            int iWorkflowID = m_iSelectedWorkFlowRow.ID;

            if (m_ipAddedWorkflowDictionary.ContainsKey(iWorkflowID))
            {
                m_ipAddedWorkflowDictionary.Remove(iWorkflowID);
            }
            else
            {
                m_ipDeletedWorkflowList.Add(iWorkflowID);
            }

            //-- Remove from Workflow and WorkFlowProcesses
            //--
            m_ipWorkFlowList.RemoveAll(n => n.ID == iWorkflowID);
            m_ipWorkFlowProcessesList.RemoveAll(n => n.WorkFlowID == iWorkflowID);

            //-- Remove from combobox
            //--
            cboProcessFlow.Items.RemoveAt(cboProcessFlow.SelectedIndex);

            // Clearing both lists means no process of the deleted workflow remains on screen.
            lstAvailableProcesses.Items.Clear();
            lstProcessInFlow.Items.Clear();
        }

        /// <summary>
        /// No table is written, though changes already made to the caller's in-memory lists stay in
        /// place.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_blnWasCanceled = true;
            this.Close();
        }
    }

}
