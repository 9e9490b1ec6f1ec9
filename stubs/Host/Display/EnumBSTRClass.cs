// Stand-in for the host's string enumerator (display): an enumeration over strings.
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Display
{
    [System.Runtime.InteropServices.Guid("2C20A2A8-E108-4439-93EC-8C39732FEE88")]
    public class EnumBSTRClass : IEnumBSTR
    {
        private readonly List<string> m_items;
        private int m_next;

        public EnumBSTRClass(IEnumerable<string> items) { m_items = new List<string>(items); }

        public string Next() { return m_next < m_items.Count ? m_items[m_next++] : null; }
        public void Reset() { m_next = 0; }
    }
}
