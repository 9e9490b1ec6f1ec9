// Stand-in helper for the host's projection engine: the coordinate systems, units, projections and parameters
// known by factory code, their definitions as WKT, and transformations between them handed on to ProjNET.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Projections;
using ProjNet.CoordinateSystems.Transformations;

namespace ESRI.ArcGIS.Geometry
{
    internal static class SpatialReferences
    {
        internal sealed class Spheroid
        {
            internal string Name;
            internal double A;
            internal double InverseFlattening;

            internal Spheroid(string name, double a, double invf)
            {
                Name = name;
                A = a;
                InverseFlattening = invf;
            }
        }

        internal static readonly Spheroid Wgs84 = new Spheroid("WGS_1984", 6378137.0, 298.257223563);
        internal static readonly Spheroid Grs80 = new Spheroid("GRS_1980", 6378137.0, 298.257222101);
        internal static readonly Spheroid Clarke1866 = new Spheroid("Clarke_1866", 6378206.4, 294.9786982);
        internal static readonly Spheroid Sphere = new Spheroid("Sphere", 6371000.0, 0.0);

        static SpatialReferences()
        {
            ProjectionsRegistry.Register("azimuthal_equidistant", typeof(AzimuthalEquidistantProjection));
            ProjectionsRegistry.Register("plate_carree", typeof(PlateCarreeProjection));
            ProjectionsRegistry.Register("equidistant_cylindrical", typeof(PlateCarreeProjection));
        }

        internal static double Tolerance(ISpatialReference sr)
        {
            SpatialReferenceBase s = sr as SpatialReferenceBase;
            return s == null ? 0.001 * 1e-6 : s.Tolerance;
        }

        internal static double Resolution(ISpatialReference sr)
        {
            SpatialReferenceBase s = sr as SpatialReferenceBase;
            return s == null ? 0 : s.Resolution;
        }

        // ---- the catalog ----
        internal static GeographicCoordinateSystemClass CreateGeographic(int code)
        {
            // Only these five geographic systems, under six codes, are built here, and any other
            // code throws ArgumentException. The host's factory builds its whole catalog of
            // coordinate systems by factory code.
            switch (code)
            {
                case 4326:
                    return new GeographicCoordinateSystemClass(code, "GCS_WGS_1984", "D_WGS_1984", Wgs84);
                case 4019:
                    return new GeographicCoordinateSystemClass(code, "GCS_GRS_1980", "D_GRS_1980", Grs80);
                case 4269:
                    return new GeographicCoordinateSystemClass(code, "GCS_North_American_1983", "D_North_American_1983", Grs80);
                case 4267:
                    return new GeographicCoordinateSystemClass(code, "GCS_North_American_1927", "D_North_American_1927", Clarke1866);
                case 4035:
                case 104128:
                    return new GeographicCoordinateSystemClass(code, "GCS_Sphere", "D_Sphere", Sphere);
            }
            throw new ArgumentException("The geographic coordinate system code " + code + " is not known to this stand-in.");
        }

