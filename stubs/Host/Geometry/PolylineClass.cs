// Stand-in for the host's Polyline coclass: paths of segments.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    [System.Runtime.InteropServices.Guid("1C369129-E1B0-463E-9867-A86BAB98AA1C")]
    public class PolylineClass : PolycurveBase, IPolyline3, IPolyline4, Polyline
    {
        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryPolyline; }
        }

        internal override PartBase NewPart()
        {
            return new PathClass();
        }

        internal override PolycurveBase NewEmpty()
        {
            return new PolylineClass();
        }

        /// <summary>
        /// This stub does not remove overlapping segments, unlike the ArcObjects polyline Simplify.
        /// </summary>
        public override void Simplify()
        {
            // Zero-length segments and empty parts go; parts keep their true curves.
            for (int i = m_parts.Count - 1; i >= 0; i--)
            {
                PartBase p = m_parts[i];
                p.m_segs.RemoveAll(s => s.SegLength == 0 && !s.IsEmpty);
                if (p.m_segs.Count == 0)
                    m_parts.RemoveAt(i);
            }
            m_knownSimple = true;
        }

        public void SimplifyNetwork()
        {
            Simplify();
        }

        public override bool IsSimple
        {
            get
            {
                foreach (SegmentBase s in AllSegments())
                    if (s.SegLength == 0)
                        return false;
                return true;
            }
        }

        public override IGeometry Boundary
        {
            get
            {
                MultipointClass mp = new MultipointClass();
                mp.m_spatialReference = m_spatialReference;
                foreach (PartBase p in m_parts)
                {
                    if (p.IsEmpty || p.IsClosed)
                        continue;
                    mp.m_points.Add(p.Vertex(0).Copy());
                    mp.m_points.Add(p.Vertex(p.VertexCount - 1).Copy());
                }
                return mp;
            }
        }
    }
}
