using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.Geometry;
using ESRI.Production.Aeronautical.Engine.Processes;
using ESRI.Production.Engine;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.7 (feature builder): the simple keyhole is a geodesic circle around a point joined with a buffered corridor
    /// along an azimuth, built through the CompSys spatial library (the native stand-in).
    /// </summary>
    public class FeatureBuilderTests
    {
        private static IPoint Wgs84(double x, double y)
        {
            IPoint point = new PointClass();
            point.PutCoords(x, y);
            point.SpatialReference = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            return point;
        }

        [Fact]
        public void SimpleKeyhole_IsACircleWithACorridorAlongTheAzimuth()
        {
            TestStore.NewDirectory();
            IFBSpatialLibrary library = new CompSysFBSpatialLibrary();
            FBEnvironmentClass environment = new FBEnvironmentClass();
            environment.SpatialLibrary = library;
            environment.SpatialReference = Wgs84(0, 0).SpatialReference;
            FBFunctionSettingsClass settings = new FBFunctionSettingsClass { SpatialLibrary = library };

            FBSimpleKeyhole keyhole = new FBSimpleKeyhole();
            keyhole.Environment = environment;
            IFBParameterList parameters = keyhole.ParameterInfo;
            IFBPointProperties center = new FBPointPropertiesClass { Point = Wgs84(10, 50), Environment = environment };
            parameters.GetParameterByName(FBConstants.inPoint1Name).Value = center;
            parameters.GetParameterByName(FBConstants.inDistance1Name).Value = 5.0;     // circle radius, NM
            parameters.GetParameterByName(FBConstants.inAzimuth1Name).Value = 0.0;      // due north
            parameters.GetParameterByName(FBConstants.inDistance2Name).Value = 20.0;    // corridor length, NM
            parameters.GetParameterByName(FBConstants.inDistance3Name).Value = 1.0;     // left half-width, NM
            parameters.GetParameterByName(FBConstants.inDistance4Name).Value = 1.0;     // right half-width, NM
            parameters.GetParameterByName(FBConstants.inMagVarValue1).Value = 0.0;
            IGPMessages messages = new GPMessagesClass();

            Assert.True(keyhole.Execute(settings, ref parameters, ref messages));

            Assert.Equal(1, keyhole.Geometries.Count);
            IEnvelope extent = keyhole.Geometries.GetFBGeometry(0).Shape.Envelope;
            // 5 NM south of the center (the circle) and 20 NM north (the corridor's end); 1 NM = 1/60 degree of latitude.
            Assert.Equal(50 - 5.0 / 60, extent.YMin, 2);
            Assert.Equal(50 + 20.0 / 60, extent.YMax, 2);
            // The circle is wider than the corridor: 5 NM east and west at latitude 50.
            Assert.Equal(10 + 5.0 / 60 / Math.Cos(50 * Math.PI / 180), extent.XMax, 2);
        }
    }
}
