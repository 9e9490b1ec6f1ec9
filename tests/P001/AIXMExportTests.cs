using System.IO;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.AIXM;
using Xunit;

namespace Tests.P001
{
    public class AIXMExportTests
    {
        /// <summary>
        /// Element lookups match on namespace plus local name, so a wrong URI here makes every
        /// Single() below throw for lack of a match.
        /// </summary>
        private static readonly XNamespace Aixm = "http://www.aixm.aero/schema/5.1";
        private static readonly XNamespace Gml = "http://www.opengis.net/gml/3.2";
        private static readonly XNamespace Xlink = "http://www.w3.org/1999/xlink";

        [Fact]
        public void AIXM51Export_WritesTheStoredFeaturesAsABasicMessage()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "ais.gdb");
            // The export store gets an OrgAuth table beyond AisClasses. The copy store is created
            // from AisClasses alone, so the round trip compares only those tables.
            TestStore.Create(gdb, AIXMImportTests.AisClasses.Concat(new[] { "OrgAuth:table:NAME_TXT" }).ToArray());
            // The import's result is not asserted here. This test needs only the rows it stores.
            new AIXM51Importer().Execute(gdb, Path.Combine(TestStore.DataDirectory(), "aixm51.xml"), Path.Combine(dir, "import.txt"), null);
            string message = Path.Combine(dir, "export.xml");
            IPropertySet settings = new PropertySetClass();
            // The same text is expected back as the time slice's interpretation.
            settings.SetProperty("export_type", "BASELINE");

            new AIXM51Exporter().Execute(gdb, message, settings, Path.Combine(dir, "export.txt"));

            XDocument exported = XDocument.Load(message);
            Assert.Equal("AIXMBasicMessage", exported.Root.Name.LocalName);
            XElement airport = exported.Descendants(Aixm + "AirportHeliportTimeSlice").Single();
            Assert.Equal("EADD", airport.Element(Aixm + "designator").Value);
            Assert.Equal("AD", airport.Element(Aixm + "type").Value);
            Assert.Equal("BASELINE", airport.Element(Aixm + "interpretation").Value);
            // The identifier is the stored GFID in lower case without braces. References to it are
            // "#uuid." plus that identifier, the same form Href builds.
            Assert.Equal("1b54b2d6-a5ff-4e57-94c2-f4047a381c64", exported.Descendants(Aixm + "AirportHeliport").Single().Element(Gml + "identifier").Value);
            Assert.Equal("#uuid.1b54b2d6-a5ff-4e57-94c2-f4047a381c64", exported.Descendants(Aixm + "airportHeliport").Single().Attribute(Xlink + "href").Value);
            // The route's segments, the navaid with its equipment, the VOR with its timesheet, the runway with its surface
            // and directions, the obstacle lighted (1 is YES again).
            Assert.Equal(2, exported.Descendants(Aixm + "routeFormed").Count(e => e.Attribute(Xlink + "href").Value == "#uuid.5b2e9a10-1c3d-4e5f-8a9b-0c1d2e3f4a05"));
            XElement navaid = exported.Descendants(Aixm + "NavaidTimeSlice").Single();
            Assert.Equal("VOR_DME", navaid.Element(Aixm + "type").Value);
            Assert.Equal(new[] { "#uuid.5b2e9a10-1c3d-4e5f-8a9b-0c1d2e3f4a02", "#uuid.5b2e9a10-1c3d-4e5f-8a9b-0c1d2e3f4a03" },
                navaid.Descendants(Aixm + "theNavaidEquipment").Select(e => e.Attribute(Xlink + "href").Value).OrderBy(v => v));
            Assert.Equal("06:00", exported.Descendants(Aixm + "VORTimeSlice").Single().Descendants(Aixm + "startTime").Single().Value);
            Assert.Equal("ASPH", exported.Descendants(Aixm + "SurfaceCharacteristics").Single().Element(Aixm + "composition").Value);
            Assert.Equal(2, exported.Descendants(Aixm + "usedRunway").Count(e => e.Attribute(Xlink + "href").Value == "#uuid.5b2e9a10-1c3d-4e5f-8a9b-0c1d2e3f4a08"));
            Assert.Equal("YES", exported.Descendants(Aixm + "lighted").Single().Value);
            // Counts every top-level member of the message, so adding or dropping any exported
            // feature changes it.
            Assert.Equal(15, exported.Root.Elements().Count());
            Assert.Contains("11 tables exported.", File.ReadAllText(Path.Combine(dir, "export.txt")));