        internal static ProjectedCoordinateSystemClass CreateProjected(int code)
        {
            ProjectedCoordinateSystemClass p;
            // Only the listed codes and WGS 1984 UTM zones 1 to 60 are built; any other code
            // throws ArgumentException, unlike the host's full catalog. For example, 32633 gives
            // zone 33 north, with central meridian -183 + 6 * 33 = 15 and false northing 0. 32733
            // gives zone 33 south, with false northing 10000000.
            switch (code)
            {
                case 54001:
                    p = Projected(code, "World_Plate_Carree", 4326, 43001, 0, 0);
                    break;
                case 54004:
                    p = Projected(code, "World_Mercator", 4326, 43004, 0, 0);
                    p.m_parameters["Standard_Parallel_1"] = 0;
                    break;
                case 53004:
                    p = Projected(code, "Sphere_Mercator", 4035, 43004, 0, 0);
                    p.m_parameters["Standard_Parallel_1"] = 0;
                    break;
                case 53032:
                    p = Projected(code, "Sphere_Azimuthal_Equidistant", 4035, 43032, 0, 0);
                    p.m_parameters["Latitude_Of_Origin"] = 0;
                    break;
                case 54032:
                    p = Projected(code, "World_Azimuthal_Equidistant", 4326, 43032, 0, 0);
                    p.m_parameters["Latitude_Of_Origin"] = 0;
                    break;
                case 102017:
                    p = Projected(code, "North_Pole_Lambert_Azimuthal_Equal_Area", 4326, 43033, 0, 0);
                    p.m_parameters["Latitude_Of_Origin"] = 90;
                    break;
                case 3857:
                case 102100:
                    p = Projected(code, "WGS_1984_Web_Mercator_Auxiliary_Sphere", 4326, 43004, 0, 0);
                    p.m_parameters["Standard_Parallel_1"] = 0;
                    p.m_auxiliarySphere = true;
                    break;
                default:
                    if ((code > 32600 && code <= 32660) || (code > 32700 && code <= 32760))
                    {
                        int zone = code % 100;
                        bool north = code < 32700;
                        p = Projected(code, "WGS_1984_UTM_Zone_" + zone + (north ? "N" : "S"), 4326, 43006, -183 + 6 * zone, 0);
                        p.m_parameters["False_Easting"] = 500000;
                        p.m_parameters["False_Northing"] = north ? 0 : 10000000;
                        p.m_parameters["Scale_Factor"] = 0.9996;
                        p.m_parameters["Latitude_Of_Origin"] = 0;
                        break;
                    }
                    throw new ArgumentException("The projected coordinate system code " + code + " is not known to this stand-in.");
            }
            return p;
        }

        private static ProjectedCoordinateSystemClass Projected(int code, string name, int gcs, int projection, double centralMeridian, double unused)
        {
            ProjectedCoordinateSystemClass p = new ProjectedCoordinateSystemClass();
            p.m_factoryCode = code;
            p.m_name = name;
            p.m_gcs = CreateGeographic(gcs);
            p.m_projection = new ProjectionClass(projection);
            p.m_unit = new LinearUnitClass(9001);
            p.m_parameters["False_Easting"] = 0;
            p.m_parameters["False_Northing"] = 0;
            p.m_parameters["Central_Meridian"] = centralMeridian;
            return p;
        }

        internal static string ProjectionName(int code)
        {
            switch (code)
            {
                case 43001:
                    return "Plate_Carree";
                case 43002:
                    return "Equidistant_Cylindrical";
                case 43004:
                    return "Mercator";
                case 43006:
                    return "Transverse_Mercator";
                case 43032:
                    return "Azimuthal_Equidistant";
                case 43033:
                    return "Lambert_Azimuthal_Equal_Area";
            }
            throw new ArgumentException("The projection code " + code + " is not known to this stand-in.");
        }

        internal static string ParameterName(int code)
        {
            switch (code)
            {
                case 100001:
                    return "False_Easting";
                case 100002:
                    return "False_Northing";
                case 100003:
                    return "Scale_Factor";
                case 100004:
                    return "Azimuth";
                case 100010:
                    return "Central_Meridian";
                case 100011:
                    return "Longitude_Of_Origin";
                case 100012:
                    return "Longitude_Of_Center";
                case 100020:
                    return "Central_Parallel";
                case 100021:
                    return "Latitude_Of_Origin";
                case 100022:
                    return "Latitude_Of_Center";
                case 100025:
                    return "Standard_Parallel_1";
                case 100026:
                    return "Standard_Parallel_2";
            }
            throw new ArgumentException("The parameter code " + code + " is not known to this stand-in.");
        }

        internal static bool LinearUnit(int code, out string name, out double metersPerUnit)
        {
            switch (code)
            {
                case 9001:
                    name = "Meter";
                    metersPerUnit = 1.0;
                    return true;
                case 9002:
                    name = "Foot";
                    metersPerUnit = 0.3048;
                    return true;
                case 9003:
                    name = "Foot_US";
                    metersPerUnit = 0.3048006096012192;
                    return true;
                case 9030:
                    name = "Nautical_Mile";
                    metersPerUnit = 1852.0;
                    return true;
                case 9035:
                case 9093:
                    name = "Statute_Mile";
                    metersPerUnit = 1609.344;
                    return true;
                case 9036:
                    name = "Kilometer";
                    metersPerUnit = 1000.0;
                    return true;
            }
            name = null;
            metersPerUnit = 0;
            return false;
        }

