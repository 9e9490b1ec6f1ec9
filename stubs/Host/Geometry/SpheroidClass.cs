// Stand-in for the host's Spheroid coclass: semi-axes and flattening of a datum's spheroid.
namespace ESRI.ArcGIS.Geometry
{
    internal class SpheroidClass : ISpheroid
    {
        private readonly SpatialReferences.Spheroid m_spheroid;

        internal SpheroidClass(SpatialReferences.Spheroid spheroid)
        {
            m_spheroid = spheroid;
        }

        public string Name
        {
            get { return m_spheroid.Name; }
        }

        public double SemiMajorAxis
        {
            get { return m_spheroid.A; }
        }

        public double Flattening
        {
            get { return m_spheroid.InverseFlattening == 0 ? 0 : 1 / m_spheroid.InverseFlattening; }
        }

        public double SemiMinorAxis
        {
            get { return m_spheroid.A * (1 - Flattening); }
        }
    }
}
