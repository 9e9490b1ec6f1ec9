// Stand-in for the host's polycurves (polylines and polygons): parts (paths or rings) holding their true segments,
// seen as a collection of parts, of segments and of vertices.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    public abstract class PolycurveBase : GeometryBase, IPolycurve4, IGeometryCollection, ISegmentCollection, IPointCollection4,
        IConstructCurve, IConstructGeodetic, IPolycurveGeodetic
    {
        internal List<PartBase> m_parts = new List<PartBase>();

        internal abstract PartBase NewPart();

        internal abstract PolycurveBase NewEmpty();

        public override ISpatialReference SpatialReference
        {
            get { return m_spatialReference; }
            set
            {
                m_spatialReference = value;
                foreach (PartBase p in m_parts)
                    p.SpatialReference = value;
            }
        }

        public override bool ZAware
        {
            get { return m_zAware; }
            set
            {
                m_zAware = value;
                foreach (PartBase p in m_parts)
                    p.m_zAware = value;
            }
        }

        public override bool IsEmpty
        {
            get
            {
                foreach (PartBase p in m_parts)
                    if (!p.IsEmpty)
                        return false;
                return true;
            }
        }

        public override void SetEmpty()
        {
            m_parts.Clear();
            Touch();
        }

        internal List<SegmentBase> AllSegments()
        {
            List<SegmentBase> l = new List<SegmentBase>();
            foreach (PartBase p in m_parts)
                l.AddRange(p.m_segs);
            return l;
        }

        internal PolycurveBase CopyPolycurve()
        {
            PolycurveBase c = NewEmpty();
            foreach (PartBase p in m_parts)
                c.m_parts.Add(p.CopyPart());
            CopyBaseTo(c);
            return c;
        }

        internal override GeometryBase CopyGeometry()
        {
            return CopyPolycurve();
        }

        internal override void AssignFrom(GeometryBase source)
        {
            m_parts.Clear();
            PolycurveBase pc = source as PolycurveBase;
            if (pc != null)
            {
                foreach (PartBase p in pc.m_parts)
                    m_parts.Add(Convert(p.CopyPart()));
            }
            else if (source is PartBase)
                m_parts.Add(Convert(((PartBase)source).CopyPart()));
            else if (source is SegmentBase)
                m_parts.Add(Wrap((SegmentBase)source));
            else if (source is EnvelopeClass)
            {
                if (!source.IsEmpty)
                    SetRectangle((EnvelopeClass)source);
            }
            else if (!source.IsEmpty)
                throw new ArgumentException("Assign needs a polyline or polygon.");
            source.CopyBaseTo(this);
            SpatialReference = source.m_spatialReference;
        }

        /// <summary>The part in this collection's kind (path for polylines, ring for polygons).</summary>
        internal PartBase Convert(PartBase p)
        {
            PartBase n = NewPart();
            if (n.GetType() == p.GetType())
                return p;
            n.m_segs = p.m_segs;
            n.m_start = p.m_start;
            p.CopyBaseTo(n);
            return n;
        }

        internal PartBase Wrap(SegmentBase s)
        {
            PartBase n = NewPart();
            n.m_segs.Add(s.CopySegment());
            n.m_spatialReference = m_spatialReference;
            return n;
        }

        internal override bool Bounds(out double xmin, out double ymin, out double xmax, out double ymax)
        {
            xmin = ymin = double.MaxValue;
            xmax = ymax = double.MinValue;
            bool any = false;
            foreach (PartBase p in m_parts)
            {
                double a, b, c, d;
                if (!p.Bounds(out a, out b, out c, out d))
                    continue;
                any = true;
                xmin = Math.Min(xmin, a);
                ymin = Math.Min(ymin, b);
                xmax = Math.Max(xmax, c);
                ymax = Math.Max(ymax, d);
            }
            if (!any)
                xmin = ymin = xmax = ymax = double.NaN;
            return any;
        }

        internal override void Affine(double a, double b, double c, double d, double e, double f)
        {
            foreach (PartBase p in m_parts)
                p.Affine(a, b, c, d, e, f);
        }

        internal override void MapPoints(Func<double, double, double[]> map)
        {
            foreach (PartBase p in m_parts)
                p.MapPoints(map);
            Touch();
        }

        internal override void CollectDensified(List<PointClass> points)
        {
            foreach (PartBase p in m_parts)
                p.CollectDensified(points);
        }

        internal override long CurveKey()
        {
            long h = m_parts.Count;
            foreach (PartBase p in m_parts)
                h = h * 31 + p.CurveKey();
            return h;
        }

        internal override void ForEachVertex(Action<PointClass> action)
        {
            foreach (PartBase p in m_parts)
                p.ForEachVertex(action);
        }

        internal PartBase LastPartOrNew()
        {
            if (m_parts.Count == 0)
            {
                PartBase p = NewPart();
                p.m_spatialReference = m_spatialReference;
                p.m_zAware = m_zAware;
                p.m_mAware = m_mAware;
                m_parts.Add(p);
            }
            return m_parts[m_parts.Count - 1];
        }

        /// <summary>Finds the part and local index of a global vertex index.</summary>
        internal bool LocateVertex(int index, out int part, out int local)
        {
            int acc = 0;
            for (part = 0; part < m_parts.Count; part++)
            {
                int n = m_parts[part].VertexCount;
                if (index < acc + n)
                {
                    local = index - acc;
                    return true;
                }
                acc += n;
            }
            part = m_parts.Count - 1;
            local = part >= 0 ? m_parts[part].VertexCount : 0;
            return false;
        }

        internal bool LocateSegment(int index, out int part, out int local)
        {
            int acc = 0;
            for (part = 0; part < m_parts.Count; part++)
            {
                int n = m_parts[part].m_segs.Count;
                if (index < acc + n)
                {
                    local = index - acc;
                    return true;
                }
                acc += n;
            }
            part = m_parts.Count - 1;
            local = part >= 0 ? m_parts[part].m_segs.Count : 0;
            return false;
        }

        // ---- ICurve ----
        public double Length
        {
            get
            {
                double l = 0;
                foreach (PartBase p in m_parts)
                    l += p.Length;
                return l;
            }
        }

        public IPoint FromPoint
        {
            get
            {
                PointClass p = IsEmpty ? new PointClass() : m_parts[0].Vertex(0).Copy();
                p.m_spatialReference = m_spatialReference;
                return p;
            }
            set
            {
                // An empty polycurve gets its first vertex; setting the to point then draws a line to it.
                if (m_parts.Count == 0) { AddLoneVertex(value); return; }
                m_parts[0].FromPoint = value;
            }
        }

        private void AddLoneVertex(IPoint value)
        {
            PartBase part = NewPart();
            part.m_spatialReference = m_spatialReference;
            part.m_zAware = m_zAware;
            part.m_mAware = m_mAware;
            part.InsertVertex(0, PartBase.PointOf(value));
            m_parts.Add(part);
            Touch();
        }

        public void QueryFromPoint(IPoint from)
        {
            if (IsEmpty)
                from.SetEmpty();
            else
                m_parts[0].QueryFromPoint(from);
            from.SpatialReference = m_spatialReference;
        }

        public IPoint ToPoint
        {
            get
            {
                PointClass p = IsEmpty ? new PointClass() : m_parts[m_parts.Count - 1].Vertex(m_parts[m_parts.Count - 1].VertexCount - 1).Copy();
                p.m_spatialReference = m_spatialReference;
                return p;
            }
            set
            {
                if (m_parts.Count == 0) { AddLoneVertex(value); return; }
                PartBase last = m_parts[m_parts.Count - 1];
                if (last.VertexCount == 1) { last.InsertVertex(1, PartBase.PointOf(value)); Touch(); return; }
                last.ToPoint = value;
            }
        }

        public void QueryToPoint(IPoint toPoint)
        {
            if (IsEmpty)
                toPoint.SetEmpty();
            else
                m_parts[m_parts.Count - 1].QueryToPoint(toPoint);
            toPoint.SpatialReference = m_spatialReference;
        }

        public void QueryPoint(esriSegmentExtension extension, double DistanceAlongCurve, bool asRatio, IPoint outPoint)
        {
            List<SegmentBase> segs = AllSegments();
            if (segs.Count == 0)
            {
                QueryFromPoint(outPoint);
                return;
            }
            CurveOps.QueryPoint(segs, extension, DistanceAlongCurve, asRatio, (PointClass)outPoint);
            outPoint.SpatialReference = m_spatialReference;
        }

        public void QueryTangent(esriSegmentExtension extension, double DistanceAlongCurve, bool asRatio, double Length, ILine tangent)
        {
            CurveOps.QueryTangent(AllSegments(), extension, DistanceAlongCurve, asRatio, Length, (LineClass)tangent, false);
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
            double d0 = Math.Min(fromDistance, toDistance), d1 = Math.Max(fromDistance, toDistance);
            // The host returns a polyline for both polylines and polygons.
            PolylineClass result = new PolylineClass();
            CopyBaseTo(result);
            double acc = 0;
            foreach (PartBase p in m_parts)
            {
                double pl = p.Length;
                if (d1 >= acc && d0 <= acc + pl)
                {
                    List<SegmentBase> segs = CurveOps.Sub(p.m_segs, Math.Max(0, d0 - acc), Math.Min(pl, d1 - acc));
                    if (segs.Count > 0)
                    {
                        PathClass path = new PathClass();
                        path.m_segs = segs;
                        path.m_spatialReference = m_spatialReference;
                        result.m_parts.Add(path);
                    }
                }
                acc += pl;
            }
            outSubcurve = result;
        }

        public void QueryPointAndDistance(esriSegmentExtension extension, IPoint inPoint, bool asRatio, IPoint outPoint,
            ref double DistanceAlongCurve, ref double distanceFromCurve, ref bool bRightSide)
        {
            CurveOps.QueryPointAndDistance(AllSegments(), extension, inPoint, asRatio, (PointClass)outPoint, ref DistanceAlongCurve,
                ref distanceFromCurve, ref bRightSide);
            outPoint.SpatialReference = m_spatialReference;
        }

        public bool IsClosed
        {
            get
            {
                if (m_parts.Count == 0)
                    return false;
                foreach (PartBase p in m_parts)
                    if (!p.IsClosed)
                        return false;
                return true;
            }
        }

        public void ReverseOrientation()
        {
            foreach (PartBase p in m_parts)
                p.ReverseOrientation();
            Touch();
        }

        // ---- IPolycurve ----
        public void Densify(double maxSegmentLength, double maxDeviation)
        {
            foreach (PartBase p in m_parts)
            {
                List<PointClass> pts = new List<PointClass>();
                for (int i = 0; i < p.m_segs.Count; i++)
                {
                    SegmentBase s = p.m_segs[i];
                    List<PointClass> sp = new List<PointClass>();
                    s.AppendDensified(sp, true, maxDeviation);
                    if (i > 0)
                        sp.RemoveAt(0);
                    foreach (PointClass q in sp)
                    {
                        if (pts.Count > 0 && maxSegmentLength > 0)
                        {
                            PointClass last = pts[pts.Count - 1];
                            double dist = Math.Sqrt(SegmentBase.Sq(q.m_x - last.m_x) + SegmentBase.Sq(q.m_y - last.m_y));
                            int n = (int)Math.Ceiling(dist / maxSegmentLength);
                            for (int k = 1; k < n; k++)
                            {
                                double t = (double)k / n;
                                pts.Add(new PointClass(last.m_x + (q.m_x - last.m_x) * t, last.m_y + (q.m_y - last.m_y) * t,
                                    SegmentBase.Lerp(last.m_z, q.m_z, t), SegmentBase.Lerp(last.m_m, q.m_m, t), 0));
                            }
                        }
                        pts.Add(q);
                    }
                }
                if (pts.Count > 0)
                    p.Rebuild(pts, null);
            }
            Touch();
        }

        public void Generalize(double maxAllowableOffset)
        {
            foreach (PartBase p in m_parts)
            {
                List<PointClass> pts = p.Densified(0);
                if (pts.Count < 3)
                    continue;
                bool[] keep = new bool[pts.Count];
                keep[0] = keep[pts.Count - 1] = true;
                DouglasPeucker(pts, 0, pts.Count - 1, maxAllowableOffset, keep);
                List<PointClass> kept = new List<PointClass>();
                for (int i = 0; i < pts.Count; i++)
                    if (keep[i])
                        kept.Add(pts[i]);
                // A ring keeps at least a triangle.
                if (p is RingClass && kept.Count < 4 && pts.Count >= 4)
                    kept = new List<PointClass> { pts[0], pts[pts.Count / 3], pts[2 * pts.Count / 3], pts[pts.Count - 1] };
                p.Rebuild(kept, null);
            }
            Touch();
        }

        private static void DouglasPeucker(List<PointClass> pts, int i0, int i1, double tol, bool[] keep)
        {
            if (i1 <= i0 + 1)
                return;
            double best = -1;
            int bi = -1;
            for (int i = i0 + 1; i < i1; i++)
            {
                double t, qx, qy;
                double d = LineClass.PointSegment(pts[i].m_x, pts[i].m_y, pts[i0].m_x, pts[i0].m_y, pts[i1].m_x, pts[i1].m_y, out t, out qx, out qy);
                if (d > best)
                {
                    best = d;
                    bi = i;
                }
            }
            if (best > tol)
            {
                keep[bi] = true;
                DouglasPeucker(pts, i0, bi, tol, keep);
                DouglasPeucker(pts, bi, i1, tol, keep);
            }
        }

        public void Weed(double maxAllowableOffsetFactor)
        {
            double tol = SpatialReferences.Tolerance(m_spatialReference);
            Generalize(maxAllowableOffsetFactor * tol);
        }

        public void Smooth(double maxAllowableOffset)
        {
            // Bezier curves through the vertices (tangents from the neighbouring vertices).
            foreach (PartBase p in m_parts)
            {
                List<PointClass> v = p.Densified(0);
                if (maxAllowableOffset > 0 && v.Count > 2)
                {
                    PolylineClass tmp = new PolylineClass();
                    PathClass tp = new PathClass();
                    tp.Rebuild(v, null);
                    tmp.m_parts.Add(tp);
                    tmp.Generalize(maxAllowableOffset);
                    v = tp.Vertices();
                }
                if (v.Count < 3)
                    continue;
                bool closed = v[0].SameXY(v[v.Count - 1]);
                List<SegmentBase> segs = new List<SegmentBase>();
                int n = v.Count;
                for (int i = 0; i + 1 < n; i++)
                {
                    PointClass a = v[i], b = v[i + 1];
                    PointClass pa = i > 0 ? v[i - 1] : (closed ? v[n - 2] : a);
                    PointClass nb = i + 2 < n ? v[i + 2] : (closed ? v[1] : b);
                    BezierCurveClass bz = new BezierCurveClass();
                    bz.m_from = a.Copy();
                    bz.m_to = b.Copy();
                    bz.m_c1x = a.m_x + (b.m_x - pa.m_x) / 6.0;
                    bz.m_c1y = a.m_y + (b.m_y - pa.m_y) / 6.0;
                    bz.m_c2x = b.m_x - (nb.m_x - a.m_x) / 6.0;
                    bz.m_c2y = b.m_y - (nb.m_y - a.m_y) / 6.0;
                    segs.Add(bz);
                }
                p.m_segs = segs;
            }
            Touch();
        }

        public void SplitAtPoint(IPoint splitPoint, bool projectOnto, bool createPart, out bool SplitHappened, out int newPartIndex, out int newSegmentIndex)
        {
            double along = 0, from = 0;
            bool right = false;
            PointClass q = new PointClass();
            QueryPointAndDistance(esriSegmentExtension.esriNoExtension, splitPoint, false, q, ref along, ref from, ref right);
            SplitAt(along, projectOnto ? null : PartBase.PointOf(splitPoint), createPart, out SplitHappened, out newPartIndex, out newSegmentIndex);
        }

        public void SplitAtDistance(double distance, bool asRatio, bool createPart, out bool SplitHappened, out int newPartIndex, out int newSegmentIndex)
        {
            SplitAt(asRatio ? distance * Length : distance, null, createPart, out SplitHappened, out newPartIndex, out newSegmentIndex);
        }

        internal void SplitAt(double along, PointClass at, bool createPart, out bool happened, out int newPartIndex, out int newSegmentIndex)
        {
            happened = false;
            newPartIndex = 0;
            newSegmentIndex = 0;
            double acc = 0;
            int globalSeg = 0;
            for (int pi = 0; pi < m_parts.Count; pi++)
            {
                PartBase p = m_parts[pi];
                double pl = p.Length;
                if (along > acc + pl && pi < m_parts.Count - 1)
                {
                    acc += pl;
                    globalSeg += p.m_segs.Count;
                    continue;
                }
                double local = Math.Max(0, Math.Min(pl, along - acc));
                double sacc = 0;
                for (int si = 0; si < p.m_segs.Count; si++)
                {
                    SegmentBase s = p.m_segs[si];
                    double sl = s.SegLength;
                    if (local > sacc + sl && si < p.m_segs.Count - 1)
                    {
                        sacc += sl;
                        continue;
                    }
                    double d = local - sacc;
                    int splitIndex;
                    if (d <= 0 || d >= sl)
                    {
                        // At an existing vertex: only a new part can be made there.
                        splitIndex = d <= 0 ? si : si + 1;
                    }
                    else
                    {
                        SegmentBase a = s.SubSegment(0, d), b = s.SubSegment(d, sl);
                        if (at != null)
                        {
                            a.m_to.SetFrom(at);
                            b.m_from.SetFrom(at);
                            a.EndpointsChanged();
                            b.EndpointsChanged();
                        }
                        p.m_segs[si] = a;
                        p.m_segs.Insert(si + 1, b);
                        splitIndex = si + 1;
                        happened = true;
                    }
                    newPartIndex = pi;
                    newSegmentIndex = globalSeg + splitIndex;
                    if (createPart && splitIndex > 0 && splitIndex < p.m_segs.Count)
                    {
                        PartBase second = NewPart();
                        p.CopyBaseTo(second);
                        second.m_segs = p.m_segs.GetRange(splitIndex, p.m_segs.Count - splitIndex);
                        p.m_segs.RemoveRange(splitIndex, p.m_segs.Count - splitIndex);
                        m_parts.Insert(pi + 1, second);
                        newPartIndex = pi + 1;
                        newSegmentIndex = 0;
                        happened = true;
                    }
                    Touch();
                    return;
                }
                return;
            }
        }

        // ---- IGeometryCollection ----
        public int GeometryCount
        {
            get { return m_parts.Count; }
        }

        public IGeometry get_Geometry(int Index)
        {
            return m_parts[Index];
        }

        internal PartBase PartOf(IGeometry g)
        {
            PartBase p = g as PartBase;
            if (p != null)
                p = Convert(p);
            else if (g is SegmentBase)
                p = Wrap((SegmentBase)g);
            else if (g is PolycurveBase && ((PolycurveBase)g).m_parts.Count == 1)
                p = Convert(((PolycurveBase)g).m_parts[0].CopyPart());
            else if (g is EnvelopeClass)
            {
                p = NewPart();
                p.SetRectangle((EnvelopeClass)g);
            }
            else
                throw new ArgumentException("A " + (g == null ? "null" : g.GeometryType.ToString()) + " can't be a part of a " + GeometryType + ".");
            p.m_spatialReference = m_spatialReference;
            return p;
        }

        public void AddGeometry(IGeometry inGeometry, ref object before, ref object after)
        {
            int at = PartBase.Index(before, -1);
            if (at < 0)
            {
                int a = PartBase.Index(after, -1);
                at = a < 0 ? m_parts.Count : a + 1;
            }
            if (inGeometry is PolycurveBase && ((PolycurveBase)inGeometry).m_parts.Count != 1)
            {
                foreach (PartBase p in ((PolycurveBase)inGeometry).m_parts)
                    m_parts.Insert(Math.Min(at++, m_parts.Count), PartOf(p.CopyPart()));
            }
            else
                m_parts.Insert(Math.Min(at, m_parts.Count), PartOf(inGeometry));
            Touch();
        }

        internal static IEnumerable<GeometryBase> GeometriesOf(IGeometryCollection c)
        {
            List<GeometryBase> l = new List<GeometryBase>();
            for (int i = 0; i < c.GeometryCount; i++)
                l.Add((GeometryBase)c.get_Geometry(i));
            return l;
        }

        public void AddGeometries(int Count, ref IGeometry newGeometries)
        {
            // Count is ignored in this stub, so only the single geometry passed in is added,
            // unlike the host, which reads Count geometries from the array that starts at
            // newGeometries.
            object missing = null;
            AddGeometry(newGeometries, ref missing, ref missing);
        }

        public void AddGeometryCollection(IGeometryCollection newGeometries)
        {
            foreach (GeometryBase g in GeometriesOf(newGeometries))
                m_parts.Add(PartOf(g.CopyGeometry()));
            Touch();
        }

        public void RemoveGeometries(int Index, int Count)
        {
            m_parts.RemoveRange(Index, Math.Min(Count, m_parts.Count - Index));
            Touch();
        }

        // ---- ISegmentCollection ----
        public int SegmentCount
        {
            get
            {
                int n = 0;
                foreach (PartBase p in m_parts)
                    n += p.m_segs.Count;
                return n;
            }
        }

        public ISegment get_Segment(int i)
        {
            int part, local;
            if (!LocateSegment(i, out part, out local))
                throw new ArgumentOutOfRangeException("i");
            return m_parts[part].m_segs[local];
        }

        /// <summary>Appends a segment: to the last part when it connects there, else as a new part.</summary>
        internal void AppendSegment(SegmentBase s)
        {
            PartBase last = m_parts.Count == 0 ? null : m_parts[m_parts.Count - 1];
            if (last == null || (last.m_segs.Count > 0 && !last.m_segs[last.m_segs.Count - 1].m_to.SameXY(s.m_from)))
            {
                last = NewPart();
                last.m_spatialReference = m_spatialReference;
                last.m_zAware = m_zAware;
                last.m_mAware = m_mAware;
                m_parts.Add(last);
            }
            else if (last.m_segs.Count == 0 && last.m_start != null && !last.m_start.SameXY(s.m_from))
            {
                last.m_segs.Add(LineClass.Create(last.m_start, s.m_from));
            }
            SegmentBase c = s.CopySegment();
            c.m_spatialReference = m_spatialReference;
            last.m_segs.Add(c);
            last.m_start = null;
        }

        public void AddSegment(ISegment inSegment, ref object before, ref object after)
        {
            int at = PartBase.Index(before, -1);
            if (at < 0)
            {
                int a = PartBase.Index(after, -1);
                at = a < 0 ? -1 : a + 1;
            }
            if (at < 0 || at >= SegmentCount)
                AppendSegment((SegmentBase)inSegment);
            else
            {
                int part, local;
                LocateSegment(at, out part, out local);
                object missing = null;
                m_parts[part].AddSegment(inSegment, ref missing, ref missing);
                SegmentBase added = m_parts[part].m_segs[m_parts[part].m_segs.Count - 1];
                m_parts[part].m_segs.RemoveAt(m_parts[part].m_segs.Count - 1);
                m_parts[part].m_segs.Insert(local, added);
            }
            Touch();
        }

        public void RemoveSegments(int Index, int Count, bool closeGap)
        {
            while (Count > 0)
            {
                int part, local;
                if (!LocateSegment(Index, out part, out local))
                    break;
                int n = Math.Min(Count, m_parts[part].m_segs.Count - local);
                m_parts[part].RemoveSegments(local, n, closeGap);
                Count -= n;
                if (m_parts[part].m_segs.Count == 0)
                    m_parts.RemoveAt(part);
            }
            Touch();
        }

        public void AddSegmentCollection(ISegmentCollection segments)
        {
            PolycurveBase pc = segments as PolycurveBase;
            if (pc != null && pc.m_parts.Count > 1)
            {
                // Parts stay parts.
                foreach (PartBase p in pc.m_parts)
                {
                    PartBase n = Convert(p.CopyPart());
                    n.SpatialReference = m_spatialReference;
                    m_parts.Add(n);
                }
            }
            else
            {
                foreach (SegmentBase s in new List<SegmentBase>(PartBase.SegmentsOf(segments)))
                    AppendSegment(s);
            }
            Touch();
        }

        public void SetSegmentCollection(ISegmentCollection newSegments)
        {
            m_parts.Clear();
            AddSegmentCollection(newSegments);
        }

        public void ReplaceSegmentCollection(int Index, int goingAway, ISegmentCollection newSegments)
        {
            int part, local;
            if (!LocateSegment(Index, out part, out local))
            {
                AddSegmentCollection(newSegments);
                return;
            }
            m_parts[part].ReplaceSegmentCollection(local, goingAway, newSegments);
            Touch();
        }

        public void SetCircle(IPoint cp, double circleRadius)
        {
            cp = (IPoint)GeometryNts.Aligned(this, (GeometryBase)cp);
            m_parts.Clear();
            LastPartOrNew().SetCircle(cp, circleRadius);
            Touch();
        }

        public void SetRectangle(IEnvelope inEnvelope)
        {
            m_parts.Clear();
            LastPartOrNew().SetRectangle(inEnvelope);
            Touch();
        }

        public IEnumSegment EnumSegments
        {
            get { return new SegmentEnumerator(m_parts); }
        }

        public IEnumVertex EnumVertices
        {
            get
            {
                List<List<PointClass>> parts = new List<List<PointClass>>();
                foreach (PartBase p in m_parts)
                    parts.Add(p.Vertices());
                return new VertexEnumerator(parts, m_spatialReference);
            }
        }

        // ---- IConstructCurve ----
        public void ConstructOffset(IPolycurve inCurve, double Offset, ref object offsetHow, ref object bevelRatio)
        {
            // The bevelRatio argument is ignored in this stub and never reaches CurveOffset,
            // unlike the host, which uses it to limit how far mitered corners reach.
            PolycurveBase source = (PolycurveBase)inCurve;
            int how = PartBase.Index(offsetHow, (int)esriConstructOffsetEnum.esriConstructOffsetMitered);
            List<PartBase> parts = new List<PartBase>();
            foreach (PartBase p in source.m_parts)
            {
                PartBase n = NewPart();
                n.m_segs = CurveOffset.Offset(p.m_segs, Offset, (esriConstructOffsetEnum)how, p.IsClosed);
                n.m_spatialReference = source.m_spatialReference;
                if (n.m_segs.Count > 0)
                    parts.Add(n);
            }
            m_parts = parts;
            source.CopyBaseTo(this);
            SpatialReference = source.m_spatialReference;
            Touch();
        }

        // ---- IConstructGeodetic / IPolycurveGeodetic ----
        public void ConstructGeodeticLineFromPoints(esriGeodeticType geodeticType, IPoint fromPoint, IPoint toPoint, ILinearUnit pLinearUnit,
            esriCurveDensifyMethod densifyMethod, double densifyParameter)
        {
            m_parts.Clear();
            PartBase part = NewPart();
            part.Rebuild(new List<PointClass> { PartBase.PointOf(fromPoint), PartBase.PointOf(toPoint) }, null);
            m_parts.Add(part);
            SpatialReference = fromPoint.SpatialReference;
            DensifyGeodetic(geodeticType, pLinearUnit, densifyMethod, densifyParameter);
        }

        public void DensifyGeodetic(esriGeodeticType geodeticType, ILinearUnit pLinearUnit, esriCurveDensifyMethod densifyMethod, double densifyParameter)
        {
            double metersPerUnit = pLinearUnit == null ? 1.0 : pLinearUnit.MetersPerUnit;
            foreach (PartBase p in m_parts)
                p.Rebuild(GeodeticLines.Densify(p.Densified(0), m_spatialReference, geodeticType, densifyMethod, densifyParameter, metersPerUnit), null);
            Touch();
        }

        // ---- IPointCollection ----
        public int PointCount
        {
            get
            {
                int n = 0;
                foreach (PartBase p in m_parts)
                    n += p.VertexCount;
                return n;
            }
        }

        public IPoint get_Point(int i)
        {
            int part, local;
            if (!LocateVertex(i, out part, out local))
                throw new ArgumentOutOfRangeException("i");
            return m_parts[part].get_Point(local);
        }

        public void QueryPoint(int Index, IPoint outPoint)
        {
            int part, local;
            if (!LocateVertex(Index, out part, out local))
                throw new ArgumentOutOfRangeException("Index");
            m_parts[part].QueryPoint(local, outPoint);
        }

        public void AddPoint(IPoint inPoint, ref object before, ref object after)
        {
            int at = PartBase.Index(before, -1);
            if (at < 0)
            {
                int a = PartBase.Index(after, -1);
                at = a < 0 ? -1 : a + 1;
            }
            InsertVertexGlobal(at, PartBase.PointOf(inPoint));
        }

        internal void InsertVertexGlobal(int at, PointClass p)
        {
            int part, local;
            if (at < 0 || !LocateVertex(at, out part, out local))
            {
                PartBase last = LastPartOrNew();
                last.InsertVertex(last.VertexCount, p);
            }
            else
                m_parts[part].InsertVertex(local, p);
            Touch();
        }

        public void AddPoints(int Count, ref IPoint newPoints)
        {
            // Count is ignored in this stub, so only the single point passed in is appended,
            // unlike the host, which reads Count points from the array that starts at newPoints.
            InsertVertexGlobal(-1, PartBase.PointOf(newPoints));
        }

        public void RemovePoints(int Index, int Count)
        {
            while (Count > 0)
            {
                int part, local;
                if (!LocateVertex(Index, out part, out local))
                    break;
                int n = Math.Min(Count, m_parts[part].VertexCount - local);
                m_parts[part].RemoveVertices(local, n);
                Count -= n;
                if (m_parts[part].IsEmpty)
                    m_parts.RemoveAt(part);
            }
            Touch();
        }

        public void AddPointCollection(IPointCollection newPoints)
        {
            foreach (PointClass p in PartBase.PointsOf(newPoints))
                InsertVertexGlobal(-1, p);
        }
    }
}
