// Stand-in for the host's AnnotateLayerPropertiesCollection coclass (carto): a layer's label classes, each
// with the elements placed and not placed when the layer was last annotated.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("709AE831-3305-4252-9887-6C2D025079FD")]
    public class AnnotateLayerPropertiesCollectionClass : IAnnotateLayerPropertiesCollection, IPersistStream
    {
        private readonly List<IAnnotateLayerProperties> m_items = new List<IAnnotateLayerProperties>();
        private readonly Dictionary<IAnnotateLayerProperties, IElementCollection[]> m_placed = new Dictionary<IAnnotateLayerProperties, IElementCollection[]>();

        public int Count { get { return m_items.Count; } }
        public void Add(IAnnotateLayerProperties p1) { m_items.Add(p1); }
        public void Clear() { m_items.Clear(); m_placed.Clear(); }

        public void QueryItem(int p1, out IAnnotateLayerProperties p2, out IElementCollection p3, out IElementCollection p4)
        {
            p2 = m_items[p1];
            IElementCollection[] e;
            if (!m_placed.TryGetValue(p2, out e)) m_placed[p2] = e = new IElementCollection[] { new ElementCollectionClass(), new ElementCollectionClass() };
            p3 = e[0];
            p4 = e[1];
        }

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
