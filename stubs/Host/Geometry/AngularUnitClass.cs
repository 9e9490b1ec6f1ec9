// Stand-in for the host's AngularUnit coclass: an angle unit by factory code.
namespace ESRI.ArcGIS.Geometry
{
    public class AngularUnitClass : IAngularUnit, AngularUnit
    {
        internal int m_code;
        internal string m_name;
        internal double m_perUnit;

        public AngularUnitClass()
            : this(9102)
        {
        }

        internal AngularUnitClass(int code)
        {
            if (!SpatialReferences.AngularUnit(code, out m_name, out m_perUnit))
                throw new System.ArgumentException("The angular unit code " + code + " is not known to this stand-in.");
            m_code = code;
        }

        internal AngularUnitClass(string name, double radiansPerUnit)
        {
            m_name = name;
            m_perUnit = radiansPerUnit;
            foreach (int code in new[] { 9101, 9102, 9105 })
            {
                string n;
                double per;
                if (SpatialReferences.AngularUnit(code, out n, out per) && n == name)
                    m_code = code;
            }
        }

        public string Name
        {
            get { return m_name; }
        }

        public int FactoryCode
        {
            get { return m_code; }
        }

        public double RadiansPerUnit
        {
            get { return m_perUnit; }
        }
    }
}
