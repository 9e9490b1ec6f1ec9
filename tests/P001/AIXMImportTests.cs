/*
 * Checks the AIXM 4.5 and 5.1 importers end to end, each against a geodatabase made fresh from the
 * AisClasses schema, and checks how the 5.1 geometry creator draws arcs. Each import test creates
 * a new directory and geodatabase, calls Execute with the geodatabase path, the message path, a
 * log path and a table list, then reads the result through a workspace reopened from the same
 * path. Rows are looked up by where clauses through Single, Row, Count and Value, which
 * AIXMImportRuleTests also reaches through a static import. Single and Row fail unless exactly one
 * row matches, so every lookup also checks for duplicates.
 */
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.AIXM;
using Xunit;

namespace Tests.P001
{
    public class AIXMImportTests
    {
        /// <summary>
        /// Each entry gives a class name, its kind (point, polyline, polygon or table) and its
        /// comma-separated fields for TestStore.Create. A field may carry '=' and a one-letter
        /// type. GFID and CLIENTKEY_ID, which the tests read, are not among the listed fields.
        /// </summary>
        internal static readonly string[] AisClasses =
        {
            "ADHP:point:SOURCE_TXT,IDENT_TXT,NAME_TXT,TYPE_CODE,ELEV_VAL=d,ELEV_UOM",
            "DesignatedPoint:point:SOURCE_TXT,IDENT_TXT,NAME_TXT,TYPE_CODE,ADHP_ID=g",
            "Airspace:polygon:SOURCE_TXT,IDENT_TXT,NAME_TXT,TYPE_CODE,DISTVERTUPPER_VAL=d,DISTVERTUPPER_UOM,DISTVERTLOWER_VAL=d,DISTVERTLOWER_UOM,DERIVED_CODE",
            "AirspaceAssociation:table:FIRSTMEMBER_ID=g,SECONDMEMBER_ID=g,OPR_CODE,NUMSEQ_VAL=i,TYPE_CODE",
            "EnrouteInformation:table:SOURCE_TXT,IDENT_TXT,NAME_TXT,LOCATIONDESIGNATOR_TXT,REMARKS_TXT",
            "ATSRoute:polyline:SOURCE_TXT,IDENT_TXT,ENROUTEINFORMATION_ID=g,STARTPOINT_ID=g,ENDPOINT_ID=g,STARTPOINTIDENT_TXT,ENDPOINTIDENT_TXT,ROUTETYPE_CODE,LEVEL_CODE,DISTVERTUPPER_VAL=d,DISTVERTUPPER_UOM,DISTVERTLOWER_VAL=d,DISTVERTLOWER_UOM,MAGTRACK_VAL=d,REVERSEMAGTRACK_VAL=d,DISTANCE_VAL=d,DISTANCE_UOM",
            "NavaidSystem:point:SOURCE_TXT,IDENT_TXT,NAME_TXT,SUBTYPE_CODE=i",
            "NavaidComponent:point:SOURCE_TXT,IDENT_TXT,NAME_TXT,TYPE_CODE,SUBTYPE_CODE=i,FREQUENCY_VAL=d,FREQUENCY_UOM,CHANNEL_TXT,MAGNETICVARIATION_VAL=d,ELEV_VAL=d,ELEV_UOM",
            "NavaidAssociation:table:NAVAIDSYSTEM_ID=g,NAVAIDCOMPONENT_ID=g",
            "Timesheet:table:TIMETABLE_ID=g,TIMEREFERENCE_CODE,DAY_CODE,STARTTIME_TXT,ENDTIME_TXT",
            "ADHPSurfaceArea:polygon:SOURCE_TXT,ADHP_ID=g,DESIGNATOR_TXT,LENGTH_VAL=d,WIDTH_VAL=d,LENGTH_UOM,SURFACECHARACTERISTIC_ID=g",
            "SurfaceCharacteristic:table:COMPOSITION_CODE,PREPARATION_CODE",
            "ADHPSurfacePoint:point:ADHPSURFACEAREA_ID=g,ADHPTHRESHOLD_ID=g,ELEV_VAL=d,ELEV_UOM",
            "ADHPThreshold:point:SOURCE_TXT,ADHPSURFACEAREA_ID=g,DESIGNATOR_TXT,TRUEBEARING_VAL=d,MAGNETICBEARING_VAL=d,TDZELEV_VAL=d,TDZELEV_UOM",
            "Obstacle:point:SOURCE_TXT,NAME_TXT,DESCRTYPE_TXT,GROUP_CODE=h,LIGHTED_CODE=h,LIGHTINGDESCR_TXT,ELEV_VAL=d,HEIGHT_VAL=d,DISTVERT_UOM,LAT_TXT,LONG_TXT",
            "Unit:table:NAME_TXT,TYPE_CODE,ADHP_ID=g",
            "Service:point:NAME_TXT,TYPE_CODE,UNIT_ID=g",
            "Frequency:table:SERVICE_ID=g,FREQTRANS_VAL=d,FREQUENCY_UOM",
            "CallSign:table:FREQUENCY_ID=g,CALLSIGN_TXT,LANGUAGE_CODE",
            "ADHPUsageLim:table:ADHP_ID=g,LIMITATION_CODE",
            "ADHPUsageCond:table:ADHPUSAGELIM_ID=g,AIRCRAFTCHARACTERISTIC_ID=g,FLIGHTCHARACTERISTIC_ID=g",
            "AircraftCharacteristic:table:TYPE_CODE,ENGINE_CODE",
            "FlightCharacteristic:table:RULE_CODE"
        };

