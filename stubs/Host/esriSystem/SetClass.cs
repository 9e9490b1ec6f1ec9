// Stand-in for the host's Set coclass (system library): an unordered collection of distinct objects.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("2F4A6C8E-0B1D-4C57-9E3A-5B7D9F1C3E60")]
    public class SetClass : Set, ISet
    {
        private readonly List<object> m_items = new List<object>();
        private int m_next;

        public int Count { get { return m_items.Count; } }

        public void Add(object unk)
        {
            if (!m_items.Contains(unk)) m_items.Add(unk);
        }

        public bool Find(object unk) { return m_items.Contains(unk); }

        public object Next()
        {
            return m_next < m_items.Count ? m_items[m_next++] : null;
        }

        public void Remove(object unk) { m_items.Remove(unk); }
        public void RemoveAll() { m_items.Clear(); m_next = 0; }
        public void Reset() { m_next = 0; }
    }
}
