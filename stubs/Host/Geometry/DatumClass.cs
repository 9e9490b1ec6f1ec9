// Stand-in for the host's Datum coclass: a datum's name and spheroid (read from a geographic system).
namespace ESRI.ArcGIS.Geometry
{
    internal class DatumClass : IDatum
    {
        private readonly string m_name;
        private readonly SpatialReferences.Spheroid m_spheroid;

        internal DatumClass(string name, SpatialReferences.Spheroid spheroid)
        {
            m_name = name;
            m_spheroid = spheroid;
        }

        public string Name
        {
            get { return m_name; }
        }

        public ISpheroid Spheroid
        {
            get { return new SpheroidClass(m_spheroid); }
        }
    }
}
