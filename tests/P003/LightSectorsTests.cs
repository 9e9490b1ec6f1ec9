using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Tools;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class LightSectorsTests
    {
        private const double Leg = 101, Arc = 102;

        private static IPolyline Line(double x1, double y1, double x2, double y2)
        {
            IPolyline line = new PolylineClass();
            line.FromPoint = NauticalStore.Point(x1, y1);
            line.ToPoint = NauticalStore.Point(x2, y2);
            line.SpatialReference = line.FromPoint.SpatialReference;
            return line;
        }

        /// <summary>A light at (0,0) and its sector lines; the tool started on them in an edit session, behind the
        /// nautical extension's licence gate.</summary>
        private static LightSectorsEditingTool Start(out IFeatureClass sectors, params object[] lines)
        {
            IFeatureWorkspace ws = NauticalStore.Create("AidsToNavigationP:point:LNAM", "LightSectorsL:polyline:SYMBOL=d,LNAM");
            NauticalStore.Add(ws, "AidsToNavigationP", NauticalStore.Point(0, 0), "LNAM", "L1");
            for (int i = 0; i < lines.Length; i += 2)
                NauticalStore.Add(ws, "LightSectorsL", (IGeometry)lines[i + 1], "SYMBOL", lines[i], "LNAM", "L1");
            sectors = ws.OpenFeatureClass("LightSectorsL");
            var app = NauticalStore.Application(ws);
            IEnvelope extent = new EnvelopeClass();
            extent.PutCoords(-5, -5, 35, 35);
            ((IActiveView)((IMxDocument)app.Document).FocusMap).Extent = extent;
            ((IEditor)app.FindExtensionByName("ESRI Object Editor")).StartEditing((IWorkspace)ws);
            CartographyTestSupport.NewEditorWrapper();
            LightSectorsEditingTool tool = new LightSectorsEditingTool();
            tool.OnCreate(app);
            tool.OnClick();
            return tool;
        }

        private static void Mouse(LightSectorsEditingTool tool, params double[] xy)
        {
            IActiveView view = (IActiveView)((IMxDocument)ESRI.ArcGIS.Framework.ApplicationClass.Current.Document).FocusMap;
            for (int i = 0; i < xy.Length; i += 2)
            {
                int x, y;
                view.ScreenDisplay.DisplayTransformation.FromMapPoint(NauticalStore.Point(xy[i], xy[i + 1]), out x, out y);
                if (i == 0) tool.OnMouseDown(1, 0, x, y);
                if (i > 0) tool.OnMouseMove(1, 0, x, y);
                if (i == xy.Length - 2) tool.OnMouseUp(1, 0, x, y);
            }
        }

        // J3.26: a click selects the sector leg under the mouse; dragging the selected leg's end stretches it from the
        // light, and the longer leg is stored.
        [Fact]
        public void ClickSelectsALegAndDraggingItsEndStretchesItFromTheLight()
        {
            IFeatureClass sectors;
            LightSectorsEditingTool tool = Start(out sectors, Leg, Line(0, 0, 0, 10), Leg, Line(0, 0, 10, 0));

            Mouse(tool, 0, 5);
            Mouse(tool, 0, 10, 0, 12, 0, 15);

            IPolyline leg = (IPolyline)sectors.GetFeature(1).Shape;
            Assert.Equal(15, leg.ToPoint.Y, 1);
            Assert.Equal(0, leg.FromPoint.Y, 6);
            Assert.Equal(10, ((IPolyline)sectors.GetFeature(2).Shape).ToPoint.X, 6);
        }

        // An arc stretched near the radius of the next sector's arc snaps onto its end on the leg they share.
        [Fact]
        public void StretchedArcSnapsToTheEndsOfAnotherArc()
        {
            IFeatureClass sectors;
            LightSectorsEditingTool tool = Start(out sectors, Arc, Line(10, 0, 0, 10), Arc, Line(0, 20, -20, 0));

            Mouse(tool, 5, 5);
            Mouse(tool, 10, 0, 19.8, 0);

            IPolyline arc = (IPolyline)sectors.GetFeature(1).Shape;
            Assert.Equal(20, arc.FromPoint.X, 6);
            Assert.Equal(20, arc.ToPoint.Y, 6);
        }

        // A layer whose data source is broken (it has no feature class) does not keep the tool from finding its
        // light sector layer: the leg under the mouse is still stretched.
        [Fact]
        public void ToolFindsItsLayerBesideALayerWithABrokenDataSource()
        {
            IFeatureClass sectors;
            Start(out sectors, Leg, Line(0, 0, 0, 10));
            var app = ESRI.ArcGIS.Framework.ApplicationClass.Current;
            ((IMxDocument)app.Document).FocusMap.AddLayer(new FeatureLayerClass { Name = "Soundings" });
            LightSectorsEditingTool tool = new LightSectorsEditingTool();
            tool.OnCreate(app);
            tool.OnClick();

            Mouse(tool, 0, 5);
            Mouse(tool, 0, 10, 0, 12, 0, 15);
            Assert.Equal(15, ((IPolyline)sectors.GetFeature(1).Shape).ToPoint.Y, 1);
        }
    }
}
