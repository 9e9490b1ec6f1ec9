using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.AIXM;
using Xunit;

namespace Tests.P001
{
    public class AIXMImportTests
    {
        internal static readonly string[] AisClasses =
        {
            "AirportHeliport:point:SOURCE_TXT,IDENT_TXT,NAME_TXT,TYPE_CODE,ELEV_VAL=d,ELEV_UOM",
            "DesignatedPoint:point:SOURCE_TXT,IDENT_TXT,NAME_TXT,TYPE_CODE,AIRPORTHELIPORT_ID=g",
            "Airspace:polygon:SOURCE_TXT,IDENT_TXT,NAME_TXT,TYPE_CODE,UPPERLIMIT_VAL=d,UPPERLIMIT_UOM,LOWERLIMIT_VAL=d,LOWERLIMIT_UOM,DERIVED_CODE"
        };

        [Fact]
        public void AIXM45Import_WritesFeaturesGeometryKeysAndLog()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "ais.gdb");
            TestStore.Create(gdb, AisClasses);
            string log = Path.Combine(dir, "import.txt");

            Assert.True(new AIXM45Importer().Execute(gdb, Path.Combine(TestStore.DataDirectory(), "aixm45.xml"), log, null));

            IFeatureWorkspace workspace = TestStore.Reopen(gdb);
            IFeature airport = Single(workspace.OpenFeatureClass("AirportHeliport"));
            Assert.Equal("EADD", Value(airport, "IDENT_TXT"));
            Assert.Equal("Aerodrome", Value(airport, "TYPE_CODE"));
            Assert.Equal("AhpUid:EADD", Value(airport, "CLIENTKEY_ID"));
            IPoint location = (IPoint)airport.Shape;
            Assert.Equal(-32.0, location.X, 6);
            Assert.Equal(52.2, location.Y, 6);

            IFeature point = Single(workspace.OpenFeatureClass("DesignatedPoint"));
            Assert.Equal(Value(airport, "GFID"), Value(point, "AIRPORTHELIPORT_ID"));

            IFeature airspace = Single(workspace.OpenFeatureClass("Airspace"));
            Assert.Equal("EADD CTR", Value(airspace, "IDENT_TXT"));
            IEnvelope extent = airspace.Shape.Envelope;
            Assert.Equal(-32.25, extent.XMin, 3);
            Assert.Equal(52.3333, extent.YMax, 3);

            Assert.Contains("3 tables imported.", File.ReadAllText(log));
        }

        [Fact]
        public void AIXM51Import_InsertsThenRunAsUpdateUpdatesTheSameRows()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "ais.gdb");
            TestStore.Create(gdb, AisClasses);
            string message = Path.Combine(TestStore.DataDirectory(), "aixm51.xml");

            Assert.True(new AIXM51Importer().Execute(gdb, message, Path.Combine(dir, "insert.txt"), null));

            IFeatureWorkspace workspace = TestStore.Reopen(gdb);
            IFeature airport = Single(workspace.OpenFeatureClass("AirportHeliport"));
            Assert.Equal("{1B54B2D6-A5FF-4E57-94C2-F4047A381C64}", Value(airport, "GFID"));
            Assert.Equal("aerodrome", Value(airport, "TYPE_CODE"));
            Assert.Equal("FT", Value(airport, "ELEV_UOM"));
            Assert.Equal(-32.0, ((IPoint)airport.Shape).X, 6);
            Assert.Equal(52.2, ((IPoint)airport.Shape).Y, 6);
            Assert.Equal(Value(airport, "GFID"), Value(Single(workspace.OpenFeatureClass("DesignatedPoint")), "AIRPORTHELIPORT_ID"));
            Assert.Equal(-31.75, Single(workspace.OpenFeatureClass("Airspace")).Shape.Envelope.XMax, 3);

            // The stored name is changed; the baseline imported again as an update restores it in the same row.
            IFeature renamed = Single(workspace.OpenFeatureClass("AirportHeliport"));
            renamed.set_Value(renamed.Fields.FindField("NAME_TXT"), "OLD NAME");
            renamed.Store();
            ESRI.ArcGIS.Geodatabase.GdbStore.Save(workspace);
            ESRI.Production.Engine.IBSTRArray tables = new ESRI.Production.Engine.BSTRArrayClass();
            tables.Add("RUN_AS_UPDATE");

            Assert.True(new AIXM51Importer().Execute(gdb, message, Path.Combine(dir, "update.txt"), tables));

            IFeature updated = Single(TestStore.Reopen(gdb).OpenFeatureClass("AirportHeliport"));
            Assert.Equal(airport.OID, updated.OID);
            Assert.Equal("DONLON", Value(updated, "NAME_TXT"));
        }

        internal static IFeature Single(IFeatureClass featureClass)
        {
            IFeatureCursor cursor = featureClass.Search(null, false);
            IFeature feature = cursor.NextFeature();
            Assert.NotNull(feature);
            Assert.Null(cursor.NextFeature());
            return feature;
        }

        internal static string Value(IRow row, string field)
        {
            return System.Convert.ToString(row.get_Value(row.Fields.FindField(field)));
        }
    }
}
