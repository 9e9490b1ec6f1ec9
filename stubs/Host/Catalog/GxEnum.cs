// Stand-in for the host's catalog object enumerator (catalog).
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.Catalog
{
    public class GxEnum : IEnumGxObject
    {
        private readonly List<IGxObject> m_items;
        private int m_next;

        public GxEnum(IEnumerable<IGxObject> items)
        {
            m_items = items.ToList();
        }

        public IGxObject Next() { return m_next < m_items.Count ? m_items[m_next++] : null; }
        public void Reset() { m_next = 0; }
    }
}
