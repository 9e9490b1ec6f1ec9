using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.Forms;
using Tests.P001;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.42 aero scale bar dialog (CreateAeroScaleBarDialog): the scale bars asked for, at the scale of the focus map's
    /// frame, are put on the layout at the place their letter gives, their divisions as many as the width allows.
    /// </summary>
    public class ScaleBarDialogJobTests
    {
        [Fact]
        public void TheScaleBarsAskedForArePlacedAtTheirLetterAndFitTheWidth()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace store = TestStore.Create(Path.Combine(dir, "charts.gdb"), "Navaids:point:IDENT");
            ApplicationClass app = LayoutElementJobTests.Start(store);
            ((IMxDocument)app.Document).FocusMap.MapScale = 500000;
            ESRI.Production.Engine.ExceptionHandler.Clear();

            // One row: letter B, bars at the top and the bottom of the chart, 5 NM divisions, at most 3 in wide.
            CreateAeroScaleBarDialog dialog = new CreateAeroScaleBarDialog();
            int steps = 0;
            List<string> messages = Tests.P003.StoreAndDialogTestSupport.RunDialogs(() => dialog.ShowDialog(), form =>
            {
                if (form != dialog || ++steps > 3) return false;
                ((Button)form.Controls.Find("btnCreate", true).Single()).PerformClick();
                DataGridView grid = (DataGridView)form.Controls.Find("m_oDataGridView", true).Single();
                grid[0, 0].Value = "B";
                grid[2, 0].Value = "ZURICH";
                grid[3, 0].Value = "BASEL";
                ((NumericUpDown)form.Controls.Find("numDivisionValue", true).Single()).Value = 5;
                form.Controls.Find("textBox1", true).Single().Text = "3";
                ((Button)form.Controls.Find("btnOK", true).Single()).PerformClick();
                return true;
            });

            Assert.Equal(new string[0], messages);
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            List<IElement> bars = LayoutElementJobTests.LayoutElements(app).Where(e => e is IAeroScaleBar).ToList();
            // Letter B: 10 cm right of the start, one bar at the top, one at the bottom of the chart.
            Assert.Equal(new[] { "Aero Scale Bar1", "Aero Scale Bar2" }, bars.Select(e => ((IElementProperties)e).Name).OrderBy(n => n));
            IElement top = bars.Single(e => ((IAeroScaleBar)e).OrientationTop), bottom = bars.Single(e => !((IAeroScaleBar)e).OrientationTop);
            Assert.Equal(16.65, top.Geometry.Envelope.XMin, 9);
            Assert.Equal(20.57, top.Geometry.Envelope.YMin, 9);
            Assert.Equal(16.65, bottom.Geometry.Envelope.XMin, 9);
            Assert.Equal(1.05, bottom.Geometry.Envelope.YMin, 9);
            foreach (IElement bar in bars)
            {
                // Ten 5 NM divisions (0.73 in at 1:500000) are too wide for 3 in: three are kept; the letters at both
                // ends move out by half the room left over.
                List<IElement> parts = LayoutElementJobTests.Parts(bar);
                List<IEnvelope> divisions = parts.Where(p => p is IFillShapeElement).Select(p => p.Geometry.Envelope).ToList();
                Assert.Equal(3, divisions.Count);
                foreach (IEnvelope division in divisions)
                    Assert.Equal(5 * 1852.0 / 500000 / 0.0254, division.Width, 6);
                Assert.True(bar.Geometry.Envelope.Width <= 3);
                List<ITextElement> texts = parts.OfType<ITextElement>().ToList();
                Assert.Equal(new[] { "B", "B", "ZURICH", "BASEL" }, texts.Select(t => t.Text));
                double room = (3 - bar.Geometry.Envelope.Width) * 25.4 / 2;
                Assert.Equal(-room, ((ISimpleTextSymbol)texts[0].Symbol).XOffset, 6);
                Assert.Equal(room, ((ISimpleTextSymbol)texts[1].Symbol).XOffset, 6);
            }
        }
    }
}
