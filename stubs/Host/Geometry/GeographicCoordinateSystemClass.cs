// Stand-in for the host's GeographicCoordinateSystem coclass: longitude/latitude on a datum's spheroid.
using ProjNet.CoordinateSystems;

namespace ESRI.ArcGIS.Geometry
{
    public class GeographicCoordinateSystemClass : SpatialReferenceBase, IGeographicCoordinateSystem, GeographicCoordinateSystem
    {
        internal string m_datum = "D_WGS_1984";
        internal SpatialReferences.Spheroid m_spheroid = SpatialReferences.Wgs84;
        internal AngularUnitClass m_unit = new AngularUnitClass(9102);
        private CoordinateSystem m_system;

        public GeographicCoordinateSystemClass()
        {
        }

        internal GeographicCoordinateSystemClass(int code, string name, string datum, SpatialReferences.Spheroid spheroid)
        {
            m_factoryCode = code;
            m_name = name;
            m_datum = datum;
            m_spheroid = spheroid;
        }

        internal override double DefaultResolution
        {
            get { return 1e-9; }
        }

        internal override double DefaultTolerance
        {
            get { return 8.983152841195214E-09; }
        }

        internal override void DefaultDomain(out double xmin, out double xmax, out double ymin, out double ymax)
        {
            xmin = -400;
            ymin = -400;
            xmax = ymax = -400 + 9007199254740990.0 * 1e-9;
        }

        internal override SpatialReferenceBase NewEmpty()
        {
            return new GeographicCoordinateSystemClass();
        }

        internal override void CopyTo(SpatialReferenceBase sr)
        {
            base.CopyTo(sr);
            GeographicCoordinateSystemClass g = (GeographicCoordinateSystemClass)sr;
            g.m_datum = m_datum;
            g.m_spheroid = m_spheroid;
            g.m_unit = m_unit;
        }

        internal string GeogcsWkt
        {
            get
            {
                // The prime meridian is always written as Greenwich, with no other value possible
                // here, whereas the host's geographic coordinate systems carry their own prime
                // meridian.
                return "GEOGCS[\"" + m_name + "\",DATUM[\"" + m_datum + "\",SPHEROID[\"" + m_spheroid.Name + "\","
                    + SpatialReferences.Num(m_spheroid.A) + "," + SpatialReferences.Num(m_spheroid.InverseFlattening)
                    + "]],PRIMEM[\"Greenwich\",0.0],UNIT[\"" + m_unit.m_name + "\"," + SpatialReferences.Num(m_unit.m_perUnit) + "]]";
            }
        }

        internal override string Wkt
        {
            get { return GeogcsWkt; }
        }

        internal override CoordinateSystem ProjNetSystem
        {
            get { return m_system ?? (m_system = SpatialReferences.FromWkt(GeogcsWkt)); }
        }

        // ---- IGeographicCoordinateSystem ----
        public IAngularUnit CoordinateUnit
        {
            get { return m_unit; }
        }

        public IDatum Datum
        {
            get { return new DatumClass(m_datum, m_spheroid); }
        }
    }
}
