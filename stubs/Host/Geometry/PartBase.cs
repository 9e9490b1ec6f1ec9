// Stand-in for the host's paths and rings (the parts of polylines and polygons): a connected run of segments that
// keeps its true curves; its vertices are the segments' end points.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    public abstract class PartBase : GeometryBase, ICurve, ISegmentCollection, IPointCollection4
    {
        internal List<SegmentBase> m_segs = new List<SegmentBase>();
        internal PointClass m_start;

        internal abstract PartBase NewPart();

        public override bool IsEmpty
        {
            get { return m_segs.Count == 0 && m_start == null; }
        }

        public override void SetEmpty()
        {
            m_segs.Clear();
            m_start = null;
            Touch();
        }

        internal int VertexCount
        {
            get { return m_segs.Count == 0 ? (m_start == null ? 0 : 1) : m_segs.Count + 1; }
        }

        internal PointClass Vertex(int i)
        {
            if (m_segs.Count == 0)
                return m_start;
            return i < m_segs.Count ? m_segs[i].m_from : m_segs[m_segs.Count - 1].m_to;
        }

        internal List<PointClass> Vertices()
        {
            List<PointClass> v = new List<PointClass>();
            for (int i = 0; i < VertexCount; i++)
                v.Add(Vertex(i));
            return v;
        }

        internal PartBase CopyPart()
        {
            PartBase p = NewPart();
            foreach (SegmentBase s in m_segs)
                p.m_segs.Add(s.CopySegment());
            if (m_start != null)
                p.m_start = m_start.Copy();
            CopyBaseTo(p);
            return p;
        }

        internal override GeometryBase CopyGeometry()
        {
            return CopyPart();
        }

        internal override void AssignFrom(GeometryBase source)
        {
            PartBase p = source as PartBase;
            if (p == null)
                throw new ArgumentException("Assign needs a path or ring.");
            PartBase c = p.CopyPart();
            m_segs = c.m_segs;
            m_start = c.m_start;
            p.CopyBaseTo(this);
        }

        internal override bool Bounds(out double xmin, out double ymin, out double xmax, out double ymax)
        {
            xmin = ymin = double.MaxValue;
            xmax = ymax = double.MinValue;
            if (IsEmpty)
            {
                xmin = ymin = xmax = ymax = double.NaN;
                return false;
            }
            if (m_segs.Count == 0)
                return m_start.Bounds(out xmin, out ymin, out xmax, out ymax);
            foreach (SegmentBase s in m_segs)
            {
                double a, b, c, d;
                s.Bounds(out a, out b, out c, out d);
                xmin = Math.Min(xmin, a);
                ymin = Math.Min(ymin, b);
                xmax = Math.Max(xmax, c);
                ymax = Math.Max(ymax, d);
            }
            return true;
        }

        internal override void Affine(double a, double b, double c, double d, double e, double f)
        {
            // Shared end points are distinct objects per segment: each segment maps its own.
            foreach (SegmentBase s in m_segs)
                s.Affine(a, b, c, d, e, f);
            if (m_start != null)
                m_start.Affine(a, b, c, d, e, f);
        }

        internal override void MapPoints(Func<double, double, double[]> map)
        {
            if (m_segs.Count == 0)
            {
                if (m_start != null)
                    m_start.MapPoints(map);
                return;
            }
            List<PointClass> pts = Densified(0);
            m_segs.Clear();
            foreach (PointClass p in pts)
                p.MapPoints(map);
            for (int i = 0; i + 1 < pts.Count; i++)
                m_segs.Add(LineClass.Create(pts[i], pts[i + 1]));
        }

        /// <summary>The vertices with curves densified.</summary>
        internal List<PointClass> Densified(double maxDeviation)
        {
            List<PointClass> pts = new List<PointClass>();
            if (m_segs.Count == 0)
            {
                if (m_start != null)
                    pts.Add(m_start.Copy());
                return pts;
            }
            for (int i = 0; i < m_segs.Count; i++)
                m_segs[i].AppendDensified(pts, i == 0, maxDeviation);
            return pts;
        }

        internal override void CollectDensified(List<PointClass> points)
        {
            points.AddRange(Densified(0));
        }

        internal override long CurveKey()
        {
            long h = m_segs.Count;
            foreach (SegmentBase s in m_segs)
                h = h * 31 + s.GetType().GetHashCode() * 7 + s.CurveKey();
            return h;
        }

        internal override void ForEachVertex(Action<PointClass> action)
        {
            foreach (SegmentBase s in m_segs)
            {
                action(s.m_from);
                action(s.m_to);
            }
            if (m_start != null)
                action(m_start);
        }

        /// <summary>Rebuilds the part from vertices: kept segments where neighbours stay, straight lines elsewhere.</summary>
        internal void Rebuild(List<PointClass> vertices, List<SegmentBase> keep)
        {
            m_segs.Clear();
            m_start = null;
            if (vertices.Count == 1)
                m_start = vertices[0].Copy();
            for (int i = 0; i + 1 < vertices.Count; i++)
            {
                SegmentBase s = keep != null && i < keep.Count ? keep[i] : null;
                if (s == null)
                    s = LineClass.Create(vertices[i], vertices[i + 1]);
                m_segs.Add(s);
            }
            Touch();
        }

        internal static int Index(object o, int fallback)
        {
            if (o == null || o is System.Reflection.Missing)
                return fallback;
            try
            {
                return Convert.ToInt32(o);
            }
            catch (InvalidCastException)
            {
                return fallback;
            }
        }

        internal void InsertVertex(int index, PointClass p)
        {
            int n = VertexCount;
            if (index < 0 || index > n)
                index = n;
            if (n == 0)
            {
                m_start = p.Copy();
            }
            else if (m_segs.Count == 0)
            {
                m_segs.Add(index == 0 ? LineClass.Create(p, m_start) : LineClass.Create(m_start, p));
                m_start = null;
            }
            else if (index == n)
            {
                m_segs.Add(LineClass.Create(m_segs[m_segs.Count - 1].m_to, p));
            }
            else if (index == 0)
            {
                m_segs.Insert(0, LineClass.Create(p, m_segs[0].m_from));
            }
            else
            {
                SegmentBase s = m_segs[index - 1];
                m_segs[index - 1] = LineClass.Create(s.m_from, p);
                m_segs.Insert(index, LineClass.Create(p, s.m_to));
            }
            Touch();
        }

        internal void UpdateVertex(int i, PointClass p)
        {
            if (m_segs.Count == 0)
            {
                if (m_start != null)
                    m_start.SetFrom(p);
                return;
            }
            if (i < m_segs.Count)
            {
                m_segs[i].m_from.SetFrom(p);
                m_segs[i].EndpointsChanged();
            }
            if (i > 0)
            {
                m_segs[i - 1].m_to.SetFrom(p);
                m_segs[i - 1].EndpointsChanged();
            }
            Touch();
        }

        internal void RemoveVertices(int index, int count)
        {
            List<PointClass> v = Vertices();
            List<PointClass> nv = new List<PointClass>();
            List<SegmentBase> keep = new List<SegmentBase>();
            int prev = -1;
            for (int i = 0; i < v.Count; i++)
            {
                if (i >= index && i < index + count)
                    continue;
                if (prev >= 0)
                    keep.Add(i == prev + 1 ? m_segs[prev] : null);
                nv.Add(v[i]);
                prev = i;
            }
            Rebuild(nv, keep);
        }

        internal static PointClass PointOf(IPoint p)
        {
            PointClass pc = new PointClass();
            pc.SetFrom(p);
            return pc;
        }

        // ---- ICurve ----
        public double Length
        {
            get { return CurveOps.Length(m_segs); }
        }

        public IPoint FromPoint
        {
            get
            {
                PointClass p = IsEmpty ? new PointClass() : Vertex(0).Copy();
                p.m_spatialReference = m_spatialReference;
                return p;
            }
            set { UpdateVertex(0, PointOf(value)); }
        }

        public void QueryFromPoint(IPoint from)
        {
            if (IsEmpty)
                from.SetEmpty();
            else
                ((PointClass)from).SetFrom(Vertex(0));
            from.SpatialReference = m_spatialReference;
        }

        public IPoint ToPoint
        {
            get
            {
                PointClass p = IsEmpty ? new PointClass() : Vertex(VertexCount - 1).Copy();
                p.m_spatialReference = m_spatialReference;
                return p;
            }
            set { UpdateVertex(VertexCount - 1, PointOf(value)); }
        }

        public void QueryToPoint(IPoint toPoint)
        {
            if (IsEmpty)
                toPoint.SetEmpty();
            else
                ((PointClass)toPoint).SetFrom(Vertex(VertexCount - 1));
            toPoint.SpatialReference = m_spatialReference;
        }

        public void QueryPoint(esriSegmentExtension extension, double DistanceAlongCurve, bool asRatio, IPoint outPoint)
        {
            if (m_segs.Count == 0)
            {
                QueryFromPoint(outPoint);
                return;
            }
            CurveOps.QueryPoint(m_segs, extension, DistanceAlongCurve, asRatio, (PointClass)outPoint);
            outPoint.SpatialReference = m_spatialReference;
        }

        public void QueryTangent(esriSegmentExtension extension, double DistanceAlongCurve, bool asRatio, double Length, ILine tangent)
        {
            CurveOps.QueryTangent(m_segs, extension, DistanceAlongCurve, asRatio, Length, (LineClass)tangent, false);
            tangent.SpatialReference = m_spatialReference;
        }

        public void GetSubcurve(double fromDistance, double toDistance, bool asRatio, out ICurve outSubcurve)
        {
            double len = Length;
            if (asRatio)
            {
                fromDistance *= len;
                toDistance *= len;
            }
            PathClass p = new PathClass();
            CopyBaseTo(p);
            p.m_segs = CurveOps.Sub(m_segs, Math.Min(fromDistance, toDistance), Math.Max(fromDistance, toDistance));
            if (p.m_segs.Count == 0 && !IsEmpty)
            {
                PointClass q = new PointClass();
                QueryPoint(esriSegmentExtension.esriNoExtension, fromDistance, false, q);
                p.m_start = q;
            }
            outSubcurve = p;
        }

        public void QueryPointAndDistance(esriSegmentExtension extension, IPoint inPoint, bool asRatio, IPoint outPoint,
            ref double DistanceAlongCurve, ref double distanceFromCurve, ref bool bRightSide)
        {
            CurveOps.QueryPointAndDistance(m_segs, extension, inPoint, asRatio, (PointClass)outPoint, ref DistanceAlongCurve,
                ref distanceFromCurve, ref bRightSide);
            outPoint.SpatialReference = m_spatialReference;
        }

        public bool IsClosed
        {
            get { return m_segs.Count > 0 && m_segs[0].m_from.SameXY(m_segs[m_segs.Count - 1].m_to); }
        }

        public void ReverseOrientation()
        {
            m_segs.Reverse();
            foreach (SegmentBase s in m_segs)
                s.ReverseOrientation();
            Touch();
        }

        // ---- ISegmentCollection ----
        public int SegmentCount
        {
            get { return m_segs.Count; }
        }

        public ISegment get_Segment(int i)
        {
            return m_segs[i];
        }

        internal SegmentBase Adopt(ISegment s)
        {
            SegmentBase c = ((SegmentBase)s).CopySegment();
            c.m_spatialReference = m_spatialReference;
            return c;
        }

        public void AddSegment(ISegment inSegment, ref object before, ref object after)
        {
            int n = m_segs.Count;
            int at = Index(before, -1);
            if (at < 0)
            {
                int a = Index(after, -1);
                at = a < 0 ? n : a + 1;
            }
            m_segs.Insert(Math.Min(at, n), Adopt(inSegment));
            m_start = null;
            Touch();
        }

        public void RemoveSegments(int Index, int Count, bool closeGap)
        {
            Count = Math.Min(Count, m_segs.Count - Index);
            if (Count <= 0)
                return;
            PointClass gapFrom = m_segs[Index].m_from;
            m_segs.RemoveRange(Index, Count);
            if (closeGap && Index > 0 && Index < m_segs.Count)
            {
                m_segs[Index].m_from = m_segs[Index - 1].m_to.Copy();
                m_segs[Index].EndpointsChanged();
            }
            Touch();
        }

        internal static IEnumerable<SegmentBase> SegmentsOf(ISegmentCollection c)
        {
            if (c is PartBase)
                return ((PartBase)c).m_segs;
            if (c is PolycurveBase)
                return ((PolycurveBase)c).AllSegments();
            List<SegmentBase> l = new List<SegmentBase>();
            for (int i = 0; i < c.SegmentCount; i++)
                l.Add((SegmentBase)c.get_Segment(i));
            return l;
        }

        public void AddSegmentCollection(ISegmentCollection segments)
        {
            foreach (SegmentBase s in new List<SegmentBase>(SegmentsOf(segments)))
                m_segs.Add(Adopt(s));
            if (m_segs.Count > 0)
                m_start = null;
            Touch();
        }

        public void SetSegmentCollection(ISegmentCollection newSegments)
        {
            m_segs.Clear();
            AddSegmentCollection(newSegments);
        }

        public void ReplaceSegmentCollection(int Index, int goingAway, ISegmentCollection newSegments)
        {
            List<SegmentBase> l = new List<SegmentBase>();
            foreach (SegmentBase s in SegmentsOf(newSegments))
                l.Add(Adopt(s));
            m_segs.RemoveRange(Index, Math.Min(goingAway, m_segs.Count - Index));
            m_segs.InsertRange(Index, l);
            Touch();
        }

        public void SetCircle(IPoint cp, double circleRadius)
        {
            // A center in another spatial reference is taken in this one's.
            cp = (IPoint)GeometryNts.Aligned(this, (GeometryBase)cp);
            CircularArcClass arc = new CircularArcClass();
            arc.SetByAngles(cp.X, cp.Y, Math.PI / 2, -2 * Math.PI, circleRadius);
            arc.m_spatialReference = m_spatialReference;
            m_segs.Clear();
            m_start = null;
            m_segs.Add(arc);
            Touch();
        }

        public void SetRectangle(IEnvelope inEnvelope)
        {
            m_segs.Clear();
            m_start = null;
            PointClass a = new PointClass(inEnvelope.XMin, inEnvelope.YMin), b = new PointClass(inEnvelope.XMin, inEnvelope.YMax);
            PointClass c = new PointClass(inEnvelope.XMax, inEnvelope.YMax), d = new PointClass(inEnvelope.XMax, inEnvelope.YMin);
            m_segs.Add(LineClass.Create(a, b));
            m_segs.Add(LineClass.Create(b, c));
            m_segs.Add(LineClass.Create(c, d));
            m_segs.Add(LineClass.Create(d, a));
            Touch();
        }

        public IEnumSegment EnumSegments
        {
            get { return new SegmentEnumerator(new List<PartBase> { this }); }
        }

        public IEnumVertex EnumVertices
        {
            get { return new VertexEnumerator(new[] { Vertices() }, m_spatialReference); }
        }

        public void Generalize(double maxAllowableOffset)
        {
            PolylineClass tmp = new PolylineClass();
            tmp.m_parts.Add(this);
            tmp.Generalize(maxAllowableOffset);
        }

        // ---- IPointCollection ----
        public int PointCount
        {
            get { return VertexCount; }
        }

        public IPoint get_Point(int i)
        {
            PointClass p = Vertex(i).Copy();
            p.m_spatialReference = m_spatialReference;
            return p;
        }

        public void QueryPoint(int Index, IPoint outPoint)
        {
            ((PointClass)outPoint).SetFrom(Vertex(Index));
            outPoint.SpatialReference = m_spatialReference;
        }

        public void AddPoint(IPoint inPoint, ref object before, ref object after)
        {
            int at = Index(before, -1);
            if (at < 0)
            {
                int a = Index(after, -1);
                at = a < 0 ? VertexCount : a + 1;
            }
            InsertVertex(at, PointOf(inPoint));
        }

        /// <summary>
        /// Count is ignored and only the one point passed is appended as the last vertex, unlike
        /// the host, where AddPoints reads Count points from the array that starts at newPoints.
        /// </summary>
        public void AddPoints(int Count, ref IPoint newPoints)
        {
            InsertVertex(VertexCount, PointOf(newPoints));
        }

        public void RemovePoints(int Index, int Count)
        {
            RemoveVertices(Index, Count);
        }

        internal static List<PointClass> PointsOf(IPointCollection c)
        {
            List<PointClass> l = new List<PointClass>();
            for (int i = 0; i < c.PointCount; i++)
                l.Add(PointOf(c.get_Point(i)));
            return l;
        }

        public void AddPointCollection(IPointCollection newPoints)
        {
            foreach (PointClass p in PointsOf(newPoints))
                InsertVertex(VertexCount, p);
        }
    }
}
