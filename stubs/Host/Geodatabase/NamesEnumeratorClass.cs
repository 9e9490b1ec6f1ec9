// Stand-in for the host's NamesEnumerator coclass (geodatabase): a list of names, filled and then read.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("AB1DA774-A08F-4819-92A4-9311BED2D5FA")]
    public class NamesEnumeratorClass : IEnumName, IEnumNameEdit
    {
        private readonly List<IName> m_items = new List<IName>();
        private int m_next;

        public void Add(IName Name) { m_items.Add(Name); }
        public void Reset() { m_next = 0; }
        public IName Next() { return m_next < m_items.Count ? m_items[m_next++] : null; }
    }
}
