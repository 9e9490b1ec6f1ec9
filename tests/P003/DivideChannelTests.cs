/*
 * Divides a 10 by 2 channel rectangle through the DivideChannelTool, driven as a user would, and
 * checks the pieces that replace it: their count, areas, widths and attributes. The setup order
 * matters: the feature is stored, then editing starts on the workspace, the view is zoomed to the
 * channel and the channel is selected, and only then is the tool created and clicked. Two smaller
 * tests check that cancelling the settings dialog keeps its saved divide method and that
 * PolylinePoints chains candidate points into unit segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Commands;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class DivideChannelTests
    {
        // J3.25: the selected channel, its four corners clicked (one bank 1-4, the other 2-3), is divided along its
        // banks into the default four parts of equal width, which replace it with its attributes but for its name, long
        // name and nautical OID, which no piece shares.
        [Fact]
        public void ChannelIsDividedIntoFourPartsAlongItsBanks()
        {
            IFeatureWorkspace ws = NauticalStore.Create("CHANNEL:polygon:CATCHN,OBJNAM,LNAM,NOID");
            IEnvelope extent = new EnvelopeClass();
            extent.PutCoords(0, 0, 10, 2);
            IPolygon channel = new PolygonClass();
            ((ISegmentCollection)channel).SetRectangle(extent);
            channel.SpatialReference = NauticalStore.Point(0, 0).SpatialReference;
            NauticalStore.Add(ws, "CHANNEL", channel, "CATCHN", "2", "OBJNAM", "Main channel", "LNAM", "0226 00001 0001", "NOID", "7");
            var app = NauticalStore.Application(ws);
            IEditor editor = (IEditor)app.FindExtensionByName("ESRI Object Editor");
            editor.StartEditing((IWorkspace)ws);
            IMxDocument document = (IMxDocument)app.Document;
            // The view shows exactly the channel's extent, so each clicked corner converts to a
            // screen pixel inside the view.
            document.ActiveView.Extent = extent.Envelope;
            ((IFeatureSelection)NauticalStore.Layer(app, "CHANNEL")).SelectFeatures(null, esriSelectionResultEnum.esriSelectionResultNew, false);

            DivideChannelTool tool = new DivideChannelTool();
            tool.OnCreate(app);
            // The test expects no dialog to have been reported while the tool ran.
            var dialogs = NauticalStore.Run(() =>
            {
                tool.OnClick();
                IDisplayTransformation transformation = document.ActiveView.ScreenDisplay.DisplayTransformation;
                // Corners 1 and 4 lie on the bank y = 0 and corners 2 and 3 on the bank y = 2, as
                // the banks are named in the test's comment.
                foreach (double[] corner in new[] { new[] { 0.0, 0 }, new[] { 0.0, 2 }, new[] { 10.0, 2 }, new[] { 10.0, 0 } })
                {
                    int x, y;
                    transformation.FromMapPoint(NauticalStore.Point(corner[0], corner[1]), out x, out y);
                    // Button 1 with no shift key, at the pixel of the map corner.
                    tool.OnMouseUp(1, 0, x, y);
                }
                // The double-click ends the corner input and makes the division.
                tool.OnDblClick();
            });

            Assert.Empty(dialogs);
            IFeatureClass channels = ws.OpenFeatureClass("CHANNEL");
            List<IFeature> parts = new List<IFeature>();
            IFeatureCursor cursor = channels.Search(null, false);
            for (IFeature f = cursor.NextFeature(); f != null; f = cursor.NextFeature())
                parts.Add(f);
            Assert.Equal(4, parts.Count);
            // The 10 by 2 channel has area 20; four parts of equal width along its banks are each
            // 10 long and 0.5 wide, so each part's area is 5.
            Assert.All(parts, p => Assert.Equal(5.0, ((IArea)p.Shape).Area, 3));
            Assert.All(parts, p => Assert.Equal(10.0, p.Shape.Envelope.Width, 3));
            Assert.All(parts, p => Assert.Equal("2", p.get_Value(p.Fields.FindField("CATCHN"))));
            // Each identifier field must be empty on every piece, so no two pieces share a name or
            // OID.
            foreach (string identifier in new[] { "OBJNAM", "LNAM", "NOID" })
                Assert.All(parts, p => Assert.Equal(DBNull.Value, p.get_Value(p.Fields.FindField(identifier))));
        }

        // A divide method picked in the settings and then cancelled is not the one the channel is divided by.
        [Fact]
        public void CancelledDivideMethodIsNotUsed()
        {
            using (DivideChannelSettingsDialog settings = new DivideChannelSettingsDialog())
            {
                settings.Show();
                int saved = settings.DivideMethod;
                // Whichever method is saved, the other radio button is clicked, so the change is
                // real before the cancel.
                FormAndCellTestSupport.Click(settings, saved == 1 ? "rbnTheissen" : "rbnEqualDistance");
                FormAndCellTestSupport.Click(settings, "btnCancel");
                Assert.Equal(saved, settings.DivideMethod);
            }
        }

        // Candidate points chained from a start to an end point give one segment per point, none of zero length.
        [Fact]
        public void PolylineBetweenPointsHasNoZeroLengthSegment()
        {
            PolylinePoints points = new PolylinePoints();
            points.SpatialReference = NauticalStore.Point(0, 0).SpatialReference;
            IPointCollection candidates = new MultipointClass();
            object missing = Type.Missing;
            candidates.AddPoint(NauticalStore.Point(1, 0), ref missing, ref missing);
            candidates.AddPoint(NauticalStore.Point(2, 0), ref missing, ref missing);
            points.AddPoints(candidates);

            // From (0,0) to (3,0) through the candidates at x = 1 and x = 2 gives three segments,
            // each 1 long.
            ISegmentCollection line = (ISegmentCollection)points.CreatePolylineBetweenPoints(NauticalStore.Point(0, 0), NauticalStore.Point(3, 0));

            Assert.Equal(3, line.SegmentCount);
            Assert.All(Enumerable.Range(0, line.SegmentCount), i => Assert.Equal(1.0, line.get_Segment(i).Length, 6));
        }
    }
}
