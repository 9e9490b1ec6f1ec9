// Stand-in for the host's VarArray coclass (system library): a variant array.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("467C3980-1DFB-481D-96DD-5F57D5D03BEA")]
    public class VarArrayClass : IVariantArray
    {
        private readonly List<object> m_items = new List<object>();

        public int Count { get { return m_items.Count; } }
        public object get_Element(int Index) { return m_items[Index]; }
        public void set_Element(int Index, object Element) { m_items[Index] = Element; }
        public void Add(object Element) { m_items.Add(Element); }
        public void Insert(int Index, object Element) { m_items.Insert(Index, Element); }
        public void Remove(int Index) { m_items.RemoveAt(Index); }
        public void RemoveAll() { m_items.Clear(); }
    }
}
