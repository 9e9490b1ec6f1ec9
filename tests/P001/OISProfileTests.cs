using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.14: the OIS profile of an approach surface (a multipatch rising 2 % from 100 m, 60 m past the end of runway 09)
    /// over a DEM (an ASCII grid rising 10 m a kilometre eastward) is written to the surface's ProfileJSON field: the
    /// runway centreline on the ground, the surface heights every 500 m along the extended centreline, the ground below.
    /// And the rules its input rests on: the OIS profile is made only from a polyline runway class, a multipatch
    /// OIS class and a DEM; what is missing or of the wrong kind is named in the message returned instead of JSON.
    /// </summary>
    public class OISProfileTests
    {
        private static IPoint Point(double x, double y, double z)
        {
            IPoint point = new PointClass();
            point.PutCoords(x, y);
            point.Z = z;
            return point;
        }

        /// <summary>The (x, y, z, m) vertices of the named profile in the profile JSON.</summary>
        private static double[][] Profile(string json, string name)
        {
            string path = Regex.Match(json, "\"" + name + "\":\\{[^}]*?\"paths\":\\[\\[\\[(.*?)\\]\\]\\]").Groups[1].Value;
            return path.Split(new[] { "],[" }, System.StringSplitOptions.None)
                .Select(v => v.Split(',').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray()).ToArray();
        }

        [Fact]
        public void GenerateOISProfileJSON_WritesTheProfileOfTheApproachSurface()
        {
            ISpatialReference utm = new SpatialReferenceEnvironmentClass().CreateProjectedCoordinateSystem(32633);
            IFeatureWorkspace workspace = TestStore.Create(Path.Combine(TestStore.NewDirectory(), "ois.gdb"), utm,
                "RunwayCenterline:polyline:RWYDESG", "OIS:multipatch:RWYDESG,DESCRIP,ProfileJSON=l,ObstacleJSON=l");
            IPolyline runway = new PolylineClass();
            runway.FromPoint = Point(500000, 5000000, 0);
            runway.ToPoint = Point(503000, 5000000, 0);
            runway.SpatialReference = utm;
            TestStore.Add(workspace, "RunwayCenterline", runway, "RWYDESG", "09");
            IPointCollection patch = new RingClass();
            object missing = System.Type.Missing;
            patch.AddPoint(Point(503060, 4999850, 100), ref missing, ref missing);
            patch.AddPoint(Point(503060, 5000150, 100), ref missing, ref missing);
            patch.AddPoint(Point(506060, 5000600, 160), ref missing, ref missing);
            patch.AddPoint(Point(506060, 4999400, 160), ref missing, ref missing);
            ((IRing)patch).Close();
            IGeometryCollection surface = new MultiPatchClass();
            surface.AddGeometry((IGeometry)patch, ref missing, ref missing);
            ((IGeometry)surface).SpatialReference = utm;
            int oid = TestStore.Add(workspace, "OIS", (IGeometry)surface, "RWYDESG", "09", "DESCRIP", "Final Approach");
            IFeatureClass ois = workspace.OpenFeatureClass("OIS");
            IRasterLayer dem = new RasterLayerClass();
            dem.CreateFromFilePath(Path.Combine(TestStore.DataDirectory(), "dem.asc"));

            string message = new OISPythonUtilities().GenerateOISProfileJSON(workspace.OpenFeatureClass("RunwayCenterline"), ois, dem, null, 500, true, true, null);

            Assert.Equal("", message);
            string json = (string)ois.GetFeature(oid).get_Value(ois.FindField("ProfileJSON"));
            Assert.Contains("\"RunwayDesignator\":\"09\",\"SurfaceDescription\":\"Final Approach\"", json);
            // The runway from its end back to its start, on the ground: 130 m at the end, 100 m at the start.
            double[][] centreline = Profile(json, "RunwayCenterline");
            Assert.Equal(new[] { 0.0, -500, -1000, -1500, -2000, -2500, -3000, -3000 }, centreline.Select(v => v[3]));
            Assert.Equal(new[] { 130.0, 130, 120, 120, 110, 110, 100, 100 }, centreline.Select(v => v[2]));
            // The surface where the extended centreline meets it: 500 m to 3000 m past the runway end.
            double[][] surfaceProfile = Profile(json, "OIS");
            Assert.Equal(new[] { 500.0, 1000, 1500, 2000, 2500, 3000 }, surfaceProfile.Select(v => v[3]));
            Assert.Equal(100 + 0.02 * 440, surfaceProfile[0][2], 3);
            Assert.Equal(100 + 0.02 * 2940, surfaceProfile[5][2], 3);
            // The ground below it, from the runway end on.
            Assert.Equal(new[] { 130.0, 140, 140, 150, 150, 160, 160 }, Profile(json, "Max").Select(v => v[2]));
        }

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
