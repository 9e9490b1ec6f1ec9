// Stand-in for the host's topology edge (geodatabase): an edge of a GdbTopologyGraph, its polyline, whether it was
// visited, and its parents (all of them, those whose area lies on its left, on its right).
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbTopologyEdge : ITopologyEdge
    {
        private readonly List<esriTopologyParent> m_parents, m_left, m_right;

        public GdbTopologyEdge(ESRI.ArcGIS.Geometry.IGeometry geometry, List<esriTopologyParent> parents, List<esriTopologyParent> left, List<esriTopologyParent> right)
        {
            Geometry = geometry;
            m_parents = parents;
            m_left = left;
            m_right = right;
        }

        public bool Visited { get; set; }
        public ESRI.ArcGIS.Geometry.IGeometry Geometry { get; private set; }

        /// <summary>The parents on the left; no features are selected in the graph, so the selection changes nothing.</summary>
        public IEnumTopologyParent get_LeftParents(bool bUseSelection) { return new GdbEnum(m_left.Cast<object>()); }
        public IEnumTopologyParent get_RightParents(bool bUseSelection) { return new GdbEnum(m_right.Cast<object>()); }
        public IEnumTopologyParent Parents { get { return new GdbEnum(m_parents.Cast<object>()); } }
    }
}
