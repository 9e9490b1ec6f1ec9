// Stand-in for the host's StrArray coclass (system library): a string array.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("6A8AB984-ED04-405A-9787-9C1E37A7650D")]
    public class StrArrayClass : IStringArray
    {
        private readonly List<string> m_items = new List<string>();

        public int Count { get { return m_items.Count; } }
        public string get_Element(int Index) { return m_items[Index]; }
        public void set_Element(int Index, string Element) { m_items[Index] = Element; }
        public void Add(string Element) { m_items.Add(Element); }
        public void Insert(int Index, string Element) { m_items.Insert(Index, Element); }
        public void Remove(int Index) { m_items.RemoveAt(Index); }
        public void RemoveAll() { m_items.Clear(); }
    }
}
