/*
 * Checks the feature sync on a store built on disk, where chart features under L-1A are compared
 * with MASTER features of the same CLIENT_KEY. The first test calls Validate twice, setting the
 * reviewer session between the calls. It then ticks one class and one field in the dialog, calls
 * Execute and reopens the store to read the results. The second test fills the table criteria by
 * hand and asks SyncCharts only for its count. StartOn, Cancel and Value come from
 * NavaidProcessJobTests through its static import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aviation.WelreTo.DataProcessing;
using ESRI.Production.Engine;
using ESRI.Reviewer.Public.Engine;
using Tests.P001;
using Tests.P003;
using Xunit;
using static Tests.P002.NavaidProcessJobTests;

namespace Tests.P002
{
    /// <summary>
    /// J2.30 feature sync with masters (FeatureSyncAeroProcess, FeatureSyncProcessDialog, SyncCharts,
    /// SyncSelectionSets): the features of the selected charts take the values of the chosen fields from their
    /// MASTER feature (same CLIENT_KEY); a chart feature without a master is deleted; each change is written to the
    /// reviewer session.
    /// </summary>
    public class FeatureSyncJobTests
    {
        [Fact]
        public void ChartFeaturesTakeTheChosenFieldsOfTheirMasters()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "aero.gdb");
            IFeatureWorkspace data = TestStore.Create(path, "NAVAIDS:point:MAPID,CLIENT_KEY,Name,freq,LastUpdate=t", "Waypoints:point:MAPID,CLIENT_KEY");
            TestStore.Add(data, "NAVAIDS", TestStore.Point(1, 1), "MAPID", "MASTER", "CLIENT_KEY", "K1", "Name", "ALPHA", "freq", "110.0");
            TestStore.Add(data, "NAVAIDS", TestStore.Point(2, 2), "MAPID", "MASTER", "CLIENT_KEY", "K2", "Name", "BRAVO", "freq", "111.0");
            // The L-1A copy of K1 differs from its master in both Name and freq; only Name will be
            // chosen, so freq shows whether unchosen fields are left alone.
            int changed = TestStore.Add(data, "NAVAIDS", TestStore.Point(1, 1), "MAPID", "L-1A", "CLIENT_KEY", "K1", "Name", "OLD", "freq", "109.0");
            // Equal to its master in every field, so the sync has nothing to write to it.
            int same = TestStore.Add(data, "NAVAIDS", TestStore.Point(2, 2), "MAPID", "L-1A", "CLIENT_KEY", "K2", "Name", "BRAVO", "freq", "111.0");
            // K3 has no MASTER row, so this feature is the one to be deleted.
            int orphan = TestStore.Add(data, "NAVAIDS", TestStore.Point(3, 3), "MAPID", "L-1A", "CLIENT_KEY", "K3", "Name", "GONE");
            // Same key on chart L-2A, outside the charts StartOn returns; its OLD name must
            // survive the sync.
            int elsewhere = TestStore.Add(data, "NAVAIDS", TestStore.Point(1, 1), "MAPID", "L-2A", "CLIENT_KEY", "K1", "Name", "OLD");
            IPCatInstanceList charts = StartOn(dir, data);
            ExceptionHandler.Clear();

            FeatureSyncAeroProcess process = new FeatureSyncAeroProcess();
            process.Init(charts, 0, Cancel());
            // Without a reviewer session (the reviewer extension's, licence refused here) the process does not run.
            List<string> messages = StoreAndDialogTestSupport.RunDialogs(() =>
                Assert.Equal(aeroProcessValidateResult.aeroProcessValidateResultInvalid, process.Validate()), form => false);
            Assert.Equal(new[] { "No valid ReViewer session!" }, messages);

            // Behind that gate: the session the user would have started in the store.
            IRevSession session = new RevSessionManagerClass().NewRevSession((IWorkspace)data, "", "user", "", null);
            // m_revSession is private, so the session is set by reflection.
            typeof(FeatureSyncAeroProcess).GetField("m_revSession", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(process, session);
            string[] offered = null;
            int steps = 0;
            messages = StoreAndDialogTestSupport.RunDialogs(() =>
                Assert.Equal(aeroProcessValidateResult.aeroProcessValidateResultValid, process.Validate()), form =>
            {
                FeatureSyncProcessDialog dialog = form as FeatureSyncProcessDialog;
                // Once more than twenty dialogs have been handled, the handler returns false, so a
                // dialog that keeps coming back is not clicked forever.
                if (dialog == null || ++steps > 20) return false;
                ListView classes = (ListView)dialog.Controls.Find("lvFeatureClasses", true)[0];
                ListView fields = (ListView)dialog.Controls.Find("lvFields", true)[0];
                offered = classes.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                classes.Items[0].Checked = true;
                classes.Items[0].Selected = true;
                // Only Name is ticked; freq stays unticked, and the asserts below read both
                // fields.
                fields.Items.Cast<ListViewItem>().Single(i => i.Text == "Name").Checked = true;
                ((Button)dialog.Controls.Find("cmdOK", true)[0]).PerformClick();
                return true;
            });
            Assert.Empty(messages);
            // Waypoints is in the store but is not offered; NAVAIDS is the only class in the list.
            Assert.Equal(new[] { "NAVAIDS" }, offered);
            Assert.Equal(aeroProcessExecuteResult.aeroProcessExecuteResultNoErrors, process.Execute());

            Assert.Null(ExceptionHandler.LastException);
            IFeatureWorkspace saved = TestStore.Reopen(path);
            IFeatureClass navaids = saved.OpenFeatureClass("NAVAIDS");
            Assert.Equal("ALPHA", Value(navaids, changed, "Name"));
            // freq keeps 109.0 although the master has 110.0, because freq was not chosen.
            Assert.Equal("109.0", Value(navaids, changed, "freq"));
            Assert.IsType<DateTime>(Value(navaids, changed, "LastUpdate"));
            // The unchanged feature still has a null LastUpdate, so features that already match
            // are not edited.
            Assert.Equal(DBNull.Value, Value(navaids, same, "LastUpdate"));
            // A count of zero by OBJECTID shows the orphan row was deleted, not blanked.
            Assert.Equal(0, navaids.FeatureCount(new QueryFilterClass { WhereClause = "OBJECTID = " + orphan }));
            Assert.Equal("OLD", Value(navaids, elsewhere, "Name"));
            // The reviewer records are written to the session's table after the edit session.
            Assert.Equal(new[] { "Feature Change: K1; (A); Name=ALPHA", "Feature Delete: K3" },
                StoreAndDialogTestSupport.Rows(data, RevSessionManagerClass.ResultsTableName, "", "PARAMETERS").Select(r => r.Substring("PARAMETERS=".Length)).ToArray());
        }

        /// <summary>The feature count of the sync is the count of every feature of the selected charts in the chosen
        /// classes.</summary>
        [Fact]
        public void FeatureCountCountsEveryFeatureOfTheCharts()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace data = TestStore.Create(Path.Combine(dir, "aero.gdb"), "NAVAIDS:point:MAPID,CLIENT_KEY", "Waypoints:point:MAPID,CLIENT_KEY");
            TestStore.Add(data, "NAVAIDS", TestStore.Point(1, 1), "MAPID", "L-1A", "CLIENT_KEY", "K1");
            TestStore.Add(data, "NAVAIDS", TestStore.Point(2, 2), "MAPID", "L-1A", "CLIENT_KEY", "K2");
            TestStore.Add(data, "NAVAIDS", TestStore.Point(3, 3), "MAPID", "L-2A", "CLIENT_KEY", "K3");
            TestStore.Add(data, "Waypoints", TestStore.Point(1, 1), "MAPID", "L-1A", "CLIENT_KEY", "W1");
            IPCatInstanceList charts = StartOn(dir, data);
            ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.TableSyncCriteriaCollection tables =
                new ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.TableSyncCriteriaCollection();
            // Each class gets a criteria entry that holds only its table, with no fields chosen.
            foreach (string name in new[] { "NAVAIDS", "Waypoints" })
                tables.AddTableSyncCriteria(new ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing.TableSyncCriteria { table = (ITable)data.OpenFeatureClass(name) });
            ExceptionHandler.Clear();

            // The first two constructor arguments are null, and FeatureCount still runs without an
            // error.
            ISyncCharts sync = new ESRI.PLTS.Aeronautical.Engine.Aeronautical.DataProcessing.SyncCharts(null, null, charts, Cancel());
            sync.TableSyncCriteriaCollection = tables;
            // Three is the two NAVAIDS plus the one Waypoint on L-1A; K3 on L-2A is not counted.
            Assert.Equal(3, sync.FeatureCount());
            Assert.Null(ExceptionHandler.LastException);
        }
    }
}
