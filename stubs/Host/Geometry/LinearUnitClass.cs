// Stand-in for the host's LinearUnit coclass: a length unit by factory code.
namespace ESRI.ArcGIS.Geometry
{
    public class LinearUnitClass : ILinearUnit, LinearUnit
    {
        internal int m_code;
        internal string m_name;
        internal double m_perUnit;

        public LinearUnitClass()
            : this(9001)
        {
        }

        internal LinearUnitClass(int code)
        {
            if (!SpatialReferences.LinearUnit(code, out m_name, out m_perUnit))
                throw new System.ArgumentException("The linear unit code " + code + " is not known to this stand-in.");
            m_code = code;
        }

        internal LinearUnitClass(string name, double metersPerUnit)
        {
            m_name = name;
            m_perUnit = metersPerUnit;
            // Only these six codes are checked for a unit of the same name, so a name that matches
            // none of them leaves FactoryCode at 0.
            foreach (int code in new[] { 9001, 9002, 9003, 9030, 9036, 9093 })
            {
                string n;
                double per;
                if (SpatialReferences.LinearUnit(code, out n, out per) && n == name)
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

        public double MetersPerUnit
        {
            get { return m_perUnit; }
        }
    }
}
