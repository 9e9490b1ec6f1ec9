/*
 * Builds a file geodatabase holding one navaid, together with an application that has a layer for
 * each class, the editor and that navaid selected. It then checks the rings that the range ring
 * command and its dialog write into Grids. The first test drives the modal dialog from a timer and
 * measures every ring with a spherical distance around the navaid. The second test calls the
 * dialog's static ring builder directly on a line feature. It then checks that the rings are
 * centred on the middle of the line's extent.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.StandIn;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aviation.WelreTo.Range_Markers;
using Tests.P001;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.14 range rings (clsCreateRings): the command, started as the host starts it on a chart store with a
    /// navaid selected and an edit session open, asks for the rings and writes them into Grids.
    /// </summary>
    public class RangeRingsJobTests
    {
        /// <summary>
        /// Mean Earth radius used by DistanceMeters. The ring radii asserted below are measured on
        /// this sphere.
        /// </summary>
        private const double EarthRadiusMeters = 6371008.8;

        /// <summary>
        /// The navaid ZUE sits at longitude 8.5, latitude 47.5 with MAPID 7. The path goes back
        /// through the out parameter so that the test can reopen the store file after saving it.
        /// </summary>
        private static IFeatureWorkspace MakeStore(out string path)
        {
            string dir = TestStore.NewDirectory();
            path = Path.Combine(dir, "charts.gdb");
            IFeatureWorkspace workspace = TestStore.Create(path,
                "Navaids:point:IDENT,MAPID=i",
                "Grids:polyline:fc_subtype=i,MAPID=i");
            IPoint navaid = new PointClass();
            navaid.PutCoords(8.5, 47.5);
            // A geographic WGS 1984 reference keeps the coordinates in degrees, which is the unit
            // that DistanceMeters expects.
            navaid.SpatialReference = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            TestStore.Add(workspace, "Navaids", navaid, "IDENT", "ZUE", "MAPID", 7);
            return workspace;
        }

        /// <summary>The application as the host makes it: a layer for each class, the editor, a selection.</summary>
        private static ApplicationClass MakeApplication(IFeatureWorkspace workspace)
        {
            ApplicationClass app = new ApplicationClass("charts.mxd");
            IMap map = ((IMxDocument)app.Document).FocusMap;
            // Each layer is named after its class, and the selection step below finds the Navaids
            // layer by that name.
            foreach (string name in new[] { "Navaids", "Grids" })
            {
                FeatureLayerClass layer = new FeatureLayerClass();
                layer.FeatureClass = workspace.OpenFeatureClass(name);
                layer.Name = name;
                map.AddLayer(layer);
            }
            // The editor extension is added as the host adds it, alongside the two layers.
            app.AddExtension(new EditorClass());
            IFeatureLayer navaids = null;
            for (int i = 0; i < map.LayerCount; i++)
                if (map.get_Layer(i).Name == "Navaids") navaids = (IFeatureLayer)map.get_Layer(i);
            // The where clause matches only ZUE, and esriSelectionResultNew replaces any earlier
            // selection with this one feature.
            IQueryFilter filter = new QueryFilterClass();
            filter.WhereClause = "IDENT = 'ZUE'";
            ((IFeatureSelection)navaids).SelectFeatures(filter, esriSelectionResultEnum.esriSelectionResultNew, false);
            ((ISelectionEvents)map).SelectionChanged();
            return app;
        }

        /// <summary>
        /// Haversine great-circle distance in metres between two longitude/latitude points in
        /// degrees. For example, with one degree of latitude on the same meridian, dl is 0 and a is
        /// sin²(π/360), so the result is R·π/180, about 111195 m.
        /// </summary>
        private static double DistanceMeters(double lon1, double lat1, double lon2, double lat2)
        {
            double p1 = lat1 * Math.PI / 180, p2 = lat2 * Math.PI / 180;
            double dp = p2 - p1, dl = (lon2 - lon1) * Math.PI / 180;
            double a = Math.Sin(dp / 2) * Math.Sin(dp / 2) + Math.Cos(p1) * Math.Cos(p2) * Math.Sin(dl / 2) * Math.Sin(dl / 2);
            return 2 * EarthRadiusMeters * Math.Asin(Math.Sqrt(a));
        }

        [Fact]
        public void TheCommandWritesTheRingsAroundTheSelectedNavaid()
        {
            string path;
            IFeatureWorkspace workspace = MakeStore(out path);
            ApplicationClass app = MakeApplication(workspace);
            IWorkspaceEdit edit = (IWorkspaceEdit)workspace;
            // The edit session is opened without undo/redo, and StopEditing(true) below saves what
            // the command wrote.
            edit.StartEditing(false);

            // Clearing first means that the LastException checked at the end comes from this
            // command only.
            ESRI.Production.Engine.ExceptionHandler.Clear();
            clsCreateRings command = new clsCreateRings();
            command.OnCreate(app);
            // The enable gate asks for a registered ZALTELIO production database, which only the vendor's product
            // library gives: the try begins behind it, with the click the host would make.
            Assert.False(command.Enabled);

            string dialogTitle = null;
            string otherDialogs = "";
            // OnClick shows the dialog modally, and the modal loop keeps processing this timer's
            // ticks every 200 ms. Those ticks let the handler fill in and accept the dialog from
            // within the click.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Only the dialogs shown modally now: forms that earlier tests left open are not the command's.
                    if (!form.Visible || !form.Modal) continue;
                    frmCreatRings rings = form as frmCreatRings;
                    if (rings == null)
                    {
                        // Any other dialog (a message box) is closed as the host example closes it.
                        otherDialogs += form.Text + ";";
                        form.DialogResult = DialogResult.Cancel;
                        return;
                    }
                    // The rings dialog has already been accepted once.
                    if (dialogTitle != null)
                    {
                        // Still open after OK: the work failed; closed so that the test ends.
                        rings.DialogResult = DialogResult.Cancel;
                        return;
                    }
                    dialogTitle = rings.Text;
                    // Three rings 10 NM apart give radii of 18520, 37040 and 55560 m, which are
                    // checked at the end of the ring loop below.
                    rings.RingCount = 3;
                    rings.RingSpacing = "10";
                    rings.AcceptButton.PerformClick();
                    return;
                }
            };
            timer.Start();
            command.OnClick();
            // The timer stops once OnClick has returned, which happens after the modal dialog has
            // closed.
            timer.Stop();
            edit.StopEditing(true);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            // An empty string means that no message box appeared during the run.
            Assert.Equal("", otherDialogs);
            Assert.Equal(ESRI.Production.Aviation.WelreTo.Properties.Resources.RangeMarkers_Caption, dialogTitle);
            IFeatureCursor cursor = workspace.OpenFeatureClass("Grids").Search(null, false);
            int count = 0;
            // count doubles as the ring's order: the cursor is expected to return the rings
            // innermost first.
            for (IFeature ring = cursor.NextFeature(); ring != null; ring = cursor.NextFeature())
            {
                count++;
                Assert.Equal((int)aeroGridsSubtype.RangeMarker, Convert.ToInt32(ring.get_Value(ring.Fields.FindField("fc_subtype"))));
                Assert.Equal(7, Convert.ToInt32(ring.get_Value(ring.Fields.FindField("MAPID"))));
                IPointCollection points = (IPointCollection)ring.Shape;
                // More than 36 vertices, with identical first and last points, make each ring a
                // closed, finely drawn curve.
                Assert.True(points.PointCount > 36);
                IPoint first = points.get_Point(0), last = points.get_Point(points.PointCount - 1);
                Assert.Equal(first.X, last.X, 9);
                Assert.Equal(first.Y, last.Y, 9);
                // Every ninth vertex must lie at the first vertex's distance from the navaid to 3
                // decimals, so the ring is a circle about it.
                double radius = DistanceMeters(8.5, 47.5, first.X, first.Y);
                for (int i = 0; i < points.PointCount; i += 9)
                    Assert.Equal(radius, DistanceMeters(8.5, 47.5, points.get_Point(i).X, points.get_Point(i).Y), 3);
                // The nth ring lies n × 10 NM out. For the second ring that is 2 × 10 × 1852 =
                // 37040 m.
                Assert.Equal(count * 10 * 1852.0, radius, 3);
            }
            Assert.Equal(3, count);

            // The rings are in the store file once saved.
            GdbStore.Save(workspace);
            // Reopening from the path reads the file itself, not the open workspace, so the three
            // rings have to have been written to it.
            Assert.Equal(3, TestStore.Reopen(path).OpenFeatureClass("Grids").FeatureCount(null));
        }

        [Fact]
        public void RingsAroundALineAreCenteredOnTheMiddleOfItsExtent()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "line.gdb");
            IFeatureWorkspace workspace = TestStore.Create(path, "Routes:polyline:MAPID=i", "Grids:polyline:fc_subtype=i,MAPID=i");
            // The line runs from (8, 47) to (9, 48), so the middle of its extent is (8.5, 47.5).
            IPointCollection line = new PolylineClass();
            object missing = Type.Missing;
            IPoint a = new PointClass(); a.PutCoords(8, 47);
            IPoint b = new PointClass(); b.PutCoords(9, 48);
            line.AddPoint(a, ref missing, ref missing);
            line.AddPoint(b, ref missing, ref missing);
            ((IGeometry)line).SpatialReference = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            int oid = TestStore.Add(workspace, "Routes", (IGeometry)line, "MAPID", 3);
            IFeature route = workspace.OpenFeatureClass("Routes").GetFeature(oid);
            ((IWorkspaceEdit)workspace).StartEditing(false);

            // CreateRings returns the number of rings written: two rings here, with a spacing of
            // 1.0.
            Assert.Equal(2, frmCreatRings.CreateRings(route, 2, 1.0));

            IFeatureCursor cursor = workspace.OpenFeatureClass("Grids").Search(null, false);
            IFeature ring = cursor.NextFeature();
            IPoint start = ((IPointCollection)ring.Shape).get_Point(0);
            // The first vertex is due north of the middle of the extent, one nautical mile away.
            Assert.Equal(8.5, start.X, 9);
            // The first ring has a radius of one spacing: 1 × 1852 m.
            Assert.Equal(1852.0, DistanceMeters(8.5, 47.5, start.X, start.Y), 3);
            // The ring takes its MAPID from the route feature it was built around.
            Assert.Equal(3, Convert.ToInt32(ring.get_Value(ring.Fields.FindField("MAPID"))));
        }
    }
}
