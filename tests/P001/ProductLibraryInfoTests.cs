/*
 * Tests for ProductLibraryInfoUtility build a small product-library geodatabase through TestStore.
 * They then either read it back per map id with PopulateProductLibraryInfo or copy it into an AIS
 * workspace with MigrateProductLibraryInfo, and check the result field by field. Library builds
 * the shared fixture: a solution, class, series, product, instance and AOI chained by PARENTID,
 * plus two datasets tied to the class's product-class version by relationship rows, plus a
 * class-wide query, a series query and an exclusion. Query and Persisted turn a SQL statement or
 * any persistable object into the blob values that the QUERY and SPATIALREFERENCE fields hold.
 * Each test works in its own new directory, so no state carries between tests; some tests add rows
 * to the fixture before calling the utility.
 */
using System.IO;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.15: product-library information and migration. A chart of the library (solution, class, series, product,
    /// instance and its AOI) gives its map id, scale, rotation, spatial reference, AOI and the extraction query of each
    /// dataset (the class-wide query, overridden by one set on the chart's series, left out for an excluded dataset);
    /// migration writes the library's AOIs and extraction queries to an AIS workspace, and names a destination without
    /// them invalid. And the rule the input rests on: only a workspace holding the library's tables is read.
    /// </summary>
    public class ProductLibraryInfoTests
    {
        /// <summary>
        /// Fixed GFIDs that link the fixture's rows. PARENTID, ORIGINID and DESTINATIONID refer to
        /// them, and the CLASSVERSIONDATASETID of each query or exclusion row points at a
        /// relationship row (ToRoutes, ToNavaids, ToAll), not at a dataset.
        /// </summary>
        private const string Solution = "{11111111-0000-0000-0000-000000000001}", Class = "{11111111-0000-0000-0000-000000000002}",
            Series = "{11111111-0000-0000-0000-000000000003}", Product = "{11111111-0000-0000-0000-000000000004}",
            Instance = "{11111111-0000-0000-0000-000000000005}", Routes = "{22222222-0000-0000-0000-000000000001}",
            Navaids = "{22222222-0000-0000-0000-000000000002}", ToRoutes = "{33333333-0000-0000-0000-000000000001}",
            ToNavaids = "{33333333-0000-0000-0000-000000000002}", ToAll = "{33333333-0000-0000-0000-000000000003}",
            Utm32N = "{44444444-0000-0000-0000-000000000001}";

        /// <summary>
        /// Builds an extraction-query blob: the where clause plus each named table, saved through
        /// the statement's IPersistStream into a memory blob stream. With no table names the
        /// statement carries only the where clause, as the class-wide query does.
        /// </summary>
        private static IMemoryBlobStream Query(string where, params string[] tables)
        {
            IPLTSSQLStatement statement = new PLTSSQLStatementClass();
            statement.WhereClause = where;
            foreach (string table in tables)
                statement.AddTable(table);
            IMemoryBlobStream blob = new MemoryBlobStreamClass();
            ((IPersistStream)statement).Save((IStream)blob, 0);
            return blob;
        }

        /// <summary>The object as the library keeps it in a blob: through the host's object stream.</summary>
        private static IMemoryBlobStream Persisted(object o)
        {
            IMemoryBlobStream blob = new MemoryBlobStreamClass();
            IObjectStream stream = new ObjectStreamClass();
            // The stream has to be bound to the blob before SaveObject, since that is where
            // SaveObject writes.
            stream.Stream = (IStream)blob;
            stream.SaveObject(o);
            return blob;
        }

        /// <summary>A product library with the chart Aeronautical::ENR::Low::L-1::L-1A (in UTM zone 32N) and its AOI Main.</summary>
        private static IFeatureWorkspace Library(string path)
        {
            // Each spec reads name:kind:fields. Judging by the values the rows store, a =i, =d or
            // =b suffix marks an integer, double or blob field, and an unmarked field holds text.
            // The series, product, instance and AOI tables are named PL_ENR_..., after the class
            // ENR.
            IFeatureWorkspace library = TestStore.Create(path,
                "PL_Solution:table:NAME",
                "PL_ProductClass:table:NAME,DEFAULTDMVID,DEFAULTPCVID,GEOGRAPHICEXTENT=i,PARENTID",
                "PL_DataSet:table:NAME,DATASETTYPE=i,MODELVERSIONID",
                "PL_Relationship:table:ORIGINID,DESTINATIONID,TOOLID",
                "PL_ClassVersionQuery:table:CLASSVERSIONDATASETID,SERIESTYPEID,PRODUCTTYPEID,INSTANCETYPEID,AOITYPEID,QUERY=b",
                "PL_ExtractionQuery:table:CLASSVERSIONDATASETID,ENTRYPATH,QUERY=b",
                "PL_ExtractionExclusion:table:CLASSVERSIONDATASETID",
                "PL_SpatialReference:table:SPATIALREFERENCE=b",
                "PL_ENR_SERIES:table:NAME,PARENTID,ENTRYTYPEID",
                "PL_ENR_PRODUCT:table:NAME,PARENTID,ENTRYTYPEID",
                "PL_ENR_INSTANCE:table:NAME,PARENTID,ENTRYTYPEID,ROTATIONANGLE=d,SERIESID,SPATIALREFERENCEID",
                "PL_ENR_AOI:polygon:NAME,PARENTID,ENTRYTYPEID,REFERENCESCALE=d,SERIESID,PRODUCTID");
            // Add takes the table, a geometry (null for plain tables), then field name and value
            // pairs. GFID is set explicitly so that later rows can refer to it.
            TestStore.Add(library, "PL_Solution", null, "GFID", Solution, "NAME", "Aeronautical");
            // PCV1 is the product-class version that all three relationship rows originate from.
            // GEOGRAPHICEXTENT 1 is read back as UseGeographicExtent true by the populate test and
            // written as 1 by migration.
            TestStore.Add(library, "PL_ProductClass", null, "GFID", Class, "NAME", "ENR", "DEFAULTDMVID", "DMV1", "DEFAULTPCVID", "PCV1",
                "GEOGRAPHICEXTENT", 1, "PARENTID", Solution);
            // Low, L-1 and L-1A chain through PARENTID, which gives the chart id
            // Aeronautical::ENR::Low::L-1::L-1A.
            TestStore.Add(library, "PL_ENR_SERIES", null, "GFID", Series, "NAME", "Low", "PARENTID", Class);
            TestStore.Add(library, "PL_ENR_PRODUCT", null, "GFID", Product, "NAME", "L-1", "PARENTID", Series);
            // Rotation and the spatial-reference link are stored on the instance, while the
            // reference scale is stored on the AOI.
            TestStore.Add(library, "PL_ENR_INSTANCE", null, "GFID", Instance, "NAME", "L-1A", "PARENTID", Product, "ROTATIONANGLE", 12.5,
                "SPATIALREFERENCEID", Utm32N);
            // Projected system 32632, persisted as a blob. The populate test expects it back named
            // WGS_1984_UTM_Zone_32N, and migration writes it as wkid JSON.
            TestStore.Add(library, "PL_SpatialReference", null, "GFID", Utm32N,
                "SPATIALREFERENCE", Persisted(new SpatialReferenceEnvironmentClass().CreateProjectedCoordinateSystem(32632)));
            // Square with corners (0,0) and (10,10), so its area is 10 × 10 = 100, the value the
            // populate test checks.
            TestStore.Add(library, "PL_ENR_AOI", TestStore.Polygon(0, 0, 0, 10, 10, 10, 10, 0), "GFID", "{11111111-0000-0000-0000-000000000006}",
                "NAME", "Main", "PARENTID", Instance, "REFERENCESCALE", 250000.0);
            // Both datasets belong to DMV1, the class's default model version.
            TestStore.Add(library, "PL_DataSet", null, "GFID", Routes, "NAME", "ATSRoute", "DATASETTYPE", (int)esriDatasetType.esriDTFeatureClass, "MODELVERSIONID", "DMV1");
            TestStore.Add(library, "PL_DataSet", null, "GFID", Navaids, "NAME", "Navaid", "DATASETTYPE", (int)esriDatasetType.esriDTFeatureClass, "MODELVERSIONID", "DMV1");
            TestStore.Add(library, "PL_Relationship", null, "GFID", ToRoutes, "ORIGINID", "PCV1", "DESTINATIONID", Routes);
            TestStore.Add(library, "PL_Relationship", null, "GFID", ToNavaids, "ORIGINID", "PCV1", "DESTINATIONID", Navaids);
            // The third relationship targets the null GFID instead of a dataset; the class-wide
            // query hangs off it.
            TestStore.Add(library, "PL_Relationship", null, "GFID", ToAll, "ORIGINID", "PCV1", "DESTINATIONID", ProductLibraryInfoUtility.c_str_NullGFID);
            // Unlike the typed row in the series-type test, this row sets no series, product,
            // instance or AOI type id.
            TestStore.Add(library, "PL_ClassVersionQuery", null, "CLASSVERSIONDATASETID", ToAll, "QUERY", Query("MAPID = 'MASTER'"));
            // ENTRYPATH names the series Low by its path, and the query covers ATSRoute only.
            TestStore.Add(library, "PL_ExtractionQuery", null, "CLASSVERSIONDATASETID", ToRoutes, "ENTRYPATH", "Aeronautical::ENR::Low",
                "QUERY", Query("ROUTE_TYPE = 'LOW'", "ATSRoute"));
            // With Navaids excluded and Routes given its own series query, the populate test
            // expects exactly one query for L-1A, and the class-wide MAPID query is not among
            // them.
            TestStore.Add(library, "PL_ExtractionExclusion", null, "CLASSVERSIONDATASETID", ToNavaids);
            return library;
        }

        [Fact]
        public void PopulateProductLibraryInfo_GivesEachChartItsAreaScaleAndQueries()
        {
            // PopulateProductLibraryInfo takes the geodatabase path, not an opened workspace.
            string gdb = Path.Combine(TestStore.NewDirectory(), "library.gdb");
            Library(gdb);
            IBSTRArray mapIds = new BSTRArrayClass();
            mapIds.Add("Aeronautical::ENR::Low::L-1::L-1A");
            // L-9 is not in the library, so this id checks that an unknown chart gets its own
            // error entry beside the good one.
            mapIds.Add("Aeronautical::ENR::Low::L-9::L-9A");

            IPropertySet info = new ProductLibraryInfoUtility().PopulateProductLibraryInfo(gdb, mapIds);

            IPropertySet chart = (IPropertySet)info.GetProperty("Aeronautical::ENR::Low::L-1::L-1A");
            // An empty error string marks a chart that resolved.
            Assert.Equal("", chart.GetProperty(ProductLibraryInfoUtility.c_str_PropertyError));
            // The returned map id goes one level below the requested chart, down to its AOI Main.
            Assert.Equal("Aeronautical::ENR::Low::L-1::L-1A::Main", chart.GetProperty(ProductLibraryInfoUtility.c_str_PropertyMapID));
            Assert.Equal(250000.0, chart.GetProperty(ProductLibraryInfoUtility.c_str_PropertyReferenceScale));
            Assert.Equal(12.5, chart.GetProperty(ProductLibraryInfoUtility.c_str_PropertyRotation));
            Assert.Equal(true, chart.GetProperty(ProductLibraryInfoUtility.c_str_PropertyUseGeographicExtent));
            // The AOI polygon is checked by its area, 100, to six decimal places.
            Assert.Equal(100, ((IArea)chart.GetProperty(ProductLibraryInfoUtility.c_str_PropertyAOIGeometry)).Area, 6);
            Assert.Equal("WGS_1984_UTM_Zone_32N", ((ISpatialReference)chart.GetProperty(ProductLibraryInfoUtility.c_str_PropertySpatialReference)).Name);
            IPropertySet queries = (IPropertySet)chart.GetProperty(ProductLibraryInfoUtility.c_str_PropertyExtractionQuery);
            Assert.Equal(1, queries.Count);
            // Query keys are dataset names in upper case: ATSRoute becomes ATSROUTE.
            Assert.Equal("ROUTE_TYPE = 'LOW'", ((IPLTSSQLStatement)queries.GetProperty("ATSROUTE")).WhereClause);
            Assert.Equal("Invalid MapID", ((IPropertySet)info.GetProperty("Aeronautical::ENR::Low::L-9::L-9A")).GetProperty(ProductLibraryInfoUtility.c_str_PropertyError));
        }

        [Fact]
        public void PopulateProductLibraryInfo_StillGivesTheChartWhenAnEarlierIdNamesAClassWithoutTables()
        {
            // SID has a row in PL_ProductClass but no PL_SID_* tables. It is requested before the
            // ENR chart, so the test expects its failure to leave the later id unaffected.
            string gdb = Path.Combine(TestStore.NewDirectory(), "library.gdb");
            // A second class, SID, with no series, product, instance or AOI tables of its own.
            TestStore.Add(Library(gdb), "PL_ProductClass", null, "GFID", "{11111111-0000-0000-0000-000000000007}", "NAME", "SID",
                "DEFAULTDMVID", "DMV1", "DEFAULTPCVID", "PCV1", "GEOGRAPHICEXTENT", 1, "PARENTID", Solution);
            IBSTRArray mapIds = new BSTRArrayClass();
            mapIds.Add("Aeronautical::SID::Low::S-1::S-1A");
            mapIds.Add("Aeronautical::ENR::Low::L-1::L-1A");

            IPropertySet info = new ProductLibraryInfoUtility().PopulateProductLibraryInfo(gdb, mapIds);

            // Both ids get an entry, the failed one included.
            Assert.Equal(2, info.Count);
            Assert.Equal("Invalid MapID", ((IPropertySet)info.GetProperty("Aeronautical::SID::Low::S-1::S-1A")).GetProperty(ProductLibraryInfoUtility.c_str_PropertyError));
            IPropertySet chart = (IPropertySet)info.GetProperty("Aeronautical::ENR::Low::L-1::L-1A");
            Assert.Equal("", chart.GetProperty(ProductLibraryInfoUtility.c_str_PropertyError));
            Assert.Equal("Aeronautical::ENR::Low::L-1::L-1A::Main", chart.GetProperty(ProductLibraryInfoUtility.c_str_PropertyMapID));
        }

        [Fact]
        public void MigrateProductLibraryInfo_WritesTheAOIsAndQueriesToTheAISWorkspace()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace library = Library(Path.Combine(dir, "library.gdb"));
            // The destination holds the two classes that migration writes, with the fields the
            // assertions below read.
            IFeatureWorkspace ais = TestStore.Create(Path.Combine(dir, "ais.gdb"),
                "AIS_AOI:polygon:MapID,Rotation=d,ReferenceScale=d,SpatialRef,UseGeographicExtent=i,Tag",
                "AIS_ExtractionQuery:table:Tag,WhereClause,TableName,FromClause");

            // An empty string is the success result. Any other return is an error message, as in
            // the invalid-destination test.
            Assert.Equal("", new ProductLibraryInfoUtility().MigrateProductLibraryInfo((IWorkspace)library, (IWorkspace)ais));

            IFeatureClass aois = ais.OpenFeatureClass("AIS_AOI");
            Assert.Equal(1, aois.FeatureCount(null));
            // The only feature in the newly created class, read at object id 1.
            IFeature aoi = aois.GetFeature(1);
            // MapID is the instance path in upper case, without the AOI name.
            Assert.Equal("AERONAUTICAL::ENR::LOW::L-1::L-1A", aoi.get_Value(aois.FindField("MapID")));
            Assert.Equal(12.5, aoi.get_Value(aois.FindField("Rotation")));
            Assert.Equal(250000.0, aoi.get_Value(aois.FindField("ReferenceScale")));
            Assert.Equal(1, aoi.get_Value(aois.FindField("UseGeographicExtent")));
            // Tag joins the upper-cased class and series names with ';'. The query below carries
            // the same tag, because it comes from the series Low.
            Assert.Equal("ENR;LOW", aoi.get_Value(aois.FindField("Tag")));
            // The spatial reference is written as JSON with wkid and latestWkid both 32632.
            Assert.Equal("{\"wkid\":32632,\"latestWkid\":32632}", aoi.get_Value(aois.FindField("SpatialRef")));
            ITable queries = ais.OpenTable("AIS_ExtractionQuery");
            Assert.Equal(1, queries.RowCount(null));
            IRow query = queries.GetRow(1);
            Assert.Equal("ENR;LOW", query.get_Value(queries.FindField("Tag")));
            // TableName is upper case, while FromClause keeps the table name as given to Query
            // (ATSRoute).
            Assert.Equal("ATSROUTE", query.get_Value(queries.FindField("TableName")));
            Assert.Equal("ROUTE_TYPE = 'LOW'", query.get_Value(queries.FindField("WhereClause")));
            Assert.Equal("ATSRoute", query.get_Value(queries.FindField("FromClause")));
        }

        [Fact]
        public void MigrateProductLibraryInfo_WritesAQueryWithASeriesTypeAndAProductTypeForTheProductsOfThatTypeInThatSeries()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace library = Library(Path.Combine(dir, "library.gdb"));
            // A series High of series type S with products H-1 of product type P and H-2 of another type, and a route
            // query for the products of type P in a series of type S.
            const string SeriesType = "{55555555-0000-0000-0000-000000000001}", ProductType = "{55555555-0000-0000-0000-000000000002}",
                High = "{11111111-0000-0000-0000-000000000008}";
            // A second series whose ENTRYTYPEID is SeriesType, so a query typed for that series
            // type can match it.
            TestStore.Add(library, "PL_ENR_SERIES", null, "GFID", High, "NAME", "High", "PARENTID", Class, "ENTRYTYPEID", SeriesType);
            TestStore.Add(library, "PL_ENR_PRODUCT", null, "GFID", "{11111111-0000-0000-0000-000000000009}", "NAME", "H-1", "PARENTID", High, "ENTRYTYPEID", ProductType);
            // H-2 has a different product type, so the typed query must not reach it.
            TestStore.Add(library, "PL_ENR_PRODUCT", null, "GFID", "{11111111-0000-0000-0000-00000000000A}", "NAME", "H-2", "PARENTID", High, "ENTRYTYPEID", "{55555555-0000-0000-0000-000000000003}");
            // Keyed to ToRoutes like the series query, but narrowed by series type and product
            // type instead of by an entry path.
            TestStore.Add(library, "PL_ClassVersionQuery", null, "CLASSVERSIONDATASETID", ToRoutes, "SERIESTYPEID", SeriesType, "PRODUCTTYPEID", ProductType,
                "QUERY", Query("ROUTE_TYPE = 'HIGH'", "ATSRoute"));
            IFeatureWorkspace ais = TestStore.Create(Path.Combine(dir, "ais.gdb"),
                "AIS_AOI:polygon:MapID,Rotation=d,ReferenceScale=d,SpatialRef,UseGeographicExtent=i,Tag",
                "AIS_ExtractionQuery:table:Tag,WhereClause,TableName,FromClause");

            Assert.Equal("", new ProductLibraryInfoUtility().MigrateProductLibraryInfo((IWorkspace)library, (IWorkspace)ais));

            IQueryFilter filter = new QueryFilterClass();
            // Doubled single quotes escape the stored clause's own quotes, so the filter matches
            // the literal text ROUTE_TYPE = 'HIGH'.
            filter.WhereClause = "WhereClause = 'ROUTE_TYPE = ''HIGH'''";
            ITable queries = ais.OpenTable("AIS_ExtractionQuery");
            // Exactly one row is expected, for H-1; H-2 gets none.
            Assert.Equal(1, queries.RowCount(filter));
            IRow query = queries.Search(filter, false).NextRow();
            // The tag goes down to the product, so it reads ENR;HIGH;H-1, one level deeper than
            // the series-level tag ENR;LOW.
            Assert.Equal("ENR;HIGH;H-1", query.get_Value(queries.FindField("Tag")));
            Assert.Equal("ATSROUTE", query.get_Value(queries.FindField("TableName")));
        }

        [Fact]
        public void MigrateProductLibraryInfo_NamesADestinationWithoutTheAISClassesInvalid()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace library = Library(Path.Combine(dir, "library.gdb"));
            // This workspace has neither AIS_AOI nor AIS_ExtractionQuery.
            IFeatureWorkspace other = TestStore.Create(Path.Combine(dir, "other.gdb"), "AIS_Other:table:Tag");

            // The failure comes back as the returned message, not as an exception.
            Assert.Equal("Invalid Destination Workspace.", new ProductLibraryInfoUtility().MigrateProductLibraryInfo((IWorkspace)library, (IWorkspace)other));
        }

        [Fact]
        public void PopulateProductLibraryInfo_NamesAnInvalidWorkspaceForEachMapId()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "notpl.gdb");
            // Only PL_Solution exists, so the workspace lacks every other library table.
            TestStore.Create(gdb, "PL_Solution:table:NAME");
            IBSTRArray mapIds = new BSTRArrayClass();
            // These ids are never matched against charts; the test expects each one to get the
            // same workspace error.
            mapIds.Add("Aero|ENR|ENR-1");
            mapIds.Add("Aero|ENR|ENR-2");

            IPropertySet info = new ProductLibraryInfoUtility().PopulateProductLibraryInfo(gdb, mapIds);

            // One entry per requested id, even though the workspace itself was rejected.
            Assert.Equal(2, info.Count);
            foreach (string mapId in new[] { "Aero|ENR|ENR-1", "Aero|ENR|ENR-2" })
            {
                IPropertySet perMap = (IPropertySet)info.GetProperty(mapId);
                Assert.Equal("Invalid Product Library Workspace", perMap.GetProperty(ProductLibraryInfoUtility.c_str_PropertyError));
            }
        }
    }
}
