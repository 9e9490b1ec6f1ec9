/*
 * Runs three engine classes against small file geodatabases made by TestStore and checks what each
 * one writes back. Each test builds a new store with the classes and fields its engine reads, adds
 * features, runs the engine with a tracker from Cancel, and then reads the output classes. The
 * airspace test runs its engine twice on one store, so the second run works on what the first left
 * behind. The Lines helper reads the master lines after each of those runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX;
using ESRI.Production.Aeronautical.Engine.Cartographic;
using ESRI.Production.Engine;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// The engine's public classes that nothing in the program calls, called as an outside program would: changeover
    /// points placed along their route by distance; special-use airspace border lines linked to their master lines and
    /// renewed for a moved airspace; a line cut back from its end point by the size of the point's marker.
    /// </summary>
    public class LibraryEngineTests
    {
        /// <summary>
        /// Makes a new tracker for each engine call, with a step progressor set on it.
        /// </summary>
        private static ITrackCancel Cancel()
        {
            ITrackCancel cancel = new CancelTrackerClass();
            cancel.Progressor = new StepProgressorClass();
            return cancel;
        }

        [Fact]
        public void CreateChangeovers_PlacesThePointByItsDistanceFromTheRoutesStart()
        {
            string dir = TestStore.NewDirectory();
            // Each spec gives a class name, its kind and its fields. ChangeOver starts empty and
            // is where the engine's result is read from.
            IFeatureWorkspace ws = TestStore.Create(Path.Combine(dir, "routes.gdb"),
                "ATSRoute:polyline:ENROUTEINFORMATION_ID,COPDIST_VAL=d,MAGTRACK_VAL=d,DISTLENCOP_UOM,LENGTH_VAL=d,IDENT_TXT,STARTPOINT_ID,ENDPOINT_ID,TRUETRACK_VAL=d,ROUTETYPE_CODE",
                "EnrouteInformation:table:DISTANCE_VAL=d",
                "DesignatedPoint:point:",
                "ChangeOver:point:CARTOANGLE_VAL=d,DISTANCE1_VAL=d,DISTANCE2_VAL=d,ATSROUTE_ID");
            // The routes refer to points and to the enroute information by these GFIDs through
            // STARTPOINT_ID, ENDPOINT_ID and ENROUTEINFORMATION_ID.
            const string p1 = "{55555555-0000-0000-0000-000000000001}", p2 = "{55555555-0000-0000-0000-000000000002}",
                p3 = "{55555555-0000-0000-0000-000000000003}", info = "{66666666-0000-0000-0000-000000000001}";
            TestStore.Add(ws, "DesignatedPoint", TestStore.Point(0, 0), "GFID", p1);
            TestStore.Add(ws, "DesignatedPoint", TestStore.Point(4, 0), "GFID", p2);
            TestStore.Add(ws, "DesignatedPoint", TestStore.Point(10, 0), "GFID", p3);
            // DISTANCE_VAL 100 is the sum of the segment lengths, 40 + 60. The expected
            // DISTANCE2_VAL of 55 is 100 − 45.
            TestStore.Add(ws, "EnrouteInformation", null, "GFID", info, "DISTANCE_VAL", 100.0);
            // Two segments of UN1 (40 and 60 NM) under one enroute information, the changeover 45 NM from P1; the second
            // segment is drawn from its end point back to its start.
            TestStore.Add(ws, "ATSRoute", TestStore.Line(0, 0, 4, 0), "IDENT_TXT", "UN1", "ROUTETYPE_CODE", "CONV", "ENROUTEINFORMATION_ID", info,
                "STARTPOINT_ID", p1, "ENDPOINT_ID", p2, "LENGTH_VAL", 40.0, "COPDIST_VAL", 45.0, "TRUETRACK_VAL", 90.0);
            TestStore.Add(ws, "ATSRoute", TestStore.Line(10, 0, 4, 0), "IDENT_TXT", "UN1", "ROUTETYPE_CODE", "CONV", "ENROUTEINFORMATION_ID", info,
                "STARTPOINT_ID", p2, "ENDPOINT_ID", p3, "LENGTH_VAL", 60.0, "COPDIST_VAL", 45.0, "TRUETRACK_VAL", 90.0);
            // A null filter selects both route features for the engine.
            ISelectionSet routes = ws.OpenFeatureClass("ATSRoute").Select(null, esriSelectionType.esriSelectionTypeIDSet,
                esriSelectionOption.esriSelectionOptionNormal, null);

            Assert.True(new ChangeoverPointEngine().CreateChangeovers(routes, Cancel()));

            IFeatureClass changeovers = ws.OpenFeatureClass("ChangeOver");
            // Both segments share one enroute information, and only one changeover is expected for
            // them.
            Assert.Equal(1, changeovers.FeatureCount(null));
            // Object id 1 is the first feature in the new class.
            IFeature changeover = changeovers.GetFeature(1);
            // ATSROUTE_ID holds the enroute information's GFID, not a route's.
            Assert.Equal(info, changeover.get_Value(changeovers.FindField("ATSROUTE_ID")));
            Assert.Equal(45.0, changeover.get_Value(changeovers.FindField("DISTANCE1_VAL")));
            Assert.Equal(55.0, changeover.get_Value(changeovers.FindField("DISTANCE2_VAL")));
            // At 45 NM from P1 the first 40 NM segment (x 0 to 4) is used up, leaving 5 NM into
            // the 60 NM segment. That is 5/60 of its 6 map units, 0.5, so the point sits at x 4 +
            // 0.5 = 4.5 on the line from P2.
            Assert.Equal(4.5, ((IPoint)changeover.Shape).X, 6);
            Assert.Equal(0, ((IPoint)changeover.Shape).Y, 6);
        }

        /// <summary>Each master line's GFID and the west edge of its shape.</summary>
        private static List<(string Gfid, double West)> Lines(IFeatureClass lines)
        {
            // Rounding XMin to 6 places lets callers compare it exactly with 0 or 5.5.
            List<(string, double)> found = new List<(string, double)>();
            IFeatureCursor cursor = lines.Search(null, false);
            for (IFeature line = cursor.NextFeature(); line != null; line = cursor.NextFeature())
                found.Add(((string)line.get_Value(lines.FindField("GFID")), Math.Round(line.Shape.Envelope.XMin, 6)));
            return found;
        }

        [Fact]
        public void CreateMultipleSUAs_LinksEachBorderLineAndReplacesTheLineOfAMovedAirspace()
        {
            string dir = TestStore.NewDirectory();
            // AirspaceLine_C rows point to their AirspaceLine by MASTER_ID. PCAT_INSTANCE holds
            // the chart that the engine is given.
            IFeatureWorkspace ws = TestStore.Create(Path.Combine(dir, "sua.gdb"),
                "Airspace:polygon:NAME_TXT,TYPE_CODE",
                "AirspaceLine:polyline:MAPID_TXT,SOURCE_TXT",
                "AirspaceLine_C:polyline:MAPID_TXT,SOURCE_TXT,MASTER_ID=g,CARTOMODIFIED_CODE=i,AirspaceLine_C_SUA_Id=i",
                "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH,MAPSCALE=d,REFERENCESCALE=d");
            TestStore.Add(ws, "Airspace", TestStore.Polygon(0, 50, 0, 51, 1, 51, 1, 50), "NAME_TXT", "R-2501", "TYPE_CODE", "R");
            int moved = TestStore.Add(ws, "Airspace", TestStore.Polygon(5, 50, 5, 51, 6, 51, 6, 50), "NAME_TXT", "R-4808", "TYPE_CODE", "R");
            // The chart covers x −1 to 8 and y 49 to 52, which takes in both airspaces before and
            // after the move.
            TestStore.Add(ws, "PCAT_INSTANCE", TestStore.Polygon(-1, 49, -1, 52, 8, 52, 8, 49), "SOLUTION", "Aeronautical", "CLASSNAME", "ENR",
                "SERIESNAME", "Low", "PRODUCTNAME", "L-1", "INSTANCENAME", "L-1A", "PATH", "ENR::Low::L-1::L-1A");
            IFeatureClass airspace = ws.OpenFeatureClass("Airspace"), lines = ws.OpenFeatureClass("AirspaceLine"),
                cartoLines = ws.OpenFeatureClass("AirspaceLine_C");
            // The chart is looked up by the same string stored in its PATH field.
            IPCatInstance chart = (IPCatInstance)new PCatEnvironmentClass((IWorkspace)ws).GetPCatEntryByPath("ENR::Low::L-1::L-1A");
            // Kept as a lambda so that both runs use the same arguments. The last argument passes
            // each value through unchanged.
            Action run = () => new SUALineEngine().CreateMultipleSUAs(airspace, "", chart, aeroSUAFlightLevel.Both, Cancel(), n => n);

            run();
            // The line with west edge 0 belongs to R-2501, which is never moved. Its GFID is kept
            // to check that the second run leaves it in place.
            string kept = Lines(lines).Single(l => l.West == 0).Gfid;
            IFeature movedAirspace = airspace.GetFeature(moved);
            // The polygon moves 0.5 east, so its line's west edge moves from 5 to 5.5.
            movedAirspace.Shape = TestStore.Polygon(5.5, 50, 5.5, 51, 6.5, 51, 6.5, 50);
            movedAirspace.Store();
            run();

            // The unmoved airspace keeps its line; the moved one's old line and its carto line give way to new ones.
            List<(string Gfid, double West)> found = Lines(lines);
            // Only two master lines remain, so the line at 5 from before the move is gone.
            Assert.Equal(new[] { 0, 5.5 }, found.Select(l => l.West).OrderBy(x => x));
            Assert.Contains(kept, found.Select(l => l.Gfid));
            Assert.Equal(2, cartoLines.FeatureCount(null));
            foreach (var line in found)
            {
                // The GUID text is also put into the filter below.
                Assert.True(Guid.TryParse(line.Gfid, out Guid unused), line.Gfid);
                // Each master line has exactly one carto line whose MASTER_ID matches its GFID.
                Assert.Equal(1, cartoLines.FeatureCount(new QueryFilterClass { WhereClause = "MASTER_ID = '" + line.Gfid + "'" }));
            }
        }

        [Fact]
        public void ProcesLineFeatures_CutsTheLineBackFromItsPointByTheMarkerSize()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace ws = TestStore.Create(Path.Combine(dir, "lines.gdb"), "Route:polyline:CLIENT_KEY", "Waypoint:point:CLIENT_KEY");
            // The line runs north 0.2° and ends on the waypoint at (9, 50), so the cut comes off
            // that end.
            TestStore.Add(ws, "Route", TestStore.Line(9, 49.8, 9, 50), "CLIENT_KEY", "UN1");
            TestStore.Add(ws, "Waypoint", TestStore.Point(9, 50), "CLIENT_KEY", "WP1");
            IFeatureLayer routes = new FeatureLayerClass { FeatureClass = ws.OpenFeatureClass("Route") };
            IGeoFeatureLayer waypoints = new FeatureLayerClass { FeatureClass = ws.OpenFeatureClass("Waypoint") };
            // The 10-point marker size is the value the expected cut length is worked out from.
            waypoints.Renderer = new SimpleRendererClass { Symbol = new SimpleMarkerSymbolClass { Size = 10 } };
            IMap map = new MapClass();
            map.AddLayer(routes);
            map.AddLayer(waypoints);
            // 32632 is WGS 84 / UTM zone 32N, whose central meridian is 9°E, the longitude of both
            // features.
            ISpatialReference utm32N = new SpatialReferenceEnvironmentClass().CreateProjectedCoordinateSystem(32632);
            map.SpatialReference = utm32N;
            IEnvelope extent = new EnvelopeClass();
            // The extent is 100 km wide and centred on easting 500000, which gives the metres per
            // pixel in the expected value.
            extent.PutCoords(450000, 5490000, 550000, 5590000);
            ((IActiveView)map).Extent = extent;

            // Only the UN1 route is cut. The waypoint layer has an empty filter, and sizes are
            // given in millimetres.
            new LineByPassEngine().ProcesLineFeatures(map, new LineBypassFeatureLayerDefinition(routes, "CLIENT_KEY = 'UN1'"),
                new List<LineBypassFeatureLayerDefinition> { new LineBypassFeatureLayerDefinition(waypoints, "") }, false,
                LineByPassProcess.Cutline, false, Cancel(), null, esriUnits.esriMillimeters, null);

            // 10 pt on a 1024 pixel wide view of 100 km at 96 dpi is 1302 m: the line ends half of that, and 5 % more, short.
            IGeometry cut = routes.FeatureClass.GetFeature(1).ShapeCopy, point = TestStore.Point(9, 50);
            // Both shapes are projected so that the distance is in metres.
            cut.Project(utm32N);
            point.Project(utm32N);
            // 100000 / 1024 ≈ 97.66 m per pixel. 10 pt is 10 / 72 × 96 ≈ 13.33 px ≈ 1302.1 m, half
            // of that is 651.0 m, and 5 % more is about 683.6 m. Precision 0 rounds both values to
            // whole metres.
            Assert.Equal(100000.0 / 1024 * 10 / 72 * 96 / 2 * 1.05, ((IProximityOperator)point).ReturnDistance(cut), 0);
        }
    }
}
