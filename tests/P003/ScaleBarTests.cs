/*
 * Tests the scale-bar commands, the graphic-table scale bar's updater and its property page, on a
 * host application built by LayoutAt with its page layout active and its focus map at a given
 * scale. Each command test calls OnCreate, then OnClick, and then walks the layout's graphics
 * container to find what was placed. It then checks the map surround frames' units and divisions,
 * or reads the graphic table's first template row through Labels. The updater is checked by saving
 * it to a memory blob stream and loading it into a new instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.GTE;
using Xunit;

namespace Tests.P003
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel with each other, so these share the
    /// NauticalStore state with the other tests of that collection one at a time.
    /// </summary>
    [Collection(NauticalStore.Collection)]
    public class ScaleBarTests
    {
        /// <summary>The application with its page layout active and the focus map at a scale.</summary>
        internal static ESRI.ArcGIS.Framework.ApplicationClass LayoutAt(double scale)
        {
            // The store holds only one point class, LIGHTS, with a NOID field; the scale-bar
            // commands need an application and a map, not nautical data.
            var app = NauticalStore.Application(NauticalStore.Create("LIGHTS:point:NOID"));
            IMxDocument doc = (IMxDocument)app.Document;
            // The page layout is made the active view, and the tests read what the commands placed
            // from the page layout's graphics container.
            doc.ActiveView = (IActiveView)doc.PageLayout;
            doc.FocusMap.MapScale = scale;
            return app;
        }

        // J3.22: on a chart at 1:40 000 the scale bars of the 1:50 000 settings (kilometres and nautical miles) are
        // placed on the layout, stacked from the bottom of the map frame.
        [Fact]
        public void ScaleBarsOfTheMapScaleArePlacedOnTheLayout()
        {
            // A 1:40 000 map scale is what this test expects to bring in the 1:50 000 settings,
            // traced in the assertions below.
            var app = LayoutAt(40000);
            ScaleBarCommand command = new ScaleBarCommand();
            // The command gets the application through OnCreate before OnClick runs it, as every
            // command test here does.
            command.OnCreate(app);
            command.OnClick();

            IGraphicsContainer layout = (IGraphicsContainer)((IMxDocument)app.Document).PageLayout;
            List<IMapSurroundFrame> frames = new List<IMapSurroundFrame>();
            // Reset rewinds the container's enumeration so the first Next gives the first element;
            // the loop stops when Next gives null.
            layout.Reset();
            for (IElement e = layout.Next(); e != null; e = layout.Next())
                if (e is IMapSurroundFrame) frames.Add((IMapSurroundFrame)e);
            // Exactly two frames must be found; any extra or missing surround frame fails this
            // count before the units are checked.
            Assert.Equal(2, frames.Count);
            // The container's order is taken as kilometres first and nautical miles second, so a
            // change of placing order would fail the unit checks.
            IScaleBar kilometres = (IScaleBar)frames[0].MapSurround, miles = (IScaleBar)frames[1].MapSurround;
            Assert.Equal(esriUnits.esriKilometers, kilometres.Units);
            Assert.Equal(1m, kilometres.Division);
            Assert.Equal(5, kilometres.Divisions);
            Assert.Equal(esriUnits.esriNauticalMiles, miles.Units);
            Assert.Equal(0.5m, miles.Division);
            // The nautical-mile frame's lower edge is above the kilometre frame's, so the second
            // bar is stacked on top of the first.
            Assert.True(((IElement)frames[1]).Geometry.Envelope.YMin > ((IElement)frames[0]).Geometry.Envelope.YMin);
        }

        /// <summary>
        /// Gives the text of every element in every cell of template row 0, left to right, without
        /// separating cells. Each element is cast to IGteCellTextElement, so a non-text element
        /// there throws InvalidCastException.
        /// </summary>
        private static string[] Labels(IGraphicTable table)
        {
            IGteGenericTableTemplate template = ((IGteInteractiveTableBuilder)table.TableBuilder).Template;
            List<string> labels = new List<string>();
            for (int c = 0; c < template.ColumnsCount; c++)
            {
                IGteCellContentElements cell = template.GetCellContent(0, c);
                for (int k = 0; k < cell.ElementsCount; k++)
                    labels.Add(((IGteCellTextElement)cell.get_element(k)).Text);
            }
            return labels.ToArray();
        }

        // J3.23: the graphic-table scale bar of a 1:20 000 chart is the metre bar (one 200 m division split in four
        // before zero, five after), accepted in its wizard and placed on the layout with its updater; the updater keeps
        // its settings through saving, and the property page rebuilds the table with the divisions changed there.
        [Fact]
        public void GraphicTableScaleBarIsBuiltSavedAndChangedInItsPropertyPage()
        {
            var app = LayoutAt(20000);
            ((IMxDocument)app.Document).FocusMap.ReferenceScale = 20000;
            GTEScaleBarCommand command = new GTEScaleBarCommand();
            command.OnCreate(app);
            // OnClick shows the wizard modally and does not return until it closes; the timer
            // ticks from the wizard's message loop every 200 ms and sets DialogResult OK on each
            // open GTEScaleBarsWizard, accepting it with its defaults.
            using (Timer accept = new Timer { Interval = 200 })
            {
                accept.Tick += (s, e) => { foreach (Form f in Application.OpenForms.OfType<GTEScaleBarsWizard>().ToList()) f.DialogResult = DialogResult.OK; };
                accept.Start();
                command.OnClick();
            }

            IGraphicsContainer layout = (IGraphicsContainer)((IMxDocument)app.Document).PageLayout;
            layout.Reset();
            IGraphicTable table = null;
            for (IElement e = layout.Next(); e != null; e = layout.Next())
                table = e as IGraphicTable ?? table;
            Assert.NotNull(table);
            // Nine labels: the unit, 200 for the one division before zero, 0 to 1000 in 200 m
            // steps for the five after, and the unit again.
            Assert.Equal(new[] { "METRES", "200", "0", "200", "400", "600", "800", "1000", "METRES" }, Labels(table));
            IGteGenericTableTemplate template = ((IGteInteractiveTableBuilder)table.TableBuilder).Template;
            Assert.Equal(3, template.RowsCount);
            // 72 / 2.54 is about 28.346, one centimetre counted at 72 points per inch; the column
            // counted third from the right is compared to three decimal places.
            Assert.Equal(72 / 2.54, template.get_ColumnWidth(template.ColumnsCount - 3), 3);

            GTEScaleBarUpdater updater = (GTEScaleBarUpdater)table.TableUpdater;
            ESRI.ArcGIS.esriSystem.MemoryBlobStreamClass stream = new ESRI.ArcGIS.esriSystem.MemoryBlobStreamClass();
            updater.Save(stream, 0);
            // The stream is rewound after Save so that Load reads from its start and not from its
            // end.
            stream.Stream.Position = 0;
            GTEScaleBarUpdater loaded = new GTEScaleBarUpdater();
            loaded.Load(stream);
            Assert.Equal(updater.GteScaleBarSettings, loaded.GteScaleBarSettings);
            Assert.Equal("Arial", loaded.GteScaleBarStyleSettings.FontName);

            ((IGraphicTableCustom)table).StandardPages = gtePropertyPage.gteNone;
            ESRI.ArcGIS.esriSystem.ISet objects = new ESRI.ArcGIS.esriSystem.SetClass();
            objects.Add(table);
            GTEScaleBarPropertyPage page = new GTEScaleBarPropertyPage();
            ESRI.ArcGIS.Framework.IComPropertyPage site = page;
            Assert.True(site.Applies(objects));
            // The page is driven through IComPropertyPage: Applies on the set, then SetObjects
            // with the table, then Activate before any control is read.
            site.SetObjects(objects);
            site.Activate();
            CartographyTestSupport.Control<NumericUpDown>(page, "MaxDivisionCountNumericUpDown").Value = 3;
            // With at most three divisions after zero, Apply rebuilds the table to seven labels:
            // the unit, 200, then 0 to 600, and the unit again.
            site.Apply();
            Assert.Equal(new[] { "METRES", "200", "0", "200", "400", "600", "METRES" }, Labels(table));
        }

        // A graphic-table scale bar just created is offered its scale-bar property page.
        [Fact]
        public void NewGraphicTableScaleBarIsOfferedItsPropertyPage()
        {
            var app = LayoutAt(20000);
            ((IMxDocument)app.Document).FocusMap.ReferenceScale = 20000;
            GTEScaleBarPropertyPage page = new GTEScaleBarPropertyPage();
            ESRI.ArcGIS.esriSystem.ISet objects = new ESRI.ArcGIS.esriSystem.SetClass();
            // The table comes straight from CreateTable and is placed on no layout, yet the page
            // must still apply to it.
            objects.Add(new GTEScaleBarsTableFormat().CreateTable());
            Assert.True(((ESRI.ArcGIS.Framework.IComPropertyPage)page).Applies(objects));
        }

        // The background colour of a graphic-table scale bar's style is kept through saving and loading.
        [Fact]
        public void GraphicTableScaleBarKeepsItsBackgroundColourThroughSaving()
        {
            GTEScaleBarUpdater updater = new GTEScaleBarUpdater();
            updater.GteScaleBarStyleSettings.FontName = "Arial";
            updater.GteScaleBarStyleSettings.BackgroundColor = System.Drawing.Color.White.ToArgb();
            ESRI.ArcGIS.esriSystem.MemoryBlobStreamClass stream = new ESRI.ArcGIS.esriSystem.MemoryBlobStreamClass();
            updater.Save(stream, 0);
            // Rewound so Load reads the saved style from the start, including the ARGB integer of
            // white.
            stream.Stream.Position = 0;
            GTEScaleBarUpdater loaded = new GTEScaleBarUpdater();
            loaded.Load(stream);
            Assert.Equal(System.Drawing.Color.White.ToArgb(), loaded.GteScaleBarStyleSettings.BackgroundColor);
        }
    }
}
