/*
 * Checks the geodesy of GeodesyUtilities and CompSysFBSpatialLibrary on WGS 1984 points. It covers
 * the inverse problem across one degree of the equator in two units, a forward step undone by an
 * inverse, the distance of an arc's ends from its center, and the two crossings of equal circles.
 * Each point comes from Wgs84, which calls TestStore.NewDirectory before building it.
 */
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.AIXM;
using ESRI.Production.Aeronautical.Engine.Geometry;
using ESRI.Production.Engine;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.7: the geodesy the feature builder and the importers rest on, computed by the native library
    /// (libaerogeodesy.so, loaded under the names pe.dll and radm32.dll).
    /// </summary>
    public class GeodesyTests
    {
        // One degree of longitude on the WGS 1984 equator, in meters.
        private const double DegreeOnEquator = 111319.490793;

        private static IPoint Wgs84(double x, double y)
        {
            TestStore.NewDirectory();
            IPoint point = new PointClass();
            point.PutCoords(x, y);
            point.SpatialReference = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            return point;
        }

        [Fact]
        public void GeodesyUtilities_InverseMeasuresADegreeOfTheEquator()
        {
            double az12, az21, distance;
            // Both distance and azimuths come back in the units asked for: meters and radians
            // here.
            GeodesyUtilities.Inverse(Wgs84(0, 0), Wgs84(1, 0), out az12, out az21, out distance, esriDirectionUnits.esriDURadians, esriUnits.esriMeters);

            Assert.Equal(DegreeOnEquator, distance, 2);
            Assert.Equal(Math.PI / 2, az12, 9);
            // The back azimuth points west and is expected as 3π/2, so azimuths are read in the
            // range 0 to 2π, not as signed angles.
            Assert.Equal(3 * Math.PI / 2, az21, 9);

            GeodesyUtilities.Inverse(Wgs84(0, 0), Wgs84(1, 0), out az12, out az21, out distance, esriDirectionUnits.esriDURadians, esriUnits.esriNauticalMiles);
            // Example: 111319.490793 / 1852 is about 60.108 NM.
            Assert.Equal(DegreeOnEquator / 1852, distance, 6);
        }

        [Fact]
        public void GeodesyUtilities_ForwardGoesBackToTheFirstPoint()
        {
            // Here 100 km is covered at azimuth π/4, which is northeast.
            IPoint end = GeodesyUtilities.Forward(Wgs84(10, 50), Math.PI / 4, 100000, esriDirectionUnits.esriDURadians, esriUnits.esriMeters);

            double az12, az21, distance;
            GeodesyUtilities.Inverse(Wgs84(10, 50), end, out az12, out az21, out distance, esriDirectionUnits.esriDURadians, esriUnits.esriMeters);
            // The inverse from the start to the forward result must give back the same distance
            // (to 1 mm) and the same start azimuth.
            Assert.Equal(100000, distance, 3);
            Assert.Equal(Math.PI / 4, az12, 9);
            Assert.True(end.X > 10 && end.Y > 50);
        }

        [Fact]
        public void GeodesyUtilities_ArcEndsAtTheRadiusFromItsCenter()
        {
            IPoint center = Wgs84(10, 50);
            IPolyline arc = GeodesyUtilities.BuildArc(true, 0, Math.PI / 2, 20000, center);

            Assert.NotNull(arc);
            Assert.False(arc.IsEmpty);
            foreach (IPoint end in new[] { arc.FromPoint, arc.ToPoint })
            {
                double az12, az21, distance;
                // The distance is measured to a WGS 1984 point rebuilt from each end's
                // coordinates. Both ends must lie 20000 m from the center, within half a meter.
                GeodesyUtilities.Inverse(center, Wgs84(end.X, end.Y), out az12, out az21, out distance, esriDirectionUnits.esriDURadians, esriUnits.esriMeters);
                Assert.Equal(20000, distance, 0);
            }
        }

        [Fact]
        public void CompSysLibrary_ForwardAndInverseAgree()
        {
            CompSysFBSpatialLibrary library = new CompSysFBSpatialLibrary();
            // CanRun must be true before the library's other calls are tested.
            Assert.True(library.CanRun());

            double az12, az21, distance;
            // These are decimal degrees and plts meters, so az12 is 90 rather than π/2. The
            // distance is checked only to the meter.
            library.Inverse(Wgs84(0, 0), Wgs84(1, 0), out az12, out az21, out distance, esriDirectionUnits.esriDUDecimalDegrees, pltsFBLinearUnits.pltsFBLinearUnitsMeters);
            Assert.Equal(DegreeOnEquator, distance, 0);
            Assert.Equal(90, az12, 4);

            // This undoes the inverse above: one equator degree east of (0, 0) lands at (1, 0) to
            // four decimals.
            IPoint end = library.Forward(Wgs84(0, 0), 90, DegreeOnEquator, esriDirectionUnits.esriDUDecimalDegrees, pltsFBLinearUnits.pltsFBLinearUnitsMeters);
            Assert.Equal(1, end.X, 4);
            Assert.Equal(0, end.Y, 4);
        }

        [Fact]
        public void CompSysLibrary_CirclesOfEqualRadiusMeetOnTheMidline()
        {
            CompSysFBSpatialLibrary library = new CompSysFBSpatialLibrary();
            // The centers are about 60 NM apart; circles of 40 NM cross twice, on the meridian half way.
            IPointCollection points = library.CircleIntersection(Wgs84(0, 0), Wgs84(1, 0), 40, 40, pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles);

            Assert.Equal(2, points.PointCount);
            Assert.Equal(0.5, points.get_Point(0).X, 6);
            Assert.Equal(0.5, points.get_Point(1).X, 6);
            Assert.Equal(0, points.get_Point(0).Y + points.get_Point(1).Y, 6);
            // Example: half the separation is about 30.05 NM, so each crossing lies √(40² −
            // 30.05²) ≈ 26.4 NM, about 0.44 degree, from the equator. That is why the check is
            // 0.4.
            Assert.True(Math.Abs(points.get_Point(0).Y) > 0.4);
        }
    }
}
