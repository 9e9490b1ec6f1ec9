// Stand-in for the host's EnumGPName coclass (geoprocessing): a list of tool names, filled as an array.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("3B5D7F9C-1E4A-4C2C-8E9A-5D7F9C1E3A2E")]
    public class EnumGPNameClass : IArray, IEnumGPName
    {
        private readonly List<object> m_items = new List<object>();
        private int m_next;

        public int Count { get { return m_items.Count; } }
        public object get_Element(int Index) { return m_items[Index]; }
        public void Add(object unk) { m_items.Add(unk); }
        public void Insert(int Index, object unk) { m_items.Insert(Index, unk); }
        public void Remove(int Index) { m_items.RemoveAt(Index); }
        public void RemoveAll() { m_items.Clear(); }

        public IGPName Next() { return m_next < m_items.Count ? (IGPName)m_items[m_next++] : null; }
        public void Reset() { m_next = 0; }
    }
}
