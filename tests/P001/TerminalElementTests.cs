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

        private static string Minimum(double altitude, double visibility, double height)
        {
            string fraction = (visibility >= 1 ? ((int)visibility).ToString() : "") + (visibility % 1 == 0.5 ? "½" : visibility % 1 == 0.75 ? "¾" : "");
            return "<fnt name='Tw Cen MT' size='8'>" + altitude + "/" + fraction + "</fnt> <fnt name='Tw Cen MT' size='7'><CHR spacing='-8'>"
                + height + "(" + height + "-" + fraction + ")</CHR></fnt>";
        }

        [Fact]
        public void GraphicTable_BuildsTheMinimaTableOfTheChart()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "minima.gdb");
            IFeatureWorkspace workspace = TestStore.Create(gdb, "TerminalProcedure:table:NAME_TXT",
                "MinimaApproach:table:APPROACH_TXT,TERMINALPROCEDURE_ID",
                "MinimaAssociation:table:CATEGORYTYPE_CODE,MINIMA_ID,MINIMAAPPROACH_ID",
                "Minima:table:ALTITUDE_VAL=d,ALTITUDE_UOM,VISIBILITY_VAL=d,VISIBILITY_UOM,HEIGHT_VAL=d,HEIGHT_UOM,MILITARYHEIGHT_VAL=d,MILITARYHEIGHT_UOM,"
                    + "MILITARYVISIBILITY_VAL=d,MILITARYVISIBILITY_UOM,MANDATORYRVR_CODE=d");
            const string procedure = "{A0000000-0000-0000-0000-000000000001}", loc = "{A0000000-0000-0000-0000-000000000002}", ils = "{A0000000-0000-0000-0000-000000000003}";
            TestStore.Add(workspace, "TerminalProcedure", null, "GFID", procedure, "NAME_TXT", "ILS RWY 27");
            TestStore.Add(workspace, "MinimaApproach", null, "GFID", loc, "APPROACH_TXT", "LOC", "TERMINALPROCEDURE_ID", procedure);
            TestStore.Add(workspace, "MinimaApproach", null, "GFID", ils, "APPROACH_TXT", "ILS", "TERMINALPROCEDURE_ID", procedure);
            string[] minima = { "{B0000000-0000-0000-0000-000000000001}", "{B0000000-0000-0000-0000-000000000002}", "{B0000000-0000-0000-0000-000000000003}" };
            double[,] values = { { 480, 0.5, 200 }, { 500, 0.75, 220 }, { 600, 1, 320 } };
            for (int i = 0; i < 3; i++)
                TestStore.Add(workspace, "Minima", null, "GFID", minima[i], "ALTITUDE_VAL", values[i, 0], "VISIBILITY_VAL", values[i, 1],
                    "HEIGHT_VAL", values[i, 2], "MILITARYHEIGHT_VAL", values[i, 2], "MILITARYVISIBILITY_VAL", values[i, 1]);
            TestStore.Add(workspace, "MinimaAssociation", null, "CATEGORYTYPE_CODE", "A,B", "MINIMA_ID", minima[0], "MINIMAAPPROACH_ID", ils);
            TestStore.Add(workspace, "MinimaAssociation", null, "CATEGORYTYPE_CODE", "C/D", "MINIMA_ID", minima[1], "MINIMAAPPROACH_ID", ils);
            TestStore.Add(workspace, "MinimaAssociation", null, "CATEGORYTYPE_CODE", "ABCD", "MINIMA_ID", minima[2], "MINIMAAPPROACH_ID", loc);

            MinimaTablePreference preference = new MinimaTablePreference
            {
                ElementDataList = new AeroElementDataMinima((IWorkspace)workspace, "NAME_TXT = 'ILS RWY 27'").ElementData,
                Width = 6,
                SizeUnits = aeroElementLinearUnits.aeroLinearInches,
                DefaultTextSymbol = new TextSymbolClass(),
                DefaultBorderSymbol = new SimpleLineSymbolClass()
            };
            GraphicTableClass table = new GraphicTableClass();
            table.TableUpdater = new AeroTerminalElementUpdater(preference, "TC-EADD-ILS27");
            table.Refresh();

            IGteGenericTableTemplate template = ((IGteInteractiveTableBuilder)table.TableBuilder).Template;
            Assert.Equal(3, template.RowsCount);
            Assert.Equal(5, template.ColumnsCount);
            string[][] cells = Enumerable.Range(0, 3).Select(r => Enumerable.Range(0, 5)
                .Select(c => ((IGteCellTextElement)template.GetCellContent(r, c).get_element(0)).Text).ToArray()).ToArray();
            Assert.Equal(new[] { AeronauticalEngine.MinimaTableCategory, "A", "B", "C", "D" }, cells[0]);
            Assert.Equal(new[] { "ILS", Minimum(480, 0.5, 200), Minimum(480, 0.5, 200), Minimum(500, 0.75, 220), Minimum(500, 0.75, 220) },
                cells[1].Select(t => t.Replace(System.Environment.NewLine, " ")));
            Assert.Equal("LOC", cells[2][0]);
            // The table fills the 6 inches (432 points) of its preference.
            Assert.Equal(432, Enumerable.Range(0, 5).Sum(c => template.get_ColumnWidth(c)), 6);
            // Categories sharing a minimum are one cell: A and B of the ILS, all four of the LOC.
            IGteCellsRange ilsAB = template.GetMergedRange(1, 2);
            Assert.Equal(new[] { 1, 2 }, new[] { ilsAB.StartColumnIndex, ilsAB.ColumnsCount });
            IGteCellsRange locAll = template.GetMergedRange(2, 4);
            Assert.Equal(new[] { 1, 4 }, new[] { locAll.StartColumnIndex, locAll.ColumnsCount });
            Assert.Contains(table.Elements.OfType<ITextElement>(), e => e.Text == "LOC");
        }

        [Fact]
        public void TerminalElementUpdater_SavesAndLoadsItsMapId()
        {
            TestStore.NewDirectory();
            AeroTerminalElementUpdater updater = new AeroTerminalElementUpdater(null, "TC-EADD-ILS27");

            MemoryBlobStreamClass stream = new MemoryBlobStreamClass();
            updater.Save(stream, 1);
            stream.Stream.Position = 0;
            AeroTerminalElementUpdater loaded = new AeroTerminalElementUpdater();
            loaded.Load(stream);

            Assert.Equal("TC-EADD-ILS27", loaded.MapID);
            Assert.Null(loaded.AeroPreference);
            Assert.Equal(stream.Stream.Length, stream.Stream.Position);
        }
    }
}
