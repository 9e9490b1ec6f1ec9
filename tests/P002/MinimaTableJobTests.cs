/*
 * Runs the minima table command end to end on a file geodatabase and a host application. MakeStore
 * writes minima rows for charts L-1A and L-9A and a note. MakeChart names the layout's data frame
 * PLANVIEW, limits its table and layer to L-1A and adds a sketch frame under it. The test then
 * opens chart L-1A and creates the command. The command runs twice through its dialogs: first to
 * check the table's rows, cell positions, placement, kept choices and catalog entries, then
 * without category D, answering Yes to replace the table.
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
using ESRI.Production.Aviation.WelreTo.DTPE;
using Tests.P001;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.15 terminal minima table (MinimaTableCommand): on the layout of an approach chart, the minima of the PLANVIEW
    /// map's minimaapproach table (its definition query picks the chart's rows) become one group element, a row an
    /// approach under the category header.
    /// </summary>
    public class MinimaTableJobTests
    {
        private static IFeatureWorkspace MakeStore(string path)
        {
            // Besides the minima table, the store holds a notes point class, whose title becomes
            // the secondary minimums header, and the element catalog the command writes to.
            IFeatureWorkspace store = LayoutElementJobTests.ChartStore(path,
                "minimaapproach:table:approach_txt,categorya_lbl,categoryb_lbl,categoryc_lbl,categoryd_lbl,categorye_lbl,MAPID",
                "notes:point:TYPE_CODE=i,TITLE_TXT,MAPID", "ElementCatalog:table:PRODUCTID,FIELDNAME,TABLENAME,ELEMENTNAME,ELEMENTTYPE=i");
            // Columns are approach, categories A to E, then MAPID. Category E is empty in every
            // row, so chkE is expected disabled. The fourth row repeats the first and must appear
            // once. The last row belongs to L-9A and must be filtered out.
            string[][] minima =
            {
                new[] { "S-ILS 16", "1640/24", "1640/24", "1640/40", "1640/50", "", "L-1A" },
                new[] { "LOC 16", "1900/50", "1900/50", "1900/50", "1900/50", "", "L-1A" },
                new[] { "CIRCLING+", "2000-1", "2000-1", "2100-1 1/2", "2100-2", "", "L-1A" },
                new[] { "S-ILS 16", "1640/24", "1640/24", "1640/40", "1640/50", "", "L-1A" },
                new[] { "VOR 34", "2500-2", "2500-2", "2500-2", "2500-2", "", "L-9A" },
            };
            // Each row gets a new braced GUID as GFID, which the catalog assertion later matches
            // entry by entry.
            foreach (string[] m in minima)
                TestStore.Add(store, "minimaapproach", null, "GFID", Guid.NewGuid().ToString("B"), "approach_txt", m[0], "categorya_lbl", m[1],
                    "categoryb_lbl", m[2], "categoryc_lbl", m[3], "categoryd_lbl", m[4], "categorye_lbl", m[5], "MAPID", m[6]);
            IPoint note = new PointClass();
            note.PutCoords(5, 5);
            note.SpatialReference = TestStore.Polygon(0, 0, 1, 0, 1, 1).SpatialReference;
            // TYPE_CODE 5 on L-1A with this title is the note the test later expects as a header
            // row and in the secondary_min property.
            TestStore.Add(store, "notes", note, "TYPE_CODE", 5, "TITLE_TXT", "ALTERNATE MINIMUMS", "MAPID", "L-1A");
            return store;
        }

        /// <summary>The approach chart's map document: the data frame named PLANVIEW with the chart's definition
        /// queries on the minima table and the notes, and the airport sketch frame below it.</summary>
        private static ApplicationClass MakeChart(IFeatureWorkspace store, out IMapFrame sketch)
        {
            ApplicationClass app = LayoutElementJobTests.Start(store);
            IMxDocument document = (IMxDocument)app.Document;
            IGraphicsContainer layout = (IGraphicsContainer)document.PageLayout;
            // Single requires exactly one map frame on the layout at this point, before the sketch
            // frame is added.
            IMapFrame plan = LayoutElementJobTests.LayoutElements(app).OfType<IMapFrame>().Single();
            ((MapFrameClass)plan).Name = "PLANVIEW";
            // Both the standalone table and the layer get the L-1A query, so VOR 34 of L-9A never
            // reaches the command.
            IMap map = plan.Map;
            ((ITableDefinition)((IStandaloneTableCollection)map).get_StandaloneTable(0)).DefinitionExpression = "MAPID = 'L-1A'";
            ((ITableDefinition)map.get_Layer(0)).DefinitionExpression = "MAPID = 'L-1A'";
            MapFrameClass sketchFrame = new MapFrameClass { Map = new MapClass() };
            sketchFrame.Name = "SKETCH";
            IEnvelope place = new EnvelopeClass();
            // The sketch frame spans page y 1 to 4; its foot at y = 1 is where the table's bottom
            // edge is expected later.
            place.PutCoords(4.5, 1, 8, 4);
            ((IElement)sketchFrame).Geometry = place;
            layout.AddElement(sketchFrame, 0);
            sketch = sketchFrame;
            return app;
        }

        [Fact]
        public void TheMinimaOfTheChartBecomeATableOnTheLayout()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "charts.gdb");
            IFeatureWorkspace store = MakeStore(path);
            IMapFrame sketch;
            ApplicationClass app = MakeChart(store, out sketch);
            LayoutElementJobTests.OpenChart("L-1A");
            // Clearing the engine's last exception means the null checks after each run see only
            // what the command raised.
            ESRI.Production.Engine.ExceptionHandler.Clear();

            MinimaTableCommand command = new MinimaTableCommand();
            command.OnCreate(app);
            Assert.True(command.Enabled);
            // The approaches in the dialog: LOC 16 moved up; the categories offered (E has no minima).
            List<string> dialogs = Tests.P003.StoreAndDialogTestSupport.RunAccepting(command.OnClick, form =>
            {
                // The list holds the distinct non-circling approaches of L-1A: S-ILS 16 once,
                // CIRCLING+ kept for the secondary rows.
                ListBox approaches = (ListBox)form.Controls.Find("lstApproaches", true).Single();
                Assert.Equal(new[] { "S-ILS 16", "LOC 16" }, approaches.Items.Cast<string>());
                Assert.False(((CheckBox)form.Controls.Find("chkE", true).Single()).Enabled);
                // Selecting LOC 16 and pressing Up gives the order LOC 16, S-ILS 16 that the row
                // assertion expects.
                approaches.SelectedIndex = 1;
                ((Button)form.Controls.Find("btnUp", true).Single()).PerformClick();
            });

            // Exactly one dialog text is recorded, so no message box followed the form.
            Assert.Equal(new[] { "Minima Table: " }, dialogs);
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            IElement table = LayoutElementJobTests.LayoutElements(app).Single(e => ((IElementProperties)e).Name == "Minima Table");
            IDisplay display = ((IActiveView)((IMxDocument)app.Document).PageLayout).ScreenDisplay;
            // Top down: the category header, the approaches in the order chosen (the repeated S-ILS 16 row once, the
            // other chart's VOR 34 not at all), the secondary minimums under the notes' title; equal neighbouring
            // minima share one cell.
            List<IElement> rows = Enumerable.Range(0, ((IGroupElement)table).ElementCount).Select(i => ((IGroupElement)table).get_Element(i)).Reverse().ToList();
            // The group's elements, read in reverse, run from the top row down.
            Assert.Equal(new[] { "CATEGORY", "LOC 16", "S-ILS 16", "ALTERNATE MINIMUMS", "CIRCLING+" }, rows.Select(r => ((IElementProperties)r).Name));
            // ToDictionary throws on a repeated text in a row, so equal neighbouring minima must
            // already be merged into one cell.
            Func<int, Dictionary<string, double>> cells = r => LayoutElementJobTests.Parts(rows[r]).OfType<ITextElement>()
                .ToDictionary(t => t.Text, t => ((IPoint)((IElement)t).Geometry).X);
            Assert.Equal(new[] { "CATEGORY", "A", "B", "C", "D" }, cells(0).Keys);
            Assert.Equal(new[] { "LOC 16", "1900/50" }, cells(1).Keys);
            Assert.Equal(new[] { "S-ILS 16", "1640/24", "1640/40", "1640/50" }, cells(2).Keys);
            Assert.Equal(new[] { "CIRCLING", "2000-1", "2100-1 1/2", "2100-2" }, cells(4).Keys);
            // A merged cell is centred over the columns it spans: 1900/50 covers A to D, so its x
            // is the mean of the A and D header x.
            Assert.Equal((cells(0)["A"] + cells(0)["D"]) / 2, cells(1)["1900/50"], 5);
            Assert.Equal((cells(0)["A"] + cells(0)["B"]) / 2, cells(2)["1640/24"], 5);
            // In S-ILS 16, 1640/24 spans A and B, but 1640/40 stands alone under C.
            Assert.Equal(cells(0)["C"], cells(2)["1640/40"], 5);
            // Starting at 2 skips the header pair; each later row must lie wholly below the one
            // above it, with 1e-9 of slack.
            for (int r = 2; r < rows.Count; r++)
                Assert.True(Bounds(rows[r], display).YMax <= Bounds(rows[r - 1], display).YMin + 1e-9);
            // Its foot on the foot of the airport sketch; the choices kept with it.
            Assert.Equal(1.0, Bounds(table, display).YMin, 6);
            IPropertySet kept = (IPropertySet)((IElementProperties)table).CustomProperty;
            Assert.Equal("ABCD", kept.GetProperty("categories"));
            Assert.Equal("ALTERNATE MINIMUMS", kept.GetProperty("secondary_min"));
            // Its rows (all four of the chart's) are registered in the production database's element catalog under the
            // chart's product, a field a cell, and saved.
            string[] gfids = Tests.P003.StoreAndDialogTestSupport.Rows(store, "minimaapproach", "MAPID = 'L-1A'", "GFID");
            // Reopening the store reads the catalog from disk, so the entries must have been
            // saved, not only held in the open workspace.
            string[] entries = Tests.P003.StoreAndDialogTestSupport.Rows(TestStore.Reopen(path), "ElementCatalog", null, "PRODUCTID", "GFID", "FIELDNAME", "TABLENAME", "ELEMENTNAME");
            // Four L-1A rows times six fields, the empty categorye_lbl included, gives 24 expected
            // entries, sorted ordinally.
            Assert.Equal(gfids.SelectMany(g => new[] { "approach_txt", "categorya_lbl", "categoryb_lbl", "categoryc_lbl", "categoryd_lbl", "categorye_lbl" }
                .Select(f => "PRODUCTID=Aeronautical::ENR::Low::L-1," + g + ",FIELDNAME=" + f + ",TABLENAME=minimaapproach,ELEMENTNAME=" + DTPEResources.MTElementName))
                .OrderBy(e => e, StringComparer.Ordinal), entries);

            // Made again without category D: the table there is replaced (Yes).
            int steps = 0;
            // The handler declines after five dialogs, so an unexpected repeat cannot click on
            // indefinitely.
            List<string> messages = Tests.P003.StoreAndDialogTestSupport.RunDialogs(command.OnClick, form =>
            {
                if (++steps > 5) return false;
                if (form is MinimaTableForm)
                {
                    ((CheckBox)form.Controls.Find("chkD", true).Single()).Checked = false;
                    ((Button)form.Controls.Find("btnOk", true).Single()).PerformClick();
                    return true;
                }
                // Any dialog other than the form must be the existing-table prompt; its Yes button
                // is found by text with ampersand mnemonics removed.
                Button yes = Tests.P003.StoreAndDialogTestSupport.MessageText(form) == DTPEResources.MTExistingTablePrompt
                    ? Tests.P003.StoreAndDialogTestSupport.Descendants(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes") : null;
                if (yes == null) return false;
                yes.PerformClick();
                return true;
            });
            Assert.Equal(new string[0], messages);
            IElement replaced = LayoutElementJobTests.LayoutElements(app).Single(e => ((IElementProperties)e).Name == "Minima Table");
            // NotSame shows a new group element replaced the old one instead of the old one being
            // edited.
            Assert.NotSame(table, replaced);
            Assert.Equal("ABC", ((IPropertySet)((IElementProperties)replaced).CustomProperty).GetProperty("categories"));
            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
        }

        /// <summary>
        /// QueryBounds fills a caller-made envelope as the element draws on the given display,
        /// which the row and foot checks compare.
        /// </summary>
        private static IEnvelope Bounds(IElement element, IDisplay display)
        {
            IEnvelope bounds = new EnvelopeClass();
            element.QueryBounds(display, bounds);
            return bounds;
        }
    }
}
