// Stand-in for the host's Projection coclass: a map projection by factory code.
namespace ESRI.ArcGIS.Geometry
{
    public class ProjectionClass : IProjection, Projection
    {
        internal int m_code;
        internal string m_name;

        public ProjectionClass()
            : this(43004)
        {
        }

        internal ProjectionClass(int code)
        {
            m_code = code;
            m_name = SpatialReferences.ProjectionName(code);
        }

        internal ProjectionClass(string name)
        {
            m_name = name;
            foreach (int code in new[] { 43001, 43002, 43004, 43006, 43032, 43033 })
                if (SpatialReferences.ProjectionName(code) == name)
                    m_code = code;
        }

        public string Name
        {
            get { return m_name; }
        }

        public int FactoryCode
        {
            get { return m_code; }
        }
    }
}
