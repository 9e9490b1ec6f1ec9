using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.AIXM;
using Xunit;
using static Tests.P001.AIXMImportTests;

namespace Tests.P001
{
    /// <summary>
    /// The rules of the AIXM 4.5 importer's overrides, on the 4.5 message of the J1.1 test.
    /// </summary>
    public class AIXMImportRuleTests
    {
        private static IFeatureWorkspace Import45()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "ais.gdb");
            TestStore.Create(gdb, AisClasses);
            Assert.True(new AIXM45Importer().Execute(gdb, Path.Combine(TestStore.DataDirectory(), "aixm45.xml"), Path.Combine(dir, "import.txt"), null));
            return TestStore.Reopen(gdb);
        }

        private static string Key(IRow row)
        {
            return "'" + Value(row, "GFID") + "'";
        }

        [Fact]
        public void AIXM45Import_NavaidSystemTypeComesFromItsComponents()
        {
            IFeatureWorkspace workspace = Import45();

            // The DME paired with the VOR joins the VOR's system: VOR/DME (6), of a VOR (3) and a DME (2).
            IRow vorDme = Row(workspace, "NavaidSystem", "IDENT_TXT = 'DON'");
            Assert.Equal("6", Value(vorDme, "SUBTYPE_CODE"));
            Assert.Equal(1, Count(workspace, "NavaidAssociation", "NAVAIDSYSTEM_ID = " + Key(vorDme) + " AND NAVAIDCOMPONENT_ID = " + Key(Row(workspace, "NavaidComponent", "SUBTYPE_CODE = 3"))));
            Assert.Equal(1, Count(workspace, "NavaidAssociation", "NAVAIDSYSTEM_ID = " + Key(vorDme) + " AND NAVAIDCOMPONENT_ID = " + Key(Row(workspace, "NavaidComponent", "SUBTYPE_CODE = 2"))));

            // An ILS with localizer and glide path is an ILS (14); its parts become components of their own (7, 8).
            IRow ils = Row(workspace, "NavaidSystem", "IDENT_TXT = 'IDD'");
            Assert.Equal("14", Value(ils, "SUBTYPE_CODE"));
            Assert.Equal("110.3", Value(Row(workspace, "NavaidComponent", "SUBTYPE_CODE = 7"), "FREQUENCY_VAL"));
            Assert.Equal(1, Count(workspace, "NavaidAssociation", "NAVAIDSYSTEM_ID = " + Key(ils) + " AND NAVAIDCOMPONENT_ID = " + Key(Row(workspace, "NavaidComponent", "SUBTYPE_CODE = 8"))));
            Assert.Equal(4, Count(workspace, "NavaidAssociation", ""));
        }

        [Fact]
        public void AIXM45Import_RunwayShapeAndSurfaceComeFromItsCentrelineWidthAndComposition()
        {
            IFeatureWorkspace workspace = Import45();

            // The runway is its centre line (the two centre line points) widened by half its 45 m width each side.
            IFeature runway = (IFeature)Row(workspace, "ADHPSurfaceArea", "DESIGNATOR_TXT = '09/27'");
            IEnvelope extent = runway.Shape.Envelope;
            Assert.Equal(-32.01667, extent.XMin, 4);
            Assert.Equal(-31.98333, extent.XMax, 4);
            Assert.Equal(45.0 / 111250, extent.Height, 5);
            Assert.Equal(2, Count(workspace, "ADHPSurfacePoint", "ADHPSURFACEAREA_ID = " + Key(runway)));

            // Its composition and preparation make a surface characteristic that the runway names.
            IRow surface = Row(workspace, "SurfaceCharacteristic", "GFID = '" + Value(runway, "SURFACECHARACTERISTIC_ID") + "'");
            Assert.Equal("ASPH", Value(surface, "COMPOSITION_CODE"));
            Assert.Equal("GROOVED", Value(surface, "PREPARATION_CODE"));
        }

        [Fact]
        public void AIXM45Import_EmbeddedElementsBecomeRowsOfTheirOwnLinkedToTheirFeature()
        {
            IFeatureWorkspace workspace = Import45();

            // The frequency's callsign is a row of its own; the frequency names its service, the service its unit.
            IRow frequency = Row(workspace, "Frequency", "FREQTRANS_VAL = 118.1");
            Assert.Equal("DONLON TOWER", Value(Row(workspace, "CallSign", "FREQUENCY_ID = " + Key(frequency)), "CALLSIGN_TXT"));
            IRow service = Row(workspace, "Service", "GFID = '" + Value(frequency, "SERVICE_ID") + "'");
            Assert.Equal("TWR", Value(Row(workspace, "Unit", "GFID = '" + Value(service, "UNIT_ID") + "'"), "TYPE_CODE"));

            // The airport's usage limitation, its condition and the aircraft and flight classes the condition joins.
            IRow limitation = Row(workspace, "ADHPUsageLim", "ADHP_ID = " + Key(Single(workspace.OpenFeatureClass("ADHP"))));
            Assert.Equal("PERMIT", Value(limitation, "LIMITATION_CODE"));
            IRow condition = Row(workspace, "ADHPUsageCond", "ADHPUSAGELIM_ID = " + Key(limitation));
            Assert.Equal("JET", Value(Row(workspace, "AircraftCharacteristic", "GFID = '" + Value(condition, "AIRCRAFTCHARACTERISTIC_ID") + "'"), "ENGINE_CODE"));
            Assert.Equal("IFR", Value(Row(workspace, "FlightCharacteristic", "GFID = '" + Value(condition, "FLIGHTCHARACTERISTIC_ID") + "'"), "RULE_CODE"));
        }

        [Fact]
        public void AIXM45Import_DerivedAirspaceKeepsItsMembersAsAssociations()
        {
            IFeatureWorkspace workspace = Import45();

            // The TMA has no border of its own: it is derived, the CTR its base and the ATZ (a circle) joined to it.
            IRow tma = Row(workspace, "Airspace", "IDENT_TXT = 'EADD TMA'");
            Assert.Equal("1", Value(tma, "DERIVED_CODE"));
            Assert.Equal("0", Value(Row(workspace, "Airspace", "IDENT_TXT = 'EADD ATZ'"), "DERIVED_CODE"));
            IRow baseMember = Row(workspace, "AirspaceAssociation", "FIRSTMEMBER_ID = " + Key(tma) + " AND NUMSEQ_VAL = 1");
            Assert.Equal("BASE", Value(baseMember, "OPR_CODE"));
            Assert.Equal(Value(Row(workspace, "Airspace", "IDENT_TXT = 'EADD CTR'"), "GFID"), Value(baseMember, "SECONDMEMBER_ID"));
            IRow union = Row(workspace, "AirspaceAssociation", "FIRSTMEMBER_ID = " + Key(tma) + " AND NUMSEQ_VAL = 2");
            Assert.Equal("UNION", Value(union, "OPR_CODE"));
            Assert.Equal(Value(Row(workspace, "Airspace", "IDENT_TXT = 'EADD ATZ'"), "GFID"), Value(union, "SECONDMEMBER_ID"));
        }
    }
}
