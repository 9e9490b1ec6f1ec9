/*
 * Tests the aero process runner and its process and workflow managers against a store from
 * AtsProcessJobTests.MakeStore, with the engine started on it. Each test opens a dialog through
 * StoreAndDialogTestSupport.RunDialogs. A handler is called with each form it sees; it acts,
 * counts its calls in steps, and answers false once past 20 calls or for forms it does not expect.
 * Afterwards each test checks that the exception handler is still empty and that no non-empty
 * message was shown. It then reads rows back with StoreAndDialogTestSupport.Rows to see what the
 * dialogs wrote.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aviation.WelreTo.Forms;
using HostExample;
using Tests.P001;
using Tests.P003;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.24 the process runner (AeroCommanderCommand, AeroCommanderForm): the user checks a chart and a registered
    /// aero process; OK runs it (Init, Validate, Execute) and lists its outcome.
    /// </summary>
    public class ProcessRunnerJobTests
    {
        [Fact]
        public void TheRunnerRunsTheCheckedProcessOnTheCheckedChart()
        {
            // The production database of the ZALTELIO model (the user's Aviation setting), with its chart and routes.
            IFeatureWorkspace ws = AtsProcessJobTests.MakeStore(
                "PL_DataModel:table:NAME", "PL_DataModelVersion:table:MODELID=i,MAJOR=i,MINOR=i,EDITION=i,REVISION=i", "PD_DataModelVersion:table:MODELVERSIONID=i",
                "ATSRoutes:polyline:MAPID,fc_subtype=i,client_key,ats_ident,wpt1_key,wpt2_key,wpt1_desc_1,wpt2_desc_1,wpt1_desc_3,wpt2_desc_3,total_dist=d,distance=d,AbbrIt=i,MidSegLabelStatus=i,ChartType",
                "Waypoints:point:MAPID,client_key,nav_coflag=i");
            TestStore.Add(ws, "PL_DataModel", null, "NAME", "ZALTELIO");
            TestStore.Add(ws, "PL_DataModelVersion", null, "MODELID", 1, "MAJOR", 10, "MINOR", 2, "EDITION", 1, "REVISION", 0);
            TestStore.Add(ws, "PD_DataModelVersion", null, "MODELVERSIONID", 1);
            // Two segments of route V1 chain A to B to C with distances 10 and 12. After the run
            // the first is expected to hold their sum, 22, and the second -1.
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(1, 1, 2, 1), "MAPID", AtsProcessJobTests.Chart, "fc_subtype", 1, "client_key", "S1", "ats_ident", "V1", "wpt1_key", "A", "wpt2_key", "B", "distance", 10.0);
            TestStore.Add(ws, "ATSRoutes", TestStore.Line(2, 1, 3, 1), "MAPID", AtsProcessJobTests.Chart, "fc_subtype", 1, "client_key", "S2", "ats_ident", "V1", "wpt1_key", "B", "wpt2_key", "C", "distance", 12.0);
            // The engine runs on this one store for both of its workspaces. The runner's assembly
            // is registered before the application is made, so its processes and command are known
            // to the host.
            ChartLeadTextTests.StartEngine((IWorkspace)ws, (IWorkspace)ws);
            AddInHost.Register(typeof(AeroCommanderCommand).Assembly);
            ApplicationClass app = AddInHost.CreateApplication((IWorkspace)ws, new StringWriter());

            AeroCommanderCommand command = new AeroCommanderCommand();
            // OnCreate gives the command the application before Enabled is read.
            command.OnCreate(app);
            Assert.True(command.Enabled);

            // The form is searched by this display name, taken from a new instance of the process.
            string process = new AeroATSTotalDis().Name;
            string results = null;
            // okEnabledBeforeChecking starts true, so the later assertion fails if the handler
            // never reached the runner. checkedBoth starts false for the same reason.
            bool checkedBoth = false, okEnabledBeforeChecking = true;
            int steps = 0;
            ESRI.Production.Engine.ExceptionHandler.Clear();
            var messages = StoreAndDialogTestSupport.RunDialogs(command.OnClick, form =>
            {
                AeroCommanderForm runner = form as AeroCommanderForm;
                // Any other form gets false. The counter also returns false past 20 calls, which
                // bounds the handler if OK never becomes enabled.
                if (runner == null || ++steps > 20)
                    return false;
                Button ok = StoreAndDialogTestSupport.Descendants(runner).OfType<Button>().First(b => b.Text == "OK");
                if (!checkedBoth)
                {
                    okEnabledBeforeChecking = ok.Enabled;
                    // & rather than && runs both checks even when the chart check fails;
                    // checkedBoth is true only when both succeed.
                    checkedBoth = runner.ChartTree.CheckInstance(AtsProcessJobTests.Chart) & runner.CheckProcess(process);
                    return true;
                }
                // On a later call OK is clicked once it is enabled, and Results is read straight
                // after. The null check keeps this to a single click.
                if (results == null && ok.Enabled)
                {
                    ok.PerformClick();
                    results = runner.Results;
                    return true;
                }
                return false;
            });

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Empty(messages.Where(m => m.Length > 0));
            Assert.False(okEnabledBeforeChecking);
            Assert.True(checkedBoth);
            Assert.Equal(process + ": succeeded", results);
            IFeatureClass routes = ws.OpenFeatureClass("ATSRoutes");
            Assert.Equal(22.0, routes.GetFeature(1).get_Value(routes.FindField("total_dist")));
            Assert.Equal(-1.0, routes.GetFeature(2).get_Value(routes.FindField("total_dist")));
        }

        [Fact]
        public void ARegisteredProcessAddedForAChartClassIsKeptWithAStatusForEachOfItsCharts()
        {
            IFeatureWorkspace ws = AtsProcessJobTests.MakeStore(
                "ProcessInfo:table:Name,ClassName,Description,PROC_CLSID", "ProcessStatus:table:MapID,Product,Status,ProcID=i");
            // PROC_CLSID is stored as the type's GUID in braces and upper case, the same form the
            // expected rows below are built with.
            string totalDist = typeof(AeroATSTotalDis).GUID.ToString("B").ToUpperInvariant();
            // Total distance is already kept as ProcessInfo row 1, with a status row for the
            // chart. The manager should not offer it again, and any process added becomes row 2.
            TestStore.Add(ws, "ProcessInfo", null, "Name", new AeroATSTotalDis().Name, "ClassName", typeof(AeroATSTotalDis).FullName, "Description", "", "PROC_CLSID", totalDist);
            TestStore.Add(ws, "ProcessStatus", null, "MapID", AtsProcessJobTests.Chart, "Product", "ENR", "Status", "0", "ProcID", 1);
            ChartLeadTextTests.StartEngine((IWorkspace)ws, (IWorkspace)ws);
            AddInHost.Register(typeof(AeroCommanderCommand).Assembly);

            string noReport = new AeroATSPopulateNR().Name;
            bool offeredAgain = true;
            int steps = 0;
            ESRI.Production.Engine.ExceptionHandler.Clear();
            // The runner form is shown directly here rather than through the command.
            var messages = StoreAndDialogTestSupport.RunDialogs(() => new AeroCommanderForm().ShowDialog(), form =>
            {
                if (++steps > 20)
                    return false;
                if (form is AeroCommanderForm)
                {
                    // Only the first call acts on the runner, opening the process manager; later
                    // visits to it return false.
                    if (steps > 1)
                        return false;
                    StoreAndDialogTestSupport.Descendants(form).OfType<Button>().First(b => b.Text == "Processes...").PerformClick();
                    return true;
                }
                ManageProcessesForm manager = form as ManageProcessesForm;
                if (manager == null)
                    return false;
                // The registered processes not yet kept are offered; the user adds one and checks its chart class.
                offeredAgain = manager.lstAvailableProcesses.Items.Cast<object>().Any(item => item.ToString() == new AeroATSTotalDis().Name);
                // No report is chosen and added with cmdAddFromCat. It is then selected as the
                // second process to update (index 1, after Total distance) and given the ENR
                // product before Apply.
                manager.lstAvailableProcesses.SelectedItem = manager.lstAvailableProcesses.Items.Cast<object>().First(item => item.ToString() == noReport);
                manager.cmdAddFromCat.PerformClick();
                manager.lstProcessToUpdate.SelectedIndex = 1;
                manager.lstProduct.SetItemChecked(manager.lstProduct.Items.IndexOf("ENR"), true);
                manager.cmdCustomProcessApply.PerformClick();
                return true;
            });

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Empty(messages.Where(m => m.Length > 0));
            Assert.False(offeredAgain);
            string noReportClsid = typeof(AeroATSPopulateNR).GUID.ToString("B").ToUpperInvariant();
            // Expected: the added process as ProcessInfo row 2, and a ProcessStatus row linking it
            // to the chart and ENR with status 1 and ProcID 2.
            Assert.Equal(new[] { "Name=" + noReport + ",PROC_CLSID=" + noReportClsid },
                StoreAndDialogTestSupport.Rows(ws, "ProcessInfo", "OBJECTID = 2", "Name", "PROC_CLSID"));
            Assert.Equal(new[] { "MapID=" + AtsProcessJobTests.Chart + ",Product=ENR,Status=1,ProcID=2" },
                StoreAndDialogTestSupport.Rows(ws, "ProcessStatus", "ProcID = 2", "MapID", "Product", "Status", "ProcID"));
        }

        [Fact]
        public void AWorkflowReorderedIsKeptInItsNewOrder()
        {
            IFeatureWorkspace ws = AtsProcessJobTests.MakeStore("ProcessInfo:table:Name,ClassName,Description,PROC_CLSID",
                "WorkFlow:table:Name", "WorkFlowProcesses:table:WorkFlowID=i,ProcID=i,ProcIndex=i");
            // Workflow 1, Enroute, holds Total distance (ProcID 1) at index 0 and No report
            // (ProcID 2) at index 1.
            TestStore.Add(ws, "ProcessInfo", null, "Name", "Total distance", "ClassName", "A", "Description", "", "PROC_CLSID", "{A}");
            TestStore.Add(ws, "ProcessInfo", null, "Name", "No report", "ClassName", "B", "Description", "", "PROC_CLSID", "{B}");
            TestStore.Add(ws, "WorkFlow", null, "Name", "Enroute");
            TestStore.Add(ws, "WorkFlowProcesses", null, "WorkFlowID", 1, "ProcID", 1, "ProcIndex", 0);
            TestStore.Add(ws, "WorkFlowProcesses", null, "WorkFlowID", 1, "ProcID", 2, "ProcIndex", 1);
            ChartLeadTextTests.StartEngine((IWorkspace)ws, (IWorkspace)ws);

            string[] flow = null;
            int steps = 0;
            ESRI.Production.Engine.ExceptionHandler.Clear();
            var messages = StoreAndDialogTestSupport.RunDialogs(() => new AeroCommanderForm().ShowDialog(), form =>
            {
                if (++steps > 20)
                    return false;
                if (form is AeroCommanderForm)
                {
                    if (steps > 1)
                        return false;
                    StoreAndDialogTestSupport.Descendants(form).OfType<Button>().First(b => b.Text == "Workflows...").PerformClick();
                    return true;
                }
                ManageWorkflow manager = form as ManageWorkflow;
                if (manager == null)
                    return false;
                // The user picks the workflow, moves its second process up and applies.
                ComboBox workflows = (ComboBox)manager.Controls.Find("cboProcessFlow", true)[0];
                ListBox inFlow = (ListBox)manager.Controls.Find("lstProcessInFlow", true)[0];
                workflows.SelectedIndex = 0;
                // The list is read right after the workflow is picked and before the move, so flow
                // records the stored order.
                flow = inFlow.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                // Moving index 1 up swaps the two processes. Apply then stores ProcIndex 0 for No
                // report (ProcID 2) and ProcIndex 1 for Total distance (ProcID 1).
                inFlow.SelectedIndex = 1;
                ((Button)manager.Controls.Find("cmdMoveUp", true)[0]).PerformClick();
                ((Button)manager.Controls.Find("cmdApplyProcessFlow", true)[0]).PerformClick();
                return true;
            });

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Empty(messages.Where(m => m.Length > 0));
            Assert.Equal(new[] { "Total distance", "No report" }, flow);
            Assert.Equal(new[] { "ProcID=1,ProcIndex=1", "ProcID=2,ProcIndex=0" },
                StoreAndDialogTestSupport.Rows(ws, "WorkFlowProcesses", "WorkFlowID = 1", "ProcID", "ProcIndex"));
        }

        [Fact]
        public void AProcessTakenOutOfAWorkflowLeavesItAndANewWorkflowKeepsItsProcesses()
        {
            IFeatureWorkspace ws = AtsProcessJobTests.MakeStore("ProcessInfo:table:Name,ClassName,Description,PROC_CLSID",
                "WorkFlow:table:Name", "WorkFlowProcesses:table:WorkFlowID=i,ProcID=i,ProcIndex=i");
            TestStore.Add(ws, "ProcessInfo", null, "Name", "Total distance", "ClassName", "A", "Description", "", "PROC_CLSID", "{A}");
            TestStore.Add(ws, "ProcessInfo", null, "Name", "No report", "ClassName", "B", "Description", "", "PROC_CLSID", "{B}");
            TestStore.Add(ws, "WorkFlow", null, "Name", "Enroute");
            TestStore.Add(ws, "WorkFlowProcesses", null, "WorkFlowID", 1, "ProcID", 1, "ProcIndex", 0);
            TestStore.Add(ws, "WorkFlowProcesses", null, "WorkFlowID", 1, "ProcID", 2, "ProcIndex", 1);
            ChartLeadTextTests.StartEngine((IWorkspace)ws, (IWorkspace)ws);

            int steps = 0;
            ESRI.Production.Engine.ExceptionHandler.Clear();
            var messages = StoreAndDialogTestSupport.RunDialogs(() => new AeroCommanderForm().ShowDialog(), form =>
            {
                if (++steps > 20)
                    return false;
                if (form is AeroCommanderForm)
                {
                    if (steps > 1)
                        return false;
                    StoreAndDialogTestSupport.Descendants(form).OfType<Button>().First(b => b.Text == "Workflows...").PerformClick();
                    return true;
                }
                // This name dialog comes up when a new workflow is made; it is answered with
                // Terminal through its accept button.
                if (form is ESRI.Production.Aeronautical.Desktop.Dialogs.PreferenceNameInputDialog)
                {
                    ((ESRI.Production.Aeronautical.Desktop.Dialogs.PreferenceNameInputDialog)form).PreferenceName = "Terminal";
                    ((Button)form.AcceptButton).PerformClick();
                    return true;
                }
                ManageWorkflow manager = form as ManageWorkflow;
                if (manager == null)
                    return false;
                // The user takes the last process out of the workflow, then makes a new workflow with the other one.
                ComboBox workflows = (ComboBox)manager.Controls.Find("cboProcessFlow", true)[0];
                ListBox inFlow = (ListBox)manager.Controls.Find("lstProcessInFlow", true)[0];
                ListBox available = (ListBox)manager.Controls.Find("lstAvailableProcesses", true)[0];
                workflows.SelectedIndex = 0;
                // Removing No report (index 1) leaves Enroute with only ProcID 1 at index 0. The
                // new workflow, Terminal (WorkFlowID 2), then gets Total distance, so it also
                // holds ProcID 1 at index 0.
                inFlow.SelectedIndex = 1;
                ((Button)manager.Controls.Find("cmdRemoveFromFlow", true)[0]).PerformClick();
                ((Button)manager.Controls.Find("cmdNewProcessFlow", true)[0]).PerformClick();
                available.SelectedItem = available.Items.Cast<object>().First(o => o.ToString() == "Total distance");
                ((Button)manager.Controls.Find("cmdAddToFlow", true)[0]).PerformClick();
                ((Button)manager.Controls.Find("cmdApplyProcessFlow", true)[0]).PerformClick();
                return true;
            });

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Empty(messages.Where(m => m.Length > 0));
            Assert.Equal(new[] { "Name=Enroute", "Name=Terminal" }, StoreAndDialogTestSupport.Rows(ws, "WorkFlow", null, "Name"));
            Assert.Equal(new[] { "WorkFlowID=1,ProcID=1,ProcIndex=0", "WorkFlowID=2,ProcID=1,ProcIndex=0" },
                StoreAndDialogTestSupport.Rows(ws, "WorkFlowProcesses", null, "WorkFlowID", "ProcID", "ProcIndex"));
        }
    }
}