        /// <summary>
        /// Imports aixm45.xml as a plain insert, then checks one row of each kind, the keys that
        /// link the rows and the log summary.
        /// </summary>
        [Fact]
        public void AIXM45Import_WritesFeaturesGeometryKeysAndLog()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "ais.gdb");
            TestStore.Create(gdb, AisClasses);
            string log = Path.Combine(dir, "import.txt");

            // A null table list asks for no update run, unlike the RUN_AS_UPDATE list in the 5.1
            // test, so the rows go into the empty classes as new rows.
            Assert.True(new AIXM45Importer().Execute(gdb, Path.Combine(TestStore.DataDirectory(), "aixm45.xml"), log, null));

            // The workspace is reopened from the path, so the reads go through a new workspace on
            // what the importer wrote.
            IFeatureWorkspace workspace = TestStore.Reopen(gdb);
            IFeature airport = Single(workspace.OpenFeatureClass("ADHP"));
            Assert.Equal("EADD", Value(airport, "IDENT_TXT"));
            Assert.Equal("Aerodrome", Value(airport, "TYPE_CODE"));
            // The 4.5 client key is a uid prefix followed by the ident, here AhpUid and EADD. The
            // 5.1 test checks instead the GFID taken from the message's uuid.
            Assert.Equal("AhpUid:EADD", Value(airport, "CLIENTKEY_ID"));
            IPoint location = (IPoint)airport.Shape;
            // X is longitude and Y latitude, each compared to six decimals.
            Assert.Equal(-32.0, location.X, 6);
            Assert.Equal(52.2, location.Y, 6);

            IRow point = Row(workspace, "DesignatedPoint", "IDENT_TXT = 'ABLAN'");
            // A reference between features is written as the referenced row's GFID, so the
            // designated point's ADHP_ID equals the airport's GFID. The later key checks follow
            // the same pattern.
            Assert.Equal(Value(airport, "GFID"), Value(point, "ADHP_ID"));

            IFeature airspace = (IFeature)Row(workspace, "Airspace", "IDENT_TXT = 'EADD CTR'");
            Assert.Equal("2500", Value(airspace, "DISTVERTUPPER_VAL"));
            IEnvelope extent = airspace.Shape.Envelope;
            // The airspace polygon is checked only by its envelope, to three decimals: a western
            // edge at -32.25 and a northern edge near 52.3333.
            Assert.Equal(-32.25, extent.XMin, 3);
            Assert.Equal(52.3333, extent.YMax, 3);

