// Stand-in for the host's GroupLayer coclass (carto): a named list of layers shown together.
using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("563A2FD7-A6A8-4A2D-947D-AA08C29240F5")]
    public class GroupLayerClass : LayerBase, IGroupLayer, ICompositeLayer
    {
        private readonly List<ILayer> m_layers = new List<ILayer>();

        public void Add(ILayer Layer) { m_layers.Add(Layer); }
        public void Clear() { m_layers.Clear(); }
        public int Count { get { return m_layers.Count; } }
        public ILayer get_Layer(int Index) { return m_layers[Index]; }

        public override ISpatialReference SpatialReference
        {
            get { return base.SpatialReference ?? (m_layers.Count > 0 ? m_layers[0].SpatialReference : null); }
            set { base.SpatialReference = value; }
        }
    }
}
