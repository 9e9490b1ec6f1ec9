// Stand-in helper for the host's projection engine: the azimuthal equidistant projection, for ProjNET (which lacks
// it). On a spheroid it keeps true geodesic distance and azimuth from its center (Vincenty's formulas).
using System;
using System.Collections.Generic;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Projections;
using ProjNet.CoordinateSystems.Transformations;

namespace ESRI.ArcGIS.Geometry
{
    public class AzimuthalEquidistantProjection : MapProjection
    {
        private readonly double m_lon0;
        private readonly double m_lat0;
        private readonly double m_fe;
        private readonly double m_fn;
        private readonly double m_f;

        public AzimuthalEquidistantProjection(IEnumerable<ProjectionParameter> parameters)
            : this(parameters, null)
        {
        }

        public AzimuthalEquidistantProjection(IEnumerable<ProjectionParameter> parameters, AzimuthalEquidistantProjection inverse)
            : base(parameters, inverse)
        {
            Name = "Azimuthal_Equidistant";
            m_lon0 = Value(parameters, "central_meridian", "longitude_of_center") * Math.PI / 180.0;
            m_lat0 = Value(parameters, "latitude_of_origin", "latitude_of_center") * Math.PI / 180.0;
            m_fe = Value(parameters, "false_easting");
            m_fn = Value(parameters, "false_northing");
            m_f = _semiMajor > 0 ? 1 - _semiMinor / _semiMajor : 0;
        }

        internal static double Value(IEnumerable<ProjectionParameter> parameters, params string[] names)
        {
            foreach (string n in names)
                foreach (ProjectionParameter p in parameters)
                    if (string.Equals(p.Name, n, StringComparison.OrdinalIgnoreCase))
                        return p.Value;
            return 0;
        }

        protected override void RadiansToMeters(ref double lon, ref double lat)
        {
            double dist, az;
            Geodesic.Inverse(_semiMajor, m_f, m_lat0, m_lon0, lat, lon, out dist, out az);
            lon = m_fe + dist * Math.Sin(az);
            lat = m_fn + dist * Math.Cos(az);
        }

        protected override void MetersToRadians(ref double x, ref double y)
        {
            double dx = x - m_fe, dy = y - m_fn;
            double dist = Math.Sqrt(dx * dx + dy * dy);
            double az = Math.Atan2(dx, dy);
            double lat, lon;
            Geodesic.Direct(_semiMajor, m_f, m_lat0, m_lon0, az, dist, out lat, out lon);
            x = lon;
            y = lat;
        }

        public override MathTransform Inverse()
        {
            if (_inverse == null)
                _inverse = new AzimuthalEquidistantProjection(_Parameters.ToProjectionParameter(), this);
            return _inverse;
        }
    }
}
