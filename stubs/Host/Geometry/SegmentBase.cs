// Stand-in for the host's segments (lines, circular and elliptic arcs, bezier curves): what they share. A segment
// holds its from and to points with their z, m and id; the curve between them is defined by each kind.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    public abstract class SegmentBase : GeometryBase, ISegment
    {
        internal PointClass m_from = new PointClass();
        internal PointClass m_to = new PointClass();

        public override bool IsEmpty
        {
            get { return m_from.IsEmpty || m_to.IsEmpty; }
        }

        public override void SetEmpty()
        {
            m_from.SetEmpty();
            m_to.SetEmpty();
        }

        /// <summary>Length of the curve.</summary>
        internal abstract double SegLength { get; }

        /// <summary>x/y at a distance along the curve (0 .. length).</summary>
        internal abstract void PointAt(double distance, out double x, out double y);

        /// <summary>Unit tangent at a distance along the curve.</summary>
        internal abstract void TangentAt(double distance, out double ux, out double uy);

        /// <summary>Interior points of the curve (from and to excluded) at the stand-in's densify step.</summary>
        internal abstract void InteriorPoints(List<double[]> points, double maxDeviation);

        /// <summary>The piece between two distances along, of the same kind.</summary>
        internal abstract SegmentBase SubSegment(double d0, double d1);

        /// <summary>Adapts the curve after its from or to point was moved.</summary>
        internal virtual void EndpointsChanged()
        {
        }

        internal abstract void ReverseCurve();

        internal abstract void AffineCurve(double a, double b, double c, double d, double e, double f);

        internal abstract SegmentBase NewEmpty();

        internal abstract void CopyCurveFrom(SegmentBase source);

        internal virtual bool IsLinear
        {
            get { return false; }
        }

        /// <summary>Nearest point on the curve: distance along and distance from.</summary>
        internal virtual double Nearest(double px, double py, out double along, out double qx, out double qy)
        {
            // Generic: on the densified polyline, then measured along it.
            List<double[]> pts = new List<double[]>();
            pts.Add(new[] { m_from.m_x, m_from.m_y });
            InteriorPoints(pts, 0);
            pts.Add(new[] { m_to.m_x, m_to.m_y });
            double best = double.MaxValue, acc = 0;
            along = 0;
            qx = m_from.m_x;
            qy = m_from.m_y;
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                double t, cx, cy;
                double dist = LineClass.PointSegment(px, py, pts[i][0], pts[i][1], pts[i + 1][0], pts[i + 1][1], out t, out cx, out cy);
                double segLen = Math.Sqrt(Sq(pts[i + 1][0] - pts[i][0]) + Sq(pts[i + 1][1] - pts[i][1]));
                if (dist < best)
                {
                    best = dist;
                    along = acc + t * segLen;
                    qx = cx;
                    qy = cy;
                }
                acc += segLen;
            }
            double total = SegLength;
            if (acc > 0)
                along = along * total / acc;
            return best;
        }

        internal static double Sq(double v)
        {
            return v * v;
        }

        /// <summary>A point at a distance along with z/m interpolated.</summary>
        internal PointClass PointWithAttributes(double distance)
        {
            double x, y;
            double len = SegLength;
            PointAt(distance, out x, out y);
            double t = len > 0 ? distance / len : 0;
            PointClass p = new PointClass(x, y);
            p.m_z = Lerp(m_from.m_z, m_to.m_z, t);
            p.m_m = Lerp(m_from.m_m, m_to.m_m, t);
            p.m_id = t <= 0.5 ? m_from.m_id : m_to.m_id;
            return p;
        }

        internal static double Lerp(double a, double b, double t)
        {
            if (double.IsNaN(a))
                return b;
            if (double.IsNaN(b))
                return a;
            return a + (b - a) * t;
        }

        internal SegmentBase CopySegment()
        {
            SegmentBase s = NewEmpty();
            s.m_from = m_from.Copy();
            s.m_to = m_to.Copy();
            s.CopyCurveFrom(this);
            CopyBaseTo(s);
            return s;
        }

        internal override GeometryBase CopyGeometry()
        {
            return CopySegment();
        }

        internal override void AssignFrom(GeometryBase source)
        {
            SegmentBase s = source as SegmentBase;
            if (s == null || s.GetType() != GetType())
                throw new ArgumentException("Assign needs a segment of the same kind.");
            m_from = s.m_from.Copy();
            m_to = s.m_to.Copy();
            CopyCurveFrom(s);
            s.CopyBaseTo(this);
        }

        internal override bool Bounds(out double xmin, out double ymin, out double xmax, out double ymax)
        {
            xmin = ymin = xmax = ymax = double.NaN;
            if (IsEmpty)
                return false;
            // The envelope is taken from the densified points, so for a curve it may fall slightly
            // inside the curve's true extent; the host's envelope follows the exact curve.
            List<double[]> pts = new List<double[]>();
            pts.Add(new[] { m_from.m_x, m_from.m_y });
            InteriorPoints(pts, 0);
            pts.Add(new[] { m_to.m_x, m_to.m_y });
            xmin = ymin = double.MaxValue;
            xmax = ymax = double.MinValue;
            foreach (double[] p in pts)
            {
                xmin = Math.Min(xmin, p[0]);
                ymin = Math.Min(ymin, p[1]);
                xmax = Math.Max(xmax, p[0]);
                ymax = Math.Max(ymax, p[1]);
            }
            return true;
        }

        internal override void Affine(double a, double b, double c, double d, double e, double f)
        {
            m_from.Affine(a, b, c, d, e, f);
            m_to.Affine(a, b, c, d, e, f);
            AffineCurve(a, b, c, d, e, f);
        }

        internal override void MapPoints(Func<double, double, double[]> map)
        {
            // Only a line keeps its kind under a general mapping; curves are mapped by their owners (densified).
            m_from.MapPoints(map);
            m_to.MapPoints(map);
            EndpointsChanged();
        }

        internal override void CollectDensified(List<PointClass> points)
        {
            if (IsEmpty)
                return;
            AppendDensified(points, true, 0);
        }

        /// <summary>Appends the densified curve (from point optional, to point included) with z/m interpolated.</summary>
        internal void AppendDensified(List<PointClass> points, bool includeFrom, double maxDeviation)
        {
            if (includeFrom)
                points.Add(m_from.Copy());
            if (!IsLinear)
            {
                List<double[]> inner = new List<double[]>();
                InteriorPoints(inner, maxDeviation);
                double len = SegLength, acc = 0, px = m_from.m_x, py = m_from.m_y;
                foreach (double[] q in inner)
                {
                    acc += Math.Sqrt(Sq(q[0] - px) + Sq(q[1] - py));
                    px = q[0];
                    py = q[1];
                    double t = len > 0 ? Math.Min(1.0, acc / len) : 0;
                    PointClass p = new PointClass(q[0], q[1]);
                    p.m_z = Lerp(m_from.m_z, m_to.m_z, t);
                    p.m_m = Lerp(m_from.m_m, m_to.m_m, t);
                    points.Add(p);
                }
            }
            points.Add(m_to.Copy());
        }

        internal override void ForEachVertex(Action<PointClass> action)
        {
            action(m_from);
            action(m_to);
        }

        public override bool IsSimple
        {
            get { return !IsEmpty && SegLength > 0; }
        }

        // ---- ICurve ----
        public double Length
        {
            get { return IsEmpty ? 0 : SegLength; }
        }

        public IPoint FromPoint
        {
            get
            {
                PointClass p = m_from.Copy();
                p.m_spatialReference = m_spatialReference;
                return p;
            }
            set
            {
                m_from.SetFrom(value);
                EndpointsChanged();
            }
        }

        public void QueryFromPoint(IPoint from)
        {
            ((PointClass)from).SetFrom(m_from);
            from.SpatialReference = m_spatialReference;
        }

        public IPoint ToPoint
        {
            get
            {
                PointClass p = m_to.Copy();
                p.m_spatialReference = m_spatialReference;
                return p;
            }
            set
            {
                m_to.SetFrom(value);
                EndpointsChanged();
            }
        }

        public void QueryToPoint(IPoint toPoint)
        {
            ((PointClass)toPoint).SetFrom(m_to);
            toPoint.SpatialReference = m_spatialReference;
        }

        public void QueryPoint(esriSegmentExtension extension, double DistanceAlongCurve, bool asRatio, IPoint outPoint)
        {
            CurveOps.QueryPoint(new List<SegmentBase> { this }, extension, DistanceAlongCurve, asRatio, (PointClass)outPoint);
            outPoint.SpatialReference = m_spatialReference;
        }

        public void QueryTangent(esriSegmentExtension extension, double DistanceAlongCurve, bool asRatio, double Length, ILine tangent)
        {
            CurveOps.QueryTangent(new List<SegmentBase> { this }, extension, DistanceAlongCurve, asRatio, Length, (LineClass)tangent, false);
            tangent.SpatialReference = m_spatialReference;
        }

        public void GetSubcurve(double fromDistance, double toDistance, bool asRatio, out ICurve outSubcurve)
        {
            double len = SegLength;
            if (asRatio)
            {
                fromDistance *= len;
                toDistance *= len;
            }
            fromDistance = Math.Max(0, Math.Min(len, fromDistance));
            toDistance = Math.Max(0, Math.Min(len, toDistance));
            SegmentBase s = SubSegment(Math.Min(fromDistance, toDistance), Math.Max(fromDistance, toDistance));
            s.m_spatialReference = m_spatialReference;
            outSubcurve = s;
        }

        public void QueryPointAndDistance(esriSegmentExtension extension, IPoint inPoint, bool asRatio, IPoint outPoint,
            ref double DistanceAlongCurve, ref double distanceFromCurve, ref bool bRightSide)
        {
            CurveOps.QueryPointAndDistance(new List<SegmentBase> { this }, extension, inPoint, asRatio, (PointClass)outPoint,
                ref DistanceAlongCurve, ref distanceFromCurve, ref bRightSide);
            outPoint.SpatialReference = m_spatialReference;
        }

        public bool IsClosed
        {
            get { return !IsEmpty && m_from.SameXY(m_to); }
        }

        public void ReverseOrientation()
        {
            PointClass t = m_from;
            m_from = m_to;
            m_to = t;
            ReverseCurve();
        }

        // ---- ISegment ----
        public void SplitAtDistance(double distances, bool asRatio, out ISegment fromSegment, out ISegment toSegment)
        {
            double len = SegLength;
            double d = asRatio ? distances * len : distances;
            d = Math.Max(0, Math.Min(len, d));
            SegmentBase a = SubSegment(0, d);
            SegmentBase b = SubSegment(d, len);
            a.m_spatialReference = b.m_spatialReference = m_spatialReference;
            fromSegment = a;
            toSegment = b;
        }
    }
}
