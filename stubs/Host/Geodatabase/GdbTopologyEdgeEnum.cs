// Stand-in for the host's enumeration of topology edges (geodatabase): null past the last.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbTopologyEdgeEnum : IEnumTopologyEdge
    {
        private readonly List<ITopologyEdge> m_items;
        private int m_next;

        public GdbTopologyEdgeEnum(List<ITopologyEdge> items)
        {
            m_items = items;
        }

        public ITopologyEdge Next() { return m_next < m_items.Count ? m_items[m_next++] : null; }
        public void Reset() { m_next = 0; }
        public int Count { get { return m_items.Count; } }
    }
}
