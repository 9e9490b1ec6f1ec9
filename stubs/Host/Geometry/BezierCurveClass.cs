// Stand-in for the host's BezierCurve coclass: a cubic bezier segment (from, two control points, to).
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    public class BezierCurveClass : ParametricSegment
    {
        internal double m_c1x, m_c1y, m_c2x, m_c2y;

        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryBezier3Curve; }
        }

        internal override void Eval(double t, out double x, out double y)
        {
            double u = 1 - t;
            double b0 = u * u * u, b1 = 3 * u * u * t, b2 = 3 * u * t * t, b3 = t * t * t;
            x = b0 * m_from.m_x + b1 * m_c1x + b2 * m_c2x + b3 * m_to.m_x;
            y = b0 * m_from.m_y + b1 * m_c1y + b2 * m_c2y + b3 * m_to.m_y;
        }

        internal override SegmentBase SubSegment(double d0, double d1)
        {
            double t0 = ParamAt(d0), t1 = ParamAt(d1);
            double[] xs = { m_from.m_x, m_c1x, m_c2x, m_to.m_x }, ys = { m_from.m_y, m_c1y, m_c2y, m_to.m_y };
            // De Casteljau: the piece from t0 to t1.
            Split(ref xs, ref ys, t1, true);
            Split(ref xs, ref ys, t1 > 0 ? t0 / t1 : 0, false);
            BezierCurveClass b = new BezierCurveClass();
            b.m_from = d0 <= 0 ? m_from.Copy() : PointWithAttributes(d0);
            b.m_to = d1 >= SegLength ? m_to.Copy() : PointWithAttributes(d1);
            b.m_c1x = xs[1];
            b.m_c1y = ys[1];
            b.m_c2x = xs[2];
            b.m_c2y = ys[2];
            CopyBaseTo(b);
            return b;
        }

        private static void Split(ref double[] xs, ref double[] ys, double t, bool first)
        {
            double[] x1 = { xs[0], 0, 0, 0 }, y1 = { ys[0], 0, 0, 0 }, x2 = { 0, 0, 0, xs[3] }, y2 = { 0, 0, 0, ys[3] };
            double ax = xs[0] + (xs[1] - xs[0]) * t, ay = ys[0] + (ys[1] - ys[0]) * t;
            double bx = xs[1] + (xs[2] - xs[1]) * t, by = ys[1] + (ys[2] - ys[1]) * t;
            double cx = xs[2] + (xs[3] - xs[2]) * t, cy = ys[2] + (ys[3] - ys[2]) * t;
            double dx = ax + (bx - ax) * t, dy = ay + (by - ay) * t;
            double ex = bx + (cx - bx) * t, ey = by + (cy - by) * t;
            double fx = dx + (ex - dx) * t, fy = dy + (ey - dy) * t;
            if (first)
            {
                xs = new[] { xs[0], ax, dx, fx };
                ys = new[] { ys[0], ay, dy, fy };
            }
            else
            {
                xs = new[] { fx, ex, cx, xs[3] };
                ys = new[] { fy, ey, cy, ys[3] };
            }
        }

        internal override void ReverseCurve()
        {
            double x = m_c1x, y = m_c1y;
            m_c1x = m_c2x;
            m_c1y = m_c2y;
            m_c2x = x;
            m_c2y = y;
        }

        internal override void AffineCurve(double a, double b, double c, double d, double e, double f)
        {
            double x = m_c1x, y = m_c1y;
            m_c1x = a * x + b * y + c;
            m_c1y = d * x + e * y + f;
            x = m_c2x;
            y = m_c2y;
            m_c2x = a * x + b * y + c;
            m_c2y = d * x + e * y + f;
        }

        internal override long CurveKey()
        {
            return ((m_c1x.GetHashCode() * 31L + m_c1y.GetHashCode()) * 31 + m_c2x.GetHashCode()) * 31 + m_c2y.GetHashCode();
        }

        internal override SegmentBase NewEmpty()
        {
            return new BezierCurveClass();
        }

        internal override void CopyCurveFrom(SegmentBase source)
        {
            BezierCurveClass s = (BezierCurveClass)source;
            m_c1x = s.m_c1x;
            m_c1y = s.m_c1y;
            m_c2x = s.m_c2x;
            m_c2y = s.m_c2y;
        }
    }
}