        internal static bool AngularUnit(int code, out string name, out double radiansPerUnit)
        {
            switch (code)
            {
                case 9101:
                    name = "Radian";
                    radiansPerUnit = 1.0;
                    return true;
                case 9102:
                    name = "Degree";
                    radiansPerUnit = Math.PI / 180.0;
                    return true;
                case 9105:
                    name = "Grad";
                    radiansPerUnit = Math.PI / 200.0;
                    return true;
            }
            name = null;
            radiansPerUnit = 0;
            return false;
        }

        internal static string Num(double v)
        {
            return v.ToString("R", CultureInfo.InvariantCulture);
        }

        // ---- comparison and transformation ----
        internal static bool SameSystem(ISpatialReference a, ISpatialReference b)
        {
            if (ReferenceEquals(a, b))
                return true;
            SpatialReferenceBase sa = a as SpatialReferenceBase, sb = b as SpatialReferenceBase;
            if (sa == null || sb == null)
                return false;
            if (sa is UnknownCoordinateSystemClass || sb is UnknownCoordinateSystemClass)
                return sa.GetType() == sb.GetType();
            return sa.Wkt == sb.Wkt;
        }

        private static readonly Dictionary<string, MathTransform> s_transforms = new Dictionary<string, MathTransform>();

        private static MathTransform Between(CoordinateSystem from, CoordinateSystem to, string key)
        {
            MathTransform mt;
            lock (s_transforms)
            {
                if (!s_transforms.TryGetValue(key, out mt))
                {
                    mt = new CoordinateTransformationFactory().CreateFromCoordinateSystems(from, to).MathTransform;
                    s_transforms[key] = mt;
                }
            }
            return mt;
        }

        private static void Apply(MathTransform mt, ref double x, ref double y)
        {
            double z = 0;
            lock (mt)
                mt.Transform(ref x, ref y, ref z);
        }

        /// <summary>
        /// The point mapping between two systems (null when none is needed or possible). As the host does without a
        /// geographic transformation, longitude and latitude carry over unchanged between datums: each system is
        /// projected to and from its own geographic system only.
        /// </summary>
        internal static Func<double, double, double[]> Transformation(ISpatialReference from, ISpatialReference to)
        {
            SpatialReferenceBase sf = from as SpatialReferenceBase, st = to as SpatialReferenceBase;
            if (sf == null || st == null || sf is UnknownCoordinateSystemClass || st is UnknownCoordinateSystemClass || SameSystem(sf, st))
                return null;
            ProjectedCoordinateSystemClass pf = sf as ProjectedCoordinateSystemClass, pt = st as ProjectedCoordinateSystemClass;
            GeographicCoordinateSystemClass gf = pf != null ? pf.m_gcs : (GeographicCoordinateSystemClass)sf;
            GeographicCoordinateSystemClass gt = pt != null ? pt.m_gcs : (GeographicCoordinateSystemClass)st;
            MathTransform inverse = pf == null ? null : Between(pf.ProjNetSystem, gf.ProjNetSystem, "I" + pf.Wkt);
            MathTransform forward = pt == null ? null : Between(gt.ProjNetSystem, pt.ProjNetSystem, "F" + pt.Wkt);
            double fromUnit = gf.m_unit.m_perUnit, toUnit = gt.m_unit.m_perUnit;
            return (x, y) =>
            {
                double tx = x, ty = y;
                if (inverse != null)
                    Apply(inverse, ref tx, ref ty);
                if (fromUnit != toUnit)
                {
                    tx = tx * fromUnit / toUnit;
                    ty = ty * fromUnit / toUnit;
                }
                if (forward != null)
                    Apply(forward, ref tx, ref ty);
                return new[] { tx, ty };
            };
        }

        internal static CoordinateSystem FromWkt(string wkt)
        {
            return new CoordinateSystemFactory().CreateFromWkt(wkt);
        }
    }
}
