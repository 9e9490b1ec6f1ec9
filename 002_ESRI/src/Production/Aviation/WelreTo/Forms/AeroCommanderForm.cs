using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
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
    /// listed.
    /// </summary>
    public class AeroCommanderForm : AeroProductBaseDialog
    {
        private CheckedListBox m_processList;
        private TextBox m_results;

        public AeroCommanderForm()
        {
            m_processList = new CheckedListBox();
            m_results = new TextBox();
            m_processList.Dock = DockStyle.Fill;
            m_processList.CheckOnClick = true;
            m_processList.ItemCheck += (sender, e) => BeginInvokeUpdate();
            m_results.Dock = DockStyle.Fill;
            m_results.Multiline = true;
            m_results.ReadOnly = true;
            m_results.ScrollBars = ScrollBars.Vertical;
            RightSplitContainer.Panel1.Controls.Add(m_processList);
            RightSplitContainer.Panel2.Controls.Add(m_results);
            LeftSplitContainer.Panel2Collapsed = true;
            Text = Properties.Resources.AeroCommanderCaption;

            aeronauticalTreeViewUserControl.AllowMultipleCheck = true;
            aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);
            foreach (IAeroProcess ipProcess in AeroCommanderCommand.GetList<IAeroProcess>(IAeroProcessComponenetCategory.GetCatID()))
                m_processList.Items.Add(new ObjectComboBoxItem(ipProcess.Name, ipProcess));
        }

        /// <summary>The processes checked, in list order.</summary>
        public List<IAeroProcess> CheckedProcesses
        {
            get
            {
                List<IAeroProcess> processes = new List<IAeroProcess>();
                foreach (object item in m_processList.CheckedItems)
                    processes.Add((IAeroProcess)((ObjectComboBoxItem)item).CustomObject);
                return processes;
            }
        }

        /// <summary>Checks the process with the given name (as the user would).</summary>
        public bool CheckProcess(string sName)
        {
            for (int i = 0; i < m_processList.Items.Count; i++)
            {
                if (((ObjectComboBoxItem)m_processList.Items[i]).Text == sName)
                {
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
            List<string> lines = new List<string>();
            foreach (IAeroProcess ipProcess in processes)
            {
                ipProcess.Init(ipCharts, hWnd, ipTrackCancel);
                aeroProcessValidateResult eValidate = ipProcess.Validate();
                if (eValidate != aeroProcessValidateResult.aeroProcessValidateSuccess)
                {
                    lines.Add(string.Format("{0}: {1}", ipProcess.Name, eValidate));
                    continue;
                }
                aeroProcessExecuteResult eExecute = ipProcess.Execute();
                lines.Add(string.Format("{0}: {1}", ipProcess.Name, eExecute));
                if (eExecute == aeroProcessExecuteResult.aeroProcessExecuteResultCancelled)
                    break;
            }
            return lines;
        }

        private void BeginInvokeUpdate()
        {
            if (IsHandleCreated)
                BeginInvoke(new Action(UpdateOkButton));
        }

        private void UpdateOkButton()
        {
            OKButton.Enabled = aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0 && m_processList.CheckedItems.Count > 0;
        }

        protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, NodeEventArgs e)
        {
            UpdateOkButton();
        }

        protected override void createButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                ITrackCancel ipTrackCancel = Utilities.GetCancelTracker(Handle.ToInt32(), Text);
                List<string> lines = RunProcesses(aeronauticalTreeViewUserControl.InstanceListToProcess(), CheckedProcesses, Handle.ToInt32(), ipTrackCancel);
                m_results.Text = string.Join(Environment.NewLine, lines.ToArray());
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
