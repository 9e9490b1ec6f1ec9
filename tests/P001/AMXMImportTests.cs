/*
 * Checks that the AMXM importer writes aerodrome features into a new file geodatabase. The test
 * builds the store from the class descriptions in AmxmClasses, runs the importer on the sample
 * message, reopens the store and reads back one feature of each class. Attribute values are
 * compared through the shared AIXMImportTests helpers, and positions are read from the shapes
 * themselves.
 */
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.AIXM;
using Xunit;

namespace Tests.P001
{
    public class AMXMImportTests
    {
        /// <summary>
        /// Each entry gives a class name, its geometry kind (point, polygon or polyline) and a
        /// comma list of fields for TestStore.Create. A suffix such as "=d" sets a field's type;
        /// fields without one are compared as text.
        /// </summary>
        internal static readonly string[] AmxmClasses =
        {
            "AerodromeReferencePoint:point:SOURCE_TXT,IDARPT_TXT,NAME_TXT,ELEV_VAL=d,ELEV_UOM",
            "RunwayElement:polygon:SOURCE_TXT,IDARPT_TXT,IDRWY_TXT,WIDTH_VAL=d,WIDTH_UOM",
            "RunwayThreshold:point:SOURCE_TXT,IDARPT_TXT,IDTHR_TXT,BRNGTRUE_VAL=d,BRNGMAG_VAL=d,ELEV_VAL=d,ELEV_UOM",
            "TaxiwayElement:polygon:SOURCE_TXT,IDARPT_TXT,IDLIN_TXT,SURFTYPE_CODE",
            "TaxiwayGuidanceLine:polyline:SOURCE_TXT,IDARPT_TXT,IDLIN_TXT,COLOR_CODE",
            "VerticalPointStructure:point:SOURCE_TXT,IDARPT_TXT,IDENT_TXT,HEIGHT_VAL=d,HEIGHT_UOM,ELEV_VAL=d,ELEV_UOM,LIGHTING_CODE"
        };

        [Fact]
        public void AMXMImport_WritesAerodromeFeatures()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "amdb.gdb");
            TestStore.Create(gdb, AmxmClasses);

            // Execute is given the store, the sample message and a log path inside this test's own
            // directory, so runs do not share a log. The assert requires the importer to report
            // success.
            Assert.True(new AMXMImporter().Execute(gdb, Path.Combine(TestStore.DataDirectory(), "amxm.xml"), Path.Combine(dir, "amxm.txt"), null));

            // The store is reopened before any reads, so every check goes through a fresh
            // workspace over what the import stored.
            IFeatureWorkspace workspace = TestStore.Reopen(gdb);
            IFeature arp = AIXMImportTests.Single(workspace.OpenFeatureClass("AerodromeReferencePoint"));
            Assert.Equal("EADD", AIXMImportTests.Value(arp, "IDARPT_TXT"));
            Assert.Equal(-32.0, ((IPoint)arp.Shape).X, 6);
            IFeature runway = AIXMImportTests.Single(workspace.OpenFeatureClass("RunwayElement"));
            Assert.Equal("09/27", AIXMImportTests.Value(runway, "IDRWY_TXT"));
            // WIDTH_VAL is a double field, yet it is expected as "45": Value yields the text of
            // the field, so the width of 45 shows without decimals.
            Assert.Equal("45", AIXMImportTests.Value(runway, "WIDTH_VAL"));
            Assert.Equal(52.2002, runway.Shape.Envelope.YMax, 4);

            IFeature threshold = AIXMImportTests.Single(workspace.OpenFeatureClass("RunwayThreshold"));
            Assert.Equal("09", AIXMImportTests.Value(threshold, "IDTHR_TXT"));
            Assert.Equal("93", AIXMImportTests.Value(threshold, "BRNGMAG_VAL"));
            // The threshold lies at -32.01, which is 0.01 degree west of the reference point at
            // -32.0. That fits the 09 end of a runway running east and west, with a magnetic
            // bearing of 93.
            Assert.Equal(-32.01, ((IPoint)threshold.Shape).X, 6);
            Assert.Equal("A", AIXMImportTests.Value(AIXMImportTests.Single(workspace.OpenFeatureClass("TaxiwayElement")), "IDLIN_TXT"));
            // The guidance line is a line string (a curve that is its own segment), from 52.2 N down to 52.199 N.
            IFeature line = AIXMImportTests.Single(workspace.OpenFeatureClass("TaxiwayGuidanceLine"));
            Assert.Equal("YELLOW", AIXMImportTests.Value(line, "COLOR_CODE"));
            Assert.Equal(52.2, line.Shape.Envelope.YMax, 6);
            Assert.Equal(52.199, line.Shape.Envelope.YMin, 6);
            IFeature mast = AIXMImportTests.Single(workspace.OpenFeatureClass("VerticalPointStructure"));
            // Height and elevation are compared as their stored text, and the unit field keeps the
            // code "FT" as the message gives it.
            Assert.Equal("420", AIXMImportTests.Value(mast, "HEIGHT_VAL"));
            Assert.Equal("FT", AIXMImportTests.Value(mast, "ELEV_UOM"));
        }
    }
}
