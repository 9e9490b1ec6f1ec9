/*
 * Builds a small file geodatabase of airspaces and association rows, runs DerivedGeometry over it
 * and checks the derived airspace's stored shape. MakeStore gives one derived airspace a base
 * airspace and a second part joined by the chosen operation. DerivedAirspace then reopens the
 * store, so the checks read what was written rather than objects held in memory. One further test
 * gives an empty polyline to the SUA offset-polygon builder, and another adds a circular base link
 * to check that the run still ends.
 */
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.AIXM;
using Xunit;

namespace Tests.P001
{
    public class DerivedGeometryTests
    {
        /// <summary>
        /// GFIDs of the two source airspaces and the derived one, used both as feature keys and as
        /// association member ids.
        /// </summary>
        private const string A = "{0A0A0A0A-0000-0000-0000-000000000001}";
        private const string B = "{0B0B0B0B-0000-0000-0000-000000000002}";
        private const string Derived = "{0C0C0C0C-0000-0000-0000-000000000003}";

        /// <summary>
        /// The operation becomes OPR_CODE of the second association, the one that joins part B to
        /// the base.
        /// </summary>
        private static string MakeStore(string operation)
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "dg.gdb");
            IFeatureWorkspace workspace = TestStore.Create(gdb,
                "Airspace:polygon:DISTVERTLOWER_VAL=d,DISTVERTUPPER_VAL=d,DISTVERTLOWER_UOM,DISTVERTUPPER_UOM",
                "AirspaceAssociation:table:FIRSTMEMBER_ID=g,SECONDMEMBER_ID=g,OPR_CODE,NUMSEQ_VAL=i");
            // A is the square 0–2 and B the square 1–3, so the two overlap on 1–2.
            TestStore.Add(workspace, "Airspace", TestStore.Polygon(0, 0, 0, 2, 2, 2, 2, 0), "GFID", A, "DISTVERTLOWER_VAL", 0.0, "DISTVERTLOWER_UOM", "FT", "DISTVERTUPPER_VAL", 3000.0, "DISTVERTUPPER_UOM", "FT");
            TestStore.Add(workspace, "Airspace", TestStore.Polygon(1, 1, 1, 3, 3, 3, 3, 1), "GFID", B, "DISTVERTLOWER_VAL", 1000.0, "DISTVERTLOWER_UOM", "FT", "DISTVERTUPPER_VAL", 5000.0, "DISTVERTUPPER_UOM", "FT");
            // The derived airspace starts at 5–6, away from A and B, so any change in its extent
            // shows that it was rebuilt.
            TestStore.Add(workspace, "Airspace", TestStore.Polygon(5, 5, 5, 6, 6, 6, 6, 5), "GFID", Derived);
            // FIRSTMEMBER_ID is the derived airspace and SECONDMEMBER_ID its source; NUMSEQ_VAL
            // puts the base first.
            TestStore.Add(workspace, "AirspaceAssociation", null, "FIRSTMEMBER_ID", Derived, "SECONDMEMBER_ID", A, "OPR_CODE", "BASE", "NUMSEQ_VAL", 1);
            TestStore.Add(workspace, "AirspaceAssociation", null, "FIRSTMEMBER_ID", Derived, "SECONDMEMBER_ID", B, "OPR_CODE", operation, "NUMSEQ_VAL", 2);
            return gdb;
        }

        private static IFeature DerivedAirspace(string gdb)
        {
            IQueryFilter filter = new QueryFilterClass();
            filter.WhereClause = "GFID = '" + Derived + "'";
            return TestStore.Reopen(gdb).OpenFeatureClass("Airspace").Search(filter, false).NextFeature();
        }

        [Fact]
        public void DerivedGeometry_UnionOfBaseAndPartReplacesTheDerivedShape()
        {
            string gdb = MakeStore("UNION");

            // An empty string is the run's expected result when it succeeds.
            Assert.Equal("", new DerivedGeometry().Execute2(gdb, "", null));

            IEnvelope extent = DerivedAirspace(gdb).Shape.Envelope;
            // The union of the squares 0–2 and 1–3 spans x from 0 to 3.
            Assert.Equal(0, extent.XMin, 6);
            Assert.Equal(3, extent.XMax, 6);
        }

        [Fact]
        public void DerivedGeometry_IntersectKeepsTheCommonPart()
        {
            string gdb = MakeStore("INTERS");

            new DerivedGeometry().Execute2(gdb, "", null);

            IEnvelope extent = DerivedAirspace(gdb).Shape.Envelope;
            // The intersection of the two squares spans only x from 1 to 2.
            Assert.Equal(1, extent.XMin, 6);
            Assert.Equal(2, extent.XMax, 6);
        }

        [Fact]
        public void SUAOffsetPolygons_AreNotReportedSimpleWhenBuildingThemFails()
        {
            // An empty boundary line has no segment to offset, so building its polygons fails.
            bool simple = ESRI.Production.Aeronautical.Engine.SUAEngine.GetNewPolygonsFromGeometry(new PolylineClass(), 1, 0, false, null, null,
                out System.Collections.Generic.List<IPolygon> polygons, out System.Collections.Generic.List<double> angles);

            Assert.Empty(polygons);
            Assert.False(simple);
        }

        [Fact]
        public void DerivedGeometry_ScriptEndsOnAirspacesDerivedFromEachOther()
        {
            // A is made the derived airspace's part and the derived airspace A's base: neither can go first.
            string gdb = MakeStore("UNION");
            TestStore.Add(TestStore.Reopen(gdb), "AirspaceAssociation", null, "FIRSTMEMBER_ID", A, "SECONDMEMBER_ID", Derived, "OPR_CODE", "BASE", "NUMSEQ_VAL", 1);

            // Wait returns false if the run is still going after 30 seconds.
            Assert.True(System.Threading.Tasks.Task.Run(() => new DerivedGeometry().Execute2(gdb, "", null)).Wait(30000));

            // XMin is still 5, so the derived shape was left as it was.
            Assert.Equal(5, DerivedAirspace(gdb).Shape.Envelope.XMin, 6);
        }
    }
}
