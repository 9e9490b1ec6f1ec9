/*
 * Tests the relationship manager's master-slave and collection handling through its dockable
 * window and the menus on its tree. Start resets the editor wrapper, adds the editor extensions
 * and starts editing. OpenManager runs the command, finds the window's control from its handle,
 * refreshes it and returns the tree. Each test places aids to navigation, selects some of them and
 * clicks a menu item on a group or master node inside NauticalStore.Run or RunAccepting. It then
 * checks the PLTS_FREL and PLTS_COLLECTIONS rows, formatted as "FIELD=value" strings, together
 * with the texts of the tree nodes.
 */
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Properties;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class RelationshipManagerTests : System.IDisposable
    {
        /// <summary>
        /// xUnit calls Dispose after each test, so the editor wrapper a test used is forgotten
        /// before the next test starts.
        /// </summary>
        public void Dispose()
        {
            StoreAndDialogTestSupport.ForgetEditorWrapper();
        }

        private static ApplicationClass Start(IFeatureWorkspace ws)
        {
            // The wrapper is also forgotten before the application is built, so this test does not
            // pick up one left from earlier.
            StoreAndDialogTestSupport.ForgetEditorWrapper();
            ApplicationClass app = NauticalStore.Application(ws);
            app.AddExtension(new PLTSEditorClass());
            app.AddExtension(new EditExtensionClass());
            ((IEditor)app.FindExtensionByName("ESRI Object Editor")).StartEditing((IWorkspace)ws);
            return app;
        }

        /// <summary>The command opens the dockable window; its tree is refreshed as the refresh button does.</summary>
        private static RelationshipTree OpenManager(ApplicationClass app)
        {
            RelationshipManagerCommand command = new RelationshipManagerCommand();
            command.OnCreate(app);
            command.OnClick();
            // The dockable window is found by its ID once the command has shown it.
            UID id = new UIDClass { Value = "{558B9B59-F192-4f17-89AC-1DD84D2C1E66}" };
            IDockableWindow window = app.GetDockableWindow(id);
            Assert.True(window.IsVisible());
            // The window exists only as a native child window, so its handle is turned back into
            // the WinForms control that holds the refresh button and the tree.
            Control dialog = Control.FromHandle(new System.IntPtr(((IDockableWindowDef)window.UserData).ChildHWND));
            Button refresh = (Button)dialog.Controls.Find("ultraButtonRefresh", true).Single();
            // Pressing refresh fills the tree the way the user's refresh button does; without it
            // the workspace nodes would not be read.
            refresh.PerformClick();
            return dialog.Controls.OfType<RelationshipTree>().Single();
        }

        private static UltraTreeNode[] Children(UltraTreeNode node)
        {
            return node.Nodes.ToArray();
        }

        // J3.15: a buoy with its light and top mark becomes their master, two selected features a collection,
        // through the relationship manager's window and its tree's menus.
        [Fact]
        public void MasterSlaveAndCollectionAreCreatedFromTheManagerTree()
        {
            IFeatureWorkspace ws = StoreAndDialogTestSupport.RelationshipStore();
            // The arguments are UID, name, subtype and x, y. Subtypes 1, 2 and 3 show in the tree
            // as BOYLAT, LIGHTS and TOPMAR. B1, L1 and T1 share (1,1), while B2 and L2 stand
            // apart.
            StoreAndDialogTestSupport.Aid(ws, "B1", "Buoy 1", 1, 1, 1);
            StoreAndDialogTestSupport.Aid(ws, "L1", "Light 1", 2, 1, 1);
            StoreAndDialogTestSupport.Aid(ws, "T1", "Mark 1", 3, 1, 1);
            StoreAndDialogTestSupport.Aid(ws, "B2", "Buoy 2", 1, 5, 5);
            StoreAndDialogTestSupport.Aid(ws, "L2", "Light 2", 2, 6, 6);
            ApplicationClass app = Start(ws);
            RelationshipTree tree = OpenManager(app);
            WorkspaceNode workspace = tree.WorkspaceNodes.Single();

            StoreAndDialogTestSupport.Select(app, "AidsToNavigationP", "UID IN ('B1', 'L1', 'T1')");
            Assert.Empty(NauticalStore.Run(() => StoreAndDialogTestSupport.ClickMenu(workspace.MasterSlaveGroupNode, Resources.Create)));

            // The buoy becomes the source of one row per slave, each with RIND 2.
            Assert.Equal(new[] { "SRC_UID=B1,DEST_UID=L1,RIND=2", "SRC_UID=B1,DEST_UID=T1,RIND=2" },
                StoreAndDialogTestSupport.Rows(ws, "PLTS_FREL", null, "SRC_UID", "DEST_UID", "RIND"));
            MasterNode master = (MasterNode)Children(workspace.MasterSlaveGroupNode).Single();
            Assert.Equal("Buoy 1 {BOYLAT}", master.Text);
            Assert.Equal(new[] { "Light 1 {LIGHTS}", "Mark 1 {TOPMAR}" },
                Children(master).OfType<SlaveNode>().Select(n => n.Text).OrderBy(t => t).ToArray());

            StoreAndDialogTestSupport.Select(app, "AidsToNavigationP", "UID IN ('B2', 'L2')");
            // RunAccepting answers the prompt that creating a collection brings up.
            StoreAndDialogTestSupport.RunAccepting(() => StoreAndDialogTestSupport.ClickMenu(workspace.CollectionGroupNode, Resources.Create));

            // Rows returns "NOID=value", so Substring(5) strips the five characters of "NOID=" and
            // leaves the collection's ID.
            string collection = StoreAndDialogTestSupport.Rows(ws, "PLTS_COLLECTIONS", null, "NOID").Single().Substring(5);
            Assert.Equal(new[] { "FCSUBTYPE=1" }, StoreAndDialogTestSupport.Rows(ws, "PLTS_COLLECTIONS", null, "FCSUBTYPE"));
            // The collection is the source of one row per member, each with RIND 3 and source
            // class PLTS_COLLECTIONS.
            Assert.Equal(new[] { "SRC_FC=PLTS_COLLECTIONS,DEST_UID=B2,RIND=3", "SRC_FC=PLTS_COLLECTIONS,DEST_UID=L2,RIND=3" },
                StoreAndDialogTestSupport.Rows(ws, "PLTS_FREL", "SRC_UID = '" + collection + "'", "SRC_FC", "DEST_UID", "RIND"));
            CollectionNode collectionNode = (CollectionNode)Children(workspace.CollectionGroupNode).Single();
            Assert.Equal(new[] { "Buoy 2 {BOYLAT}", "Light 2 {LIGHTS}" }, Children(collectionNode).Select(n => n.Text).ToArray());
        }
    
        // A light stands as master only while no master-capable feature is at its place: appending a daymark
        // (master of lights, slave of buoys) to the light makes the daymark master of the light and its top mark.
        [Fact]
        public void ALightMasterGivesWayToAMasterAppendedToIt()
        {
            IFeatureWorkspace ws = StoreAndDialogTestSupport.RelationshipStore();
            ((ISubtypes)ws.OpenTable("AidsToNavigationP")).AddSubtype(4, "DAYMAR");
            // These rules make the daymark (subtype 4) a master of lights and a slave of buoys;
            // all three features stand at (9,9).
            NauticalStore.Add(ws, "PLTS_MASTER_SLAVES", null, "MASTER_FC", "AidsToNavigationP", "MASTER_SUBTYPE", 4, "SLAVE_FC", "AidsToNavigationP", "SLAVE_SUBTYPE", 2);
            NauticalStore.Add(ws, "PLTS_MASTER_SLAVES", null, "MASTER_FC", "AidsToNavigationP", "MASTER_SUBTYPE", 1, "SLAVE_FC", "AidsToNavigationP", "SLAVE_SUBTYPE", 4);
            StoreAndDialogTestSupport.Aid(ws, "L4", "Light 4", 2, 9, 9);
            StoreAndDialogTestSupport.Aid(ws, "T4", "Mark 4", 3, 9, 9);
            StoreAndDialogTestSupport.Aid(ws, "D4", "Day 4", 4, 9, 9);
            ApplicationClass app = Start(ws);
            WorkspaceNode workspace = OpenManager(app).WorkspaceNodes.Single();

            StoreAndDialogTestSupport.Select(app, "AidsToNavigationP", "UID IN ('L4', 'T4')");
            NauticalStore.Run(() => StoreAndDialogTestSupport.ClickMenu(workspace.MasterSlaveGroupNode, Resources.Create));
            // With no daymark selected, the light L4 becomes master of its top mark.
            Assert.Equal(new[] { "SRC_UID=L4,DEST_UID=T4" }, StoreAndDialogTestSupport.Rows(ws, "PLTS_FREL", null, "SRC_UID", "DEST_UID"));

            StoreAndDialogTestSupport.Select(app, "AidsToNavigationP", "UID = 'D4'");
            MasterNode light = (MasterNode)Children(workspace.MasterSlaveGroupNode).Single();
            // Appending the selected daymark to the light's master node makes D4 the source of
            // both rows, and the L4 to T4 row is gone.
            NauticalStore.Run(() => StoreAndDialogTestSupport.ClickMenu(light, Resources.Append));
            Assert.Equal(new[] { "SRC_UID=D4,DEST_UID=L4", "SRC_UID=D4,DEST_UID=T4" }, StoreAndDialogTestSupport.Rows(ws, "PLTS_FREL", null, "SRC_UID", "DEST_UID"));
        }

        // Batch creation links each buoy to the lights at its place; two buoys at one place, and their light, are
        // left for review.
        [Fact]
        public void BatchCreationLinksLonelyMastersAndLeavesCoincidentMastersAlone()
        {
            IFeatureWorkspace ws = StoreAndDialogTestSupport.RelationshipStore();
            // B5 and L5 share (20,20). B6, B7 and L6 share (30,30), where two buoys compete for
            // one light.
            StoreAndDialogTestSupport.Aid(ws, "B5", "Buoy 5", 1, 20, 20);
            StoreAndDialogTestSupport.Aid(ws, "L5", "Light 5", 2, 20, 20);
            StoreAndDialogTestSupport.Aid(ws, "B6", "Buoy 6", 1, 30, 30);
            StoreAndDialogTestSupport.Aid(ws, "B7", "Buoy 7", 1, 30, 30);
            StoreAndDialogTestSupport.Aid(ws, "L6", "Light 6", 2, 30, 30);
            ApplicationClass app = Start(ws);
            WorkspaceNode workspace = OpenManager(app).WorkspaceNodes.Single();

            // LIKE '%' selects every aid.
            StoreAndDialogTestSupport.Select(app, "AidsToNavigationP", "UID LIKE '%'");
            string message = StoreAndDialogTestSupport.RunAccepting(() => StoreAndDialogTestSupport.ClickMenu(workspace.MasterSlaveGroupNode, Resources.BatchCreateSelectedFeatures)).Single();

            // The one message reports 1 master-slave created at (20,20) and 3 features (B6, B7,
            // L6) left as ambiguous.
            Assert.Equal(Resources.RelationshipManagerBatchCreate + ": " + string.Format(Resources.RelationshipManagerSingleMasterSlaveCreated, 1)
                + System.Environment.NewLine + string.Format(Resources.RelationshipManagerManyMasterSlavesAmbiguous, 3), message);

            // Only B5 to L5 is written; nothing is linked at (30,30).
            Assert.Equal(new[] { "SRC_UID=B5,DEST_UID=L5" }, StoreAndDialogTestSupport.Rows(ws, "PLTS_FREL", null, "SRC_UID", "DEST_UID"));
        }
}
}
