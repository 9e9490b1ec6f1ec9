// Stand-in for the host's Parameter coclass: a projection parameter by factory code, with its value.
namespace ESRI.ArcGIS.Geometry
{
    public class ParameterClass : IParameter, Parameter
    {
        internal int m_code;
        internal string m_name;

        public ParameterClass()
            : this(100001)
        {
        }

        internal ParameterClass(int code)
        {
            m_code = code;
            m_name = SpatialReferences.ParameterName(code);
        }

        public string Name
        {
            get { return m_name; }
        }

        public int FactoryCode
        {
            get { return m_code; }
        }

        public double Value { get; set; }
    }
}
