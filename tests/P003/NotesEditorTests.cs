/*
 * Exercises the notes editor and its selection tools against a small in-memory DNC-style store.
 * DncStore builds lights listed in the valid values table with RATS_NOTES as their notes table, a
 * join table linking notes to features by gfid, and buoys with no notes. Most tests start editing,
 * select light G1 and open the dialog through the command. They then call the dialog's private
 * event handlers directly, as clicks would, and check the rows left in the notes and join tables.
 * The selection tests queue a drag box on the screen display and check which layers' features end
 * up selected and which tool is current afterwards.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Tools;
using ESRI.Production.Nautical.Utilities;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class NotesEditorTests
    {
        /// <summary>A DNC store: lights (gfid, chart type 1, harbour) listed in the valid values table with their notes
        /// table, the notes table and the notes join table; buoys, which have no notes.</summary>
        private static IFeatureWorkspace DncStore()
        {
            // Lights carry gfid and chart type, which a new note and join row copy; buoys carry
            // only gfid.
            IFeatureWorkspace ws = NauticalStore.Create("LightsP:point:gfid,library_chart_type=i", "BuoysP:point:gfid");
            CartographyTestSupport.Table(ws, "DBS_FC_VVT", "FEATURECLASS:String", "NOTESTABLE:String");
            CartographyTestSupport.Table(ws, "NotesJoinTable", "feature_class:String", "gfid:String", "rat_gfid:String", "library_chart_type:Integer");
            CartographyTestSupport.Table(ws, "RATS_NOTES", "globalid:GlobalID", "notes:Blob", "library_chart_type:Integer");
            // Only LightsP is listed in the valid values table, which is what marks lights, and
            // not buoys, as having notes.
            NauticalStore.Add(ws, "DBS_FC_VVT", null, "FEATURECLASS", "LightsP", "NOTESTABLE", "RATS_NOTES");
            // G1 at (1,1) becomes OID 1 and G2 at (5,5) becomes OID 2; the tree shows these OIDs
            // as node text.
            NauticalStore.Add(ws, "LightsP", NauticalStore.Point(1, 1), "gfid", "G1", "library_chart_type", 1);
            NauticalStore.Add(ws, "LightsP", NauticalStore.Point(5, 5), "gfid", "G2", "library_chart_type", 1);
            return ws;
        }

        private static int Count(ITable table)
        {
            // A null filter counts every row in the table.
            return table.RowCount(null);
        }

        /// <summary>Starts editing, selects the light G1 and opens the notes editor on the selection.</summary>
        private static NotesEditorDialog OpenOnLightG1(IFeatureWorkspace ws, ApplicationClass app)
        {
            ((IEditor)app.FindExtensionByName("ESRI Object Editor")).StartEditing((IWorkspace)ws);
            ((IFeatureSelection)NauticalStore.Layer(app, "LightsP")).SelectFeatures(new QueryFilterClass { WhereClause = "gfid = 'G1'" },
                esriSelectionResultEnum.esriSelectionResultNew, false);

            // The command opens the dialog without blocking, so the dialog is found among the open
            // forms; Single fails if none or more than one is open.
            NotesEditorCommand command = new NotesEditorCommand();
            command.OnCreate(app);
            command.OnClick();
            NotesEditorDialog dialog = Application.OpenForms.OfType<NotesEditorDialog>().Single();
            return dialog;
        }

        // J3.16: the notes editor shows the selected light; a note typed for it is created in the notes table and
        // attached through the join table; unchecking it in the list detaches it again and keeps the note.
        [Fact]
        public void NoteTypedForASelectedFeatureIsAttachedAndUncheckingDetachesIt()
        {
            IFeatureWorkspace ws = DncStore();
            var app = NauticalStore.Application(ws);
            NotesEditorDialog dialog = OpenOnLightG1(ws, app);
            try
            {
                // The first child under the LightsP node is G1, shown by its OID "1".
                TreeView tree = CartographyTestSupport.Control<TreeView>(dialog, "m_treeView");
                TreeNode light = tree.Nodes["LightsP"].Nodes[0];
                Assert.Equal("1", light.Text);
                // The private handlers are raised by reflection in the user's order: click the
                // feature, choose add/edit note, type the text, then update.
                CartographyTestSupport.Raise(dialog, "treeView_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(light, MouseButtons.Left, 1, 0, 0));
                CartographyTestSupport.Raise(dialog, "addEditNoteToolStripMenuItem_Click", null, EventArgs.Empty);
                CartographyTestSupport.Control<RichTextBox>(dialog, "m_rtbData").Text = "Light obscured by trees";
                CartographyTestSupport.Raise(dialog, "btnUpdate_Click", null, EventArgs.Empty);

                ITable notes = ws.OpenTable("RATS_NOTES"), joins = ws.OpenTable("NotesJoinTable");
                // The new note is the first row of an empty table, so its row ID is 1.
                IRow note = notes.GetRow(1);
                // The note text is stored in the blob field and read back through DNCUtilities.
                Assert.Equal("Light obscured by trees", DNCUtilities.GetFile(note));
                // The note takes chart type 1 from the light it was written for.
                Assert.Equal(1, Convert.ToInt32(note.get_Value(notes.FindField("library_chart_type"))));
                IRow join = joins.GetRow(1);
                Assert.Equal("LightsP", join.get_Value(joins.FindField("feature_class")));
                Assert.Equal("G1", join.get_Value(joins.FindField("gfid")));
                // The join row links the note by its globalid, kept in rat_gfid.
                Assert.Equal(note.get_Value(notes.FindField("globalid")), join.get_Value(joins.FindField("rat_gfid")));
                // StartsWith allows the notes box to show more after the note text.
                Assert.StartsWith("Light obscured by trees", CartographyTestSupport.Control<RichTextBox>(dialog, "m_rtbNotes").Text);

                ListView list = CartographyTestSupport.Control<ListView>(dialog, "m_listViewNotes");
                Assert.True(list.Items[0].Checked);
                // Unchecking the note and pressing update again is how the user detaches it.
                list.Items[0].Checked = false;
                CartographyTestSupport.Raise(dialog, "btnUpdate_Click", null, EventArgs.Empty);
                // Only the join row is deleted; the note itself stays in RATS_NOTES.
                Assert.Equal(0, Count(joins));
                Assert.Equal(1, Count(notes));
            }
            finally
            {
                dialog.Close();
            }
        }

        // A note already attached to the light, typed again with a line break at its end, matches the stored
        // (cleaned) text and adds no second join row.
        [Fact]
        public void NoteTypedAgainWithALineBreakAddsNoSecondJoinRow()
        {
            IFeatureWorkspace ws = DncStore();
            var app = NauticalStore.Application(ws);
            ITable notes = ws.OpenTable("RATS_NOTES"), joins = ws.OpenTable("NotesJoinTable");
            // The note "Fog signal" already exists and is already joined to G1 before the dialog
            // opens.
            IRow note = notes.CreateRow();
            DNCUtilities.SaveToBlob("Fog signal", note, notes.FindField("notes"), app);
            note.set_Value(notes.FindField("library_chart_type"), 1);
            note.Store();
            NauticalStore.Add(ws, "NotesJoinTable", null, "feature_class", "LightsP", "gfid", "G1",
                "rat_gfid", note.get_Value(notes.FindField("globalid")), "library_chart_type", 1);
            NotesEditorDialog dialog = OpenOnLightG1(ws, app);
            try
            {
                TreeView tree = CartographyTestSupport.Control<TreeView>(dialog, "m_treeView");
                TreeNode light = tree.Nodes["LightsP"].Nodes[0];
                CartographyTestSupport.Raise(dialog, "treeView_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(light, MouseButtons.Left, 1, 0, 0));
                CartographyTestSupport.Raise(dialog, "addEditNoteToolStripMenuItem_Click", null, EventArgs.Empty);
                // The trailing line break must not stop the typed text from matching the stored
                // note.
                CartographyTestSupport.Control<RichTextBox>(dialog, "m_rtbData").Text = "Fog signal\n";
                Assert.Empty(NauticalStore.Run(() => CartographyTestSupport.Raise(dialog, "btnUpdate_Click", null, EventArgs.Empty)));

                // Both counts stay at 1, so neither a second note nor a second join row was
                // written.
                Assert.Equal(1, Count(notes));
                Assert.Equal(1, Count(joins));
            }
            finally
            {
                dialog.Close();
            }
        }

        // The notes selection tool selects, in the box dragged, the features of the layers that have notes (listed in
        // the valid values table) and hands the previous tool back.
        [Fact]
        public void SelectionToolSelectsOnlyFeaturesOfLayersWithNotes()
        {
            IFeatureWorkspace ws = DncStore();
            // Buoy B1 at (1.5,1.5) lies inside the box, next to light G1 at (1,1), while G2 at
            // (5,5) lies outside it.
            NauticalStore.Add(ws, "BuoysP", NauticalStore.Point(1.5, 1.5), "gfid", "B1");
            var app = NauticalStore.Application(ws);
            // The previous tool is looked up by its command ID so the test can check it is made
            // current again.
            ICommandItem previous = app.CommandBars.Find("{57EBF124-D704-4C6D-AE74-837B17E2D493}");
            IActiveView view = (IActiveView)((IMxDocument)app.Document).FocusMap;
            ESRI.ArcGIS.Display.ScreenDisplayClass screen = (ESRI.ArcGIS.Display.ScreenDisplayClass)view.ScreenDisplay;
            // The two queued track points are the corners of the box the tool's drag reads: (0,0)
            // to (2,2).
            screen.TrackPoints.Add(NauticalStore.Point(0, 0));
            screen.TrackPoints.Add(NauticalStore.Point(2, 2));

            // The tool receives the valid values table it uses to decide which layers have notes.
            NotesEditorSelectionTool tool = new NotesEditorSelectionTool { DBS_FC_VVT = ws.OpenTable("DBS_FC_VVT"), PreviousTool = previous };
            tool.OnCreate(app);
            tool.OnMouseDown(1, 0, 0, 0);

            // Only G1 is selected: the box also covers B1, but BuoysP is not in the valid values
            // table.
            Assert.Equal(1, ((IFeatureSelection)NauticalStore.Layer(app, "LightsP")).SelectionSet.Count);
            Assert.Equal(0, ((IFeatureSelection)NauticalStore.Layer(app, "BuoysP")).SelectionSet.Count);
            // After the box is handled, the tool hands control back to the previous tool.
            Assert.Same(previous, app.CurrentTool);
        }

        // "Get notes" hands the user the host's Select Features tool; of the features it selects, only those with notes
        // stay selected and are shown.
        [Fact]
        public void GetNotesKeepsOnlyTheSelectedFeaturesWithNotes()
        {
            IFeatureWorkspace ws = DncStore();
            var app = NauticalStore.Application(ws);
            ITable notes = ws.OpenTable("RATS_NOTES");
            IRow note = notes.CreateRow();
            DNCUtilities.SaveToBlob("Fog signal", note, notes.FindField("notes"), app);
            note.Store();
            // The note is joined to G2 only, so G1 has no notes.
            NauticalStore.Add(ws, "NotesJoinTable", null, "feature_class", "LightsP", "gfid", "G2",
                "rat_gfid", note.get_Value(notes.FindField("globalid")));
            IActiveView view = (IActiveView)((IMxDocument)app.Document).FocusMap;
            ((ESRI.ArcGIS.Display.ScreenDisplayClass)view.ScreenDisplay).TrackPoints.AddRange(new[] { NauticalStore.Point(0, 0), NauticalStore.Point(6, 6) });

            NotesEditorCommand command = new NotesEditorCommand();
            command.OnCreate(app);
            command.OnClick();
            NotesEditorDialog dialog = Application.OpenForms.OfType<NotesEditorDialog>().Single();
            try
            {
                // Checking Get notes makes the host's Select Features tool current, and that tool
                // is then driven with a mouse down.
                CartographyTestSupport.Control<CheckBox>(dialog, "m_chbtnGetNotes").Checked = true;
                ((ITool)app.CurrentTool.Command).OnMouseDown(1, 0, 0, 0);

                IFeatureSelection lights = (IFeatureSelection)NauticalStore.Layer(app, "LightsP");
                // Both lights fell inside the box, but only G2 has a joined note, so only G2 stays
                // selected.
                Assert.Equal(1, lights.SelectionSet.Count);
                Assert.Equal("G2", ws.OpenTable("LightsP").GetRow(lights.SelectionSet.IDs.Next()).get_Value(ws.OpenTable("LightsP").FindField("gfid")));
                Assert.Equal(new[] { "2" }, CartographyTestSupport.Control<TreeView>(dialog, "m_treeView").Nodes["LightsP"].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                // No tool is current once the selection has been handled.
                Assert.Null(app.CurrentTool);
            }
            finally
            {
                dialog.Close();
            }
        }
    }
}
