// Stand-in helper for the host's geodetic constructions: lines between vertices densified along the geodesic or
// the loxodrome (rhumb line) of the spatial reference's spheroid, in that reference's own coordinates.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    internal static class GeodeticLines
    {
        private const double D2R = Math.PI / 180.0;

        private static GeographicCoordinateSystemClass GeographicOf(ISpatialReference sr)
        {
            if (sr is GeographicCoordinateSystemClass)
                return (GeographicCoordinateSystemClass)sr;
            if (sr is ProjectedCoordinateSystemClass)
                return ((ProjectedCoordinateSystemClass)sr).m_gcs;
            return SpatialReferences.CreateGeographic(4326);
        }

        internal static List<PointClass> Densify(List<PointClass> vertices, ISpatialReference sr, esriGeodeticType type,
            esriCurveDensifyMethod method, double parameter, double metersPerUnit)
        {
            if (vertices.Count < 2)
                return vertices;
            GeographicCoordinateSystemClass gcs = GeographicOf(sr);
            double a = gcs.m_spheroid.A;
            double f = gcs.m_spheroid.InverseFlattening == 0 ? 0 : 1 / gcs.m_spheroid.InverseFlattening;
            double toDegrees = gcs.m_unit.m_perUnit / D2R;
            Func<double, double, double[]> toGeo = sr is ProjectedCoordinateSystemClass ? SpatialReferences.Transformation(sr, gcs) : null;
            Func<double, double, double[]> fromGeo = sr is ProjectedCoordinateSystemClass ? SpatialReferences.Transformation(gcs, sr) : null;
            // The longest piece allowed, in meters.
            double step;
            switch (method)
            {
                case esriCurveDensifyMethod.esriCurveDensifyByAngle:
                    step = Math.Max(parameter, 1e-6) * D2R * a;
                    break;
                case esriCurveDensifyMethod.esriCurveDensifyByDeviation:
                    step = Math.Sqrt(8 * a * Math.Max(parameter * metersPerUnit, 1e-6));
                    break;
                default:
                    step = parameter * metersPerUnit;
                    break;
            }
            if (!(step > 0))
                step = 10000;
            List<PointClass> result = new List<PointClass>();
            for (int i = 0; i + 1 < vertices.Count; i++)
            {
                PointClass p = vertices[i], q = vertices[i + 1];
                if (i == 0)
                    result.Add(p.Copy());
                double[] gp = toGeo == null ? new[] { p.m_x, p.m_y } : toGeo(p.m_x, p.m_y);
                double[] gq = toGeo == null ? new[] { q.m_x, q.m_y } : toGeo(q.m_x, q.m_y);
                double lat1 = gp[1] * toDegrees * D2R, lon1 = gp[0] * toDegrees * D2R;
                double lat2 = gq[1] * toDegrees * D2R, lon2 = gq[0] * toDegrees * D2R;
                List<double[]> inner = type == esriGeodeticType.esriGeodeticTypeLoxodrome || type == esriGeodeticType.esriGeodeticTypeRhumbLine
                    ? Rhumb(a, f, lat1, lon1, lat2, lon2, step)
                    : Geodesic(a, f, lat1, lon1, lat2, lon2, step);
                for (int k = 0; k < inner.Count; k++)
                {
                    double x = inner[k][1] / D2R / toDegrees, y = inner[k][0] / D2R / toDegrees;
                    double[] m = fromGeo == null ? new[] { x, y } : fromGeo(x, y);
                    double t = (k + 1.0) / (inner.Count + 1.0);
                    result.Add(new PointClass(m[0], m[1], SegmentBase.Lerp(p.m_z, q.m_z, t), SegmentBase.Lerp(p.m_m, q.m_m, t), 0));
                }
                result.Add(q.Copy());
            }
            return result;
        }

        /// <summary>Interior points (lat, lon in radians) along the geodesic.</summary>
        private static List<double[]> Geodesic(double a, double f, double lat1, double lon1, double lat2, double lon2, double step)
        {
            List<double[]> l = new List<double[]>();
            double dist, az;
            Geometry.Geodesic.Inverse(a, f, lat1, lon1, lat2, lon2, out dist, out az);
            int n = (int)Math.Ceiling(dist / step);
            n = Math.Min(n, 100000);
            for (int i = 1; i < n; i++)
            {
                double lat, lon;
                Geometry.Geodesic.Direct(a, f, lat1, lon1, az, dist * i / n, out lat, out lon);
                // Keep the longitude continuous with the start (no jump across the antimeridian).
                while (lon - lon1 > Math.PI)
                    lon -= 2 * Math.PI;
                while (lon - lon1 < -Math.PI)
                    lon += 2 * Math.PI;
                l.Add(new[] { lat, lon });
            }
            return l;
        }

        private static double Isometric(double lat, double e)
        {
            double s = Math.Sin(lat);
            return Atanh(s) - e * Atanh(e * s);
        }

        private static double Atanh(double x)
        {
            return 0.5 * Math.Log((1 + x) / (1 - x));
        }

        private static double FromIsometric(double psi, double e)
        {
            double lat = 2 * Math.Atan(Math.Exp(psi)) - Math.PI / 2;
            for (int i = 0; i < 20; i++)
            {
                double s = e * Math.Sin(lat);
                double next = 2 * Math.Atan(Math.Exp(psi) * Math.Pow((1 + s) / (1 - s), e / 2)) - Math.PI / 2;
                if (Math.Abs(next - lat) < 1e-15)
                    return next;
                lat = next;
            }
            return lat;
        }

        /// <summary>Interior points (lat, lon in radians) along the loxodrome: straight in longitude and isometric latitude.</summary>
        private static List<double[]> Rhumb(double a, double f, double lat1, double lon1, double lat2, double lon2, double step)
        {
            List<double[]> l = new List<double[]>();
            double e = Math.Sqrt(f * (2 - f));
            double psi1 = Isometric(lat1, e), psi2 = Isometric(lat2, e);
            // Length: meridian-arc approximation on the mean radius of the two ends.
            double dLat = lat2 - lat1, dPsi = psi2 - psi1;
            double q = Math.Abs(dPsi) > 1e-12 ? dLat / dPsi : Math.Cos(lat1);
            double dist = Math.Sqrt(dLat * dLat + q * q * (lon2 - lon1) * (lon2 - lon1)) * a;
            int n = Math.Min((int)Math.Ceiling(dist / step), 100000);
            for (int i = 1; i < n; i++)
            {
                double t = (double)i / n;
                double lat = Math.Abs(dPsi) > 1e-12 ? FromIsometric(psi1 + dPsi * t, e) : lat1 + dLat * t;
                l.Add(new[] { lat, lon1 + (lon2 - lon1) * t });
            }
            return l;
        }
    }
}
