/*
 * Runs the source diagram command on a map with one data-quality area selected and checks what it
 * writes and shows. Source areas overlapping that selected area are clipped to it and merged by
 * f_code into the "Ecrarea_SD" class. That class appears in a "Source Diagram" map frame on the
 * page layout at ten times the map scale.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Commands.SourceDiagramCommads;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class SourceDiagramTests
    {
        /// <summary>
        /// A rectangular polygon in the same spatial reference as the store's points, so it can be
        /// stored in its classes.
        /// </summary>
        private static IPolygon Box(double x1, double y1, double x2, double y2)
        {
            IEnvelope e = new EnvelopeClass();
            e.PutCoords(x1, y1, x2, y2);
            IPolygon p = new PolygonClass();
            ((ISegmentCollection)p).SetRectangle(e);
            p.SpatialReference = NauticalStore.Point(0, 0).SpatialReference;
            return p;
        }

        // J3.28: for the selected data-quality area, the source areas it overlaps are merged by source code, clipped to
        // it and written to the source diagram class, shown in a "Source Diagram" frame at ten times the chart scale.
        [Fact]
        public void SourcesUnderTheSelectedQualityAreaAreMergedClippedAndFramed()
        {
            IFeatureWorkspace ws = NauticalStore.Create("DQYAREA:polygon:CATZOC", "ECRAREA:polygon:f_code");
            // The A1 area, from (0,0) to (10,10), is the one selected below; the B area is away
            // from every source except S3.
            NauticalStore.Add(ws, "DQYAREA", Box(0, 0, 10, 10), "CATZOC", "A1");
            NauticalStore.Add(ws, "DQYAREA", Box(20, 0, 30, 10), "CATZOC", "B");
            // S1 clips to (0,0) to (5,10), area 50, and the next S1 clips to (5,0) to (10,5), area
            // 25, giving 75 merged; S2 clips to 25, and S3 lies outside the selected area.
            NauticalStore.Add(ws, "ECRAREA", Box(-5, 0, 5, 10), "f_code", "S1");
            NauticalStore.Add(ws, "ECRAREA", Box(5, 0, 15, 5), "f_code", "S1");
            NauticalStore.Add(ws, "ECRAREA", Box(5, 5, 15, 10), "f_code", "S2");
            NauticalStore.Add(ws, "ECRAREA", Box(20, 0, 30, 10), "f_code", "S3");
            var app = NauticalStore.Application(ws);
            IMxDocument doc = (IMxDocument)app.Document;
            // The frame's expected scale is derived from this value: 10 × 50000 = 500000.
            doc.FocusMap.MapScale = 50000;
            ((IFeatureSelection)NauticalStore.Layer(app, "DQYAREA")).SelectFeatures(new QueryFilterClass { WhereClause = "CATZOC = 'A1'" },
                esriSelectionResultEnum.esriSelectionResultNew, false);
            CartographyTestSupport.NewEditorWrapper();

            SourceDiagramCommand command = new SourceDiagramCommand();
            command.OnCreate(app);
            Assert.Empty(NauticalStore.Run(command.OnClick));

            IFeatureClass diagram = ws.OpenFeatureClass("Ecrarea_SD");
            Dictionary<string, double> areas = new Dictionary<string, double>();
            IFeatureCursor cursor = diagram.Search(null, false);
            for (IFeature f = cursor.NextFeature(); f != null; f = cursor.NextFeature())
                areas[Convert.ToString(f.get_Value(diagram.FindField("f_code")))] = ((IArea)f.Shape).Area;
            // Only S1 and S2 appear, because S3 does not overlap the selected area.
            Assert.Equal(2, areas.Count);
            Assert.Equal(75, areas["S1"], 6);
            Assert.Equal(25, areas["S2"], 6);

            // The command switches the active view to the page layout.
            Assert.True(doc.ActiveView is IPageLayout);
            IGraphicsContainer layout = (IGraphicsContainer)doc.PageLayout;
            IMapFrame frame = null;
            // Reset puts the layout's element enumeration back at its start before it is walked.
            layout.Reset();
            for (IElement e = layout.Next(); e != null; e = layout.Next())
                if (e is IMapFrame && ((IMapFrame)e).Map.Name == "Source Diagram") frame = (IMapFrame)e;
            Assert.NotNull(frame);
            // The diagram class is the frame map's first layer.
            Assert.Equal("Ecrarea_SD", frame.Map.get_Layer(0).Name);
            Assert.Equal(500000, frame.Map.MapScale, 6);
        }
    }
}