            // The route's two segments join its points; the one ending at the VOR names the VOR's component.
            IRow route = Row(workspace, "EnrouteInformation", "IDENT_TXT = 'UN871'");
            IRow vor = Row(workspace, "NavaidComponent", "SUBTYPE_CODE = 3");
            IFeature segment = (IFeature)Row(workspace, "ATSRoute", "STARTPOINTIDENT_TXT = 'ABLAN'");
            Assert.Equal(Value(route, "GFID"), Value(segment, "ENROUTEINFORMATION_ID"));
            Assert.Equal(Value(point, "GFID"), Value(segment, "STARTPOINT_ID"));
            Assert.Equal(Value(vor, "GFID"), Value(segment, "ENDPOINT_ID"));
            Assert.Equal(-31.6667, segment.Shape.Envelope.XMin, 3);
            Assert.Equal(2, Count(workspace, "ATSRoute", "ENROUTEINFORMATION_ID = '" + Value(route, "GFID") + "'"));

            // The VOR/DME pair is one navaid system associated with both; the VOR's timesheet is a row of its own.
            IRow system = Row(workspace, "NavaidSystem", "IDENT_TXT = 'DON'");
            Assert.Equal(2, Count(workspace, "NavaidAssociation", "NAVAIDSYSTEM_ID = '" + Value(system, "GFID") + "'"));
            Assert.Equal("06:00", Value(Row(workspace, "Timesheet", "TIMETABLE_ID = '" + Value(vor, "GFID") + "'"), "STARTTIME_TXT"));

            // The runway of the airport with its two directions, and the obstacle (lighted: Y gives 1).
            IRow runway = Row(workspace, "ADHPSurfaceArea", "DESIGNATOR_TXT = '09/27'");
            Assert.Equal(Value(airport, "GFID"), Value(runway, "ADHP_ID"));
            Assert.Equal(2, Count(workspace, "ADHPThreshold", "ADHPSURFACEAREA_ID = '" + Value(runway, "GFID") + "'"));
            IRow obstacle = Row(workspace, "Obstacle", "NAME_TXT = 'DONLON MAST'");
            Assert.Equal("420", Value(obstacle, "HEIGHT_VAL"));
            Assert.Equal("FT", Value(obstacle, "DISTVERT_UOM"));
            Assert.Equal("1", Value(obstacle, "LIGHTED_CODE"));