            // The exported message imports into an empty store as the same features, with the same links.
            string copy = Path.Combine(dir, "copy.gdb");
            TestStore.Create(copy, AIXMImportTests.AisClasses);
            // An empty store is the target, so every row counted afterwards came from the exported
            // message.
            Assert.True(new AIXM51Importer().Execute(copy, message, Path.Combine(dir, "copy.txt"), null));
            IFeatureWorkspace original = TestStore.Reopen(gdb);
            IFeatureWorkspace imported = TestStore.Reopen(copy);
            Assert.Equal("EADD", AIXMImportTests.Value(AIXMImportTests.Single(imported.OpenFeatureClass("ADHP")), "IDENT_TXT"));
            // Definitions read "name:geometry:fields", so the text before the first colon is the
            // table name. An empty where clause counts every row.
            foreach (string name in AIXMImportTests.AisClasses.Select(definition => definition.Split(':')[0]))
                Assert.Equal(AIXMImportTests.Count(original, name, ""), AIXMImportTests.Count(imported, name, ""));
            Assert.Equal("6", AIXMImportTests.Value(AIXMImportTests.Row(imported, "NavaidSystem", "IDENT_TXT = 'DON'"), "SUBTYPE_CODE"));
            // Stored keys are braced and upper case, while the message refers to the same key in
            // lower case.
            Assert.Equal("UTC", AIXMImportTests.Value(AIXMImportTests.Row(imported, "Timesheet", "TIMETABLE_ID = '{5B2E9A10-1C3D-4E5F-8A9B-0C1D2E3F4A02}'"), "TIMEREFERENCE_CODE"));
            Assert.Equal(2, AIXMImportTests.Count(imported, "NavaidAssociation", "NAVAIDSYSTEM_ID = '{5B2E9A10-1C3D-4E5F-8A9B-0C1D2E3F4A04}'"));
        }

        [Fact]
        public void AIXM51Export_RouteSegmentsOfAnAIXM45ImportNameTheirStartAndEndPoints()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "ais.gdb");
            TestStore.Create(gdb, AIXMImportTests.AisClasses.Concat(new[] { "OrgAuth:table:NAME_TXT" }).ToArray());
            new AIXM45Importer().Execute(gdb, Path.Combine(TestStore.DataDirectory(), "aixm45.xml"), Path.Combine(dir, "import.txt"), null);
            IFeatureWorkspace workspace = TestStore.Reopen(gdb);
            string ablan = Href(AIXMImportTests.Row(workspace, "DesignatedPoint", "IDENT_TXT = 'ABLAN'"));
            string vorDme = Href(AIXMImportTests.Row(workspace, "NavaidSystem", "IDENT_TXT = 'DON'"));
            string message = Path.Combine(dir, "export.xml");
            IPropertySet settings = new PropertySetClass();
            settings.SetProperty("export_type", "BASELINE");

            new AIXM51Exporter().Execute(gdb, message, settings, Path.Combine(dir, "export.txt"));

            // The segment from ABLAN ends at the VOR: the store names the VOR's component, the message the VOR/DME navaid.
            XElement segment = XDocument.Load(message).Descendants(Aixm + "RouteSegmentTimeSlice").Single(e => e.Element(Aixm + "magneticTrack").Value == "327");
            Assert.Equal(ablan, segment.Element(Aixm + "start").Descendants(Aixm + "pointChoice_fixDesignatedPoint").Single().Attribute(Xlink + "href").Value);
            Assert.Equal(vorDme, segment.Element(Aixm + "end").Descendants(Aixm + "pointChoice_navaidSystem").Single().Attribute(Xlink + "href").Value);
            // The end must name only the navaid system, not also a designated point.
            Assert.Empty(segment.Element(Aixm + "end").Descendants(Aixm + "pointChoice_fixDesignatedPoint"));
        }

        /// <summary>
        /// Turns a stored GFID into the reference form the export writes:
        /// "{1B54B2D6-A5FF-4E57-94C2-F4047A381C64}" gives
        /// "#uuid.1b54b2d6-a5ff-4e57-94c2-f4047a381c64".
        /// </summary>
        private static string Href(IRow row)
        {
            return "#uuid." + AIXMImportTests.Value(row, "GFID").Trim('{', '}').ToLower();
        }

        [Fact]
        public void AMXMExport_WritesTheStoredAerodromeFeatures()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "amdb.gdb");
            TestStore.Create(gdb, AMXMImportTests.AmxmClasses);
            new AMXMImporter().Execute(gdb, Path.Combine(TestStore.DataDirectory(), "amxm.xml"), Path.Combine(dir, "import.txt"), null);
            string message = Path.Combine(dir, "export.xml");

            // The AMXM export is run without a settings set.
            new AMXMExporter().Execute(gdb, message, null, Path.Combine(dir, "export.txt"));

            XNamespace amxm = "http://www.amxm.aero/schema/2.0.0";
            XDocument exported = XDocument.Load(message);
            Assert.Equal(6, exported.Root.Elements(amxm + "featureMember").Count());
            Assert.Equal("09/27", exported.Descendants(amxm + "idrwy").Single().Value);
            // posList holds space-separated coordinate pairs, so half its token count is the
            // vertex count: 10 tokens give 5.
            Assert.Equal(5, exported.Descendants(amxm + "AM_RunwayElement").Descendants(Gml + "posList").Single().Value.Split(' ').Length / 2);
            // The position lists latitude first. The stored threshold has X -32.01, and it is
            // written here as "52.2 -32.01".
            Assert.Equal("52.2 -32.01", exported.Descendants(amxm + "AM_RunwayThreshold").Descendants(Gml + "pos").Single().Value);
            Assert.Equal("YELLOW", exported.Descendants(amxm + "color").Single().Value);
            // Only the first 8 characters are compared, so the digits of the longitude past "-32"
            // and the later points do not affect the result.
            Assert.Equal("52.2 -32", exported.Descendants(Gml + "LineString").Single().Element(Gml + "posList").Value.Substring(0, 8));
            XElement height = exported.Descendants(amxm + "height").Single();
            Assert.Equal("420", height.Value);
            // The unit travels as a uom attribute of the height element, not as an element of its
            // own.
            Assert.Equal("FT", height.Attribute("uom").Value);
        }
    }
}
