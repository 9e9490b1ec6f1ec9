using System;
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.PLTS.Foundation.Editing.FeatureBuilder.Lib;
using ESRI.Production.Aeronautical.Engine.GARMETIX;
using ESRI.Production.Aeronautical.Engine.Geometry;
using ESRI.Production.Aeronautical.Engine.Processes;
using ESRI.Production.Engine;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.7 (feature builder): the keyholes and the procedure legs, each run as the feature builder runs a function (its
    /// environment, a fresh parameter list filled in, Execute with the CompSys spatial library); and the airspace
    /// interpreter, which writes a built geometry's description to its feature and reads the airspace back from it.
    /// All shapes are built at latitude 50, where a meter is 1/111229 of a degree north and 1/71696 of a degree east.
    /// </summary>
    public class FeatureBuilderLegTests
    {
        private const double Nm = 1852;
        private const double Tolerance = 0.0005;   // degrees, about 40 m east and 55 m north

        private static double North(double meters) { return meters / 111229.0; }
        private static double East(double meters) { return meters / 71696.0; }

        private static IPoint Wgs84(double x, double y)
        {
            IPoint point = new PointClass();
            point.PutCoords(x, y);
            point.SpatialReference = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            return point;
        }

        /// <summary>Runs the function on the parameter values given (name, value pairs; a point is handed in as the feature
        /// builder hands it, as point properties) in an environment whose distances are in the given units.</summary>
        private static IFBGeometryCollection Run(BaseFBFunction function, pltsFBLinearUnits units, params object[] values)
        {
            TestStore.NewDirectory();
            IFBSpatialLibrary library = new CompSysFBSpatialLibrary();
            FBEnvironmentClass environment = new FBEnvironmentClass { SpatialLibrary = library, LinearUnits = units };
            function.Environment = environment;
            IFBParameterList parameters = function.ParameterInfo;
            for (int i = 0; i < values.Length; i += 2)
            {
                object value = values[i + 1] is IPoint ? new FBPointPropertiesClass { Point = (IPoint)values[i + 1], Environment = environment } : values[i + 1];
                parameters.GetParameterByName((string)values[i]).Value = value;
            }
            IGPMessages messages = new GPMessagesClass();
            bool built = function.Execute(new FBFunctionSettingsClass { SpatialLibrary = library }, ref parameters, ref messages);
            Assert.True(built, messages.Count > 0 ? messages.GetMessage(0).Description : "");
            return function.Geometries;
        }

        private static bool Covers(IGeometry shape, double x, double y)
        {
            return ((IRelationalOperator)shape).Contains(Wgs84(x, y));
        }

        private static IFBGeometryCollection Keyhole(double leftNm, double rightNm)
        {
            // A 5 NM circle around (10, 50); the corridor starts 2 NM east of the center and runs 20 NM east.
            return Run(new FBKeyhole(), pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles,
                FBConstants.inPoint1Name, Wgs84(10, 50), FBConstants.inDistance1Name, 5.0,
                FBConstants.inPoint2Name, Wgs84(10 + East(2 * Nm), 50), FBConstants.inAzimuth1Name, Math.PI / 2,
                FBConstants.inDistance2Name, 20.0, FBConstants.inDistance3Name, leftNm, FBConstants.inDistance4Name, rightNm,
                FBConstants.inMagVarValue1, 0.0);
        }

        [Fact]
        public void Keyhole_JoinsTheCircleAroundTheCenterWithTheCorridorFromTheAzimuthPoint()
        {
            IFBGeometryCollection built = Keyhole(2.0, 0.5);

            Assert.Equal(1, built.Count);
            IGeometry shape = built.GetFBGeometry(0).Shape;
            IEnvelope extent = shape.Envelope;
            // The circle: 5 NM west, north and south of the center.
            Assert.Equal(10 - East(5 * Nm), extent.XMin, Tolerance);
            Assert.Equal(50 - North(5 * Nm), extent.YMin, Tolerance);
            Assert.Equal(50 + North(5 * Nm), extent.YMax, Tolerance);
            // The corridor reaches 20 NM east of the azimuth point (22 NM from the center), its square end a little past.
            Assert.InRange(extent.XMax, 10 + East(22 * Nm), 10 + East(23.5 * Nm));
            // Left of the eastbound course is north: 2 NM wide there, 0.5 NM to the south.
            Assert.True(Covers(shape, 10 + East(15 * Nm), 50 + North(1.5 * Nm)));
            Assert.False(Covers(shape, 10 + East(15 * Nm), 50 - North(1.5 * Nm)));
        }

        [Fact]
        public void CircleAzKeyhole_RunsTheCorridorAlongTheAzimuthToTheReferenceCircle()
        {
            // A 10 km circle around (10, 50); from a point 0.5 degree north, due south to the 9 km reference circle,
            // 2 km wide on the left (east, heading south) and 0.5 km on the right. Its distances are in meters.
            IFBGeometryCollection built = Run(new FBCircleAzKeyhole(), pltsFBLinearUnits.pltsFBLuMeters,
                FBConstants.inPoint1Name, Wgs84(10, 50), FBConstants.inDistance1Name, 10000.0,
                FBConstants.inPoint2Name, Wgs84(10, 50.5), FBConstants.inAzimuth1Name, Math.PI, FBConstants.inDistance2Name, 9000.0,
                FBConstants.inDistance3Name, 2000.0, FBConstants.inDistance4Name, 500.0, FBConstants.inMagVarValue1, 0.0);

            Assert.Equal(1, built.Count);
            IGeometry shape = built.GetFBGeometry(0).Shape;
            IEnvelope extent = shape.Envelope;
            // The circle, west, east and south; the corridor ends at the near side of the reference circle, inside it.
            Assert.Equal(10 - East(10000), extent.XMin, Tolerance);
            Assert.Equal(10 + East(10000), extent.XMax, Tolerance);
            Assert.Equal(50 - North(10000), extent.YMin, Tolerance);
            // The corridor's round end around the point, 2 km north of it at most.
            Assert.InRange(extent.YMax, 50.5, 50.5 + North(2000) + Tolerance);
            Assert.True(Covers(shape, 10 + East(1500), 50.25));
            Assert.False(Covers(shape, 10 - East(1500), 50.25));
        }

        [Fact]
        public void ProcedureLegCA_ClimbsFromTheStartAltitudeToTheEndAltitudeAlongTheTrueCourse()
        {
            // From 1000 to 4000 at 200 a nautical mile: 15 NM, on the course 0 plus a magnetic variation of 10 degrees.
            double variation = 10 * Math.PI / 180;
            IFBGeometryCollection built = Run(new FBAeroProLegCA(), pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles,
                FBConstants.inPoint1Name, Wgs84(10, 50), FBConstants.inAzimuth1Name, 0.0, FBConstants.inDistance1Name, 1000.0,
                FBConstants.inDistance2Name, 4000.0, FBConstants.inDistance3Name, 200.0, FBConstants.inMagVarValue1, variation);

            Assert.Equal(2, built.Count);
            double endX = 10 + East(15 * Nm * Math.Sin(variation)), endY = 50 + North(15 * Nm * Math.Cos(variation));
            IPoint end = (IPoint)built.GetFBGeometry(0).Shape;
            Assert.Equal(endX, end.X, Tolerance);
            Assert.Equal(endY, end.Y, Tolerance);
            IPolyline leg = (IPolyline)built.GetFBGeometry(1).Shape;
            Assert.Equal(10, leg.FromPoint.X, 6);
            Assert.Equal(50, leg.FromPoint.Y, 6);
            Assert.Equal(endX, leg.ToPoint.X, Tolerance);
            Assert.Equal(endY, leg.ToPoint.Y, Tolerance);
        }

        private static IEnvelope HoldExtent(bool clockwise)
        {
            // The hold at (10, 50) on the inbound course 0: 10 NM legs, a 2 NM turn radius.
            IFBGeometryCollection built = Run(new FBAeroProLegHA(), pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles,
                FBConstants.inPoint1Name, Wgs84(10, 50), FBConstants.inAzimuth1Name, 0.0, FBConstants.inBool1Name, clockwise,
                FBConstants.inDistance1Name, 10.0, FBConstants.inDistance2Name, 2.0, FBConstants.inMagVarValue1, 0.0);
            Assert.Equal(1, built.Count);
            return built.GetFBGeometry(0).Shape.Envelope;
        }

        [Fact]
        public void ProcedureLegHA_OutlinesTheHoldOnTheTurnSideOfTheInboundCourse()
        {
            // The outbound side runs 10 NM south of the fix; the hold is two turn radii wide beside the inbound course:
            // east of it for right (clockwise) turns, west for left turns.
            IEnvelope right = HoldExtent(true);
            Assert.Equal(50 - North(10 * Nm), right.YMin, Tolerance);
            Assert.Equal(50, right.YMax, Tolerance);
            Assert.Equal(10, right.XMin, Tolerance);
            Assert.Equal(10 + East(4 * Nm), right.XMax, Tolerance);

            IEnvelope left = HoldExtent(false);
            Assert.Equal(50 - North(10 * Nm), left.YMin, Tolerance);
            Assert.Equal(10 - East(4 * Nm), left.XMin, Tolerance);
            Assert.Equal(10, left.XMax, Tolerance);
        }

        private static IEnvelope ProcedureTurnExtent(bool clockwise)
        {
            // From (10, 50) on the course 0: 10 km to the first turn, 5 km after the 45 degree turn, a 2 km turn radius.
            IFBGeometryCollection built = Run(new FBAeroProLegPI(), pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles,
                FBConstants.inPoint1Name, Wgs84(10, 50), FBConstants.inAzimuth1Name, 0.0, FBConstants.inBool1Name, clockwise,
                FBConstants.inDistance1Name, 10000.0, FBConstants.inDistance2Name, 5000.0, FBConstants.inDistance3Name, 2000.0,
                FBConstants.inMagVarValue1, 0.0);
            Assert.Equal(1, built.Count);
            Assert.IsAssignableFrom<IPolyline>(built.GetFBGeometry(0).Shape);
            return built.GetFBGeometry(0).Shape.Envelope;
        }

        [Fact]
        public void ProcedureLegPI_TurnsAwayFortyFiveDegreesAndBackThroughTheHalfCircle()
        {
            // The 45 degree leg ends 5 km out (3536 m across the course and along it); the half circle of the turn is
            // centered 2 km further along the turned-back heading (1414 m back across, 1414 m along): it reaches
            // 3536 - 1414 + 2000 m across the course and 10000 + 3536 + 1414 + 2000 m along it.
            double across = 3536 - 1414 + 2000, along = 10000 + 3536 + 1414 + 2000;
            // Clockwise, the turn away is to the left (west) and the half circle turns right.
            IEnvelope clockwise = ProcedureTurnExtent(true);
            Assert.Equal(50, clockwise.YMin, Tolerance);
            Assert.Equal(50 + North(along), clockwise.YMax, Tolerance);
            Assert.Equal(10 - East(across), clockwise.XMin, Tolerance);
            Assert.Equal(10, clockwise.XMax, Tolerance);

            IEnvelope counterclockwise = ProcedureTurnExtent(false);
            Assert.Equal(50 + North(along), counterclockwise.YMax, Tolerance);
            Assert.Equal(10, counterclockwise.XMin, Tolerance);
            Assert.Equal(10 + East(across), counterclockwise.XMax, Tolerance);
        }

        [Fact]
        public void AirspaceInterpreter_ReadsTheAirspaceBackFromItsFeature()
        {
            IFBGeometry keyhole = Keyhole(1.0, 1.0).GetFBGeometry(0);
            string gdb = Path.Combine(TestStore.NewDirectory(), "airspace.gdb");
            IFeatureWorkspace workspace = TestStore.Create(gdb, "Airspace:polygon:FBProperties=b");
            IFeature feature = workspace.OpenFeatureClass("Airspace").CreateFeature();
            feature.Shape = keyhole.ShapeCopy;
            AirspaceInterpreter interpreter = new AirspaceInterpreter();
            interpreter.PerformUnitWrite(keyhole, ref feature);
            feature.Store();
            GdbStore.Save(workspace);

            IFeature stored = TestStore.Reopen(gdb).OpenFeatureClass("Airspace").GetFeature(feature.OID);
            IFBGeometry read = null;
            new AirspaceInterpreter().PerformUnitRead(stored, ref read);

            Assert.NotNull(read);
            Assert.Equal(keyhole.Name, read.Name);
            Assert.Equal(keyhole.Label, read.Label);
            Assert.Equal(keyhole.Description, read.Description);
            Assert.Equal(keyhole.FunctionName, read.FunctionName);
            Assert.Equal(keyhole.GeometryType, read.GeometryType);
            Assert.False(string.IsNullOrEmpty(read.Description));
            Assert.Equal(keyhole.Shape.Envelope.XMax, read.Shape.Envelope.XMax, 9);
            Assert.Equal(keyhole.Shape.Envelope.YMin, read.Shape.Envelope.YMin, 9);
        }
    }
}
