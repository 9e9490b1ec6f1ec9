using System.IO;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.AIXM;
using Xunit;

namespace Tests.P001
{
    public class AIXMExportTests
    {
        private static readonly XNamespace Aixm = "http://www.aixm.aero/schema/5.1";
        private static readonly XNamespace Gml = "http://www.opengis.net/gml/3.2";

        [Fact]
        public void AIXM51Export_WritesTheStoredFeaturesAsABasicMessage()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "ais.gdb");
            TestStore.Create(gdb, AIXMImportTests.AisClasses.Concat(new[] { "OrgAuth:table:NAME_TXT" }).ToArray());
            new AIXM51Importer().Execute(gdb, Path.Combine(TestStore.DataDirectory(), "aixm51.xml"), Path.Combine(dir, "import.txt"), null);
            string message = Path.Combine(dir, "export.xml");
            IPropertySet settings = new PropertySetClass();
            settings.SetProperty("export_type", "BASELINE");

            new AIXM51Exporter().Execute(gdb, message, settings, Path.Combine(dir, "export.txt"));

            XDocument exported = XDocument.Load(message);
            Assert.Equal("AIXMBasicMessage", exported.Root.Name.LocalName);
            XElement airport = exported.Descendants(Aixm + "AirportHeliportTimeSlice").Single();
            Assert.Equal("EADD", airport.Element(Aixm + "designator").Value);
            Assert.Equal("AD", airport.Element(Aixm + "type").Value);
            Assert.Equal("BASELINE", airport.Element(Aixm + "interpretation").Value);
            Assert.Equal("1b54b2d6-a5ff-4e57-94c2-f4047a381c64", exported.Descendants(Aixm + "AirportHeliport").Single().Element(Gml + "identifier").Value);
            Assert.Equal("#uuid.1b54b2d6-a5ff-4e57-94c2-f4047a381c64", exported.Descendants(Aixm + "airportHeliport").Single().Attribute(XName.Get("href", "http://www.w3.org/1999/xlink")).Value);
            Assert.Equal(3, exported.Root.Elements().Count());
            Assert.Contains("3 tables exported.", File.ReadAllText(Path.Combine(dir, "export.txt")));

            // The exported message imports into an empty store as the same features.
            string copy = Path.Combine(dir, "copy.gdb");
            TestStore.Create(copy, AIXMImportTests.AisClasses);
            Assert.True(new AIXM51Importer().Execute(copy, message, Path.Combine(dir, "copy.txt"), null));
            Assert.Equal("EADD", AIXMImportTests.Value(AIXMImportTests.Single(TestStore.Reopen(copy).OpenFeatureClass("AirportHeliport")), "IDENT_TXT"));
        }

        [Fact]
        public void AMXMExport_WritesTheStoredAerodromeFeatures()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "amdb.gdb");
            TestStore.Create(gdb, AMXMImportTests.AmxmClasses);
            new AMXMImporter().Execute(gdb, Path.Combine(TestStore.DataDirectory(), "amxm.xml"), Path.Combine(dir, "import.txt"), null);
            string message = Path.Combine(dir, "export.xml");

            new AMXMExporter().Execute(gdb, message, null, Path.Combine(dir, "export.txt"));

            XNamespace amxm = "http://www.amxm.aero/schema/2.0.0";
            XDocument exported = XDocument.Load(message);
            Assert.Equal(2, exported.Root.Elements(amxm + "featureMember").Count());
            Assert.Equal("09/27", exported.Descendants(amxm + "idrwy").Single().Value);
            Assert.Equal(5, exported.Descendants(Gml + "posList").Single().Value.Split(' ').Length / 2);
        }
    }
}
