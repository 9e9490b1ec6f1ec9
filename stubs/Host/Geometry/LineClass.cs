// Stand-in for the host's Line coclass: a straight segment.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    [System.Runtime.InteropServices.Guid("2824C666-47FF-4389-A3FD-66D31062D614")]
    public class LineClass : SegmentBase, ILine3, Line, IConstructLine
    {
        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryLine; }
        }

        internal override bool IsLinear
        {
            get { return true; }
        }

        internal override double SegLength
        {
            get { return Math.Sqrt(Sq(m_to.m_x - m_from.m_x) + Sq(m_to.m_y - m_from.m_y)); }
        }

        internal override void PointAt(double distance, out double x, out double y)
        {
            double len = SegLength;
            double t = len > 0 ? distance / len : 0;
            x = m_from.m_x + (m_to.m_x - m_from.m_x) * t;
            y = m_from.m_y + (m_to.m_y - m_from.m_y) * t;
        }

        internal override void TangentAt(double distance, out double ux, out double uy)
        {
            double len = SegLength;
            if (len == 0)
            {
                ux = 1;
                uy = 0;
                return;
            }
            ux = (m_to.m_x - m_from.m_x) / len;
            uy = (m_to.m_y - m_from.m_y) / len;
        }

        internal override void InteriorPoints(List<double[]> points, double maxDeviation)
        {
        }

        internal override SegmentBase SubSegment(double d0, double d1)
        {
            LineClass l = new LineClass();
            l.m_from = PointWithAttributes(d0);
            l.m_to = PointWithAttributes(d1);
            CopyBaseTo(l);
            return l;
        }

        internal override void ReverseCurve()
        {
        }

        internal override void AffineCurve(double a, double b, double c, double d, double e, double f)
        {
        }

        internal override SegmentBase NewEmpty()
        {
            return new LineClass();
        }

        internal override void CopyCurveFrom(SegmentBase source)
        {
        }

        internal override double Nearest(double px, double py, out double along, out double qx, out double qy)
        {
            double t;
            double d = PointSegment(px, py, m_from.m_x, m_from.m_y, m_to.m_x, m_to.m_y, out t, out qx, out qy);
            along = t * SegLength;
            return d;
        }

        /// <summary>Distance from a point to a straight piece; t is the parameter (0..1) of the nearest point.</summary>
        internal static double PointSegment(double px, double py, double ax, double ay, double bx, double by,
            out double t, out double qx, out double qy)
        {
            double dx = bx - ax, dy = by - ay;
            double l2 = dx * dx + dy * dy;
            t = l2 > 0 ? ((px - ax) * dx + (py - ay) * dy) / l2 : 0;
            if (t < 0)
                t = 0;
            else if (t > 1)
                t = 1;
            qx = ax + t * dx;
            qy = ay + t * dy;
            return Math.Sqrt(Sq(px - qx) + Sq(py - qy));
        }

        internal static LineClass Create(PointClass from, PointClass to)
        {
            LineClass l = new LineClass();
            l.m_from = from.Copy();
            l.m_to = to.Copy();
            return l;
        }

        // ---- ILine ----
        public void PutCoords(IPoint from, IPoint toPoint)
        {
            m_from.SetFrom(from);
            m_to.SetFrom(toPoint);
            if (m_spatialReference == null)
                m_spatialReference = from.SpatialReference;
        }

        public void QueryCoords(IPoint from, IPoint toPoint)
        {
            ((PointClass)from).SetFrom(m_from);
            ((PointClass)toPoint).SetFrom(m_to);
            from.SpatialReference = toPoint.SpatialReference = m_spatialReference;
        }

        public void ConstructAngleBisector(IPoint from, IPoint through, IPoint toPoint, double segmentLength, bool useAcuteAngle)
        {
            // From the through point along the bisector of the angle between the two legs.
            double a1 = Math.Atan2(from.Y - through.Y, from.X - through.X);
            double a2 = Math.Atan2(toPoint.Y - through.Y, toPoint.X - through.X);
            double sx = Math.Cos(a1) + Math.Cos(a2), sy = Math.Sin(a1) + Math.Sin(a2);
            double bis = sx == 0 && sy == 0 ? a1 + Math.PI / 2 : Math.Atan2(sy, sx);
            if (!useAcuteAngle)
                bis += Math.PI;
            m_from.SetFrom(through);
            m_to.PutCoords(through.X + segmentLength * Math.Cos(bis), through.Y + segmentLength * Math.Sin(bis));
            m_spatialReference = through.SpatialReference;
        }

        public double Angle
        {
            get { return Math.Atan2(m_to.m_y - m_from.m_y, m_to.m_x - m_from.m_x); }
        }
    }
}
