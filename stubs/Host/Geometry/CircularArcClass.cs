// Stand-in for the host's CircularArc coclass: an arc of a circle (or a whole circle), kept as a true curve by its
// center and signed central angle (positive counterclockwise).
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    [System.Runtime.InteropServices.Guid("5006A3CD-BB54-42A2-BCAA-E0718A42489A")]
    public class CircularArcClass : SegmentBase, ICircularArc, CircularArc, IConstructCircularArc2
    {
        internal double m_cx = double.NaN;
        internal double m_cy = double.NaN;
        internal double m_central;

        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryCircularArc; }
        }

        internal double R
        {
            get { return Math.Sqrt(Sq(m_from.m_x - m_cx) + Sq(m_from.m_y - m_cy)); }
        }

        internal double A0
        {
            get { return Math.Atan2(m_from.m_y - m_cy, m_from.m_x - m_cx); }
        }

        internal override double SegLength
        {
            get { return R * Math.Abs(m_central); }
        }

        internal override void PointAt(double distance, out double x, out double y)
        {
            double r = R;
            if (r == 0)
            {
                x = m_from.m_x;
                y = m_from.m_y;
                return;
            }
            double a = A0 + Math.Sign(m_central) * distance / r;
            x = m_cx + r * Math.Cos(a);
            y = m_cy + r * Math.Sin(a);
        }

        internal override void TangentAt(double distance, out double ux, out double uy)
        {
            double r = R;
            double a = r > 0 ? A0 + Math.Sign(m_central) * distance / r : 0;
            if (m_central >= 0)
            {
                ux = -Math.Sin(a);
                uy = Math.Cos(a);
            }
            else
            {
                ux = Math.Sin(a);
                uy = -Math.Cos(a);
            }
        }

        internal static double AngleStep(double r, double maxDeviation)
        {
            double step = Math.PI / 360.0;
            if (maxDeviation > 0 && r > maxDeviation)
                step = Math.Min(Math.PI / 4, 2 * Math.Acos(1 - maxDeviation / r));
            return step;
        }

        internal override void InteriorPoints(List<double[]> points, double maxDeviation)
        {
            double r = R;
            if (r == 0 || m_central == 0)
                return;
            int n = (int)Math.Ceiling(Math.Abs(m_central) / AngleStep(r, maxDeviation));
            n = Math.Max(2, Math.Min(n, 4000));
            double a0 = A0;
            for (int i = 1; i < n; i++)
            {
                double a = a0 + m_central * i / n;
                points.Add(new[] { m_cx + r * Math.Cos(a), m_cy + r * Math.Sin(a) });
            }
        }

        internal override SegmentBase SubSegment(double d0, double d1)
        {
            CircularArcClass arc = new CircularArcClass();
            double r = R;
            arc.m_cx = m_cx;
            arc.m_cy = m_cy;
            arc.m_from = d0 <= 0 ? m_from.Copy() : PointWithAttributes(d0);
            arc.m_to = d1 >= SegLength ? m_to.Copy() : PointWithAttributes(d1);
            arc.m_central = r > 0 ? Math.Sign(m_central) * (d1 - d0) / r : 0;
            CopyBaseTo(arc);
            return arc;
        }

        internal override void EndpointsChanged()
        {
            // The arc keeps its central angle and passes through the new end points.
            double dx = m_to.m_x - m_from.m_x, dy = m_to.m_y - m_from.m_y;
            double c = Math.Sqrt(dx * dx + dy * dy);
            if (c == 0 || Math.Abs(Math.Abs(m_central) - 2 * Math.PI) < 1e-12 || m_central == 0)
                return;
            double h = c / 2.0 / Math.Tan(m_central / 2.0);
            m_cx = (m_from.m_x + m_to.m_x) / 2.0 - dy / c * h;
            m_cy = (m_from.m_y + m_to.m_y) / 2.0 + dx / c * h;
        }

        internal override void ReverseCurve()
        {
            m_central = -m_central;
        }

        internal override void AffineCurve(double a, double b, double c, double d, double e, double f)
        {
            double x = m_cx, y = m_cy;
            m_cx = a * x + b * y + c;
            m_cy = d * x + e * y + f;
            if (a * e - b * d < 0)
                m_central = -m_central;
        }

        internal override long CurveKey()
        {
            return (m_cx.GetHashCode() * 31L + m_cy.GetHashCode()) * 31 + m_central.GetHashCode();
        }

        internal override SegmentBase NewEmpty()
        {
            return new CircularArcClass();
        }

        internal override void CopyCurveFrom(SegmentBase source)
        {
            CircularArcClass s = (CircularArcClass)source;
            m_cx = s.m_cx;
            m_cy = s.m_cy;
            m_central = s.m_central;
        }

        internal override double Nearest(double px, double py, out double along, out double qx, out double qy)
        {
            double r = R;
            double len = SegLength;
            double a = Math.Atan2(py - m_cy, px - m_cx);
            // Sweep from the from angle in the arc's direction.
            double sweep = Math.Sign(m_central) * (a - A0);
            while (sweep < 0)
                sweep += 2 * Math.PI;
            while (sweep >= 2 * Math.PI)
                sweep -= 2 * Math.PI;
            if (r > 0 && sweep <= Math.Abs(m_central))
            {
                along = sweep * r;
                qx = m_cx + r * Math.Cos(a);
                qy = m_cy + r * Math.Sin(a);
                return Math.Abs(Math.Sqrt(Sq(px - m_cx) + Sq(py - m_cy)) - r);
            }
            double df = Math.Sqrt(Sq(px - m_from.m_x) + Sq(py - m_from.m_y));
            double dt = Math.Sqrt(Sq(px - m_to.m_x) + Sq(py - m_to.m_y));
            if (df <= dt)
            {
                along = 0;
                qx = m_from.m_x;
                qy = m_from.m_y;
                return df;
            }
            along = len;
            qx = m_to.m_x;
            qy = m_to.m_y;
            return dt;
        }

        internal void SetByAngles(double cx, double cy, double fromAngle, double centralAngle, double radius)
        {
            m_cx = cx;
            m_cy = cy;
            m_central = centralAngle;
            m_from.PutCoords(cx + radius * Math.Cos(fromAngle), cy + radius * Math.Sin(fromAngle));
            double ta = fromAngle + centralAngle;
            m_to.PutCoords(cx + radius * Math.Cos(ta), cy + radius * Math.Sin(ta));
            if (Math.Abs(Math.Abs(centralAngle) - 2 * Math.PI) < 1e-12)
                m_to.PutCoords(m_from.m_x, m_from.m_y);
        }

        /// <summary>Central angle from the end points around a center, in the wanted direction.</summary>
        internal static double Sweep(double cx, double cy, double fx, double fy, double tx, double ty, bool ccw)
        {
            double a0 = Math.Atan2(fy - cy, fx - cx), a1 = Math.Atan2(ty - cy, tx - cx);
            double s = a1 - a0;
            if (ccw)
            {
                while (s <= 0)
                    s += 2 * Math.PI;
                if (fx == tx && fy == ty)
                    s = 2 * Math.PI;
            }
            else
            {
                while (s >= 0)
                    s -= 2 * Math.PI;
                if (fx == tx && fy == ty)
                    s = -2 * Math.PI;
            }
            return s;
        }

        // ---- ICircularArc ----
        public IPoint CenterPoint
        {
            get
            {
                PointClass p = new PointClass(m_cx, m_cy);
                p.m_spatialReference = m_spatialReference;
                return p;
            }
            set
            {
                m_cx = value.X;
                m_cy = value.Y;
            }
        }

        public double Radius
        {
            get { return IsEmpty ? 0 : R; }
            set { SetByAngles(m_cx, m_cy, A0, m_central, value); }
        }

        public bool IsLine
        {
            get { return double.IsInfinity(R); }
        }

        public bool IsPoint
        {
            get { return R == 0 || m_central == 0; }
        }

        public void PutCoords(IPoint Center, IPoint from, IPoint toPoint, esriArcOrientation arcOrientation)
        {
            m_cx = Center.X;
            m_cy = Center.Y;
            m_from.SetFrom(from);
            m_to.SetFrom(toPoint);
            if (m_spatialReference == null)
                m_spatialReference = from.SpatialReference;
            double ccw = Sweep(m_cx, m_cy, m_from.m_x, m_from.m_y, m_to.m_x, m_to.m_y, true);
            switch (arcOrientation)
            {
                case esriArcOrientation.esriArcCounterClockwise:
                    m_central = ccw;
                    break;
                case esriArcOrientation.esriArcClockwise:
                    m_central = Sweep(m_cx, m_cy, m_from.m_x, m_from.m_y, m_to.m_x, m_to.m_y, false);
                    break;
                case esriArcOrientation.esriArcMinor:
                    m_central = ccw <= Math.PI ? ccw : ccw - 2 * Math.PI;
                    break;
                default:
                    m_central = ccw >= Math.PI ? ccw : ccw - 2 * Math.PI;
                    break;
            }
        }

        public void QueryCoords(IPoint Center, IPoint from, IPoint toPoint, ref bool isCCW, ref bool IsMinor)
        {
            Center.PutCoords(m_cx, m_cy);
            ((PointClass)from).SetFrom(m_from);
            ((PointClass)toPoint).SetFrom(m_to);
            isCCW = m_central > 0;
            IsMinor = Math.Abs(m_central) <= Math.PI;
        }

        // ---- IConstructCircularArc ----
        public void ConstructCircle(IPoint cp, double circleRadius, bool isCCW)
        {
            SetByAngles(cp.X, cp.Y, 0, isCCW ? 2 * Math.PI : -2 * Math.PI, circleRadius);
            m_spatialReference = cp.SpatialReference;
        }

        public void ConstructThreePoints(IPoint from, IPoint middle, IPoint toPoint, bool useExistingTangents)
        {
            double ax = from.X, ay = from.Y, bx = middle.X, by = middle.Y, cx = toPoint.X, cy = toPoint.Y;
            double d = 2 * (ax * (by - cy) + bx * (cy - ay) + cx * (ay - by));
            m_from.SetFrom(from);
            m_to.SetFrom(toPoint);
            m_spatialReference = from.SpatialReference;
            if (Math.Abs(d) < 1e-300)
            {
                // Collinear: a degenerate arc (a straight piece of infinite radius is not kept).
                m_cx = (ax + cx) / 2.0;
                m_cy = (ay + cy) / 2.0;
                m_central = 0;
                return;
            }
            double a2 = ax * ax + ay * ay, b2 = bx * bx + by * by, c2 = cx * cx + cy * cy;
            m_cx = (a2 * (by - cy) + b2 * (cy - ay) + c2 * (ay - by)) / d;
            m_cy = (a2 * (cx - bx) + b2 * (ax - cx) + c2 * (bx - ax)) / d;
            // Counterclockwise when the middle point lies left of from -> to.
            bool ccw = (cx - ax) * (by - ay) - (cy - ay) * (bx - ax) < 0;
            if (ax == cx && ay == cy)
            {
                // Whole circle through from and the (opposite) middle point.
                m_cx = (ax + bx) / 2.0;
                m_cy = (ay + by) / 2.0;
                m_central = 2 * Math.PI;
                return;
            }
            m_central = Sweep(m_cx, m_cy, ax, ay, cx, cy, ccw);
        }

        public void ConstructEndPointsRadius(IPoint from, IPoint toPoint, bool isCCW, double arcRadius, bool IsMinor)
        {
            m_from.SetFrom(from);
            m_to.SetFrom(toPoint);
            m_spatialReference = from.SpatialReference;
            double dx = toPoint.X - from.X, dy = toPoint.Y - from.Y;
            double c = Math.Sqrt(dx * dx + dy * dy);
            double r = Math.Max(arcRadius, c / 2.0);
            double half = Math.Asin(Math.Min(1.0, c / 2.0 / r));
            double ca = IsMinor ? 2 * half : 2 * Math.PI - 2 * half;
            m_central = isCCW ? ca : -ca;
            EndpointsChanged();
        }

        public void ConstructEndPointsAngle(IPoint from, IPoint toPoint, bool isCCW, double inAngle)
        {
            m_from.SetFrom(from);
            m_to.SetFrom(toPoint);
            m_spatialReference = from.SpatialReference;
            m_central = isCCW ? Math.Abs(inAngle) : -Math.Abs(inAngle);
            EndpointsChanged();
        }
    }
}
