// Stand-in helper for the host's offset curves (IConstructCurve.ConstructOffset): each segment moved sideways by the
// distance (positive to the right), arcs kept as concentric arcs, neighbours joined mitered, bevelled or rounded.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    internal static class CurveOffset
    {
        private static SegmentBase OffsetSegment(SegmentBase s, double d)
        {
            CircularArcClass arc = s as CircularArcClass;
            if (arc != null)
            {
                double r = arc.R + (arc.m_central > 0 ? d : -d);
                if (r <= 0)
                    return null;
                CircularArcClass o = new CircularArcClass();
                o.SetByAngles(arc.m_cx, arc.m_cy, arc.A0, arc.m_central, r);
                o.m_from.m_z = s.m_from.m_z;
                o.m_to.m_z = s.m_to.m_z;
                return o;
            }
            double ux, uy;
            s.TangentAt(0, out ux, out uy);
            LineClass l = new LineClass();
            l.m_from = s.m_from.Copy();
            l.m_to = s.m_to.Copy();
            l.m_from.m_x += uy * d;
            l.m_from.m_y -= ux * d;
            l.m_to.m_x += uy * d;
            l.m_to.m_y -= ux * d;
            return l;
        }

        private static bool LineIntersection(LineClass a, LineClass b, out double x, out double y, out double ta)
        {
            double d1x = a.m_to.m_x - a.m_from.m_x, d1y = a.m_to.m_y - a.m_from.m_y;
            double d2x = b.m_to.m_x - b.m_from.m_x, d2y = b.m_to.m_y - b.m_from.m_y;
            double den = d1x * d2y - d1y * d2x;
            x = y = ta = 0;
            if (Math.Abs(den) < 1e-15 * (Math.Abs(d1x * d2y) + Math.Abs(d1y * d2x) + 1e-300))
                return false;
            ta = ((b.m_from.m_x - a.m_from.m_x) * d2y - (b.m_from.m_y - a.m_from.m_y) * d2x) / den;
            x = a.m_from.m_x + ta * d1x;
            y = a.m_from.m_y + ta * d1y;
            return true;
        }

        /// <summary>Joins b onto a (a's end and b's start meet, or a connector is returned).</summary>
        private static SegmentBase Join(SegmentBase a, SegmentBase b, PointClass corner, double d, esriConstructOffsetEnum how)
        {
            if (a.m_to.SameXY(b.m_from))
                return null;
            LineClass la = a as LineClass, lb = b as LineClass;
            double x, y, ta;
            if (la != null && lb != null && LineIntersection(la, lb, out x, out y, out ta))
            {
                bool inner = ta < 1;
                double reach = Math.Sqrt(SegmentBase.Sq(x - corner.m_x) + SegmentBase.Sq(y - corner.m_y));
                if (inner || (how == esriConstructOffsetEnum.esriConstructOffsetMitered && reach <= Math.Abs(d) * 10))
                {
                    la.m_to.PutCoords(x, y);
                    lb.m_from.PutCoords(x, y);
                    return null;
                }
            }
            if (how == esriConstructOffsetEnum.esriConstructOffsetRounded)
            {
                CircularArcClass r = new CircularArcClass();
                r.m_cx = corner.m_x;
                r.m_cy = corner.m_y;
                r.m_from = a.m_to.Copy();
                r.m_to = b.m_from.Copy();
                r.m_central = CircularArcClass.Sweep(corner.m_x, corner.m_y, a.m_to.m_x, a.m_to.m_y, b.m_from.m_x, b.m_from.m_y, d < 0);
                if (Math.Abs(r.m_central) <= Math.PI)
                    return r;
            }
            return LineClass.Create(a.m_to, b.m_from);
        }

        internal static List<SegmentBase> Offset(List<SegmentBase> source, double d, esriConstructOffsetEnum how, bool closed)
        {
            // Curves other than circular arcs are offset as their densified lines.
            List<SegmentBase> segs = new List<SegmentBase>();
            foreach (SegmentBase s in source)
            {
                if (s.SegLength == 0)
                    continue;
                if (s is LineClass || s is CircularArcClass)
                {
                    segs.Add(s);
                    continue;
                }
                List<PointClass> pts = new List<PointClass>();
                s.AppendDensified(pts, true, 0);
                for (int i = 0; i + 1 < pts.Count; i++)
                    segs.Add(LineClass.Create(pts[i], pts[i + 1]));
            }
            List<SegmentBase> moved = new List<SegmentBase>();
            List<PointClass> corners = new List<PointClass>();
            foreach (SegmentBase s in segs)
            {
                SegmentBase o = OffsetSegment(s, d);
                if (o == null)
                    continue;
                moved.Add(o);
                corners.Add(s.m_from);
            }
            List<SegmentBase> result = new List<SegmentBase>();
            for (int i = 0; i < moved.Count; i++)
            {
                if (i > 0)
                {
                    SegmentBase connector = Join(moved[i - 1], moved[i], corners[i], d, how);
                    if (connector != null)
                        result.Add(connector);
                }
                result.Add(moved[i]);
            }
            if (closed && moved.Count > 1)
            {
                SegmentBase connector = Join(moved[moved.Count - 1], moved[0], corners[0], d, how);
                if (connector != null)
                    result.Add(connector);
            }
            foreach (SegmentBase s in result)
                s.EndpointsChanged();
            return result;
        }
    }
}
