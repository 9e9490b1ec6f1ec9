using System.IO;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aviation.WelreTo;
using Tests.P001;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.17 aeronautical update, its first step (frmAeroUpdate.RunUpdate builds the instance dictionaries): the charts
    /// the production database maintains, taken from its PD environment as the product library's catalog instances,
    /// by class, with their areas; the update keeps those charts' copies in step.
    /// </summary>
    public class MaintainedChartsJobTests
    {
        [Fact]
        public void TheUpdateTakesTheChartsTheProductionDatabaseMaintains()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = MultiFeatureJobTests.ChartStore(path, "CDR_MaintainedInstance:table:InstanceId=i");
            MultiFeatureJobTests.AddChart(ws, "ENROUTE", "LOW", "E-1", TestStore.Polygon(0, 40, 20, 40, 20, 60, 0, 60), 500000);
            MultiFeatureJobTests.AddChart(ws, "ENROUTE", "LOW", "E-2", TestStore.Polygon(20, 40, 40, 40, 40, 60, 20, 60), 500000);
            MultiFeatureJobTests.AddChart(ws, "AP1B", "TERMINAL", "A-1", TestStore.Polygon(8, 47, 9, 47, 9, 48, 8, 48), 250000);
            // E-1 and A-1 are maintained in the database, E-2 is not.
            TestStore.Add(ws, "CDR_MaintainedInstance", null, "InstanceId", 1);
            TestStore.Add(ws, "CDR_MaintainedInstance", null, "InstanceId", 3);
            MultiFeatureJobTests.Start(ws, new StringWriter());

            modGlobalVars.BuildInstancesDictionary();

            Assert.Equal(new[] { "E-1" }, modGlobalVars.g_pPCatInstancesEnroute.Values.Select(i => i.PCatID.Path));
            Assert.Equal(new[] { "A-1" }, modGlobalVars.g_pPCatInstancesAP1B.Values.Select(i => i.PCatID.Path));
            Assert.Empty(modGlobalVars.g_pPCatInstancesAACDTD);
            Assert.Equal(new[] { "E-1", "A-1" }, modGlobalVars.g_pPCatMaintainedInstances.Keys);
            IEnvelope area = modGlobalVars.g_pPCatInstanceGeometryDictionary.Single(e => e.Key.PCatID.Path == "A-1").Value.Envelope;
            Assert.Equal(new[] { 8.0, 47.0, 9.0, 48.0 }, new[] { area.XMin, area.YMin, area.XMax, area.YMax });
        }
    }
}
