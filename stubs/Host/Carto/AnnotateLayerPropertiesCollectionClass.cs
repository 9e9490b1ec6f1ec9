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
        public void Add(IAnnotateLayerProperties item) { m_items.Add(item); }
        public void Clear() { m_items.Clear(); m_placed.Clear(); }

        public void QueryItem(int index, out IAnnotateLayerProperties item, out IElementCollection placedElements, out IElementCollection unplacedElements)
        {
            item = m_items[index];
            IElementCollection[] e;
            if (!m_placed.TryGetValue(item, out e)) m_placed[item] = e = new IElementCollection[] { new ElementCollectionClass(), new ElementCollectionClass() };
            placedElements = e[0];
            unplacedElements = e[1];
        }

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        /// <summary>
        /// fClearDirty is ignored, as the stub keeps no dirty state; under IPersistStream, true
        /// clears the object's dirty flag.
        /// </summary>
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        /// <summary>
        /// Always reports zero, where IPersistStream gives the most bytes Save may write.
        /// </summary>
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
