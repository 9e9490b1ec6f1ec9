/*
 * Tests the carto exception manager over a plts_CartoException table, where each row has a chart
 * id, a class, a feature id and a type code. The first test seeds an exclusion and an inclusion
 * for chart ENR-1 and checks the lookup for each feature and chart. It then saves a new exclusion
 * and reads it back through a new manager on the reopened store. The second test checks that a row
 * without a type code does not hide a later row.
 */
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine.Cartographic;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.17 (carto exceptions): the exclusions and inclusions of a chart's features are read from the product
    /// database's carto exception table, and new ones are written to it.
    /// </summary>
    public class CartoExceptionTests
    {
        /// <summary>
        /// Three feature ids. Excluded and Included are seeded as rows in the first test, while
        /// Other has no row until it is saved.
        /// </summary>
        private const string Excluded = "{0E000000-0000-0000-0000-000000000001}";
        private const string Included = "{0E000000-0000-0000-0000-000000000002}";
        private const string Other = "{0E000000-0000-0000-0000-000000000003}";

        [Fact]
        public void CartoExceptions_AreReadPerChartAndWrittenBack()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "pd.gdb");
            // The suffix "=i" makes TYPE_CODE an integer, which holds the pltsCartoExceptionType
            // value cast to int.
            IFeatureWorkspace workspace = TestStore.Create(gdb, "plts_CartoException:table:MAPID_TXT,REFERENCECLASS_TXT,REFERENCEFEATURE_ID,TYPE_CODE=i");
            TestStore.Add(workspace, "plts_CartoException", null, "MAPID_TXT", "ENR-1", "REFERENCECLASS_TXT", "Airspace", "REFERENCEFEATURE_ID", Excluded, "TYPE_CODE", (int)pltsCartoExceptionType.pltsCETExclude);
            TestStore.Add(workspace, "plts_CartoException", null, "MAPID_TXT", "ENR-1", "REFERENCECLASS_TXT", "Airspace", "REFERENCEFEATURE_ID", Included, "TYPE_CODE", (int)pltsCartoExceptionType.pltsCETInclude);

            ICartoExceptionManager manager = new CartoExceptionManager((IWorkspace)workspace);
            Assert.Equal(pltsCartoExceptionType.pltsCETExclude, manager.GetCartoExceptionType(Excluded, "ENR-1"));
            Assert.Equal(pltsCartoExceptionType.pltsCETInclude, manager.GetCartoExceptionType(Included, "ENR-1"));
            // A feature with no row for the chart gives pltsCETNone. The next line shows the same
            // result when the feature matches but the chart, ENR-2, does not.
            Assert.Equal(pltsCartoExceptionType.pltsCETNone, manager.GetCartoExceptionType(Other, "ENR-1"));
            Assert.Equal(pltsCartoExceptionType.pltsCETNone, manager.GetCartoExceptionType(Excluded, "ENR-2"));

            // A new exclusion is written for Other under class Airspace and chart ENR-1.
            manager.SaveExceptions("Airspace", "ENR-1", new[] { Other }, pltsCartoExceptionType.pltsCETExclude);
            // The workspace is saved before the store is reopened, so the new row can be read from
            // disk.
            ESRI.ArcGIS.Geodatabase.GdbStore.Save(workspace);

            ICartoExceptionManager reloaded = new CartoExceptionManager((IWorkspace)TestStore.Reopen(gdb));
            Assert.Equal(pltsCartoExceptionType.pltsCETExclude, reloaded.GetCartoExceptionType(Other, "ENR-1"));
            // Three rows: the two seeded ones plus the one saved for Other.
            Assert.Equal(3, TestStore.Reopen(gdb).OpenTable("plts_CartoException").RowCount(null));
        }

        [Fact]
        public void CartoExceptions_AreReadPastARowWithoutType()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "pd.gdb");
            IFeatureWorkspace workspace = TestStore.Create(gdb, "plts_CartoException:table:MAPID_TXT,REFERENCECLASS_TXT,REFERENCEFEATURE_ID,TYPE_CODE=i");
            // This row is given no TYPE_CODE value, and it comes before the exclusion row that the
            // lookup must still find.
            TestStore.Add(workspace, "plts_CartoException", null, "MAPID_TXT", "ENR-1", "REFERENCECLASS_TXT", "Airspace", "REFERENCEFEATURE_ID", Other);
            TestStore.Add(workspace, "plts_CartoException", null, "MAPID_TXT", "ENR-1", "REFERENCECLASS_TXT", "Airspace", "REFERENCEFEATURE_ID", Excluded, "TYPE_CODE", (int)pltsCartoExceptionType.pltsCETExclude);

            ICartoExceptionManager manager = new CartoExceptionManager((IWorkspace)workspace);
            Assert.Equal(pltsCartoExceptionType.pltsCETExclude, manager.GetCartoExceptionType(Excluded, "ENR-1"));
        }
    }
}
