// Stand-in for the host's Array coclass (system library): an ordered list of objects.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("6A8C0E2B-4D1F-4E93-B5A7-9C1E3A5B7D24")]
    public class ArrayClass : IArray
    {
        private readonly List<object> m_items = new List<object>();

        public int Count { get { return m_items.Count; } }
        public object get_Element(int Index) { return m_items[Index]; }
        public void Add(object unk) { m_items.Add(unk); }
        public void Insert(int Index, object unk) { m_items.Insert(Index, unk); }
        public void Remove(int Index) { m_items.RemoveAt(Index); }
        public void RemoveAll() { m_items.Clear(); }
    }
}
