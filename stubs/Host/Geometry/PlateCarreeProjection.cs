// Stand-in helper for the host's projection engine: the plate carree (equidistant cylindrical) projection, for
// ProjNET (which lacks it): x and y are the arc lengths along the equator and the meridian of the sphere of the
// semi-major axis.
using System;
using System.Collections.Generic;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Projections;
using ProjNet.CoordinateSystems.Transformations;

namespace ESRI.ArcGIS.Geometry
{
    public class PlateCarreeProjection : MapProjection
    {
        private readonly double m_lon0;
        private readonly double m_fe;
        private readonly double m_fn;

        public PlateCarreeProjection(IEnumerable<ProjectionParameter> parameters)
            : this(parameters, null)
        {
        }

        public PlateCarreeProjection(IEnumerable<ProjectionParameter> parameters, PlateCarreeProjection inverse)
            : base(parameters, inverse)
        {
            Name = "Plate_Carree";
            m_lon0 = AzimuthalEquidistantProjection.Value(parameters, "central_meridian", "longitude_of_center") * Math.PI / 180.0;
            m_fe = AzimuthalEquidistantProjection.Value(parameters, "false_easting");
            m_fn = AzimuthalEquidistantProjection.Value(parameters, "false_northing");
        }

        protected override void RadiansToMeters(ref double lon, ref double lat)
        {
            double x = m_fe + _semiMajor * (lon - m_lon0);
            double y = m_fn + _semiMajor * lat;
            lon = x;
            lat = y;
        }

        protected override void MetersToRadians(ref double x, ref double y)
        {
            double lon = m_lon0 + (x - m_fe) / _semiMajor;
            double lat = (y - m_fn) / _semiMajor;
            x = lon;
            y = lat;
        }

        public override MathTransform Inverse()
        {
            if (_inverse == null)
                _inverse = new PlateCarreeProjection(_Parameters.ToProjectionParameter(), this);
            return _inverse;
        }
    }
}
