// Stand-in for the host's PropertySetArray coclass (system library): an ordered list of property sets.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("EF183361-E6FC-4AB4-9050-15807A5C78D4")]
    public class PropertySetArrayClass : IPropertySetArray
    {
        private readonly List<IPropertySet> m_items = new List<IPropertySet>();

        public int Count { get { return m_items.Count; } }
        public IPropertySet get_Element(int Index) { return m_items[Index]; }
        public void Add(IPropertySet pPropertySet) { m_items.Add(pPropertySet); }
        public void RemoveAll() { m_items.Clear(); }
    }
}
