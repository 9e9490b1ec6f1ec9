/*
 * Tests the PBB minima and threshold boxes from stored approach data through to elements on the
 * page. MakeStore fills a chart store for one ILS RWY 16 approach, using a basis code the caller
 * chooses. MakeDocument puts those classes and tables on the PlanView map, narrowed to the
 * approach, and adds two named text elements and a sketch frame to the page. The tests read the
 * data with PBBDataFactory.GetData over the document's maps. The first test then edits it through
 * PBBOptionsForm and lays out boxes with PBBFactory.CreateElements, using PlanViewFrame and Texts
 * to inspect the result.
 */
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
using PBB.Desktop;
using PBB.Engine;
using Tests.P001;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.41 PBB minima and threshold boxes: the data is read from the PLANVIEW map's layers and tables, the
    /// options form splits the remarks and the missed approach text, and the factory lays out the boxes on the
    /// page next to the approach's elements.
    /// </summary>
    public class PBBJobTests
    {
        /// <summary>
        /// Fixed ids link rows across classes: the procedure to its minima, and the threshold to
        /// its runway area and surface point. Every other row gets a Gfid number.
        /// </summary>
        private const string Procedure = "{11111111-0000-0000-0000-000000000001}";
        private const string Threshold = "{22222222-0000-0000-0000-000000000001}";
        private const string Runway = "{33333333-0000-0000-0000-000000000001}";
        private const string SurfacePoint = "{44444444-0000-0000-0000-000000000001}";

        /// <summary>
        /// Builds an id with i padded to twelve digits, so Gfid(10) gives
        /// {55555555-0000-0000-0000-000000000010} and distinct i give distinct ids.
        /// </summary>
        private static string Gfid(int i)
        {
            return "{55555555-0000-0000-0000-" + i.ToString("D12") + "}";
        }

        /// <summary>A chart store with the approach's procedure, minima, notes, threshold, runway and airport.</summary>
        private static IFeatureWorkspace MakeStore(string basisCode)
        {
            string path = Path.Combine(TestStore.NewDirectory(), "approach.gdb");
            IFeatureWorkspace workspace = TestStore.Create(path,
                "TerminalProcedure:table:Name_Txt",
                "MinimaApproach:table:TerminalProcedure_ID,Altmin_Lbl,basis_code",
                "NOTES:point:Type_Code=h",
                "NOTES_C:point:Master_ID,Note_Lbl,Procedure_Txt",
                "ADHPTHRESHOLD:point:ADHPSURFACEAREA_ID,ADHPSURFACEPOINT_ID,Designator_Txt,TDZElev_Val=d",
                "ADHPTHRESHOLD_C:point:Master_ID,ApproachLight_Lbl,Procedure_Txt",
                "ADHPSURFACEAREA:polygon:Length_Val=d,StripLength_Val=d,OffsetLength_Val=d",
                "ADHPSURFACEPOINT:point:Elev_Val=d",
                "ADHP:point:Ident_Txt,Elev_Val=d");
            TestStore.Add(workspace, "TerminalProcedure", null, "GFID", Procedure, "Name_Txt", "ILS RWY 16");
            // Two minima rows belong to the procedure: the first has a blank basis code and the
            // second the caller's code, and the data is expected to report the caller's code.
            TestStore.Add(workspace, "MinimaApproach", null, "GFID", Gfid(1), "TerminalProcedure_ID", Procedure, "Altmin_Lbl", "A NA", "basis_code", " ");
            TestStore.Add(workspace, "MinimaApproach", null, "GFID", Gfid(2), "TerminalProcedure_ID", Procedure, "Altmin_Lbl", "A NA", "basis_code", basisCode);
            // Minima remarks (type 5) and the missed approach (type 6)
            string[] notes = { "**RVR 1800 authorized.", "*Circling NA at night.", "MISSED APPROACH: Climb to 3000+ then direct." };
            short[] types = { 5, 5, 6 };
            // Each note pairs a NOTES feature carrying its type with a NOTES_C feature linked by
            // Master_ID: Gfid(10) to Gfid(12) for the notes and Gfid(20) to Gfid(22) for their
            // carto rows.
            for (int i = 0; i < notes.Length; i++)
            {
                TestStore.Add(workspace, "NOTES", Point(), "GFID", Gfid(10 + i), "Type_Code", types[i]);
                TestStore.Add(workspace, "NOTES_C", Point(), "GFID", Gfid(20 + i), "Master_ID", Gfid(10 + i), "Note_Lbl", notes[i], "Procedure_Txt", "ILS RWY 16");
            }
            TestStore.Add(workspace, "ADHPTHRESHOLD", Point(), "GFID", Threshold, "ADHPSURFACEAREA_ID", Runway, "ADHPSURFACEPOINT_ID", SurfacePoint, "Designator_Txt", "16", "TDZElev_Val", 1402.6);
            TestStore.Add(workspace, "ADHPTHRESHOLD_C", Point(), "GFID", Gfid(30), "Master_ID", Threshold, "ApproachLight_Lbl", "MALSR", "Procedure_Txt", "ILS RWY 16");
            // These runway figures give the expected 9700. Strip 10000 less length 9000 is 1000.
            // Less 2 × 200 offset leaves 600, half of that is 300, and 10000 − 300 = 9700.
            TestStore.Add(workspace, "ADHPSURFACEAREA", TestStore.Polygon(0, 0, 1, 0, 1, 1, 0, 0), "GFID", Runway, "Length_Val", 9000.0, "StripLength_Val", 10000.0, "OffsetLength_Val", 200.0);
            // The basis code chooses between this surface point's 1398.4, expected as 1398, and
            // the threshold's TDZE 1402.6, expected as 1403. The airport's 1420.5 is expected as
            // 1420, so a halfway value goes to the even neighbour, not up.
            TestStore.Add(workspace, "ADHPSURFACEPOINT", Point(), "GFID", SurfacePoint, "Elev_Val", 1398.4);
            TestStore.Add(workspace, "ADHP", Point(), "GFID", Gfid(40), "Ident_Txt", "KABC", "Elev_Val", 1420.5);
            return workspace;
        }

        /// <summary>
        /// Every point feature in the store shares this one location; the tests match rows by ids
        /// and text, never by place.
        /// </summary>
        private static IPoint Point()
        {
            IPoint point = new PointClass();
            point.PutCoords(8, 47);
            return point;
        }

        /// <summary>The chart document: the PLANVIEW map with the approach's layers and tables (the carto classes
        /// narrowed to the procedure), and on the page the approach course and primary navaid elements and a sketch frame.</summary>
        private static ApplicationClass MakeDocument(IFeatureWorkspace workspace, out IMapFrame sketchFrame)
        {
            ApplicationClass app = new ApplicationClass("approach.mxd");
            IMxDocument document = (IMxDocument)app.Document;
            IMap map = document.FocusMap;
            // The focus map is named PlanView; the data reader and PlanViewFrame both work from
            // this map.
            map.Name = "PlanView";
            foreach (string name in new[] { "NOTES", "NOTES_C", "ADHPTHRESHOLD", "ADHPTHRESHOLD_C", "ADHPSURFACEAREA", "ADHPSURFACEPOINT", "ADHP" })
            {
                FeatureLayerClass layer = new FeatureLayerClass();
                layer.FeatureClass = workspace.OpenFeatureClass(name);
                layer.Name = name;
                // Carto classes ending in _C are narrowed to ILS RWY 16 and ADHP to KABC, so each
                // layer shows only this approach's rows.
                if (name.EndsWith("_C"))
                    layer.DefinitionExpression = "Procedure_Txt = 'ILS RWY 16'";
                if (name == "ADHP")
                    layer.DefinitionExpression = "Ident_Txt = 'KABC'";
                map.AddLayer(layer);
            }
            // The procedure and minima tables go on the map as standalone tables. Only
            // TerminalProcedure is narrowed; minima rows tie to it through TerminalProcedure_ID.
            foreach (string name in new[] { "TerminalProcedure", "MinimaApproach" })
            {
                StandaloneTableClass table = new StandaloneTableClass();
                table.Table = workspace.OpenTable(name);
                if (name == "TerminalProcedure")
                    table.DefinitionExpression = "Name_Txt = 'ILS RWY 16'";
                ((IStandaloneTableCollection)map).AddStandaloneTable(table);
            }

            IGraphicsContainer page = (IGraphicsContainer)document.PageLayout;
            // Named page elements for the factory to place boxes against; the test reads the
            // Primary Navaid's bounds again to check where the PBB box hangs.
            page.AddElement(Text("Approach Course", "160°", 4.0, 6.0), 0);
            page.AddElement(Text("Primary Navaid", "ABC 110.3", 1.0, 5.5), 0);
            // The sketch frame holds a new empty map, so PlanViewFrame can never mistake it for
            // the PlanView frame. It sits at x 4.2 to 5.2 and y 0.5 to 1.5 on the page.
            IMapFrame frame = new MapFrameClass();
            frame.Map = new MapClass();
            ((IElement)frame).Geometry = Envelope(4.2, 0.5, 5.2, 1.5);
            page.AddElement((IElement)frame, 0);
            sketchFrame = frame;
            return app;
        }

        private static IElement Text(string name, string text, double x, double y)
        {
            ITextElement element = new TextElementClass();
            element.Text = text;
            IPoint point = new PointClass();
            point.PutCoords(x, y);
            ((IElement)element).Geometry = point;
            ((IElementProperties)element).Name = name;
            return (IElement)element;
        }

        private static IEnvelope Envelope(double xmin, double ymin, double xmax, double ymax)
        {
            IEnvelope envelope = new EnvelopeClass();
            envelope.PutCoords(xmin, ymin, xmax, ymax);
            return envelope;
        }

        /// <summary>
        /// Walks the page elements from the start and returns the first map frame showing the focus
        /// map, or null if no frame does. Reset is needed because Next keeps its place between
        /// walks.
        /// </summary>
        private static IMapFrame PlanViewFrame(IMxDocument document)
        {
            IGraphicsContainer page = (IGraphicsContainer)document.PageLayout;
            page.Reset();
            for (IElement e = page.Next(); e != null; e = page.Next())
            {
                IMapFrame frame = e as IMapFrame;
                if (frame != null && frame.Map == document.FocusMap)
                    return frame;
            }
            return null;
        }

        /// <summary>
        /// Flattens an element into its texts depth first, in element order. Groups are entered
        /// recursively, text elements give their text, and any other element gives nothing.
        /// </summary>
        private static List<string> Texts(IElement element)
        {
            List<string> texts = new List<string>();
            IGroupElement group = element as IGroupElement;
            if (group != null)
            {
                for (int i = 0; i < group.ElementCount; i++)
                    texts.AddRange(Texts(group.get_Element(i)));
            }
            else if (element is ITextElement)
                texts.Add(((ITextElement)element).Text);
            return texts;
        }

        [Fact]
        public void TheBoxesAreLaidOutFromTheApproachData()
        {
            IMapFrame sketchFrame;
            ApplicationClass app = MakeDocument(MakeStore("TDZE"), out sketchFrame);
            IMxDocument document = (IMxDocument)app.Document;

            PBBData data = PBBDataFactory.GetData(document.Maps);
            Assert.Equal("A NA", data.AltMin);
            Assert.Equal("MALSR", data.ApproachLighting);
            // The store's "3000+" is expected back as "3000†".
            Assert.Equal("MISSED APPROACH: Climb to 3000† then direct.", data.MissedApproach);
            // Remarks are ordered by their asterisks, fewest first
            Assert.Equal(new[] { "*Circling NA at night.", "**RVR 1800 authorized." }, data.Remarks);
            // Runway 16 (low end): the strip less half of the displacement beyond both offsets
            Assert.Equal(9700, data.RunwayLanding);
            Assert.Equal("TDZE", data.BasisCode);
            Assert.Equal(1403, data.THRE_TDZE);
            Assert.Equal(1420, data.AirportElevation);

            // The options form: the first remark moved to the plan view, the missed approach split after "3000†"
            PBBPersistedProperties properties = new PBBPersistedProperties();
            // ShowDialog blocks this thread, so the edits run from a 100 ms timer tick inside the
            // dialog's message loop. The timer stops itself first, so it acts only once.
            using (PBBOptionsForm form = new PBBOptionsForm(data, properties))
            {
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    timer.Stop();
                    CheckedListBox remarks = (CheckedListBox)form.Controls.Find("lstMinimaRemarks", true)[0];
                    // After sorting, row 0 is "*Circling NA at night."; it is set to indeterminate
                    // and is later expected both in PlanViewRowIndices and in OverflowRemarks.
                    remarks.SetItemCheckState(0, CheckState.Indeterminate);
                    TextBox pbbText = (TextBox)form.Controls.Find("txtPBBMissedApproach", true)[0];
                    // The selection runs from the space before "then" to the end, which is exactly
                    // the expected overflow " then direct.".
                    int split = pbbText.Text.IndexOf(" then");
                    pbbText.Select(split, pbbText.Text.Length - split);
                    ((Button)form.Controls.Find("btnMoveToPlanView", true)[0]).PerformClick();
                    ((Button)form.Controls.Find("btnOk", true)[0]).PerformClick();
                    // If OK left the dialog open, Cancel closes it so that ShowDialog returns and
                    // the OK assertion fails instead of hanging.
                    if (form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Cancel;
                };
                timer.Start();
                Assert.Equal(DialogResult.OK, form.ShowDialog());
            }
            Assert.Equal(new[] { 0 }, properties.PlanViewRowIndices);
            Assert.Equal(" then direct.", data.MissedApproachOverflow);
            Assert.Equal(new[] { "*Circling NA at night." }, data.OverflowRemarks);

            IActiveView page = (IActiveView)document.PageLayout;
            // Takes the page, the PlanView frame, the sketch frame, the display, the edited data
            // and the properties, and returns the new elements in the order asserted next.
            IElement[] elements = PBBFactory.CreateElements((IGraphicsContainer)page, PlanViewFrame(document), sketchFrame, page.ScreenDisplay, data, properties);

            Assert.Equal(new[] { "PBB", "Rwy ldg & TDZE & ArptElev", "Sketch THRE/TDZE", "PBBPlanView", "PBBPlanView" },
                elements.Select(e => ((IElementProperties)e).Name).ToArray());
            List<string> pbb = Texts(elements[0]);
            Assert.Contains("A NA", pbb);
            Assert.Contains("MALSR", pbb);
            // The remark's stars stand in their own column
            Assert.Contains("RVR 1800 authorized.", pbb);
            Assert.Contains("**\n", pbb);
            Assert.DoesNotContain(pbb, t => t.Contains("Circling"));
            Assert.Contains(pbb, t => t.Contains("Climb to 3000†") && !t.Contains("direct"));
            // The box hangs from the lower left of the primary navaid, 4.9 wide
            IEnvelope navaid = new EnvelopeClass();
            ((IGraphicsContainer)page).Reset();
            // Finds the Primary Navaid element by name and reads its bounds on the page's display.
            for (IElement e = ((IGraphicsContainer)page).Next(); e != null; e = ((IGraphicsContainer)page).Next())
                if (((IElementProperties)e).Name == "Primary Navaid") e.QueryBounds(page.ScreenDisplay, navaid);
            IEnvelope bounds = new EnvelopeClass();
            elements[0].QueryBounds(page.ScreenDisplay, bounds);
            // With a precision argument both values are rounded first. So the box's left edge must
            // match the navaid's left edge, and its top the navaid's bottom, to 0.01; its width
            // must be 4.9 to 0.1.
            Assert.Equal(navaid.XMin, bounds.XMin, 2);
            Assert.Equal(navaid.YMin, bounds.YMax, 2);
            Assert.Equal(4.9, bounds.Width, 1);
            string threshold = string.Join("|", Texts(elements[1]));
            Assert.Contains("9700", threshold);
            Assert.Contains("1403", threshold);
            Assert.Contains("1420", threshold);
            Assert.Contains(Texts(elements[3]).Concat(Texts(elements[4])), t => t.Contains("Circling NA at night."));
            Assert.Contains(Texts(elements[3]).Concat(Texts(elements[4])), t => t.Contains("then direct."));
            // The persisted split goes with the box
            PBBPersistedProperties stored = new PBBPersistedProperties((ESRI.ArcGIS.esriSystem.IPropertySet)((IElementProperties)elements[0]).CustomProperty);
            Assert.Equal(new[] { 0 }, stored.PlanViewRowIndices);
        }

        [Fact]
        public void ABasisOtherThanTdzeTakesTheThresholdPointElevation()
        {
            IMapFrame sketchFrame;
            ApplicationClass app = MakeDocument(MakeStore("THRE"), out sketchFrame);
            PBBData data = PBBDataFactory.GetData(((IMxDocument)app.Document).Maps);
            Assert.Equal("THRE", data.BasisCode);
            // With basis THRE the value comes from the surface point's 1398.4, rounded to 1398,
            // not from the TDZE 1402.6.
            Assert.Equal(1398, data.THRE_TDZE);
        }
    }
}
