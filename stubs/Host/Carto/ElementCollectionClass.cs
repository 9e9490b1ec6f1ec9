// Stand-in for the host's ElementCollection coclass (carto): elements with their linked feature ids.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("4BF23CBB-3C33-443F-A8F3-3FF089A13099")]
    public class ElementCollectionClass : IElementCollection, IPersistStream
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

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
