/*
 * Checks the checkout replica command end to end: an enterprise store and a file geodatabase are
 * made under a fresh temp folder with matching aid, relationship and name classes, and the source
 * gets a cell, aids at several scales and places, and a version holding one more aid. The command
 * is then run with a callback that answers each dialog it opens, and the file geodatabase is
 * reopened to check which rows arrived and that both workspaces list the replica.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.GeoDatabaseDistributed;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Dialogs;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class CheckoutReplicaTests
    {
        /// <summary>
        /// Class specs in the name:kind:field-list form the store helpers read; all three classes
        /// are made in both workspaces so the replica's target has the source's schema.
        /// </summary>
        private const string Aids = "AidsToNavigationP:point:UID,PLTS_COMP_SCALE=i,IS_CONFLATE=i";
        private const string Frel = "PLTS_FREL:table:SRC_FC,SRC_UID,DEST_FC,DEST_UID,RIND=i,PLTS_COMP_SCALE=i,IS_CONFLATE=i";
        private const string Names = "PLTS_NAME:table:NAME";

        /// <summary>
        /// Builds a closed ring from (0,0) to (size,size), five vertices with the first repeated,
        /// in the store points' spatial reference so it matches the features.
        /// </summary>
        private static IPolygon Square(double size)
        {
            IPointCollection ring = new PolygonClass();
            // Type.Missing fills AddPoint's optional before and after arguments, so each point is
            // appended at the end of the ring.
            object missing = Type.Missing;
            foreach (double[] c in new[] { new[] { 0.0, 0.0 }, new[] { 0.0, size }, new[] { size, size }, new[] { size, 0.0 }, new[] { 0.0, 0.0 } })
                ring.AddPoint(NauticalStore.Point(c[0], c[1]), ref missing, ref missing);
            IPolygon polygon = (IPolygon)ring;
            polygon.SpatialReference = NauticalStore.Point(0, 0).SpatialReference;
            return polygon;
        }

        // J3.13: the aids to navigation and relationships of the 1:22000 band inside the selected cell are checked
        // out of a version of the enterprise database into the file geodatabase, the relationship to an aid left
        // outside is removed as an orphan, and the replica is registered.
        [Fact]
        public void TheSelectedCellsBandIsCheckedOutOfTheVersionAndTheReplicaRegistered()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p003a-replica-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            IFeatureWorkspace source = (IFeatureWorkspace)GdbStore.Open(Path.Combine(dir, "nautical.sde"));
            Directory.CreateDirectory(Path.Combine(dir, "cell.gdb"));
            IFeatureWorkspace target = (IFeatureWorkspace)GdbStore.Open(Path.Combine(dir, "cell.gdb"));
            foreach (IFeatureWorkspace ws in new[] { source, target })
                StoreAndDialogTestSupport.CreateClasses(ws, Aids, Frel, Names);
            StoreAndDialogTestSupport.CreateClasses(source, "CellsA:polygon:NAME");
            NauticalStore.Add(source, "CellsA", Square(10), "NAME", "cell");
            NauticalStore.Add(source, "PLTS_NAME", null, "NAME", "config");
            // Each row is UID, scale, x, y: A1 and A4 share the 22000 scale, but A4 at (20,20)
            // lies outside the 10 by 10 cell, while A3 carries 100000.
            object[][] aids = { new object[] { "A1", 22000, 1, 1 }, new object[] { "A2", 50000, 2, 2 }, new object[] { "A3", 100000, 3, 3 }, new object[] { "A4", 22000, 20, 20 } };
            foreach (object[] a in aids)
                NauticalStore.Add(source, "AidsToNavigationP", NauticalStore.Point((int)a[2], (int)a[3]), "UID", a[0], "PLTS_COMP_SCALE", a[1], "IS_CONFLATE", 0);
            foreach (object[] r in new[] { new object[] { "A1", "A2", 22000 }, new object[] { "A1", "A4", 22000 }, new object[] { "A3", "A4", 100000 } })
                NauticalStore.Add(source, "PLTS_FREL", null, "SRC_FC", "AidsToNavigationP", "SRC_UID", r[0], "DEST_FC", "AidsToNavigationP", "DEST_UID", r[1],
                    "RIND", 2, "PLTS_COMP_SCALE", r[2], "IS_CONFLATE", 0);
            // A5 exists only in the EDITS version, so finding it in the file geodatabase shows the
            // rows came from that version and not the default one.
            IFeatureWorkspace edits = (IFeatureWorkspace)((IVersion)source).CreateVersion("EDITS");
            NauticalStore.Add(edits, "AidsToNavigationP", NauticalStore.Point(4, 4), "UID", "A5", "PLTS_COMP_SCALE", 30000, "IS_CONFLATE", 0);
            GdbStore.Save(source);
            GdbStore.Save(target);

            ApplicationClass app = NauticalStore.Application(source);
            StoreAndDialogTestSupport.Select(app, "CellsA", "NAME = 'cell'");
            CheckoutReplicaCommand command = new CheckoutReplicaCommand();
            command.OnCreate(app);
            int inputsStep = 0;
            // The callback returns true for a form it handles and false for any other.
            List<string> messages = StoreAndDialogTestSupport.RunDialogs(command.OnClick, form =>
            {
                GxDialogForm browse = form as GxDialogForm;
                if (browse != null)
                {
                    browse.Navigate(dir);
                    // A browse dialog opened from step 0 already sees inputsStep at 1, because of
                    // the post-increment below, and names the enterprise store; the one opened
                    // from step 1 sees 2 and names cell.gdb.
                    browse.Controls.OfType<TextBox>().ElementAt(1).Text = inputsStep == 1 ? "nautical.sde" : "cell.gdb";
                    browse.Controls.OfType<Button>().Single(b => b.Text == "Add").PerformClick();
                    return true;
                }
                CheckoutReplicaInputsDialog inputs = form as CheckoutReplicaInputsDialog;
                if (inputs == null)
                    return false;
                Control Find(string name) => inputs.Controls.Find(name, true).Single();
                // Each time the inputs dialog comes back the next step runs: first browse for the
                // source, then pick the version and browse for the target, then pick the 22000
                // band and press OK.
                switch (inputsStep++)
                {
                    case 0:
                        ((Button)Find("browseSDEButton")).PerformClick();
                        break;
                    case 1:
                        ((ComboBox)Find("versionComboBox")).SelectedItem = "SDE.EDITS";
                        ((Button)Find("browseFGDBButton")).PerformClick();
                        break;
                    default:
                        ((ComboBox)Find("scalebandComboBox")).SelectedItem = 22000.0;
                        ((Button)Find("okButton")).PerformClick();
                        break;
                }
                return true;
            });

            Assert.Equal(new[] { ESRI.Production.Nautical.Properties.Resources.FinishedReplicaCreation }, messages.ToArray());
            // The file geodatabase is dropped from the store and opened anew before its rows are
            // read.
            GdbStore.Forget(Path.Combine(dir, "cell.gdb"));
            target = (IFeatureWorkspace)GdbStore.Open(Path.Combine(dir, "cell.gdb"));
            // A3 (scale 100000) and A4 (outside the cell) are left behind, while A5 comes from the
            // version.
            Assert.Equal(new[] { "UID=A1", "UID=A2", "UID=A5" }, StoreAndDialogTestSupport.Rows(target, "AidsToNavigationP", null, "UID"));
            // The A1 to A4 relationship is removed as an orphan since A4 stays behind, and A3 to
            // A4 is never taken.
            Assert.Equal(new[] { "SRC_UID=A1,DEST_UID=A2" }, StoreAndDialogTestSupport.Rows(target, "PLTS_FREL", null, "SRC_UID", "DEST_UID"));
            Assert.Empty(StoreAndDialogTestSupport.Rows(target, "PLTS_NAME", null, "NAME"));
            foreach (IFeatureWorkspace ws in new[] { source, target })
            {
                GeoDataServerClass server = new GeoDataServerClass();
                server.InitWithWorkspace((IWorkspace)ws);
                // Both sides list the replica under the target folder's name.
                Assert.Equal("cell_gdb", server.Replicas.get_Element(0).Name);
            }
        }
    }
}
