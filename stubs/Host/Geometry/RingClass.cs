// Stand-in for the host's Ring coclass: a closed part of a polygon; clockwise rings are exterior.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    [System.Runtime.InteropServices.Guid("5B4819B2-80A2-47E3-98E7-61B0D1DF9A0E")]
    public class RingClass : PartBase, IRing, Ring, IArea
    {
        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryRing; }
        }

        public override esriGeometryDimension Dimension
        {
            get { return esriGeometryDimension.esriGeometry2Dimension; }
        }

        internal override PartBase NewPart()
        {
            return new RingClass();
        }

        public void Close()
        {
            if (m_segs.Count > 0 && !IsClosed)
                m_segs.Add(LineClass.Create(m_segs[m_segs.Count - 1].m_to, m_segs[0].m_from));
        }

        /// <summary>Area enclosed, positive when clockwise (the host's exterior orientation); arcs counted exactly.</summary>
        internal double SignedArea
        {
            get
            {
                if (m_segs.Count == 0)
                    return 0;
                double sum = 0;
                foreach (SegmentBase s in m_segs)
                {
                    sum += s.m_from.m_x * s.m_to.m_y - s.m_to.m_x * s.m_from.m_y;
                    CircularArcClass arc = s as CircularArcClass;
                    if (arc != null)
                    {
                        // The circular segment between the chord and the arc (positive on the left of a ccw arc).
                        double r = arc.R, t = arc.m_central;
                        sum += r * r * (t - Math.Sin(t));
                    }
                    else if (!s.IsLinear)
                    {
                        List<PointClass> pts = new List<PointClass>();
                        s.AppendDensified(pts, true, 0);
                        for (int i = 0; i + 1 < pts.Count; i++)
                            sum += pts[i].m_x * pts[i + 1].m_y - pts[i + 1].m_x * pts[i].m_y;
                        sum -= s.m_from.m_x * s.m_to.m_y - s.m_to.m_x * s.m_from.m_y;
                    }
                }
                if (!IsClosed)
                {
                    PointClass a = m_segs[m_segs.Count - 1].m_to, b = m_segs[0].m_from;
                    sum += a.m_x * b.m_y - b.m_x * a.m_y;
                }
                return -sum / 2.0;
            }
        }

        public bool IsExterior
        {
            get { return SignedArea >= 0; }
        }

        public override bool IsSimple
        {
            get { return GeometryNts.IsSimple(this); }
        }

        // ---- IArea ----
        public double Area
        {
            get { return SignedArea; }
        }

        public IPoint Centroid
        {
            get
            {
                PointClass p = new PointClass();
                QueryCentroid(p);
                return p;
            }
        }

        public void QueryCentroid(IPoint Center)
        {
            PolygonClass poly = new PolygonClass();
            poly.m_spatialReference = m_spatialReference;
            poly.m_parts.Add(CopyPart());
            poly.QueryCentroid(Center);
        }

        public IPoint LabelPoint
        {
            get
            {
                PointClass p = new PointClass();
                QueryLabelPoint(p);
                return p;
            }
        }

        public void QueryLabelPoint(IPoint LabelPoint)
        {
            PolygonClass poly = new PolygonClass();
            poly.m_spatialReference = m_spatialReference;
            poly.m_parts.Add(CopyPart());
            poly.QueryLabelPoint(LabelPoint);
        }
    }
}
