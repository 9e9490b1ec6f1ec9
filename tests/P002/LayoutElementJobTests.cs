/*
 * Tests for the layout element commands of the aviation add-in. Each test builds a file
 * geodatabase through TestStore, and Start brings up the engine and host application on it with
 * the page layout active. Most tests that read catalog rows also call OpenChart after Start to set
 * the focus chart. The test then runs a command, a property page or a loader, and often drives the
 * dialogs that open through RunDialogs. Results are read from the layout's graphics container with
 * LayoutElements, and Parts opens group elements down to plain text, line and fill elements. Every
 * test clears the shared ExceptionHandler before acting and expects its LastException to stay null
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aviation.WelreTo.Map_Surround_Elements;
using ESRI.Production.Aviation.WelreTo.RasOverflowBox;
using HostExample;
using Tests.P001;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// The layout elements of the aviation add-in: J2.10 chart indicator, J2.11 reporting points, J2.12 restricted
    /// airspace box, J2.13 arrival legend. Each command runs as the host runs it, on the page layout of a chart store.
    /// </summary>
    public class LayoutElementJobTests
    {
        /// <summary>The application as the host example makes it, on the layout; the engine started on the store
        /// (its product library and production database), as the host starts it.</summary>
        internal static ApplicationClass Start(IFeatureWorkspace store)
        {
            // The same workspace is passed in both roles, so the catalog tables and the chart's
            // feature classes are found in one geodatabase.
            ChartLeadTextTests.StartEngine((IWorkspace)store, (IWorkspace)store);
            // TextWriter.Null throws away whatever the host writes to its log.
            ApplicationClass app = AddInHost.CreateApplication((IWorkspace)store, TextWriter.Null);
            IMxDocument document = (IMxDocument)app.Document;
            // After this, the document's active view is the page layout whose graphics container
            // LayoutElements reads.
            document.ActiveView = (IActiveView)document.PageLayout;
            return app;
        }

        /// <summary>
        /// Gives only the top-level elements in container order, with groups left whole. An empty
        /// layout gives an empty list.
        /// </summary>
        internal static List<IElement> LayoutElements(ApplicationClass app)
        {
            IGraphicsContainer container = (IGraphicsContainer)((IMxDocument)app.Document).PageLayout;
            List<IElement> elements = new List<IElement>();
            // The container's enumeration keeps its position between calls, so Reset makes each
            // call start from the first element rather than where an earlier walk stopped.
            container.Reset();
            for (IElement e = container.Next(); e != null; e = container.Next())
                elements.Add(e);
            return elements;
        }

        /// <summary>The plain elements inside an element, groups opened.</summary>
        internal static List<IElement> Parts(IElement element)
        {
            List<IElement> parts = new List<IElement>();
            // Anything that is not a group comes back as a list of one. A group is walked depth
            // first in its own element order, so nested groups flatten and an empty group adds
            // nothing. The order matters because tests compare text sequences.
            IGroupElement group = element as IGroupElement;
            if (group == null)
            {
                parts.Add(element);
                return parts;
            }
            for (int i = 0; i < group.ElementCount; i++)
                parts.AddRange(Parts(group.get_Element(i)));
            return parts;
        }

        /// <summary>The tip of the indicator's arrow (its fourth vertex): it points the way the indicator points.</summary>
        private static IPoint ArrowTip(IElement indicator)
        {
            // Single throws unless the indicator holds exactly one fill-shape part. get_Point(3)
            // is zero-based, which gives the fourth vertex.
            IElement arrow = Parts(indicator).Single(p => p is IFillShapeElement);
            return ((IPointCollection)arrow.Geometry).get_Point(3);
        }

        [Fact]
        public void TheChartIndicatorIsPlacedOnTheLayoutAndSavedAndLoaded()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace store = TestStore.Create(Path.Combine(dir, "charts.gdb"), "Navaids:point:IDENT");
            ApplicationClass app = Start(store);
            ESRI.Production.Engine.ExceptionHandler.Clear();

            cmdChartIndicator command = new cmdChartIndicator();
            command.OnCreate(app);
            // The gate asks for a production database of the ZALTELIO model: the try begins behind it.
            Assert.False(command.Enabled);
            // OnClick is called directly, so the placement code runs even though Enabled reports
            // false.
            command.OnClick();

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            // Exactly one ChartIndicator must be on the layout after a single click.
            ChartIndicator indicator = LayoutElements(app).OfType<ChartIndicator>().Single();
            Assert.Equal(ESRI.Production.Aviation.WelreTo.Properties.Resources.ChartIndicator, ((IElementProperties)indicator).Name);
            // Centred on the page (8.5 x 11 in): the arrow, 10.5 by 5.2 mm pointing left (orientation 1), and its text.
            IEnvelope bounds = ((IElement)indicator).Geometry.Envelope;
            // An 8.5 by 11 inch page has its centre at x 4.25 and y 5.5. Both are compared to six
            // decimal places.
            Assert.Equal(4.25, (bounds.XMin + bounds.XMax) / 2, 6);
            Assert.Equal(5.5, (bounds.YMin + bounds.YMax) / 2, 6);
            IEnvelope arrow = Parts(indicator).Single(p => p is IFillShapeElement).Geometry.Envelope;
            // The sizes are in metres divided by 0.0254 metres per inch: 0.0052 / 0.0254 is about
            // 0.2047 in across and 0.0105 / 0.0254 is about 0.4134 in high.
            Assert.Equal(0.0052 / 0.0254, arrow.Width, 6);
            Assert.Equal(0.0105 / 0.0254, arrow.Height, 6);
            // For the left-pointing orientation 1, the tip sits on the arrow's left edge, XMin.
            Assert.Equal(arrow.XMin, ArrowTip(indicator).X, 6);
            ITextElement text = Parts(indicator).OfType<ITextElement>().Single();
            Assert.StartsWith("L - 1", text.Text);

            // Saved with the map and loaded again: the same element, text and place.
            MemoryBlobStreamClass stream = new MemoryBlobStreamClass();
            // The stream is rewound after Save so that Load reads from the first byte Save wrote.
            indicator.Save(stream, 1);
            stream.Stream.Position = 0;
            ChartIndicator loaded = new ChartIndicator();
            loaded.Load(stream);
            // A position equal to the length shows that Load consumed every byte Save wrote, no
            // more and no fewer.
            Assert.Equal(stream.Stream.Length, stream.Stream.Position);
            Assert.Equal(1, loaded.Orientation);
            Assert.Equal(indicator.Text, loaded.Text);
            Assert.Equal(((IElementProperties)indicator).Name, ((IElementProperties)loaded).Name);
            // IRelationalOperator.Equals compares the envelopes as geometries, not as object
            // references.
            Assert.True(((IRelationalOperator)bounds).Equals(((IElement)loaded).Geometry.Envelope));
            Assert.Equal(ArrowTip(indicator).X, ArrowTip(loaded).X, 9);
        }

        [Fact]
        public void ThePropertyPageTurnsTheIndicatorAndAnOlderSavedIndicatorLoadsAsTheElement()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace store = TestStore.Create(Path.Combine(dir, "charts.gdb"), "Navaids:point:IDENT");
            ApplicationClass app = Start(store);
            IActiveView layout = (IActiveView)((IMxDocument)app.Document).PageLayout;
            // The element is placed directly on the layout, so the command's Enabled gate plays no
            // part in this test.
            ChartIndicator indicator = new ChartIndicator();
            ((IGraphicsContainer)layout).AddElement(indicator, 0);
            ESRI.Production.Engine.ExceptionHandler.Clear();

            // The element's property page, as the host shows it for the selected element: pointing right, applied.
            ChartIndicatorsPage page = new ChartIndicatorsPage();
            // The set stands for the host's selection. Applies must accept it before SetObjects
            // hands it to the page.
            ISet selected = new SetClass();
            selected.Add(indicator);
            Assert.True(page.Applies(selected));
            page.SetObjects(selected);
            page.Show();
            // Show opens a ChartIndicatorProperties form, and Single expects exactly one such form
            // among the application's open forms.
            Form pageForm = Application.OpenForms.OfType<ChartIndicatorProperties>().Single();
            ((RadioButton)pageForm.Controls.Find("radioRight", true).Single()).Checked = true;
            // Checking radioRight has to mark the page dirty, which gives Apply a change to write
            // to the element.
            Assert.True(page.IsPageDirty);
            page.Apply();
            ((IElement)indicator).Activate(layout.ScreenDisplay);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            // The right-hand radio button gives orientation 3. The first test shows that a new
            // indicator starts at 1, pointing left.
            Assert.Equal(3, indicator.Orientation);
            IEnvelope arrow = Parts(indicator).Single(p => p is IFillShapeElement).Geometry.Envelope;
            // Pointing right puts the tip on the arrow's right edge, XMax.
            Assert.Equal(arrow.XMax, ArrowTip(indicator).X, 6);

            // A map saved with the older element: loading it puts the element, rebuilt, on the layout.
            IFillSymbol fill = new SimpleFillSymbolClass();
            // The envelope is a 1 by 1 inch square from (1, 2) to (2, 3).
            IEnvelope place = new EnvelopeClass();
            place.PutCoords(1, 2, 2, 3);
            // Load reads these values back one by one in this order: a leading 1, the envelope,
            // the fill symbol, the name, the empty string, null and false, then the text symbol,
            // orientation 4 and the text.
            VariantStream old = new VariantStream(1, place, fill, "Old indicator", "", null, false,
                indicator.TextSymbol, 4, "L - 7");
            // The loaded object itself is not checked. The test looks for its result on the layout
            // by the name it carried.
            new ChartIndicator931().Load(old);

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            ChartIndicator rebuilt = LayoutElements(app).OfType<ChartIndicator>().Single(e => ((IElementProperties)e).Name == "Old indicator");
            Assert.Equal(4, rebuilt.Orientation);
            Assert.Equal("L - 7", Parts(rebuilt).OfType<ITextElement>().Single().Text);
            // Assert.Same requires the very fill symbol object that was read from the stream, not
            // an equal copy.
            Assert.Same(fill, rebuilt.FillSymbol);
        }

        [Fact]
        public void AddingTheIndicatorToTheDisplayReplacesTheElementByItsGraphics()
        {
            IFeatureWorkspace store = TestStore.Create(Path.Combine(TestStore.NewDirectory(), "charts.gdb"), "Navaids:point:IDENT");
            ApplicationClass app = Start(store);
            ChartIndicator indicator = new ChartIndicator();
            ((IGraphicsContainer)((IMxDocument)app.Document).PageLayout).AddElement(indicator, 0);
            ESRI.Production.Engine.ExceptionHandler.Clear();

            // The element's property page, as the host shows it for the selected element: "Add to display".
            ChartIndicatorsPage page = new ChartIndicatorsPage();
            ISet selected = new SetClass();
            selected.Add(indicator);
            page.SetObjects(selected);
            page.Show();
            Form pageForm = Application.OpenForms.OfType<ChartIndicatorProperties>().Single();
            // The handler returns false for every form, so RunDialogs only collects the message
            // box texts. Exactly one text, the element-added message, is expected.
            List<string> messages = Tests.P003.StoreAndDialogTestSupport.RunDialogs(((Button)pageForm.Controls.Find("cmdAdd", true).Single()).PerformClick, form => false);
            // Closing the page's form removes it from Application.OpenForms, which the
            // property-page tests search with Single.
            pageForm.Close();

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            Assert.Equal(new[] { ESRI.Production.Aviation.WelreTo.Properties.Resources.ElementAddedtoDisplay }, messages);
            // The indicator is gone from the layout; its arrow and its text are there as plain graphics.
            List<IElement> elements = LayoutElements(app);
            // Adding to the display takes away the ChartIndicator and leaves exactly one fill
            // shape and one text element at the top level, not inside a group.
            Assert.Empty(elements.OfType<ChartIndicator>());
            Assert.Single(elements.OfType<IFillShapeElement>());
            Assert.Single(elements.OfType<ITextElement>());
        }

        /// <summary>A chart store that is also its product library: the chart L-1A of the catalog, its waypoints.</summary>
        internal static IFeatureWorkspace ChartStore(string path, params string[] classes)
        {
            // Each extra class is a spec in TestStore.Create's form, name:geometry or
            // table:fields. PCAT_INSTANCE always comes first.
            IFeatureWorkspace store = TestStore.Create(path, new[]
            {
                "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH,MAPSCALE=d,REFERENCESCALE=d,REFERENCECODE"
            }.Concat(classes).ToArray());
            // The one catalog row is L-1A of product L-1, at map scale 500000 with reference code
            // R1. REFERENCESCALE is left unset.
            TestStore.Add(store, "PCAT_INSTANCE", TestStore.Polygon(0, 0, 10, 0, 10, 10, 0, 10), "SOLUTION", "Aeronautical", "CLASSNAME", "ENR",
                "SERIESNAME", "Low", "PRODUCTNAME", "L-1", "INSTANCENAME", "L-1A", "PATH", "L-1A", "MAPSCALE", 500000.0, "REFERENCECODE", "R1");
            return store;
        }

        /// <summary>The chart the user opened: the focus map's catalog instance.</summary>
        internal static void OpenChart(string path)
        {
            // The path is looked up among the catalog entries, so it must match a PATH value
            // written into PCAT_INSTANCE, as "L-1A" is.
            ESRI.Production.Engine.IPCatEnvironment pcat = ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.PCatEnvironment;
            pcat.FocusMapPCatInstance = (ESRI.Production.Engine.IPCatInstance)pcat.GetPCatEntryByPath(path);
        }


        [Fact]
        public void TheReportingPointsTableListsTheChartsReportingPointsInTwoColumns()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace store = ChartStore(Path.Combine(dir, "charts.gdb"),
                "Waypoints:point:WPT_IDENT,WGS_LAT,WGS_LONG,MapID,Abbrit=i,ShowIt=i");
            // By the expected result, NOREP (Abbrit 2), HIDDEN (ShowIt 0) and OTHER (chart L-2A)
            // stay out of the table. ALPHA, mike and ZEBRA go in, all placed at the same point.
            object[][] waypoints =
            {
                new object[] { "ZEBRA", "N47", "E008", "L-1A", 1, 1 },
                new object[] { "ALPHA", "N46", "E007", "L-1A", 3, 1 },
                new object[] { "mike", "N45", "E006", "L-1A", 1, 1 },
                new object[] { "NOREP", "N44", "E005", "L-1A", 2, 1 },
                new object[] { "HIDDEN", "N43", "E004", "L-1A", 1, 0 },
                new object[] { "OTHER", "N42", "E003", "L-2A", 1, 1 },
            };
            foreach (object[] w in waypoints)
                TestStore.Add(store, "Waypoints", TestStore.Point(5, 5), "WPT_IDENT", w[0], "WGS_LAT", w[1], "WGS_LONG", w[2], "MapID", w[3], "Abbrit", w[4], "ShowIt", w[5]);
            ApplicationClass app = Start(store);
            OpenChart("L-1A");
            ESRI.Production.Engine.ExceptionHandler.Clear();

            cmdReportingPoints command = new cmdReportingPoints();
            command.OnCreate(app);
            // As with the indicator, Enabled is false here, but OnClick still draws the table.
            Assert.False(command.Enabled);
            command.OnClick();

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            ReportingPoints table = LayoutElements(app).OfType<ReportingPoints>().Single();
            Assert.Equal("Waypoints", table.SourceClassName);
            // The shown reporting points (Abbrit 1 or 3) of the chart, sorted by ident whatever its case, split into
            // two columns of two rows (three points round up to four places): ident, latitude, longitude.
            Dictionary<string, IPoint> texts = Parts(table).OfType<ITextElement>().ToDictionary(t => t.Text, t => (IPoint)((IElement)t).Geometry);
            // ToDictionary throws if two texts are equal, so each text must be unique. Comparing
            // Keys relies on the dictionary keeping the order in which the parts were added.
            Assert.Equal(new[] { "REPORTING POINTS", "ALPHA", "N46", "E007", "mike", "N45", "E006", "ZEBRA", "N47", "E008" }, texts.Keys);
            double centre = texts["REPORTING POINTS"].X;
            // The offsets are from the title's x, in inches: the ident at -0.047 / 0.0254 ≈
            // -1.850, the latitude at about -1.319 and the longitude at about -0.689.
            Assert.Equal(-0.047 / 0.0254, texts["ALPHA"].X - centre, 6);
            Assert.Equal(-0.0335 / 0.0254, texts["N46"].X - centre, 6);
            Assert.Equal(-0.0175 / 0.0254, texts["E007"].X - centre, 6);
            Assert.Equal(texts["ALPHA"].X, texts["mike"].X, 9);
            // Rows are 0.004 / 0.0254 ≈ 0.157 in apart, with ALPHA above mike in the first column.
            Assert.Equal(0.004 / 0.0254, texts["ALPHA"].Y - texts["mike"].Y, 6);
            // The second column's ident starts about 0.165 in right of centre and its longitude
            // about 1.260 in. ZEBRA shares ALPHA's y, so it opens the top row there.
            Assert.Equal(0.0042 / 0.0254, texts["ZEBRA"].X - centre, 6);
            Assert.Equal(0.032 / 0.0254, texts["E008"].X - centre, 6);
            Assert.Equal(texts["ALPHA"].Y, texts["ZEBRA"].Y, 9);
        }

        /// <summary>
        /// P/Invoke into the glibc dynamic loader. The function's only use is to load a shared
        /// library into the test process before the box command runs.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        /// <summary>Clicks the named button of a form.</summary>
        private static void Click(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true).Single()).PerformClick();
        }

        [Fact]
        public void TheRestrictedAirspaceBoxTabulatesTheRowsOfTheChartsProductAndItsSiblings()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace store = ChartStore(Path.Combine(dir, "charts.gdb"),
                "specialuseairspace:polygon:ident,weather,upper_alt,com_name,eff_times,MapID,Abbrit=i",
                "RASPanelLUT:table:ras_number,panel_loc,Subtype=i,name,ras_weather,eff_altitude,ag_call,ras_time,MapID");
            // L-2 shares the reference code of the chart's product L-1, L-3 does not.
            TestStore.Add(store, "PCAT_INSTANCE", TestStore.Polygon(10, 0, 20, 0, 20, 10, 10, 10), "SOLUTION", "Aeronautical", "CLASSNAME", "ENR",
                "SERIESNAME", "Low", "PRODUCTNAME", "L-2", "INSTANCENAME", "L-2A", "PATH", "L-2A", "REFERENCECODE", "R1");
            // L-3A is given reference code R9, unlike R1 on L-1A and L-2A, so its panels are
            // expected to stay out of the box.
            TestStore.Add(store, "PCAT_INSTANCE", TestStore.Polygon(20, 0, 30, 0, 30, 10, 20, 10), "SOLUTION", "Aeronautical", "CLASSNAME", "ENR",
                "SERIESNAME", "Low", "PRODUCTNAME", "L-3", "INSTANCENAME", "L-3A", "PATH", "L-3A", "REFERENCECODE", "R9");
            TestStore.Add(store, "specialuseairspace", TestStore.Polygon(1, 1, 2, 1, 2, 2), "ident", "R-4001", "MapID", "L-1A", "Abbrit", 1);
            // Panel 4001 appears at location A on L-1A and at location C on L-2A. The box is
            // expected to show it once, with its locations joined as "A,C".
            TestStore.Add(store, "RASPanelLUT", null, "ras_number", "4001", "panel_loc", "A", "Subtype", 0, "ras_weather", "VFR",
                "eff_altitude", "10000", "ag_call", "ZURICH", "ras_time", "0800-1600", "MapID", "L-1A");
            TestStore.Add(store, "RASPanelLUT", null, "ras_number", "4001", "panel_loc", "C", "Subtype", 0, "ras_weather", "VFR",
                "eff_altitude", "10000", "ag_call", "ZURICH", "ras_time", "0800-1600", "MapID", "L-2A");
            TestStore.Add(store, "RASPanelLUT", null, "ras_number", "4003", "panel_loc", "D", "Subtype", 0, "ras_weather", "IFR",
                "eff_altitude", "5000", "ag_call", "GENEVA", "ras_time", "H24", "MapID", "L-3A");
            ApplicationClass app = Start(store);
            OpenChart("L-1A");
            ESRI.Production.Engine.ExceptionHandler.Clear();

            // The stand-in window function the box measures its text with (libaviationuser32.so, which the add-in's
            // .dll.config names for user32.dll), loaded from the test's folder: the runner runs a copy of the add-in.
            dlopen(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libaviationuser32.so"), 2 | 0x100);
            RestrictedAirspcCommand command = new RestrictedAirspcCommand();
            command.OnCreate(app);
            // The command reports not enabled but is clicked twice below: the first run builds the
            // panel table, the second draws the box.
            Assert.False(command.Enabled);
            // The table of panels first: a row added in the grid and saved; then the box drawn.
            int steps = 0;
            List<string> messages = Tests.P003.StoreAndDialogTestSupport.RunDialogs(command.OnClick, form =>
            {
                if (++steps > 10) return false;
                // btnCreateTable on the command form leads to the input form handled below, which
                // adds one row.
                if (form is frmRAScmd) { Click(form, "btnCreateTable"); return true; }
                frmRASInput input = form as frmRASInput;
                if (input == null) return false;
                // The new row takes the columns of the input form's DataTable. Subtype "1" marks
                // the alert area, which the box later shows by its name.
                System.Data.DataRow row = input.Rows.NewRow();
                row["ras_number"] = "4002";
                row["panel_loc"] = "B";
                row["Subtype"] = "1";
                row["name"] = "ALERT 4002";
                row["eff_altitude"] = "UNLTD";
                row["ras_time"] = "SR-SS";
                row["MapID"] = "L-1A";
                input.Rows.Rows.Add(row);
                // SaveRows writes the grid to RASPanelLUT, which gives the count of 4 below: three
                // seeded rows and the one added.
                input.SaveRows();
                input.Close();
                return true;
            });
            Assert.Equal(new string[0], messages);
            Assert.Equal(4, store.OpenTable("RASPanelLUT").RowCount(null));
            messages = Tests.P003.StoreAndDialogTestSupport.RunDialogs(command.OnClick, form =>
            {
                // The second run handles only the command form and presses btnDrawTable.
                if (!(form is frmRAScmd) || ++steps > 20) return false;
                Click(form, "btnDrawTable");
                return true;
            });

            Assert.Equal(new string[0], messages);
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            RestrictedAirspaceElement box = LayoutElements(app).OfType<RestrictedAirspaceElement>().Single();
            // Below the title and the column heads, a row a number, in number order: the chart's own panel joined by
            // the panel of L-2 (same reference code), an alert area by its name in brown; L-3's row is not there.
            List<ITextElement> texts = Parts(box).OfType<ITextElement>().ToList();
            Assert.Equal("PROHIBITED, RESTRICTED, WARNING" + Environment.NewLine + "ALERT AREAS", texts[0].Text);
            // The rows begin right after the PANEL column head, so the test finds that head and
            // reads from the next element on.
            int heads = texts.FindIndex(t => t.Text == ESRI.Production.Aviation.WelreTo.Properties.Resources.PANEL);
            // Each row has six texts: number or name, altitude, times, weather, call and panels.
            // In this data 10000 is written "TO 10000", UNLTD is kept as it is, and the alert's
            // empty weather and call come out as empty texts.
            Assert.Equal(new[] { "4001", "TO 10000", "0800-1600", "VFR", "ZURICH", "A,C", "ALERT 4002", "UNLTD", "SR-SS", "", "", "B" },
                texts.Skip(heads + 1).Select(t => t.Text));
            // heads + 7 is the first cell of the second row, the alert's name. heads + 1 is 4001's
            // number.
            ICmykColor alert = (ICmykColor)texts[heads + 7].Symbol.Color;
            Assert.Equal(new[] { 0, 35, 50, 45 }, new[] { alert.Cyan, alert.Magenta, alert.Yellow, alert.Black });
            // A larger y puts 4001 above the alert row, which is number order 4001 before 4002.
            Assert.True(((IPoint)((IElement)texts[heads + 1]).Geometry).Y > ((IPoint)((IElement)texts[heads + 7]).Geometry).Y);
        }

        [Fact]
        public void TheArrivalLegendShowsTheElevationBandsInViewAndRendersTheLayerByThem()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace store = TestStore.Create(Path.Combine(dir, "charts.gdb"), "Elevations:polygon:ELEV=d");
            // Two areas at 4200 and 8300.4 ft. The legend is expected to show 8300 as the top
            // value.
            TestStore.Add(store, "Elevations", TestStore.Polygon(8, 47, 9, 47, 9, 48), "ELEV", 4200.0);
            TestStore.Add(store, "Elevations", TestStore.Polygon(9, 47, 10, 47, 10, 48), "ELEV", 8300.4);
            ApplicationClass app = Start(store);
            // The store's only feature class is the map's first layer. Its renderer is checked
            // after the command runs.
            IFeatureLayer layer = (IFeatureLayer)((IMxDocument)app.Document).FocusMap.get_Layer(0);
            ESRI.Production.Engine.ExceptionHandler.Clear();

            cmdArrivalLegend command = new cmdArrivalLegend();
            command.OnCreate(app);
            Assert.False(command.Enabled);
            // The source asked for: the polygon layer and its elevation field (the first offered), the place name.
            int steps = 0;
            List<string> messages = Tests.P003.StoreAndDialogTestSupport.RunDialogs(command.OnClick, form =>
            {
                if (!(form is frmArrivalLegendfrm) || ++steps > 3) return false;
                // Nothing is chosen in the combo boxes. The first one's default is the layer and
                // the last one's is the field, and the last text box takes the place name.
                Assert.Equal("Elevations", Tests.P003.StoreAndDialogTestSupport.Descendants(form).OfType<ComboBox>().First().Text);
                Assert.Equal("ELEV", Tests.P003.StoreAndDialogTestSupport.Descendants(form).OfType<ComboBox>().Last().Text);
                Tests.P003.StoreAndDialogTestSupport.Descendants(form).OfType<TextBox>().Last().Text = "ZURICH";
                form.AcceptButton.PerformClick();
                return true;
            });

            Assert.Equal(new string[0], messages);
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            IElement legend = LayoutElements(app).Single(e => ((IElementProperties)e).Name == "Area Arrival Elevation Legend");
            // 4200 to 8300 ft: the bands up to 5000, 7000 and 9000 ft, stacked, the wavy 3000 ft line under the first.
            List<IElement> parts = Parts(legend);
            List<IFillShapeElement> bands = parts.OfType<IFillShapeElement>().ToList();
            Assert.Equal(3, bands.Count);
            // Each band's yellow component in stacking order is 14, 27 and 25.
            Assert.Equal(new[] { 14, 27, 25 }, bands.Select(b => ((ICmykColor)b.Symbol.Color).Yellow));
            Assert.Single(parts.OfType<ILineElement>());
            Assert.Equal(new[] { "3000", "ELEVATIONS IN FEET" + Environment.NewLine + "ABOVE MEAN SEA LEVEL", "7000", "8300",
                "ZURICH" + Environment.NewLine + "ARRIVAL ELEVATIONS", "Area Arrival Elevation Legend" },
                parts.OfType<ITextElement>().Select(t => t.Text));
            IClassBreaksRenderer renderer = (IClassBreaksRenderer)((IGeoFeatureLayer)layer).Renderer;
            Assert.Equal("ELEV", renderer.Field);
            // Breaks of 5000, 7000 and 9000 take in both areas. Each label starts one above the
            // previous break, so index 2 reads 7001 - 9000 ft.
            Assert.Equal(new[] { 5000.0, 7000.0, 9000.0 }, Enumerable.Range(0, renderer.BreakCount).Select(i => renderer.get_Break(i)));
            Assert.Equal("7001 - 9000 ft", renderer.get_Label(2));
        }

        [Fact]
        public void TheArrivalLegendsTopBandHoldsTheHighestElevation()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace store = TestStore.Create(Path.Combine(dir, "charts.gdb"), "Elevations:polygon:ELEV=d");
            // Values of 8000 and 9500.4 ft give two classes: up to 9000 ft and above it.
            TestStore.Add(store, "Elevations", TestStore.Polygon(8, 47, 9, 47, 9, 48), "ELEV", 8000.0);
            TestStore.Add(store, "Elevations", TestStore.Polygon(9, 47, 10, 47, 10, 48), "ELEV", 9500.4);
            ApplicationClass app = Start(store);
            IFeatureLayer layer = (IFeatureLayer)((IMxDocument)app.Document).FocusMap.get_Layer(0);
            ESRI.Production.Engine.ExceptionHandler.Clear();

            cmdArrivalLegend command = new cmdArrivalLegend();
            command.OnCreate(app);
            List<string> messages = Tests.P003.StoreAndDialogTestSupport.RunDialogs(command.OnClick, form =>
            {
                if (!(form is frmArrivalLegendfrm)) return false;
                Tests.P003.StoreAndDialogTestSupport.Descendants(form).OfType<TextBox>().Last().Text = "ZURICH";
                form.AcceptButton.PerformClick();
                return true;
            });

            Assert.Equal(new string[0], messages);
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            // 8000 to 9500.4 ft: the bands up to 9000 ft and above it; the highest area is drawn in the top band.
            IFeatureRenderer renderer = ((IGeoFeatureLayer)layer).Renderer;
            // Feature 2 is the second row added, the one at 9500.4 ft.
            IFeature highest = layer.FeatureClass.GetFeature(2);
            // get_Symbol(1) is the upper class's symbol. The highest feature must be drawn with
            // that same object.
            Assert.Same(((IClassBreaksRenderer)renderer).get_Symbol(1), renderer.get_SymbolByFeature(highest));
        }

        /// <summary>A variant stream holding the values a saved map holds, read back in order.</summary>
        private class VariantStream : IVariantStream
        {
            /// <summary>
            /// Values come out first in, first out, in the order given to the constructor. Read on
            /// an empty queue gives null instead of throwing, and Write appends after any values
            /// not yet read.
            /// </summary>
            private readonly Queue<object> m_values;
            public VariantStream(params object[] values) { m_values = new Queue<object>(values); }
            public object Read() { return m_values.Count == 0 ? null : m_values.Dequeue(); }
            public void Write(object Value) { m_values.Enqueue(Value); }
        }
    }
}
