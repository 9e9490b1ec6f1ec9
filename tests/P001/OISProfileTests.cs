using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.14 (the rules its input rests on): the OIS profile is made only from a polyline runway class, a multipatch
    /// OIS class and a DEM; what is missing or of the wrong kind is named in the message returned instead of JSON.
    /// </summary>
    public class OISProfileTests
    {
        [Fact]
        public void GenerateOISProfileJSON_NamesMissingAndWrongInputs()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "ois.gdb");
            IFeatureWorkspace workspace = TestStore.Create(gdb, "RunwayCenterline:polyline:NAME_TXT", "OIS:point:NAME_TXT");
            IFeatureClass runway = workspace.OpenFeatureClass("RunwayCenterline");
            IFeatureClass notMultipatch = workspace.OpenFeatureClass("OIS");

            string message = new OISPythonUtilities().GenerateOISProfileJSON(runway, notMultipatch, null, null, 100, true, true, null);

            Assert.Equal(string.Format(AeronauticalEngine.PSP_OIS_MissingParameters, AeronauticalEngine.PSP_OIS_Raster)
                + System.Environment.NewLine + AeronauticalEngine.PSP_OIS_OIS_Not_multipatch, message);

            string nothing = new OISPythonUtilities().GenerateOISProfileJSON(null, null, null, null, 100, true, true, null);
            Assert.Equal(string.Format(AeronauticalEngine.PSP_OIS_MissingParameters,
                string.Join(",", AeronauticalEngine.PSP_OIS_Runway, AeronauticalEngine.PSP_OIS_OIS, AeronauticalEngine.PSP_OIS_Raster)), nothing);
        }
    }
}
