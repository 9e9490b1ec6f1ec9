using System.IO;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.GARMETIX.VFR;
using ESRI.Production.Engine;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.13: obstacles standing close together are grouped into one obstacle group around the tallest, with an
    /// association row for each member; an obstacle with no neighbour makes a group of its own.
    /// </summary>
    public class ObstacleGroupingTests
    {
        private const string Group = "ELEV1_VAL=d,ELEV2_VAL=d,HEIGHT1_VAL=d,HEIGHT2_VAL=d,LIGHT1_TXT,LIGHT2_TXT,SEARCHRADIUS_VAL=d,WINDTURBINE_CODE=h,LABEL_TXT,GROUPSTATUS_CODE,SYMBOL_CODE=h,DESCRTYPE_TXT,HEIGHT_VAL=d,DATASOURCE_TXT";

        internal static IFeatureWorkspace MakeStore(string gdb)
        {
            return TestStore.Create(gdb,
                "Obstacle:point:LAT_TXT,LONG_TXT,DESCRTYPE_TXT,QUANTITY_VAL=i,GROUP_CODE=h,HEIGHT_VAL=d,ELEV_VAL=d,LIGHTINGDESCR_TXT,LIGHTED_CODE=h,MID,GEOACCURACY_VAL=d,GEOACCURACY_UOM,ELEVACCURACY_VAL=d,EFFECTIVE_DATE=t,LASTMOD_DATE=t,REMARKS_TXT,MARKINGDESCR_TXT,IDENT_TXT,CRC_TXT,SOURCE_TXT,STATUS_CODE,ACTION_CODE",
                "ObstacleGroup:point:" + Group,
                "ObstacleGroupArea:polygon:" + Group,
                "ObstacleAssociation:table:OBSTACLE_ID=g,OBSTACLEGROUP_ID=g,LABEL_TXT");
        }

        internal static void AddObstacle(IFeatureWorkspace workspace, string gfid, double x, double y, double height, string type)
        {
            IPoint point = new PointClass();
            point.PutCoords(x, y);
            point.SpatialReference = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            TestStore.Add(workspace, "Obstacle", point, "GFID", gfid, "HEIGHT_VAL", height, "ELEV_VAL", height + 100, "DESCRTYPE_TXT", type,
                "ACTION_CODE", "A", "QUANTITY_VAL", 1, "GROUP_CODE", (short)0, "LIGHTED_CODE", (short)0);
        }

        [Fact]
        public void AggregateObstacles_GroupsTheObstaclesWithinTheSearchRadius()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "obst.gdb");
            IFeatureWorkspace workspace = MakeStore(gdb);
            // Two towers 0.3 NM apart, one 20 NM away; a search radius of 1 NM.
            AddObstacle(workspace, "{0B000000-0000-0000-0000-000000000001}", 10.0, 50.0, 300, "TOWER");
            AddObstacle(workspace, "{0B000000-0000-0000-0000-000000000002}", 10.0, 50.005, 250, "TOWER");
            AddObstacle(workspace, "{0B000000-0000-0000-0000-000000000003}", 10.5, 50.0, 400, "TOWER");

            AggregateObstacleEngine engine = new AggregateObstacleEngine();
            Assert.Equal("", engine.Initialize((IWorkspace)workspace));
            IToolResultStatisticCollection statistics = new ToolResultStatisticCollectionClass();
            string message = engine.AggregateObstacles(null, null, 1, esriUnits.esriNauticalMiles, 0, esriUnits.esriMeters, "VFR-1", statistics, new ESRI.ArcGIS.Display.CancelTrackerClass());
            Assert.Equal("", message);

            IFeatureWorkspace stored = TestStore.Reopen(gdb);
            Assert.Equal(2, stored.OpenFeatureClass("ObstacleGroup").FeatureCount(null));
            ITable associations = stored.OpenTable("ObstacleAssociation");
            Assert.Equal(3, associations.RowCount(null));
            Assert.Equal(GroupOf(associations, "{0B000000-0000-0000-0000-000000000001}"), GroupOf(associations, "{0B000000-0000-0000-0000-000000000002}"));
            Assert.NotEqual(GroupOf(associations, "{0B000000-0000-0000-0000-000000000001}"), GroupOf(associations, "{0B000000-0000-0000-0000-000000000003}"));
        }

        private static string GroupOf(ITable associations, string obstacle)
        {
            IQueryFilter filter = new QueryFilterClass();
            filter.WhereClause = "OBSTACLE_ID = '" + obstacle + "'";
            IRow row = associations.Search(filter, false).NextRow();
            Assert.NotNull(row);
            return System.Convert.ToString(row.get_Value(row.Fields.FindField("OBSTACLEGROUP_ID")));
        }
    }
}
