// Stand-in for the host's ElementCollection coclass (carto): elements with their linked feature ids.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("4BF23CBB-3C33-443F-A8F3-3FF089A13099")]
    public class ElementCollectionClass : IElementCollection
    {
        private readonly List<KeyValuePair<IElement, int>> m_items = new List<KeyValuePair<IElement, int>>();

        public int Count { get { return m_items.Count; } }
        public void Add(IElement Element, int linkedFeatureID = -1) { m_items.Add(new KeyValuePair<IElement, int>(Element, linkedFeatureID)); }
        public void Clear() { m_items.Clear(); }

        public void QueryItem(int Index, out IElement Element, out int linkedFeatureID)
        {
            Element = m_items[Index].Key;
            linkedFeatureID = m_items[Index].Value;
        }
    }
}
