// Stand-in helper for the host's curve queries (point along, tangent, nearest point and side) on a run of segments.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    internal static class CurveOps
    {
        internal static double Length(IList<SegmentBase> segs)
        {
            double len = 0;
            foreach (SegmentBase s in segs)
                len += s.SegLength;
            return len;
        }

        internal static bool ExtendsFrom(esriSegmentExtension e)
        {
            return ((int)e & 7) != 0;
        }

        internal static bool ExtendsTo(esriSegmentExtension e)
        {
            return ((int)e & 56) != 0;
        }

        /// <summary>The point at a distance along (extended beyond the ends along the end tangents when asked).</summary>
        internal static void QueryPoint(IList<SegmentBase> segs, esriSegmentExtension extension, double distance, bool asRatio, PointClass outPoint)
        {
            if (segs.Count == 0)
            {
                outPoint.SetEmpty();
                return;
            }
            double total = Length(segs);
            double d = asRatio ? distance * total : distance;
            PointClass p = PointAt(segs, extension, d, total);
            outPoint.SetFrom(p);
        }

        internal static PointClass PointAt(IList<SegmentBase> segs, esriSegmentExtension extension, double d, double total)
        {
            if (d < 0)
            {
                SegmentBase first = segs[0];
                if (!ExtendsFrom(extension))
                    return first.m_from.Copy();
                double ux, uy;
                first.TangentAt(0, out ux, out uy);
                PointClass p = first.m_from.Copy();
                p.m_x += ux * d;
                p.m_y += uy * d;
                return p;
            }
            if (d > total)
            {
                SegmentBase last = segs[segs.Count - 1];
                if (!ExtendsTo(extension))
                    return last.m_to.Copy();
                double ux, uy;
                last.TangentAt(last.SegLength, out ux, out uy);
                PointClass p = last.m_to.Copy();
                p.m_x += ux * (d - total);
                p.m_y += uy * (d - total);
                return p;
            }
            double acc = 0;
            for (int i = 0; i < segs.Count; i++)
            {
                double len = segs[i].SegLength;
                if (d <= acc + len || i == segs.Count - 1)
                {
                    double local = Math.Max(0, Math.Min(len, d - acc));
                    if (local == 0)
                        return segs[i].m_from.Copy();
                    if (local == len)
                        return segs[i].m_to.Copy();
                    return segs[i].PointWithAttributes(local);
                }
                acc += len;
            }
            return segs[segs.Count - 1].m_to.Copy();
        }

        internal static void TangentAt(IList<SegmentBase> segs, double d, double total, out double ux, out double uy)
        {
            double acc = 0;
            for (int i = 0; i < segs.Count; i++)
            {
                double len = segs[i].SegLength;
                if (d <= acc + len || i == segs.Count - 1)
                {
                    segs[i].TangentAt(Math.Max(0, Math.Min(len, d - acc)), out ux, out uy);
                    return;
                }
                acc += len;
            }
            ux = 1;
            uy = 0;
        }

        internal static void QueryTangent(IList<SegmentBase> segs, esriSegmentExtension extension, double distance, bool asRatio,
            double length, LineClass line, bool normal)
        {
            if (segs.Count == 0)
            {
                line.SetEmpty();
                return;
            }
            double total = Length(segs);
            double d = asRatio ? distance * total : distance;
            PointClass p = PointAt(segs, extension, d, total);
            double ux, uy;
            TangentAt(segs, Math.Max(0, Math.Min(total, d)), total, out ux, out uy);
            if (normal)
            {
                double t = ux;
                ux = -uy;
                uy = t;
            }
            line.m_from = p;
            line.m_to = new PointClass(p.m_x + ux * length, p.m_y + uy * length, p.m_z, p.m_m, p.m_id);
        }

        internal static void QueryPointAndDistance(IList<SegmentBase> segs, esriSegmentExtension extension, IPoint inPoint, bool asRatio,
            PointClass outPoint, ref double distanceAlongCurve, ref double distanceFromCurve, ref bool bRightSide)
        {
            if (segs.Count == 0)
            {
                outPoint.SetEmpty();
                return;
            }
            double px = inPoint.X, py = inPoint.Y;
            double total = Length(segs);
            double best = double.MaxValue, bestAlong = 0, bx = 0, by = 0, acc = 0;
            int bestSeg = 0;
            for (int i = 0; i < segs.Count; i++)
            {
                double along, qx, qy;
                double dist = segs[i].Nearest(px, py, out along, out qx, out qy);
                if (dist < best)
                {
                    best = dist;
                    bestAlong = acc + along;
                    bx = qx;
                    by = qy;
                    bestSeg = i;
                }
                acc += segs[i].SegLength;
            }
            // Extensions beyond the ends, along the end tangents.
            if (ExtendsFrom(extension))
            {
                double ux, uy;
                segs[0].TangentAt(0, out ux, out uy);
                double t = (px - segs[0].m_from.m_x) * ux + (py - segs[0].m_from.m_y) * uy;
                if (t < 0)
                {
                    double qx = segs[0].m_from.m_x + t * ux, qy = segs[0].m_from.m_y + t * uy;
                    double dist = Math.Sqrt(SegmentBase.Sq(px - qx) + SegmentBase.Sq(py - qy));
                    if (dist < best)
                    {
                        best = dist;
                        bestAlong = t;
                        bx = qx;
                        by = qy;
                        bestSeg = 0;
                    }
                }
            }
            if (ExtendsTo(extension))
            {
                SegmentBase last = segs[segs.Count - 1];
                double ux, uy;
                last.TangentAt(last.SegLength, out ux, out uy);
                double t = (px - last.m_to.m_x) * ux + (py - last.m_to.m_y) * uy;
                if (t > 0)
                {
                    double qx = last.m_to.m_x + t * ux, qy = last.m_to.m_y + t * uy;
                    double dist = Math.Sqrt(SegmentBase.Sq(px - qx) + SegmentBase.Sq(py - qy));
                    if (dist < best)
                    {
                        best = dist;
                        bestAlong = total + t;
                        bx = qx;
                        by = qy;
                        bestSeg = segs.Count - 1;
                    }
                }
            }
            double tx, ty;
            TangentAt(segs, Math.Max(0, Math.Min(total, bestAlong)), total, out tx, out ty);
            double cross = tx * (py - by) - ty * (px - bx);
            bRightSide = cross < 0;
            PointClass q = PointAt(segs, esriSegmentExtension.esriExtendTangents, bestAlong, total);
            q.m_x = bx;
            q.m_y = by;
            outPoint.SetFrom(q);
            distanceFromCurve = best;
            distanceAlongCurve = asRatio ? (total > 0 ? bestAlong / total : 0) : bestAlong;
        }

        /// <summary>Copies of the segment pieces between two distances along.</summary>
        internal static List<SegmentBase> Sub(IList<SegmentBase> segs, double d0, double d1)
        {
            List<SegmentBase> result = new List<SegmentBase>();
            double acc = 0;
            foreach (SegmentBase s in segs)
            {
                double len = s.SegLength;
                double a = Math.Max(d0, acc), b = Math.Min(d1, acc + len);
                if (b > a || (len == 0 && a == b && acc >= d0 && acc <= d1 && result.Count == 0 && d0 == d1))
                    result.Add(a - acc <= 0 && b - acc >= len ? s.CopySegment() : s.SubSegment(a - acc, b - acc));
                acc += len;
            }
            return result;
        }
    }
}
