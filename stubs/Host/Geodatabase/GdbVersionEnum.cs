// Stand-in for the host's version info enumerator (geodatabase).
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>
    /// Returns the given infos in order, then null.
    /// </summary>
    public class GdbVersionEnum : IEnumVersionInfo
    {
        private readonly List<IVersionInfo> m_items;
        private int m_next;

        public GdbVersionEnum(IEnumerable<IVersionInfo> items)
        {
            m_items = items.ToList();
        }

        public IVersionInfo Next() { return m_next < m_items.Count ? m_items[m_next++] : null; }
        public void Reset() { m_next = 0; }
    }
}
