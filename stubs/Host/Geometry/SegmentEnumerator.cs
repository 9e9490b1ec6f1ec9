// Stand-in for the host's segment enumerator (IEnumSegment) over a polycurve or a part: the stored segments in
// order, with their part and segment index.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    internal class SegmentEnumerator : IEnumSegment
    {
        private readonly List<PartBase> m_parts;
        private int m_part;
        private int m_segment;

        internal SegmentEnumerator(List<PartBase> parts)
        {
            m_parts = parts;
        }

        public void Next(out ISegment outSegment, ref int outPartIndex, ref int segmentIndex)
        {
            while (m_part < m_parts.Count && m_segment >= m_parts[m_part].m_segs.Count)
            {
                m_part++;
                m_segment = 0;
            }
            if (m_part >= m_parts.Count)
            {
                outSegment = null;
                return;
            }
            outSegment = m_parts[m_part].m_segs[m_segment];
            outPartIndex = m_part;
            segmentIndex = m_segment;
            m_segment++;
        }

        public void Reset()
        {
            m_part = 0;
            m_segment = 0;
        }
    }
}
