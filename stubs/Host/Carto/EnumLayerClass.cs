// Stand-in for the host's layer enumerator (carto): an enumeration over a list of layers.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("D1852099-AD92-47CB-AA7E-2299E77C6B93")]
    public class EnumLayerClass : IEnumLayer
    {
        private readonly List<ILayer> m_layers;
        private int m_next;

        public EnumLayerClass(IEnumerable<ILayer> layers) { m_layers = new List<ILayer>(layers); }

        public ILayer Next() { return m_next < m_layers.Count ? m_layers[m_next++] : null; }
        public void Reset() { m_next = 0; }
    }
}
