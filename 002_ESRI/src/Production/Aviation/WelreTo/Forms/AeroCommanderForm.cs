/*
 * Lists the aeronautical processes found in a component category and lets the user run the checked
 * ones on the charts checked in the product tree. The OK button passes the checked chart
 * instances, the checked processes, the window handle and a cancel tracker to RunProcesses, which
 * is static and does not touch the form. Its lines replace the results box. The OK button stays
 * enabled only while at least one chart and one process are checked. The two manage buttons each
 * read their production database tables into row lists and hand them to a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using Infragistics.Win.UltraWinTree;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    /// <summary>
    /// Runs the registered aeronautical processes on the checked charts: each checked process gets
    /// Init with the charts, then Validate, and Execute when it validated; the outcome of each is
    /// listed. The processes kept in the production database and their workflows are managed from
    /// here (ManageProcessesForm, ManageWorkflow).
    /// </summary>
    public class AeroCommanderForm : AeroProductBaseDialog
    {
        /// <summary>
        /// Each item is an ObjectComboBoxItem whose Text is the process name and whose CustomObject
        /// is the process itself.
        /// </summary>
        private CheckedListBox m_processList;
        /// <summary>
        /// Read-only output box that is overwritten by each run and never appended to.
        /// </summary>
        private TextBox m_results;
        private FlowLayoutPanel m_manageButtons;

        public AeroCommanderForm()
        {
            m_processList = new CheckedListBox();
            m_results = new TextBox();
            m_processList.Dock = DockStyle.Fill;
            m_processList.CheckOnClick = true;
            // ItemCheck is raised before the item's checked state changes, so reading CheckedItems
            // here would see the old state. The update is posted with BeginInvoke so it runs after
            // the change is done.
            m_processList.ItemCheck += (sender, e) => BeginInvokeUpdate();
            m_results.Dock = DockStyle.Fill;
            m_results.Multiline = true;
            m_results.ReadOnly = true;
            m_results.ScrollBars = ScrollBars.Vertical;
            // The process list fills Panel1 and the manage buttons dock at its bottom. The list is
            // added first so the bottom strip is laid out before the list takes the rest of the
            // space.
            RightSplitContainer.Panel1.Controls.Add(m_processList);
            // The processes kept in the database (ProcessInfo, ProcessStatus) and their workflows are managed from here.
            m_manageButtons = new FlowLayoutPanel();
            m_manageButtons.Dock = DockStyle.Bottom;
            m_manageButtons.AutoSize = true;
            Button processesButton = new Button();
            processesButton.Text = "Processes...";
            processesButton.AutoSize = true;
            processesButton.Click += (sender, e) => ManageProcesses();
            Button workflowsButton = new Button();
            workflowsButton.Text = "Workflows...";
            workflowsButton.AutoSize = true;
            workflowsButton.Click += (sender, e) => ManageWorkflows();
            m_manageButtons.Controls.Add(processesButton);
            m_manageButtons.Controls.Add(workflowsButton);
            RightSplitContainer.Panel1.Controls.Add(m_manageButtons);
            RightSplitContainer.Panel2.Controls.Add(m_results);
            // Panel1 holds the process list and its buttons, so it must be shown.
            RightSplitContainer.Panel1Collapsed = false;
            Text = Properties.Resources.AeroCommanderCaption;

            // Several charts can be checked, and InstanceListToProcess returns all of them for one
            // run.
            aeronauticalTreeViewUserControl.AllowMultipleCheck = true;
            aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);
            // Each process object is created once, here. Every run calls Init again on the same
            // instance.
            foreach (IAeroProcess ipProcess in AeroCommanderCommand.GetList<IAeroProcess>(IAeroProcessComponenetCategory.GetCatID()))
                m_processList.Items.Add(new ObjectComboBoxItem(ipProcess.Name, ipProcess));
        }

        /// <summary>The processes checked, in list order.</summary>
        public List<IAeroProcess> CheckedProcesses
        {
            get
            {
                // CheckedItems follows list order, so processes run in the order they are listed,
                // not the order they were checked.
                List<IAeroProcess> processes = new List<IAeroProcess>();
                foreach (object item in m_processList.CheckedItems)
                    processes.Add((IAeroProcess)((ObjectComboBoxItem)item).CustomObject);
                return processes;
            }
        }

        /// <summary>Checks the process with the given name (as the user would).</summary>
        public bool CheckProcess(string sName)
        {
            // Names are compared exactly and case-sensitively. Only the first item with a matching
            // name is checked, and nothing changes when no item matches.
            for (int i = 0; i < m_processList.Items.Count; i++)
            {
                if (((ObjectComboBoxItem)m_processList.Items[i]).Text == sName)
                {
                    // This raises ItemCheck like a user click, so the OK button update follows. It
                    // is skipped when the window handle does not exist yet.
                    m_processList.SetItemChecked(i, true);
                    return true;
                }
            }
            return false;
        }

        /// <summary>The outcome lines of the last run.</summary>
        public string Results
        {
            get { return m_results.Text; }
        }

        /// <summary>
        /// Runs the processes in turn on the charts and returns one line a process: its name, the
        /// validation result and, when it validated, the execution result. A cancelled process ends
        /// the run.
        /// </summary>
        public static List<string> RunProcesses(IPCatInstanceList ipCharts, List<IAeroProcess> processes, int hWnd, ITrackCancel ipTrackCancel)
        {
            // One line per process reached. For example, if A succeeds, B does not validate and C
            // is cancelled, the result is "A: succeeded", "B: not valid on these charts", "C:
            // cancelled", and any process after C gets no line. A failed validation only skips
            // that process's Execute and does not end the run.
            List<string> lines = new List<string>();
            foreach (IAeroProcess ipProcess in processes)
            {
                // Every process receives the same charts, window handle and cancel tracker.
                ipProcess.Init(ipCharts, hWnd, ipTrackCancel);
                aeroProcessValidateResult eValidate = ipProcess.Validate();
                if (eValidate != aeroProcessValidateResult.aeroProcessValidateSuccess)
                {
                    lines.Add(string.Format("{0}: {1}", ipProcess.Name, Outcome(eValidate)));
                    continue;
                }
                aeroProcessExecuteResult eExecute = ipProcess.Execute();
                lines.Add(string.Format("{0}: {1}", ipProcess.Name, Outcome(eExecute)));
                if (eExecute == aeroProcessExecuteResult.aeroProcessExecuteResultCancelled)
                    break;
            }
            return lines;
        }

        /// <summary>
        /// Opens the process manager on the ProcessInfo and ProcessStatus tables of the production database; the
        /// products offered are the chart classes of the product catalog, each with its charts (MapIDs).
        /// </summary>
        private void ManageProcesses()
        {
            try
            {
                IWorkspace ipWorkspace = AeroReferenceUtilities.ProductionDatabase.Workspace;
                // ipClassMapIDs maps a chart class name to the paths of its instances.
                // ipShortMapIDs maps a path to the instance name, and a repeated path keeps the
                // last name.
                Dictionary<string, List<string>> ipClassMapIDs = new Dictionary<string, List<string>>();
                Dictionary<string, string> ipShortMapIDs = new Dictionary<string, string>();
                // Collects every instance under the catalog environment. If the result is not a
                // collection, the loop does nothing and both maps stay empty.
                IPCatInstanceCollection ipInstances = AeroReferenceUtilities.PCatEnvironment.GetDescendants(pcatEntryLevel.pcatEntryLevelInstance, null) as IPCatInstanceCollection;
                for (int i = 0; ipInstances != null && i < ipInstances.Count; i++)
                {
                    IPCatInstance ipInstance = ipInstances.Item(i);
                    if (!ipClassMapIDs.ContainsKey(ipInstance.PCatID.ClassName))
                        ipClassMapIDs.Add(ipInstance.PCatID.ClassName, new List<string>());
                    ipClassMapIDs[ipInstance.PCatID.ClassName].Add(ipInstance.PCatID.Path);
                    ipShortMapIDs[ipInstance.PCatID.Path] = ipInstance.Name;
                }
                List<ProcessStatusRow> ipStatusRows = new List<ProcessStatusRow>();
                ITable ipStatusTable = GeodatabaseUtilities.Workspace_OpenTable(ipWorkspace, "ProcessStatus");
                Dictionary<string, int> ipStatusFields = SummaryTableUtilities.GetFieldIndices(ipStatusTable.Fields, new string[] { "MapID", "Product", "Status", "ProcID" }, true);
                ICursor ipCursor = ipStatusTable.Search(null, false);
                for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
                    ipStatusRows.Add(new ProcessStatusRow(ipRow, ipStatusFields, ipShortMapIDs));

                using (ManageProcessesForm frm = new ManageProcessesForm())
                {
                    // ProcessInfo is read again each time the dialog opens, so it reflects the
                    // table as it is then.
                    frm.Initialize(ReadProcessInfo(ipWorkspace), ipStatusRows, ipClassMapIDs);
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                // An error while opening or reading any table is reported here, and the dialog is
                // not shown.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Opens the workflow manager on the WorkFlow and WorkFlowProcesses tables of the production database.
        /// </summary>
        private void ManageWorkflows()
        {
            try
            {
                IWorkspace ipWorkspace = AeroReferenceUtilities.ProductionDatabase.Workspace;
                // ProcessInfo is read first because each WorkFlowProcessesRow is built with it.
                Dictionary<int, ProcessInfoRow> ipProcessInfo = ReadProcessInfo(ipWorkspace);
                List<WorkFlowRow> ipWorkFlows = new List<WorkFlowRow>();
                ITable ipWorkFlowTable = GeodatabaseUtilities.Workspace_OpenTable(ipWorkspace, "WorkFlow");
                Dictionary<string, int> ipWorkFlowFields = SummaryTableUtilities.GetFieldIndices(ipWorkFlowTable.Fields, new string[] { "Name" }, true);
                ICursor ipCursor = ipWorkFlowTable.Search(null, false);
                for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
                    ipWorkFlows.Add(new WorkFlowRow(ipRow, ipWorkFlowFields));
                List<WorkFlowProcessesRow> ipWorkFlowProcesses = new List<WorkFlowProcessesRow>();
                ITable ipWorkFlowProcessesTable = GeodatabaseUtilities.Workspace_OpenTable(ipWorkspace, "WorkFlowProcesses");
                Dictionary<string, int> ipWorkFlowProcessesFields = SummaryTableUtilities.GetFieldIndices(ipWorkFlowProcessesTable.Fields, new string[] { "ProcID", "ProcIndex", "WorkFlowID" }, true);
                // The cursor variable is reused for the second table.
                ipCursor = ipWorkFlowProcessesTable.Search(null, false);
                for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
                    ipWorkFlowProcesses.Add(new WorkFlowProcessesRow(ipRow, ipWorkFlowProcessesFields, ipProcessInfo));

                using (ManageWorkflow frm = new ManageWorkflow())
                {
                    frm.Initialize(ipProcessInfo, ipWorkFlows, ipWorkFlowProcesses);
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>The rows of the ProcessInfo table by OID.</summary>
        private static Dictionary<int, ProcessInfoRow> ReadProcessInfo(IWorkspace ipWorkspace)
        {
            Dictionary<int, ProcessInfoRow> ipRows = new Dictionary<int, ProcessInfoRow>();
            ITable ipTable = GeodatabaseUtilities.Workspace_OpenTable(ipWorkspace, "ProcessInfo");
            Dictionary<string, int> ipFields = SummaryTableUtilities.GetFieldIndices(ipTable.Fields, new string[] { "Name", "ClassName", "Description", "PROC_CLSID" }, true);
            ICursor ipCursor = ipTable.Search(null, false);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
                ipRows.Add(ipRow.OID, new ProcessInfoRow(ipRow, ipFields));
            return ipRows;
        }

        // The result enums name each outcome in several spellings, so the outcome is named here by its value.
        private static string Outcome(aeroProcessValidateResult eResult)
        {
            // Values 1 and 2 get their own text, and every other value reads as valid.
            switch ((int)eResult)
            {
                case 1: return "not valid on these charts";
                case 2: return "validation failed";
                default: return "valid";
            }
        }

        private static string Outcome(aeroProcessExecuteResult eResult)
        {
            // Values 0, 1, 2 and 4 get their own text, and every other value, 3 included, reads as
            // failed.
            switch ((int)eResult)
            {
                case 0: return "succeeded";
                case 1: return "nothing to do";
                case 2: return "completed with errors";
                case 4: return "cancelled";
                default: return "failed";
            }
        }

        private void BeginInvokeUpdate()
        {
            // BeginInvoke needs a window handle. Before the handle exists, for example when
            // CheckProcess is called before the form is shown, the update is skipped.
            if (IsHandleCreated)
                BeginInvoke(new Action(UpdateOkButton));
        }

        private void UpdateOkButton()
        {
            // Both a checked chart and a checked process are needed to enable OK.
            OKButton.Enabled = aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0 && m_processList.CheckedItems.Count > 0;
        }

        protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, NodeEventArgs e)
        {
            // Chart checks are handled directly, because the base tree raises this event after the
            // check has already changed.
            UpdateOkButton();
        }

        protected override void createButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // The tracker is tied to this window and its caption. RunProcesses stops only when
                // a process's Execute reports cancelled.
                ITrackCancel ipTrackCancel = Utilities.GetCancelTracker(Handle.ToInt32(), Text);
                List<string> lines = RunProcesses(aeronauticalTreeViewUserControl.InstanceListToProcess(), CheckedProcesses, Handle.ToInt32(), ipTrackCancel);
                // The whole results text is replaced. If the run throws, the box keeps the
                // previous run's lines.
                m_results.Text = string.Join(Environment.NewLine, lines.ToArray());
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                // The cursor is restored in finally, whether the run ends normally or with an
                // error.
                Cursor = Cursors.Default;
            }
        }
    }
}