            // The log must hold the summary line with the table count and must not hold the error
            // section header. An import that returns true but logs errors therefore still fails
            // here.
            string text = File.ReadAllText(log);
            Assert.Contains("25 tables imported.", text);
            Assert.DoesNotContain("had the following errors", text);
        }

        /// <summary>
        /// A log file already at the path must not make Execute fail. Afterwards the only check is
        /// that the new summary line is in the file.
        /// </summary>
        [Fact]
        public void AIXM45Import_WritesItsLogOverAnExistingLogFile()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "ais.gdb");
            TestStore.Create(gdb, AisClasses);
            string log = Path.Combine(dir, "import.txt");
            File.WriteAllText(log, "an earlier run");

            Assert.True(new AIXM45Importer().Execute(gdb, Path.Combine(TestStore.DataDirectory(), "aixm45.xml"), log, null));

            Assert.Contains("25 tables imported.", File.ReadAllText(log));
        }

        /// <summary>
        /// Imports aixm51.xml once as an insert, then twice with RUN_AS_UPDATE. The first update
        /// uses the same message and must restore a changed value in the same row without adding
        /// rows. The second uses a copy without one navaid equipment element and must remove that
        /// association.
        /// </summary>
        [Fact]
        public void AIXM51Import_InsertsThenRunAsUpdateUpdatesTheSameRows()
        {
            string dir = TestStore.NewDirectory();
            string gdb = Path.Combine(dir, "ais.gdb");
            TestStore.Create(gdb, AisClasses);
            string message = Path.Combine(TestStore.DataDirectory(), "aixm51.xml");

            Assert.True(new AIXM51Importer().Execute(gdb, message, Path.Combine(dir, "insert.txt"), null));

            IFeatureWorkspace workspace = TestStore.Reopen(gdb);
            IFeature airport = Single(workspace.OpenFeatureClass("ADHP"));
            // 5.1 keys come from the message's uuids, written upper-case in braces:
            // urn:uuid:5b2e9a10-1c3d-4e5f-8a9b-0c1d2e3f4a03 in the message becomes the row keyed
            // {5B2E9A10-1C3D-4E5F-8A9B-0C1D2E3F4A03}.
            Assert.Equal("{1B54B2D6-A5FF-4E57-94C2-F4047A381C64}", Value(airport, "GFID"));
            // The 5.1 type code keeps the message's lower-case value, where the 4.5 import gives
            // Aerodrome.
            Assert.Equal("aerodrome", Value(airport, "TYPE_CODE"));
            Assert.Equal("FT", Value(airport, "ELEV_UOM"));
            Assert.Equal(-32.0, ((IPoint)airport.Shape).X, 6);
            Assert.Equal(52.2, ((IPoint)airport.Shape).Y, 6);
            Assert.Equal(Value(airport, "GFID"), Value(Row(workspace, "DesignatedPoint", "IDENT_TXT = 'ABLAN'"), "ADHP_ID"));
            IFeature airspace = Single(workspace.OpenFeatureClass("Airspace"));
            Assert.Equal(-31.75, airspace.Shape.Envelope.XMax, 3);
            Assert.Equal("FT", Value(airspace, "DISTVERTUPPER_UOM"));

            // The features' references become keys: segments of the route, the runway of the airport, directions of the runway.
            Assert.Equal(2, Count(workspace, "ATSRoute", "ENROUTEINFORMATION_ID = '{5B2E9A10-1C3D-4E5F-8A9B-0C1D2E3F4A05}'"));
            IRow runway = Row(workspace, "ADHPSurfaceArea", "ADHP_ID = '{1B54B2D6-A5FF-4E57-94C2-F4047A381C64}'");
            Assert.Equal(2, Count(workspace, "ADHPThreshold", "ADHPSURFACEAREA_ID = '" + Value(runway, "GFID") + "'"));
            // The navaid's type is its subtype (VOR_DME gives 6) and its equipment rows associate it with the VOR and DME.
            IRow system = Row(workspace, "NavaidSystem", "IDENT_TXT = 'DON'");
            Assert.Equal("6", Value(system, "SUBTYPE_CODE"));
            Assert.Equal("3", Value(Row(workspace, "NavaidComponent", "GFID = '{5B2E9A10-1C3D-4E5F-8A9B-0C1D2E3F4A02}'"), "SUBTYPE_CODE"));
            Assert.Equal(1, Count(workspace, "NavaidAssociation", "NAVAIDSYSTEM_ID = '" + Value(system, "GFID") + "' AND NAVAIDCOMPONENT_ID = '{5B2E9A10-1C3D-4E5F-8A9B-0C1D2E3F4A03}'"));
            // Embedded elements become rows: the VOR's timesheet, the runway's surface (which the runway names).
            Assert.Equal("20:00", Value(Row(workspace, "Timesheet", "TIMETABLE_ID = '{5B2E9A10-1C3D-4E5F-8A9B-0C1D2E3F4A02}'"), "ENDTIME_TXT"));
            Assert.Equal("ASPH", Value(Row(workspace, "SurfaceCharacteristic", "GFID = '" + Value(runway, "SURFACECHARACTERISTIC_ID") + "'"), "COMPOSITION_CODE"));
            IRow obstacle = Row(workspace, "Obstacle", "NAME_TXT = 'DONLON MAST'");
            Assert.Equal("1", Value(obstacle, "LIGHTED_CODE"));
            Assert.Equal("FT", Value(obstacle, "DISTVERT_UOM"));
            // These are the classes the update run writes to. Their row counts before the update
            // are compared with the counts after it, to show that the update matched existing rows
            // instead of inserting new ones.
            string[] updated = { "ATSRoute", "EnrouteInformation", "NavaidSystem", "NavaidComponent", "NavaidAssociation", "Timesheet", "ADHPSurfaceArea", "SurfaceCharacteristic", "ADHPThreshold", "ADHPSurfacePoint", "Obstacle" };
            int[] counts = updated.Select(name => Count(workspace, name, "")).ToArray();

            // The stored name is changed; the baseline imported again as an update restores it in the same row.
            IFeature renamed = Single(workspace.OpenFeatureClass("ADHP"));
            // The name is changed and stored, and the workspace is saved before the importer opens
            // the same geodatabase by its path.
            renamed.set_Value(renamed.Fields.FindField("NAME_TXT"), "OLD NAME");
            renamed.Store();
            ESRI.ArcGIS.Geodatabase.GdbStore.Save(workspace);
            // A table list whose entry is RUN_AS_UPDATE makes the import update the rows already
            // keyed by the message's uuids, as the unchanged OID and row counts below show.
            ESRI.Production.Engine.IBSTRArray tables = new ESRI.Production.Engine.BSTRArrayClass();
            tables.Add("RUN_AS_UPDATE");

            Assert.True(new AIXM51Importer().Execute(gdb, message, Path.Combine(dir, "update.txt"), tables));

            IFeatureWorkspace reopened = TestStore.Reopen(gdb);
            IFeature renamedBack = Single(reopened.OpenFeatureClass("ADHP"));
            // An unchanged OID shows the row was updated in place, not deleted and inserted again.
            Assert.Equal(airport.OID, renamedBack.OID);
            Assert.Equal("DONLON", Value(renamedBack, "NAME_TXT"));
            Assert.Equal(counts, updated.Select(name => Count(reopened, name, "")).ToArray());

            // An update whose navaid no longer names the DME leaves the system its VOR row only.
            string withoutDme = Path.Combine(dir, "withoutdme.xml");
            // Removes the NC2 navaid equipment element, which points at the DME's uuid. The rest
            // of the message is unchanged, so only the association from the system to that
            // component should go.
            File.WriteAllText(withoutDme, File.ReadAllText(message).Replace("<aixm:navaidEquipment><aixm:NavaidComponent gml:id=\"NC2\"><aixm:theNavaidEquipment xlink:href=\"urn:uuid:5b2e9a10-1c3d-4e5f-8a9b-0c1d2e3f4a03\"/></aixm:NavaidComponent></aixm:navaidEquipment>", ""));
            Assert.True(new AIXM51Importer().Execute(gdb, withoutDme, Path.Combine(dir, "update2.txt"), tables));

            reopened = TestStore.Reopen(gdb);
            // The system keeps its VOR association, no association names the DME, and the table
            // holds one row in all. So the update deleted the stale association instead of merely
            // skipping it.
            Assert.Equal(1, Count(reopened, "NavaidAssociation", "NAVAIDSYSTEM_ID = '" + Value(system, "GFID") + "' AND NAVAIDCOMPONENT_ID = '{5B2E9A10-1C3D-4E5F-8A9B-0C1D2E3F4A02}'"));
            Assert.Equal(0, Count(reopened, "NavaidAssociation", "NAVAIDCOMPONENT_ID = '{5B2E9A10-1C3D-4E5F-8A9B-0C1D2E3F4A03}'"));
            Assert.Equal(1, Count(reopened, "NavaidAssociation", ""));
        }

        [Fact]
        public void AIXM51Geometry_DrawsAnArcThatIsOnePieceOfABoundaryTheSameWayRoundAsALoneArc()
        {
            // An arc from 0 to 90 degrees around 10 E 50 N with a radius of 10 km, in lon-lat order (CRS84, so no flip);
            // alone it makes a sector, and as one piece of a boundary it is closed by a line from its end at the east
            // through the centre back to its start at the north; both enclose the same area.
            ESRI.ArcGIS.StandIn.ComObjectRelease.Install();
            // This is the GML 3.2 namespace; the namespaces dictionary passed with each element is
            // empty.
            System.Xml.Linq.XNamespace gml = "http://www.opengis.net/gml/3.2";
            var namespaces = new System.Collections.Generic.Dictionary<string, string>();
            System.Xml.Linq.XElement arc = new System.Xml.Linq.XElement(gml + "ArcByCenterPoint",
                new System.Xml.Linq.XElement(gml + "pos", "10 50"),
                new System.Xml.Linq.XElement(gml + "radius", new System.Xml.Linq.XAttribute("uom", "KM"), "10"),
                new System.Xml.Linq.XElement(gml + "startAngle", new System.Xml.Linq.XAttribute("uom", "deg"), "0"),
                new System.Xml.Linq.XElement(gml + "endAngle", new System.Xml.Linq.XAttribute("uom", "deg"), "90"));
            // The string starts at the arc's end, 10 km east of the centre: 0.13975 degrees of
            // longitude at 50 N, from 10 / (111.32 × cos 50°) ≈ 10 / 71.56. It goes through the
            // centre to the arc's start, 10 km north: 0.08993 degrees of latitude, about 10 /
            // 111.2.
            System.Xml.Linq.XElement closing = new System.Xml.Linq.XElement(gml + "GeodesicString",
                new System.Xml.Linq.XElement(gml + "posList", "10.13975 50 10 50 10 50.08993"));
            // Both creators get WGS 84 and metres, while the arc gives its radius in kilometres
            // through its uom attribute.
            ISpatialReference wgs84 = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            ILinearUnit metre = (ILinearUnit)new SpatialReferenceEnvironmentClass().CreateUnit((int)esriSRUnitType.esriSRUnit_Meter);

            // The lone arc is drawn into one polygon and the arc with its closing string into
            // another. Both are closed so that their areas can be compared.
            IPointCollection sector = new PolygonClass();
            new AIXM51GeometryCreator(wgs84, metre).GetSegmentCollection(
                new System.Collections.Generic.List<AIXM_51_Geometry> { new AIXM_51_Geometry(arc, namespaces, false, 2) }, sector, true);
            IPointCollection boundary = new PolygonClass();
            new AIXM51GeometryCreator(wgs84, metre).GetSegmentCollection(
                new System.Collections.Generic.List<AIXM_51_Geometry> { new AIXM_51_Geometry(arc, namespaces, false, 2), new AIXM_51_Geometry(closing, namespaces, false, 2) }, boundary, true);
            ((IPolygon)sector).Close();
            ((IPolygon)boundary).Close();

            // The area is taken as absolute because its sign follows the ring's direction. The
            // ratio must round to 1.0 at one decimal, so it lies within about 0.95 to 1.05. If the
            // boundary drew the arc the other way round, as three quarters of the circle, the
            // ratio would be near 3.
            double sectorArea = System.Math.Abs(((IArea)sector).Area);
            Assert.Equal(1.0, System.Math.Abs(((IArea)boundary).Area) / sectorArea, 1);
        }

        /// <summary>
        /// Searches the whole class with no filter, fails unless it holds exactly one feature, and
        /// returns that feature.
        /// </summary>
        internal static IFeature Single(IFeatureClass featureClass)
        {
            IFeatureCursor cursor = featureClass.Search(null, false);
            IFeature feature = cursor.NextFeature();
            Assert.NotNull(feature);
            Assert.Null(cursor.NextFeature());
            return feature;
        }

        /// <summary>The one row of the table that the where clause selects.</summary>
        internal static IRow Row(IFeatureWorkspace workspace, string table, string where)
        {
            IQueryFilter filter = new QueryFilterClass();
            filter.WhereClause = where;
            // The second NextRow must be null, so a clause that matches several rows fails the
            // test instead of quietly taking the first.
            ICursor cursor = workspace.OpenTable(table).Search(filter, false);
            IRow row = cursor.NextRow();
            Assert.NotNull(row);
            Assert.Null(cursor.NextRow());
            return row;
        }

        /// <summary>
        /// Counts the rows the where clause selects; the tests pass an empty clause to count a
        /// whole table.
        /// </summary>
        internal static int Count(IFeatureWorkspace workspace, string table, string where)
        {
            IQueryFilter filter = new QueryFilterClass();
            filter.WhereClause = where;
            return workspace.OpenTable(table).RowCount(filter);
        }

        /// <summary>
        /// Every field value is turned into text with Convert.ToString, which uses the current
        /// culture and gives an empty string for null or DBNull. Numbers are therefore compared as
        /// text, such as 2500 or 110.3.
        /// </summary>
        internal static string Value(IRow row, string field)
        {
            return System.Convert.ToString(row.get_Value(row.Fields.FindField(field)));
        }
    }
}
