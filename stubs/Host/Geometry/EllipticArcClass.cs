// Stand-in for the host's EllipticArc coclass: a piece of an ellipse (center, semi-axes, rotation and the
// parametric angles swept), kept as a true curve.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    public class EllipticArcClass : ParametricSegment, IEllipticArc, EllipticArc, IConstructEllipticArc
    {
        internal double m_cx, m_cy, m_a, m_b, m_rotation, m_t0, m_sweep;

        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryEllipticArc; }
        }

        private void EvalAngle(double t, out double x, out double y)
        {
            double ex = m_a * Math.Cos(t), ey = m_b * Math.Sin(t);
            double c = Math.Cos(m_rotation), s = Math.Sin(m_rotation);
            x = m_cx + ex * c - ey * s;
            y = m_cy + ex * s + ey * c;
        }

        internal override void Eval(double t, out double x, out double y)
        {
            if (t <= 0 && !m_from.IsEmpty)
            {
                x = m_from.m_x;
                y = m_from.m_y;
                return;
            }
            if (t >= 1 && !m_to.IsEmpty)
            {
                x = m_to.m_x;
                y = m_to.m_y;
                return;
            }
            EvalAngle(m_t0 + m_sweep * t, out x, out y);
        }

        /// <summary>Parametric angle of a point (in the ellipse's own axes).</summary>
        private double AngleOf(double x, double y)
        {
            double c = Math.Cos(-m_rotation), s = Math.Sin(-m_rotation);
            double dx = x - m_cx, dy = y - m_cy;
            double lx = dx * c - dy * s, ly = dx * s + dy * c;
            return Math.Atan2(m_b > 0 ? ly / m_b : 0, m_a > 0 ? lx / m_a : 0);
        }

        internal override SegmentBase SubSegment(double d0, double d1)
        {
            EllipticArcClass e = (EllipticArcClass)CopySegment();
            double p0 = ParamAt(d0), p1 = ParamAt(d1);
            e.m_t0 = m_t0 + m_sweep * p0;
            e.m_sweep = m_sweep * (p1 - p0);
            e.m_from = d0 <= 0 ? m_from.Copy() : PointWithAttributes(d0);
            e.m_to = d1 >= SegLength ? m_to.Copy() : PointWithAttributes(d1);
            return e;
        }

        internal override void ReverseCurve()
        {
            m_t0 = m_t0 + m_sweep;
            m_sweep = -m_sweep;
        }

        internal override void AffineCurve(double a, double b, double c, double d, double e, double f)
        {
            // Exact for moves, rotations and uniform scaling.
            double x = m_cx, y = m_cy;
            m_cx = a * x + b * y + c;
            m_cy = d * x + e * y + f;
            double scale = Math.Sqrt(Math.Abs(a * e - b * d));
            m_a *= scale;
            m_b *= scale;
            m_rotation += Math.Atan2(d, a);
            if (a * e - b * d < 0)
            {
                m_sweep = -m_sweep;
                m_t0 = -m_t0;
            }
        }

        internal override void EndpointsChanged()
        {
            m_t0 = AngleOf(m_from.m_x, m_from.m_y);
        }

        internal override long CurveKey()
        {
            long h = 0;
            foreach (double v in new[] { m_cx, m_cy, m_a, m_b, m_rotation, m_t0, m_sweep })
                h = h * 31 + v.GetHashCode();
            return h;
        }

        internal override SegmentBase NewEmpty()
        {
            return new EllipticArcClass();
        }

        internal override void CopyCurveFrom(SegmentBase source)
        {
            EllipticArcClass s = (EllipticArcClass)source;
            m_cx = s.m_cx;
            m_cy = s.m_cy;
            m_a = s.m_a;
            m_b = s.m_b;
            m_rotation = s.m_rotation;
            m_t0 = s.m_t0;
            m_sweep = s.m_sweep;
        }

        private void SetEnds()
        {
            double x, y;
            EvalAngle(m_t0, out x, out y);
            m_from.PutCoords(x, y);
            EvalAngle(m_t0 + m_sweep, out x, out y);
            m_to.PutCoords(x, y);
            if (Math.Abs(Math.Abs(m_sweep) - 2 * Math.PI) < 1e-12)
                m_to.PutCoords(m_from.m_x, m_from.m_y);
        }

        // ---- IEllipticArc ----
        public IPoint CenterPoint
        {
            get
            {
                PointClass p = new PointClass(m_cx, m_cy);
                p.m_spatialReference = m_spatialReference;
                return p;
            }
        }

        // ---- IConstructEllipticArc ----
        public void ConstructEnvelope(IEnvelope ellipseEnvelope)
        {
            m_cx = (ellipseEnvelope.XMin + ellipseEnvelope.XMax) / 2.0;
            m_cy = (ellipseEnvelope.YMin + ellipseEnvelope.YMax) / 2.0;
            m_a = ellipseEnvelope.Width / 2.0;
            m_b = ellipseEnvelope.Height / 2.0;
            m_rotation = 0;
            // A whole ellipse, clockwise from its top, as a closed segment.
            m_t0 = Math.PI / 2;
            m_sweep = -2 * Math.PI;
            SetEnds();
            m_spatialReference = ellipseEnvelope.SpatialReference;
        }

        public void ConstructTwoPointsEnvelope(IPoint fromPoint, IPoint toPoint, IEnvelope suggestedEnvelope, esriArcOrientation arcOrientation)
        {
            m_cx = (suggestedEnvelope.XMin + suggestedEnvelope.XMax) / 2.0;
            m_cy = (suggestedEnvelope.YMin + suggestedEnvelope.YMax) / 2.0;
            m_a = suggestedEnvelope.Width / 2.0;
            m_b = suggestedEnvelope.Height / 2.0;
            m_rotation = 0;
            m_from.SetFrom(fromPoint);
            m_to.SetFrom(toPoint);
            m_spatialReference = fromPoint.SpatialReference;
            double t0 = AngleOf(fromPoint.X, fromPoint.Y), t1 = AngleOf(toPoint.X, toPoint.Y);
            double ccw = t1 - t0;
            while (ccw <= 0)
                ccw += 2 * Math.PI;
            double cw = ccw - 2 * Math.PI;
            m_t0 = t0;
            switch (arcOrientation)
            {
                case esriArcOrientation.esriArcCounterClockwise:
                    m_sweep = ccw;
                    break;
                case esriArcOrientation.esriArcClockwise:
                    m_sweep = cw;
                    break;
                case esriArcOrientation.esriArcMinor:
                    m_sweep = ccw <= Math.PI ? ccw : cw;
                    break;
                default:
                    m_sweep = ccw > Math.PI ? ccw : cw;
                    break;
            }
        }

        public void ConstructUpToFivePoints(IPoint fromPoint, IPoint toPoint, IPoint thruPoint1, IPoint thruPoint2, IPoint thruPoint3)
        {
            // Through one extra point the ellipse is the circle through the three points.
            CircularArcClass arc = new CircularArcClass();
            // Only the first through point that is not null is used, so even with two or three
            // through points this stub gives a circular arc, whereas the host's method fits an
            // ellipse through all the points it is given.
            arc.ConstructThreePoints(fromPoint, thruPoint1 ?? thruPoint2 ?? thruPoint3, toPoint, false);
            m_cx = arc.m_cx;
            m_cy = arc.m_cy;
            m_a = m_b = arc.R;
            m_rotation = 0;
            m_t0 = arc.A0;
            m_sweep = arc.m_central;
            m_from.SetFrom(fromPoint);
            m_to.SetFrom(toPoint);
            m_spatialReference = fromPoint.SpatialReference;
        }
    }
}
