/*
 * Checks that the terminal chart elements come out right when built as graphic tables. Each test
 * writes a small store with TestStore, then builds a preference whose element data the engine
 * reads from that store through a query on the procedure name. It gives the preference to an
 * AeroTerminalElementUpdater, sets that on a GraphicTableClass and calls Refresh, then inspects
 * the template's cells, merged ranges and sizes. The updater has to be attached before Refresh so
 * that the table has something to build from. The last two tests cover the updater's map id read
 * back from a stream and the conversion of integer field values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Elements;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.16: terminal chart elements. A graphic table whose updater holds a minima table preference gets, from the
    /// chart's minima in the store, a row of aircraft categories and a row per approach (lowest minima first), the
    /// cells of categories sharing a minimum merged. And the rule its tables rest on: the updater a graphic table
    /// keeps is written with the table and read back with its chart's map id.
    /// </summary>
    public class TerminalElementTests
    {
        /// <summary>A preference of the minima table (as the chart's element tool makes it).</summary>
        private sealed class MinimaTablePreference : IAeroPreference, IMinimaTableSettings
        {
            /// <summary>
            /// Plain settable properties; each test fills some of them and leaves the rest at their
            /// defaults.
            /// </summary>
            public string ToolName { get; set; }
            public string PreferenceName { get; set; }
            public List<AeroElementData> ElementDataList { get; set; }
            public string Query { get; set; }
            public AeroSizeType WidthSizeType { get; set; }
            public double Width { get; set; }
            public ILineSymbol DefaultBorderSymbol { get; set; }
            public ITextSymbol DefaultTextSymbol { get; set; }
            public aeroElementLinearUnits SizeUnits { get; set; }
        }

        /// <summary>A preference of the communications row.</summary>
        private sealed class CommRowPreference : IAeroPreference, IAeroCommRowSettings
        {
            public string ToolName { get; set; }
            public string PreferenceName { get; set; }
            public List<AeroElementData> ElementDataList { get; set; }
            public string Query { get; set; }
            public double Width { get; set; }
            public double Height { get; set; }
            public AeroCommRowOrientation Orientation { get; set; }
            public List<IAeroCommRowServiceDomain> ServiceOrder { get; set; }
            public ILineSymbol DefaultBorderSymbol { get; set; }
            public ILineSymbol BoldBorderSymbol { get; set; }
            public ITextSymbol FrequencyTextSymbol { get; set; }
            public aeroElementLinearUnits SizeUnits { get; set; }
        }

        /// <summary>A preference of the pilot briefing bar.</summary>
        private sealed class BriefingBarPreference : IAeroPreference, IAeroPilotBriefingBarSettings
        {
            public string ToolName { get; set; }
            public string PreferenceName { get; set; }
            public List<AeroElementData> ElementDataList { get; set; }
            public string Query { get; set; }
            public AeroSizeType WidthSizeType { get; set; }
            public double Width { get; set; }
            public AeroSizeType HeightSizeType { get; set; }
            public double Height { get; set; }
            public ILineSymbol DefaultBorderSymbol { get; set; }
            public ITextSymbol DefaultTextSymbol { get; set; }
            public aeroElementLinearUnits SizeUnits { get; set; }
        }

        /// <summary>A preference of the ancillary information box.</summary>
        private sealed class AncillaryPreference : IAeroPreference, IAeroAncillaryInformationSettings
        {
            public string ToolName { get; set; }
            public string PreferenceName { get; set; }
            public List<AeroElementData> ElementDataList { get; set; }
            public string Query { get; set; }
            public double Width { get; set; }
            public List<IAeroAncillaryNavaidComponentOrder> NavaidComponentOrder { get; set; }
            public ILineSymbol DefaultBorderSymbol { get; set; }
            public ITextSymbol DefaultTextSymbol { get; set; }
            public ITextSymbol AirportTextSymbol { get; set; }
            public ITextSymbol RunwayTextSymbol { get; set; }
            public ITextSymbol ServicingCityTextSymbol { get; set; }
            public aeroElementLinearUnits SizeUnits { get; set; }
        }

        /// <summary>
        /// Builds the markup a minima cell is expected to hold, so that the tests can compare whole
        /// cell texts.
        /// </summary>
        private static string Minimum(double altitude, double visibility, double height)
        {
            // The whole part is written only from 1 upward, and halves and three quarters become
            // one glyph while any other fraction adds nothing: 0.5 gives "½", 0.75 gives "¾", 1
            // gives "1" and 1.5 would give "1½".
            string fraction = (visibility >= 1 ? ((int)visibility).ToString() : "") + (visibility % 1 == 0.5 ? "½" : visibility % 1 == 0.75 ? "¾" : "");
            // Altitude over visibility goes in the larger font, then the height twice, once alone
            // and once with the visibility, in the smaller font with tighter spacing. Callers
            // compare after turning newlines into spaces, so the space between the two font runs
            // also matches a line break in the cell.
            return "<fnt name='Tw Cen MT' size='8'>" + altitude + "/" + fraction + "</fnt> <fnt name='Tw Cen MT' size='7'><CHR spacing='-8'>"
                + height + "(" + height + "-" + fraction + ")</CHR></fnt>";
        }

        /// <summary>The minima table of an ILS and a LOC approach; the LOC has its minimum for the given categories.</summary>
        private static IGteGenericTableTemplate BuildMinimaTable(string locCategories, out GraphicTableClass table)
        {
            // Each call gets a fresh directory, so no store file carries over from another test.
            string gdb = Path.Combine(TestStore.NewDirectory(), "minima.gdb");
            // The procedure owns approaches, and association rows tie a category code string to
            // one minima row and one approach; the "=d" suffix makes a field double.
            IFeatureWorkspace workspace = TestStore.Create(gdb, "TerminalProcedure:table:NAME_TXT",
                "MinimaApproach:table:APPROACH_TXT,TERMINALPROCEDURE_ID",
                "MinimaAssociation:table:CATEGORYTYPE_CODE,MINIMA_ID,MINIMAAPPROACH_ID",
                "Minima:table:ALTITUDE_VAL=d,ALTITUDE_UOM,VISIBILITY_VAL=d,VISIBILITY_UOM,HEIGHT_VAL=d,HEIGHT_UOM,MILITARYHEIGHT_VAL=d,MILITARYHEIGHT_UOM,"
                    + "MILITARYVISIBILITY_VAL=d,MILITARYVISIBILITY_UOM,MANDATORYRVR_CODE=d");
            // Fixed GUIDs let the rows below point at each other through their ID fields.
            const string procedure = "{A0000000-0000-0000-0000-000000000001}", loc = "{A0000000-0000-0000-0000-000000000002}", ils = "{A0000000-0000-0000-0000-000000000003}";
            TestStore.Add(workspace, "TerminalProcedure", null, "GFID", procedure, "NAME_TXT", "ILS RWY 27");
            // The LOC is added before the ILS, but the ILS ends up in row 1 because its minima are
            // lower (480 against 600), so the row order does not follow the insertion order.
            TestStore.Add(workspace, "MinimaApproach", null, "GFID", loc, "APPROACH_TXT", "LOC", "TERMINALPROCEDURE_ID", procedure);
            TestStore.Add(workspace, "MinimaApproach", null, "GFID", ils, "APPROACH_TXT", "ILS", "TERMINALPROCEDURE_ID", procedure);
            string[] minima = { "{B0000000-0000-0000-0000-000000000001}", "{B0000000-0000-0000-0000-000000000002}", "{B0000000-0000-0000-0000-000000000003}" };
            // One row per minimum, as altitude, visibility and height; the military fields repeat
            // the same values.
            double[,] values = { { 480, 0.5, 200 }, { 500, 0.75, 220 }, { 600, 1, 320 } };
            for (int i = 0; i < 3; i++)
                TestStore.Add(workspace, "Minima", null, "GFID", minima[i], "ALTITUDE_VAL", values[i, 0], "VISIBILITY_VAL", values[i, 1],
                    "HEIGHT_VAL", values[i, 2], "MILITARYHEIGHT_VAL", values[i, 2], "MILITARYVISIBILITY_VAL", values[i, 1]);
            // The category codes use different separators ("A,B", "C/D" and, from the first test,
            // "ABCD"); the expected cells show each of them split into single categories A to D.
            TestStore.Add(workspace, "MinimaAssociation", null, "CATEGORYTYPE_CODE", "A,B", "MINIMA_ID", minima[0], "MINIMAAPPROACH_ID", ils);
            TestStore.Add(workspace, "MinimaAssociation", null, "CATEGORYTYPE_CODE", "C/D", "MINIMA_ID", minima[1], "MINIMAAPPROACH_ID", ils);
            // The LOC's categories come from the caller, which is how the two minima tests get
            // different LOC rows from the same store.
            TestStore.Add(workspace, "MinimaAssociation", null, "CATEGORYTYPE_CODE", locCategories, "MINIMA_ID", minima[2], "MINIMAAPPROACH_ID", loc);

            // The element data is read from the workspace for the one procedure the query selects;
            // 6 inches is 432 points at 72 points an inch.
            MinimaTablePreference preference = new MinimaTablePreference
            {
                ElementDataList = new AeroElementDataMinima((IWorkspace)workspace, "NAME_TXT = 'ILS RWY 27'").ElementData,
                Width = 6,
                SizeUnits = aeroElementLinearUnits.aeroLinearInches,
                DefaultTextSymbol = new TextSymbolClass(),
                DefaultBorderSymbol = new SimpleLineSymbolClass()
            };
            // The updater holds the preference and the chart's map id, and Refresh builds the
            // cells from them, so the updater has to be set first.
            table = new GraphicTableClass();
            table.TableUpdater = new AeroTerminalElementUpdater(preference, "TC-EADD-ILS27");
            table.Refresh();

            // The template holds the built rows, columns and merges that the asserts read; the
            // table itself goes out through the out parameter for checks on its elements.
            return ((IGteInteractiveTableBuilder)table.TableBuilder).Template;
        }

        [Fact]
        public void GraphicTable_BuildsTheMinimaTableOfTheChart()
        {
            GraphicTableClass table;
            IGteGenericTableTemplate template = BuildMinimaTable("ABCD", out table);
            // There are three rows (the category header, ILS and LOC) and five columns (the
            // approach name plus categories A to D).
            Assert.Equal(3, template.RowsCount);
            Assert.Equal(5, template.ColumnsCount);
            string[][] cells = Enumerable.Range(0, 3).Select(r => Enumerable.Range(0, 5)
                .Select(c => ((IGteCellTextElement)template.GetCellContent(r, c).get_element(0)).Text).ToArray()).ToArray();
            Assert.Equal(new[] { AeronauticalEngine.MinimaTableCategory, "A", "B", "C", "D" }, cells[0]);
            // Merged categories still each hold the shared minimum's text, so A and B both read
            // the 480 minimum and C and D the 500 one.
            Assert.Equal(new[] { "ILS", Minimum(480, 0.5, 200), Minimum(480, 0.5, 200), Minimum(500, 0.75, 220), Minimum(500, 0.75, 220) },
                cells[1].Select(t => t.Replace(System.Environment.NewLine, " ")));
            Assert.Equal("LOC", cells[2][0]);
            // The table fills the 6 inches (432 points) of its preference.
            Assert.Equal(432, Enumerable.Range(0, 5).Sum(c => template.get_ColumnWidth(c)), 6);
            // Categories sharing a minimum are one cell: A and B of the ILS, all four of the LOC.
            IGteCellsRange ilsAB = template.GetMergedRange(1, 2);
            // The cell at row 1, column 2 (category B) lies in a range that starts at column 1 and
            // spans 2, which is the merge of A and B.
            Assert.Equal(new[] { 1, 2 }, new[] { ilsAB.StartColumnIndex, ilsAB.ColumnsCount });
            IGteCellsRange locAll = template.GetMergedRange(2, 4);
            // Column 4 (D) of the LOC row lies in a range from column 1 spanning all four
            // categories, because "ABCD" gave every category the same minimum.
            Assert.Equal(new[] { 1, 4 }, new[] { locAll.StartColumnIndex, locAll.ColumnsCount });
            // The built cells also show up as text elements in the table's element collection.
            Assert.Contains(table.Elements.OfType<ITextElement>(), e => e.Text == "LOC");
        }

        [Fact]
        public void GraphicTable_KeepsEachMinimumUnderItsCategory()
        {
            // The LOC has minima for categories C and D only.
            GraphicTableClass table;
            IGteGenericTableTemplate template = BuildMinimaTable("C/D", out table);
            // The shape of the table does not change when the LOC lacks some categories.
            Assert.Equal(new[] { 3, 5 }, new[] { template.RowsCount, template.ColumnsCount });
            string[] locCells = Enumerable.Range(0, 5).Select(c => ((IGteCellTextElement)template.GetCellContent(2, c).get_element(0)).Text.Replace(System.Environment.NewLine, " ")).ToArray();
            // The categories with no minimum hold an empty text and not a missing cell, so every
            // row keeps five cells.
            Assert.Equal(new[] { "LOC", "", "", Minimum(600, 1, 320), Minimum(600, 1, 320) }, locCells);
            // C and D share a minimum in both rows, so they are one cell in each.
            foreach (int row in new[] { 1, 2 })
            {
                // Column 4 is category D; its range starts at column 3 (C) and spans 2.
                IGteCellsRange cd = template.GetMergedRange(row, 4);
                Assert.Equal(new[] { 3, 2 }, new[] { cd.StartColumnIndex, cd.ColumnsCount });
            }
        }

        [Fact]
        public void GraphicTable_BuildsTheCommunicationsRowOfTheAirport()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "comm.gdb");
            // The procedure points at its airport, ServiceAtADHP joins the airport to its
            // services, and each service can have several Frequency rows.
            IFeatureWorkspace workspace = TestStore.Create(gdb, "TerminalProcedure:table:NAME_TXT,ADHP_ID", "ADHP:point:NAME_TXT",
                "ServiceAtADHP:table:ADHP_ID,SERVICE_ID", "Service:point:TYPE_CODE,NAME_TXT",
                "Frequency:table:SERVICE_ID,FREQTRANS_VAL=d,FreqDescPrefix_Txt,FreqDescSuffix_Txt");
            const string airport = "{C0000000-0000-0000-0000-000000000001}", ground = "{C0000000-0000-0000-0000-000000000002}", tower = "{C0000000-0000-0000-0000-000000000003}";
            TestStore.Add(workspace, "TerminalProcedure", null, "NAME_TXT", "ILS RWY 27", "ADHP_ID", airport);
            TestStore.Add(workspace, "ADHP", null, "GFID", airport, "NAME_TXT", "EADD");
            foreach (string service in new[] { ground, tower })
                TestStore.Add(workspace, "ServiceAtADHP", null, "ADHP_ID", airport, "SERVICE_ID", service);
            TestStore.Add(workspace, "Service", null, "GFID", ground, "TYPE_CODE", "GND", "NAME_TXT", "EADD GROUND");
            TestStore.Add(workspace, "Service", null, "GFID", tower, "TYPE_CODE", "TWR", "NAME_TXT", "EADD TOWER");
            // Ground gets two frequencies, added with the higher one first; the expected cell
            // lists them as "121.75 121.9", lowest first.
            TestStore.Add(workspace, "Frequency", null, "SERVICE_ID", ground, "FREQTRANS_VAL", 121.9);
            TestStore.Add(workspace, "Frequency", null, "SERVICE_ID", ground, "FREQTRANS_VAL", 121.75);
            TestStore.Add(workspace, "Frequency", null, "SERVICE_ID", tower, "FREQTRANS_VAL", 118.1);

            // A width of 2 sets the bold border apart from the default one, which is what the last
            // assert counts on.
            ILineSymbol bold = new SimpleLineSymbolClass();
            bold.Width = 2;
            // Ground comes first in the list but the expected cells put the tower first, which
            // matches the last constructor argument (1 for the tower, 2 for ground).
            CommRowPreference preference = new CommRowPreference
            {
                Width = 5,
                Height = 0.5,
                SizeUnits = aeroElementLinearUnits.aeroLinearInches,
                Orientation = AeroCommRowOrientation.aeroCROHorizontal,
                ServiceOrder = new List<IAeroCommRowServiceDomain> { new AeroCommRowServiceDomain("Ground", "GND", false, true, "GND", 2), new AeroCommRowServiceDomain("Tower", "TWR", false, true, "TWR", 1) },
                FrequencyTextSymbol = new TextSymbolClass(),
                DefaultBorderSymbol = new SimpleLineSymbolClass(),
                BoldBorderSymbol = bold
            };
            // The communications data is read with the preference passed in, so the preference has
            // to exist before its ElementDataList is set.
            preference.ElementDataList = new AeroElementDataCommunicationRow((IWorkspace)workspace, "NAME_TXT = 'ILS RWY 27'", preference).ElementData;
            GraphicTableClass table = new GraphicTableClass();
            table.TableUpdater = new AeroTerminalElementUpdater(preference, "TC-EADD-ILS27");
            table.Refresh();

            // One row, a column a service in the preference's order: its name, then its frequencies in bold.
            IGteGenericTableTemplate template = ((IGteInteractiveTableBuilder)table.TableBuilder).Template;
            Assert.Equal(1, template.RowsCount);
            Assert.Equal(new[] { "TWR" + System.Environment.NewLine + "<BOL>118.1</BOL>", "GND" + System.Environment.NewLine + "<BOL>121.75 121.9</BOL>" },
                Enumerable.Range(0, template.ColumnsCount).Select(c => ((IGteCellTextElement)template.GetCellContent(0, c).get_element(0)).Text));
            // 5 inches is 360 points, split across the two service columns.
            Assert.Equal(360, template.get_ColumnWidth(0) + template.get_ColumnWidth(1), 6);
            // Half an inch is 36 points.
            Assert.Equal(36, template.get_RowHeight(0), 6);
            // The tower's cell is framed in bold.
            Assert.Equal(4, table.Elements.OfType<ILineElement>().Count(e => e.Symbol.Width == 2));
        }

        [Fact]
        public void GraphicTable_BuildsThePilotBriefingBarOfTheProcedure()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "pbb.gdb");
            // Alternate minima are a code on the procedure and a text on its approach; approach
            // lights hang off the runway threshold that is linked to the procedure; notes refer to
            // the procedure by REFERENCE_ID and an integer type.
            IFeatureWorkspace workspace = TestStore.Create(gdb, "TerminalProcedure:table:NAME_TXT,AltMin_Code",
                "MinimaApproach:table:TERMINALPROCEDURE_ID,APPROACH_TXT,AltMin_Txt", "ADHPThresholdProcedure:table:TERMINALPROCEDURE_ID,ADHPTHRESHOLD_ID",
                "ADHPThreshold:point:DESIGNATOR_TXT", "ApproachLightSys:table:ADHPTHRESHOLD_ID,TYPE_CODE,LIGHTINGACTIVATION_CODE=i,SEQUENCEDFLASH_CODE=i",
                "Notes:point:REFERENCE_ID,REFERENCECLASS_CODE,TYPE_CODE=i,NOTE_TXT");
            const string procedure = "{D0000000-0000-0000-0000-000000000001}", threshold = "{D0000000-0000-0000-0000-000000000002}";
            TestStore.Add(workspace, "TerminalProcedure", null, "GFID", procedure, "NAME_TXT", "ILS RWY 27", "AltMin_Code", "AT");
            TestStore.Add(workspace, "MinimaApproach", null, "TERMINALPROCEDURE_ID", procedure, "APPROACH_TXT", "ILS", "AltMin_Txt", "Standard alternate minima");
            TestStore.Add(workspace, "ADHPThresholdProcedure", null, "TERMINALPROCEDURE_ID", procedure, "ADHPTHRESHOLD_ID", threshold);
            TestStore.Add(workspace, "ADHPThreshold", null, "GFID", threshold, "DESIGNATOR_TXT", "27");
            TestStore.Add(workspace, "ApproachLightSys", null, "ADHPTHRESHOLD_ID", threshold, "TYPE_CODE", "ALSF-2");
            // Only the note of type 6 is expected in the bar; the type 1 note is there to show
            // that other note types are left out.
            TestStore.Add(workspace, "Notes", null, "REFERENCE_ID", procedure, "REFERENCECLASS_CODE", "TP", "TYPE_CODE", 6, "NOTE_TXT", "Simultaneous approaches authorized");
            TestStore.Add(workspace, "Notes", null, "REFERENCE_ID", procedure, "REFERENCECLASS_CODE", "TP", "TYPE_CODE", 1, "NOTE_TXT", "Not a briefing note");

            BriefingBarPreference preference = new BriefingBarPreference
            {
                Width = 6,
                Height = 0.5,
                SizeUnits = aeroElementLinearUnits.aeroLinearInches,
                DefaultTextSymbol = new TextSymbolClass(),
                DefaultBorderSymbol = new SimpleLineSymbolClass()
            };
            // As with the communications row, the data reader takes the preference itself.
            preference.ElementDataList = new AeroPilotBriefingBarData((IWorkspace)workspace, "NAME_TXT = 'ILS RWY 27'", preference).ElementData;
            GraphicTableClass table = new GraphicTableClass();
            table.TableUpdater = new AeroTerminalElementUpdater(preference, "TC-EADD-ILS27");
            table.Refresh();

            // One row: the alternate minima symbols, the alternate minima, the approach lights, the briefing note.
            IGteGenericTableTemplate template = ((IGteInteractiveTableBuilder)table.TableBuilder).Template;
            Assert.Equal(1, template.RowsCount);
            string nl = System.Environment.NewLine;
            // There are four columns, filled from the procedure's code, the approach's alternate
            // minima text, the threshold's lights and the type 6 note.
            Assert.Equal(new[] { "<FNT name='DTPE_01'>@" + nl + "A</FNT>", "Standard alternate minima",
                "ALSF-2" + nl + "<FNT name='DTPE_Lighting01' size = '10.83'>C F</FNT>", "Simultaneous approaches authorized" },
                Enumerable.Range(0, template.ColumnsCount).Select(c => ((IGteCellTextElement)template.GetCellContent(0, c).get_element(0)).Text));
            // The bar is the preference's 6 inches wide and half an inch high, the lights' column a third of an inch.
            Assert.Equal(432, Enumerable.Range(0, 4).Sum(c => template.get_ColumnWidth(c)), 6);
            // 0.35 inch times 72 is 25.2 points.
            Assert.Equal(0.35 * 72, template.get_ColumnWidth(2), 6);
            // The half inch of Height gives a row 36 points high.
            Assert.Equal(36, template.get_RowHeight(0), 6);
        }

        [Fact]
        public void GraphicTable_BuildsTheAncillaryInformationBox()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "ancillary.gdb");
            // The procedure links to its airport, its navaid system and, through thresholds, to
            // the runway surface length; the navaid system reaches its components through
            // NavaidAssociation.
            IFeatureWorkspace workspace = TestStore.Create(gdb,
                "TerminalProcedure:table:NAME_TXT,ADHP_ID,NAVAIDSYSTEM_ID,DESIGNATOR_TXT,APPROACHCOURSE_VAL=d",
                "ADHPThresholdProcedure:table:TERMINALPROCEDURE_ID,ADHPTHRESHOLD_ID", "ADHPThreshold:point:ADHPSURFACEAREA_ID,TDZELEV_VAL=d",
                "ADHPSurfaceArea:polygon:LENGTH_VAL=d", "NavaidSystem:point:IDENT_TXT,SUBTYPE_CODE=i", "NavaidAssociation:table:NAVAIDSYSTEM_ID,NAVAIDCOMPONENT_ID",
                "NavaidComponent:point:IDENT_TXT,FREQUENCY_VAL=d,SUBTYPE_CODE=i,CHANNEL_TXT,VOICE_CODE=i",
                "ADHP:point:IDENT_TXT,NAME_TXT,SERVICINGCITY_TXT,ELEV_VAL=d");
            // Builds seven GUIDs that differ only in their last digit, 1 to 7; id[0] is the
            // procedure, id[1] the airport, id[2] the navaid system, id[3] the threshold, id[4]
            // the surface area and id[5] and id[6] the components.
            string[] id = Enumerable.Range(1, 7).Select(i => "{E0000000-0000-0000-0000-00000000000" + i + "}").ToArray();
            TestStore.Add(workspace, "TerminalProcedure", null, "GFID", id[0], "NAME_TXT", "ILS RWY 27", "ADHP_ID", id[1], "NAVAIDSYSTEM_ID", id[2],
                "DESIGNATOR_TXT", "ILS RWY 27", "APPROACHCOURSE_VAL", 272.0);
            TestStore.Add(workspace, "ADHP", null, "GFID", id[1], "IDENT_TXT", "EADD", "NAME_TXT", "DEMO INTL", "SERVICINGCITY_TXT", "DEMOTOWN", "ELEV_VAL", 400.0);
            TestStore.Add(workspace, "ADHPThresholdProcedure", null, "TERMINALPROCEDURE_ID", id[0], "ADHPTHRESHOLD_ID", id[3]);
            TestStore.Add(workspace, "ADHPThreshold", null, "GFID", id[3], "ADHPSURFACEAREA_ID", id[4], "TDZELEV_VAL", 412.0);
            TestStore.Add(workspace, "ADHPSurfaceArea", null, "GFID", id[4], "LENGTH_VAL", 3000.0);
            TestStore.Add(workspace, "NavaidSystem", null, "GFID", id[2], "IDENT_TXT", "IDD", "SUBTYPE_CODE", 1);
            foreach (string component in new[] { id[5], id[6] })
                TestStore.Add(workspace, "NavaidAssociation", null, "NAVAIDSYSTEM_ID", id[2], "NAVAIDCOMPONENT_ID", component);
            // Both components share the ident and the frequency; they differ in subtype (1 and 7)
            // and voice (1 and 0), which decides which one is shown and whether its frequency is
            // underlined.
            TestStore.Add(workspace, "NavaidComponent", null, "GFID", id[5], "IDENT_TXT", "IDD", "FREQUENCY_VAL", 110.3, "SUBTYPE_CODE", 1, "CHANNEL_TXT", "40X", "VOICE_CODE", 1);
            TestStore.Add(workspace, "NavaidComponent", null, "GFID", id[6], "IDENT_TXT", "IDD", "FREQUENCY_VAL", 110.3, "SUBTYPE_CODE", 7, "CHANNEL_TXT", "40X", "VOICE_CODE", 0);

            AncillaryPreference preference = new AncillaryPreference
            {
                Width = 6,
                SizeUnits = aeroElementLinearUnits.aeroLinearInches,
                NavaidComponentOrder = new List<IAeroAncillaryNavaidComponentOrder> { new AeroAncillaryNavaidComponentOrder(7, "LOC", true, true, 1), new AeroAncillaryNavaidComponentOrder(1, "DME", true, true, 2) },
                DefaultTextSymbol = new TextSymbolClass(),
                AirportTextSymbol = new TextSymbolClass(),
                RunwayTextSymbol = new TextSymbolClass(),
                ServicingCityTextSymbol = new TextSymbolClass(),
                DefaultBorderSymbol = new SimpleLineSymbolClass()
            };
            preference.ElementDataList = new AeroAncillaryInformationData((IWorkspace)workspace, "NAME_TXT = 'ILS RWY 27'", preference).ElementData;
            GraphicTableClass table = new GraphicTableClass();
            table.TableUpdater = new AeroTerminalElementUpdater(preference, "TC-EADD-ILS27");
            table.Refresh();

            // The servicing city over the box; the first navaid component of the preference's order (the localizer, its
            // frequency underlined as it has no voice), the approach course, the runway and airport heights, the
            // procedure and the airport.
            IGteGenericTableTemplate template = ((IGteInteractiveTableBuilder)table.TableBuilder).Template;
            // Reads the text of the first element in a cell; every cell asserted here holds a text
            // element first.
            System.Func<int, int, string> text = (r, c) => ((IGteCellTextElement)template.GetCellContent(r, c).get_element(0)).Text;
            string nl = System.Environment.NewLine;
            Assert.Equal(new[] { 3, 6 }, new[] { template.RowsCount, template.ColumnsCount });
            Assert.Equal("DEMOTOWN", text(0, 0));
            // The stored channel "40X" is expected as a bold "40" after "Chan".
            Assert.Equal("LOC IDD" + nl + "<BOL><UND>110.3</UND></BOL>" + nl + "Chan <BOL>40</BOL>", text(1, 0));
            // The course of 272.0 is shown as a whole number with a degree sign.
            Assert.Equal("APP CRS" + nl + "<BOL>272°</BOL>", text(1, 1));
            // The runway length (3000), the touchdown zone elevation (412) and the airport
            // elevation (400) are stacked in one bold cell.
            Assert.Equal("<BOL>3000" + nl + "412" + nl + "400</BOL>", text(1, 3));
            Assert.Equal("ILS RWY 27", text(1, 5));
            // The airport's name is followed by its ident in parentheses.
            Assert.Equal("DEMO INTL (EADD)", text(2, 5));
            // The servicing city spans the box, which is the preference's 6 inches wide.
            Assert.Equal(6, template.GetMergedRange(0, 3).ColumnsCount);
            Assert.Equal(432, Enumerable.Range(0, 6).Sum(c => template.get_ColumnWidth(c)), 6);
        }

        [Fact]
        public void TerminalElementUpdater_SavesAndLoadsItsMapId()
        {
            TestStore.NewDirectory();
            // The preference is null, so only the map id has anything to write.
            AeroTerminalElementUpdater updater = new AeroTerminalElementUpdater(null, "TC-EADD-ILS27");

            MemoryBlobStreamClass stream = new MemoryBlobStreamClass();
            updater.Save(stream, 1);
            // The stream is rewound so that Load reads from the start of what Save wrote.
            stream.Stream.Position = 0;
            // The parameterless constructor makes an empty updater for Load to fill.
            AeroTerminalElementUpdater loaded = new AeroTerminalElementUpdater();
            loaded.Load(stream);

            Assert.Equal("TC-EADD-ILS27", loaded.MapID);
            // Load does not bring back a preference.
            Assert.Null(loaded.AeroPreference);
            // Load reads exactly what Save wrote, leaving the stream at its end.
            Assert.Equal(stream.Stream.Length, stream.Stream.Position);
        }

        [Fact]
        public void ElementData_ReadsAnIntegerFieldAsAnotherNumberType()
        {
            // The field is declared as an integer, and the asserts below read its value back as
            // other numeric types.
            AeroFieldData sequence = new AeroFieldData(null, "ARINCSEQUENCE_VAL", null, eFieldType: esriFieldType.esriFieldTypeInteger);
            sequence.UpdatedValue = 42;
            AeroElementData data = new AeroElementData("ProcedureLeg", null, new List<AeroFieldData> { sequence }, 1);

            Assert.Equal(42L, data.GetFieldValue<long>("ARINCSEQUENCE_VAL"));
            // With the second argument given, the stored value still comes back, as 42.0.
            Assert.Equal(42d, data.GetFieldValue<double>("ARINCSEQUENCE_VAL", -999d));
            Assert.Equal(42, data.GetFieldValue<int>("ARINCSEQUENCE_VAL"));
        }
    }
}
