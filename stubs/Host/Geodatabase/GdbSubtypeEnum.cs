// Stand-in for the host's subtype enumerator (geodatabase): code and name pairs of a class's subtypes.
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbSubtypeEnum : IEnumSubtype
    {
        private readonly List<KeyValuePair<int, string>> m_items;
        private int m_next;

        public GdbSubtypeEnum(IEnumerable<KeyValuePair<int, string>> items)
        {
            m_items = items.ToList();
        }

        public string Next(out int SubtypeCode)
        {
            SubtypeCode = 0;
            if (m_next >= m_items.Count) return null;
            KeyValuePair<int, string> kv = m_items[m_next++];
            SubtypeCode = kv.Key;
            return kv.Value;
        }

        public void Reset()
        {
            m_next = 0;
        }
    }
}
