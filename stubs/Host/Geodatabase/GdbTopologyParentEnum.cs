// Stand-in for the host's enumeration of topology parents (geodatabase): past the last it gives an empty parent
// (no feature class), as the host does.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbTopologyParentEnum : IEnumTopologyParent
    {
        private readonly List<esriTopologyParent> m_items;
        private int m_next;

        public GdbTopologyParentEnum(List<esriTopologyParent> items)
        {
            m_items = items;
        }

        public esriTopologyParent Next() { return m_next < m_items.Count ? m_items[m_next++] : new esriTopologyParent(); }
        public void Reset() { m_next = 0; }
        public int Count { get { return m_items.Count; } }
    }
}
