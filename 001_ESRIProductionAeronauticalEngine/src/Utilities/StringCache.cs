using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// The strings already met (key field values, checked names), for a quick "seen before" test.
    /// </summary>
    public class StringCache
    {
        private readonly HashSet<string> m_oValues = new HashSet<string>();

        public bool Contains(string sValue)
        {
            return m_oValues.Contains(sValue);
        }

        public void Add(string sValue)
        {
            m_oValues.Add(sValue);
        }
    }
}
