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
    /// association row for each member; an obstacle with no neighbour makes a group of its own. Windmills are grouped
    /// the same way, into an area when the group covers more than the minimum area and into a point otherwise.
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

        /// <summary>Groups the obstacles of the store for chart VFR-1 with a search radius of 1 NM; the run ends without a message.</summary>
        private static void AggregateWithinOneNauticalMile(IFeatureWorkspace workspace)
        {
            AggregateObstacleEngine engine = new AggregateObstacleEngine();
            Assert.Equal("", engine.Initialize((IWorkspace)workspace));
            string message = engine.AggregateObstacles(null, null, 1, esriUnits.esriNauticalMiles, 0, esriUnits.esriMeters, "VFR-1",
                new ToolResultStatisticCollectionClass(), new ESRI.ArcGIS.Display.CancelTrackerClass());
            Assert.Equal("", message);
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

            AggregateWithinOneNauticalMile(workspace);

            IFeatureWorkspace stored = TestStore.Reopen(gdb);
            Assert.Equal(2, stored.OpenFeatureClass("ObstacleGroup").FeatureCount(null));
            ITable associations = stored.OpenTable("ObstacleAssociation");
            Assert.Equal(3, associations.RowCount(null));
            Assert.Equal(GroupOf(associations, "{0B000000-0000-0000-0000-000000000001}"), GroupOf(associations, "{0B000000-0000-0000-0000-000000000002}"));
            Assert.NotEqual(GroupOf(associations, "{0B000000-0000-0000-0000-000000000001}"), GroupOf(associations, "{0B000000-0000-0000-0000-000000000003}"));
        }

        [Fact]
        public void AggregateObstacles_PutsAnObstacleBetweenTwoCentresIntoOneGroupOnce()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "obst.gdb");
            IFeatureWorkspace workspace = MakeStore(gdb);
            // Three towers in a row about 0.58 NM apart, the middle one the lowest; the outer two are more than the
            // 1 NM radius apart, so both become centres and both reach the middle one, which joins one of them.
            AddObstacle(workspace, "{0B000000-0000-0000-0000-000000000011}", 10.0, 50.0, 400, "TOWER");
            AddObstacle(workspace, "{0B000000-0000-0000-0000-000000000012}", 10.015, 50.0, 300, "TOWER");
            AddObstacle(workspace, "{0B000000-0000-0000-0000-000000000013}", 10.03, 50.0, 350, "TOWER");

            AggregateWithinOneNauticalMile(workspace);

            IFeatureWorkspace stored = TestStore.Reopen(gdb);
            Assert.Equal(2, stored.OpenFeatureClass("ObstacleGroup").FeatureCount(null));
            ITable associations = stored.OpenTable("ObstacleAssociation");
            Assert.Equal(3, associations.RowCount(null));
        }

        [Fact]
        public void AggregateObstacles_GivesANewGroupZValuesInAZAwareGroupClass()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "obst.gdb");
            IFeatureWorkspace workspace = MakeStore(gdb);
            // The group class is Z-aware (as every class of the test store); the obstacle's point has no Z values.
            AddObstacle(workspace, "{0B000000-0000-0000-0000-000000000021}", 10.0, 50.0, 300, "TOWER");

            AggregateWithinOneNauticalMile(workspace);

            IFeatureClass groups = TestStore.Reopen(gdb).OpenFeatureClass("ObstacleGroup");
            Assert.Equal(1, groups.FeatureCount(null));
            IPoint group = (IPoint)groups.GetFeature(1).Shape;
            Assert.True(((IZAware)group).ZAware);
            Assert.Equal(0.0, group.Z);
        }

        [Fact]
        public void AggregateObstacles_RemovesTheAssociationsOfAGroupWhoseObstacleIsGone()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "obst.gdb");
            IFeatureWorkspace workspace = MakeStore(gdb);
            // Two towers 20 NM apart, each a group of its own; the second is then removed and the groups made again.
            AddObstacle(workspace, "{0B000000-0000-0000-0000-000000000031}", 10.0, 50.0, 300, "TOWER");
            AddObstacle(workspace, "{0B000000-0000-0000-0000-000000000032}", 10.5, 50.0, 400, "TOWER");
            AggregateWithinOneNauticalMile(workspace);
            workspace.OpenFeatureClass("Obstacle").GetFeature(2).Delete();

            AggregateWithinOneNauticalMile(workspace);

            IFeatureWorkspace stored = TestStore.Reopen(gdb);
            Assert.Equal(1, stored.OpenFeatureClass("ObstacleGroup").FeatureCount(null));
            Assert.Equal(1, stored.OpenTable("ObstacleAssociation").RowCount(null));
        }

        [Fact]
        public void AggregateWindmills_GroupsAClusterIntoAnAreaAndALoneWindmillIntoAPoint()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "mills.gdb");
            IFeatureWorkspace workspace = MakeStore(gdb);
            workspace.CreateTable("ObstacleGroupAreaAssoc", workspace.OpenTable("ObstacleAssociation").Fields, null, null, "");
            IFeatureClass builtUp = TestStore.Create(Path.Combine(Path.GetDirectoryName(gdb), "builtup.gdb"), "BuiltUp:polygon:").OpenFeatureClass("BuiltUp");
            IFeature town = builtUp.CreateFeature();
            town.Shape = TestStore.Polygon(10.95, 49.95, 11.05, 49.95, 11.05, 50.05, 10.95, 50.05);
            town.Store();
            // Three windmills about 0.8 NM apart, one alone 20 NM away, one alone in a town; left out: a windmill under
            // 201 and a tower among the three.
            AddObstacle(workspace, "{0C000000-0000-0000-0000-000000000001}", 10.0, 50.0, 300, "WINDMILL");
            AddObstacle(workspace, "{0C000000-0000-0000-0000-000000000002}", 10.02, 50.0, 320, "WINDMILL");
            AddObstacle(workspace, "{0C000000-0000-0000-0000-000000000003}", 10.01, 50.012, 310, "WINDMILL");
            AddObstacle(workspace, "{0C000000-0000-0000-0000-000000000004}", 10.5, 50.0, 400, "WINDMILL");
            AddObstacle(workspace, "{0C000000-0000-0000-0000-000000000005}", 11.0, 50.0, 250, "WINDMILL");
            AddObstacle(workspace, "{0C000000-0000-0000-0000-000000000006}", 10.005, 50.005, 150, "WINDMILL");
            AddObstacle(workspace, "{0C000000-0000-0000-0000-000000000007}", 10.015, 50.005, 350, "TOWER");

            AggregateWindmillEngine engine = new AggregateWindmillEngine();
            Assert.Equal("", engine.Initialize((IWorkspace)workspace));
            // A search radius of 1 NM; a group of more than 1 square mile is an area.
            string message = engine.AggregateObstacles(null, builtUp, 1, esriUnits.esriNauticalMiles, 1, esriUnits.esriMiles, "VFR-1",
                new ToolResultStatisticCollectionClass(), new ESRI.ArcGIS.Display.CancelTrackerClass());
            Assert.Equal("", message);

            IFeatureWorkspace stored = TestStore.Reopen(gdb);
            IFeatureClass areas = stored.OpenFeatureClass("ObstacleGroupArea");
            Assert.Equal(1, areas.FeatureCount(null));
            IFeature area = areas.GetFeature(1);
            Assert.Equal(320.0, area.get_Value(areas.FindField("HEIGHT1_VAL")));
            Assert.Equal(310.0, area.get_Value(areas.FindField("HEIGHT2_VAL")));
            Assert.True(System.Convert.ToBoolean(area.get_Value(areas.FindField("WINDTURBINE_CODE"))));
            ITable areaMembers = stored.OpenTable("ObstacleGroupAreaAssoc");
            Assert.Equal(3, areaMembers.RowCount(null));
            Assert.Equal(GroupOf(areaMembers, "{0C000000-0000-0000-0000-000000000001}"), GroupOf(areaMembers, "{0C000000-0000-0000-0000-000000000002}"));
            Assert.Equal(GroupOf(areaMembers, "{0C000000-0000-0000-0000-000000000001}"), GroupOf(areaMembers, "{0C000000-0000-0000-0000-000000000003}"));

            // The lone windmill is a point group; the one in the town is dropped.
            IFeatureClass points = stored.OpenFeatureClass("ObstacleGroup");
            Assert.Equal(1, points.FeatureCount(null));
            Assert.Equal(400.0, points.GetFeature(1).get_Value(points.FindField("HEIGHT1_VAL")));
            ITable pointMembers = stored.OpenTable("ObstacleAssociation");
            Assert.Equal(1, pointMembers.RowCount(null));
            GroupOf(pointMembers, "{0C000000-0000-0000-0000-000000000004}");
        }

        [Fact]
        public void AggregateWindmills_TakesTheMinimumAreaInSquareKilometres()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "mills.gdb");
            IFeatureWorkspace workspace = MakeStore(gdb);
            workspace.CreateTable("ObstacleGroupAreaAssoc", workspace.OpenTable("ObstacleAssociation").Fields, null, null, "");
            // The cluster of three covers between 1.4 and 1.5 square miles, more than 3 square kilometres (1.16 square
            // miles), so it is an area.
            AddObstacle(workspace, "{0C000000-0000-0000-0000-000000000001}", 10.0, 50.0, 300, "WINDMILL");
            AddObstacle(workspace, "{0C000000-0000-0000-0000-000000000002}", 10.02, 50.0, 320, "WINDMILL");
            AddObstacle(workspace, "{0C000000-0000-0000-0000-000000000003}", 10.01, 50.012, 310, "WINDMILL");

            AggregateWindmillEngine engine = new AggregateWindmillEngine();
            Assert.Equal("", engine.Initialize((IWorkspace)workspace));
            string message = engine.AggregateObstacles(null, null, 1, esriUnits.esriNauticalMiles, 3, esriUnits.esriKilometers, "VFR-1",
                new ToolResultStatisticCollectionClass(), new ESRI.ArcGIS.Display.CancelTrackerClass());
            Assert.Equal("", message);

            IFeatureWorkspace stored = TestStore.Reopen(gdb);
            Assert.Equal(1, stored.OpenFeatureClass("ObstacleGroupArea").FeatureCount(null));
            Assert.Equal(0, stored.OpenFeatureClass("ObstacleGroup").FeatureCount(null));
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
