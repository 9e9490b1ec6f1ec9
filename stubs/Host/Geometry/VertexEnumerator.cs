// Stand-in for the host's vertex enumerator (IEnumVertex) over a point collection: copies of the vertices in order,
// with their part and vertex index.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    internal class VertexEnumerator : IEnumVertex
    {
        private readonly List<KeyValuePair<int, List<PointClass>>> m_parts = new List<KeyValuePair<int, List<PointClass>>>();
        private readonly ISpatialReference m_spatialReference;
        private int m_part;
        private int m_vertex;

        internal VertexEnumerator(IEnumerable<List<PointClass>> parts, ISpatialReference sr)
        {
            int i = 0;
            foreach (List<PointClass> p in parts)
                m_parts.Add(new KeyValuePair<int, List<PointClass>>(i++, p));
            m_spatialReference = sr;
        }

        public void Next(out IPoint outVertex, out int partIndex, out int vertexIndex)
        {
            while (m_part < m_parts.Count && m_vertex >= m_parts[m_part].Value.Count)
            {
                m_part++;
                m_vertex = 0;
            }
            if (m_part >= m_parts.Count)
            {
                outVertex = null;
                partIndex = -1;
                vertexIndex = -1;
                return;
            }
            PointClass p = m_parts[m_part].Value[m_vertex].Copy();
            p.m_spatialReference = m_spatialReference;
            outVertex = p;
            partIndex = m_part;
            vertexIndex = m_vertex;
            m_vertex++;
        }

        public void Reset()
        {
            m_part = 0;
            m_vertex = 0;
        }
    }
}
