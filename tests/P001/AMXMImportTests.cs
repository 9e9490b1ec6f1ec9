using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.AIXM;
using Xunit;

namespace Tests.P001
{
    public class AMXMImportTests
    {
        internal static readonly string[] AmxmClasses =
        {
            "AerodromeReferencePoint:point:SOURCE_TXT,IDARPT_TXT,NAME_TXT,ELEV_VAL=d,ELEV_UOM",
            "RunwayElement:polygon:SOURCE_TXT,IDARPT_TXT,IDRWY_TXT,WIDTH_VAL=d,WIDTH_UOM"
        };

        [Fact]
        public void AMXMImport_WritesAerodromeFeatures()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "amdb.gdb");
            TestStore.Create(gdb, AmxmClasses);

            Assert.True(new AMXMImporter().Execute(gdb, Path.Combine(TestStore.DataDirectory(), "amxm.xml"), Path.Combine(dir, "amxm.txt"), null));

            IFeatureWorkspace workspace = TestStore.Reopen(gdb);
            IFeature arp = AIXMImportTests.Single(workspace.OpenFeatureClass("AerodromeReferencePoint"));
            Assert.Equal("EADD", AIXMImportTests.Value(arp, "IDARPT_TXT"));
            Assert.Equal(-32.0, ((IPoint)arp.Shape).X, 6);
            IFeature runway = AIXMImportTests.Single(workspace.OpenFeatureClass("RunwayElement"));
            Assert.Equal("09/27", AIXMImportTests.Value(runway, "IDRWY_TXT"));
            Assert.Equal("45", AIXMImportTests.Value(runway, "WIDTH_VAL"));
            Assert.Equal(52.2002, runway.Shape.Envelope.YMax, 4);
        }
    }
}
