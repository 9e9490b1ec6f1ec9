// Stand-in for the host's dataset enumerator as the document hands it out (ArcMapUI).
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.ArcMapUI
{
    [System.Runtime.InteropServices.Guid("FFDE9C1D-5CBA-45FF-B318-993422900739")]
    public class EnumDatasetClass : IEnumDataset
    {
        private readonly List<IDataset> m_items;
        private int m_next;

        public EnumDatasetClass(IEnumerable<IDataset> items) { m_items = new List<IDataset>(items); }

        public IDataset Next() { return m_next < m_items.Count ? m_items[m_next++] : null; }
        public void Reset() { m_next = 0; }
    }
}
