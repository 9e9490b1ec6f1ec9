// Stand-in helper for the host's geometry operators: hands topological, relational and proximity questions on to
// NetTopologySuite (curves densified for the question; the geometries keep their true segments). Relations honour
// the spatial reference's xy tolerance by snapping the operands to each other first.
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Operation.Distance;
using NetTopologySuite.Operation.Overlay;
using NetTopologySuite.Operation.Overlay.Snap;
using NetTopologySuite.Operation.OverlayNG;
using NetTopologySuite.Operation.Polygonize;
using NetTopologySuite.Operation.Union;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;
using NtsPolygon = NetTopologySuite.Geometries.Polygon;

namespace ESRI.ArcGIS.Geometry
{
    internal static class GeometryNts
    {
        internal static readonly GeometryFactory Factory = new GeometryFactory();

        internal enum OverlayKind
        {
            Union,
            Intersection,
            Difference,
            SymDifference
        }

        internal enum Predicate
        {
            Contains,
            Crosses,
            Disjoint,
            Equals,
            Overlaps,
            Touches,
            Within
        }

        // ---- conversion ----
        private static Coordinate Coord(PointClass p)
        {
            return double.IsNaN(p.m_z) ? new Coordinate(p.m_x, p.m_y) : new CoordinateZ(p.m_x, p.m_y, p.m_z);
        }

        internal static Coordinate[] Coords(List<PointClass> pts)
        {
            List<Coordinate> l = new List<Coordinate>(pts.Count);
            foreach (PointClass p in pts)
            {
                Coordinate c = Coord(p);
                if (l.Count == 0 || !l[l.Count - 1].Equals2D(c))
                    l.Add(c);
            }
            return l.ToArray();
        }

        internal static LineString PartLine(PartBase part)
        {
            Coordinate[] c = Coords(part.Densified(0));
            if (c.Length == 1)
                c = new[] { c[0], c[0].Copy() };
            return c.Length == 0 ? Factory.CreateLineString() : Factory.CreateLineString(c);
        }

        internal static LinearRing RingOf(PartBase ring)
        {
            List<Coordinate> c = new List<Coordinate>(Coords(ring.Densified(0)));
            if (c.Count == 0)
                return null;
            if (!c[0].Equals2D(c[c.Count - 1]))
                c.Add(c[0].Copy());
            if (c.Count < 4)
                return null;
            return Factory.CreateLinearRing(c.ToArray());
        }

        internal static NtsPolygon RingPolygon(PartBase ring)
        {
            LinearRing r = RingOf(ring);
            return r == null ? Factory.CreatePolygon() : Factory.CreatePolygon(r);
        }

        /// <summary>True when ring a lies inside ring b (a smaller ring whose interior point b covers).</summary>
        internal static bool RingInside(RingClass a, RingClass b)
        {
            double ax0, ay0, ax1, ay1, bx0, by0, bx1, by1;
            if (!a.Bounds(out ax0, out ay0, out ax1, out ay1) || !b.Bounds(out bx0, out by0, out bx1, out by1)
                || ax0 < bx0 || ay0 < by0 || ax1 > bx1 || ay1 > by1)
                return false;
            if (Math.Abs(a.SignedArea) >= Math.Abs(b.SignedArea))
                return false;
            NtsPolygon pa = RingPolygon(a), pb = RingPolygon(b);
            if (pa.IsEmpty || pb.IsEmpty || !pb.EnvelopeInternal.Covers(pa.EnvelopeInternal))
                return false;
            NtsGeometry ip = NetTopologySuite.Algorithm.InteriorPoint.GetInteriorPoint(pa);
            return ip != null && !ip.IsEmpty && pb.Covers(ip);
        }

        internal static NtsGeometry AreaOf(PolygonClass poly)
        {
            List<RingClass> rings = new List<RingClass>(poly.Rings);
            if (rings.Count == 1)
            {
                return RingPolygon(rings[0]);
            }
            int[] depth = poly.NestingDepths();
            List<NtsPolygon> polys = new List<NtsPolygon>();
            for (int i = 0; i < rings.Count; i++)
            {
                if (depth[i] % 2 != 0)
                    continue;
                LinearRing shell = RingOf(rings[i]);
                if (shell == null)
                    continue;
                List<LinearRing> holes = new List<LinearRing>();
                for (int j = 0; j < rings.Count; j++)
                {
                    if (depth[j] != depth[i] + 1 || !RingInside(rings[j], rings[i]))
                        continue;
                    LinearRing h = RingOf(rings[j]);
                    if (h != null)
                        holes.Add(h);
                }
                polys.Add(Factory.CreatePolygon(shell, holes.ToArray()));
            }
            if (polys.Count == 1)
                return polys[0];
            return Factory.CreateMultiPolygon(polys.ToArray());
        }

        /// <summary>The geometry as NTS sees it (kept while the geometry's coordinates stay the same).</summary>
        internal static NtsGeometry ToNts(GeometryBase g)
        {
            if (g == null || g.IsEmpty)
                return Factory.CreateGeometryCollection();
            if (g is PointClass)
                return Convert(g);
            long key = g.Fingerprint();
            if (g.m_ntsCache == null || g.m_ntsKey != key)
            {
                g.m_ntsCache = Convert(g);
                g.m_ntsKey = key;
                g.m_locator = null;
            }
            return g.m_ntsCache;
        }

        private static NtsGeometry Convert(GeometryBase g)
        {
            if (g is PointClass)
                return Factory.CreatePoint(Coord((PointClass)g));
            if (g is MultipointClass)
                return Factory.CreateMultiPoint(((MultipointClass)g).m_points.Select(p => Factory.CreatePoint(Coord(p))).ToArray());
            if (g is EnvelopeClass)
            {
                EnvelopeClass e = (EnvelopeClass)g;
                if (e.Width == 0 || e.Height == 0)
                    return Factory.CreateLineString(new[] { new Coordinate(e.m_xmin, e.m_ymin), new Coordinate(e.m_xmax, e.m_ymax) });
                return Factory.ToGeometry(new NetTopologySuite.Geometries.Envelope(e.m_xmin, e.m_xmax, e.m_ymin, e.m_ymax));
            }
            if (g is PolygonClass)
                return AreaOf((PolygonClass)g);
            if (g is PolylineClass)
            {
                LineString[] lines = ((PolylineClass)g).m_parts.Where(p => !p.IsEmpty).Select(PartLine).ToArray();
                return lines.Length == 1 ? (NtsGeometry)lines[0] : Factory.CreateMultiLineString(lines);
            }
            if (g is PartBase)
                return PartLine((PartBase)g);
            if (g is SegmentBase)
            {
                List<PointClass> pts = new List<PointClass>();
                g.CollectDensified(pts);
                Coordinate[] c = Coords(pts);
                if (c.Length == 1)
                    c = new[] { c[0], c[0].Copy() };
                return Factory.CreateLineString(c);
            }
            if (g is GeometryBagClass)
                return Factory.CreateGeometryCollection(((GeometryBagClass)g).m_items.Select(ToNts).ToArray());
            throw new NotSupportedException(g.GeometryType.ToString());
        }

        private static PointClass PointOf(Coordinate c)
        {
            PointClass p = new PointClass(c.X, c.Y);
            if (!double.IsNaN(c.Z))
                p.m_z = c.Z;
            return p;
        }

        private static List<PointClass> PointsOf(Coordinate[] cs)
        {
            List<PointClass> l = new List<PointClass>(cs.Length);
            foreach (Coordinate c in cs)
                l.Add(PointOf(c));
            return l;
        }

        private static void Flatten(NtsGeometry g, List<NtsGeometry> into)
        {
            if (g is GeometryCollection)
            {
                for (int i = 0; i < g.NumGeometries; i++)
                    Flatten(g.GetGeometryN(i), into);
            }
            else if (g != null && !g.IsEmpty)
                into.Add(g);
        }

        private static void Inherit(GeometryBase target, ISpatialReference sr, GeometryBase like)
        {
            target.SpatialReference = sr;
            if (like != null)
            {
                target.ZAware = like.m_zAware;
                target.m_mAware = like.m_mAware;
            }
        }

        internal static MultipointClass ToMultipoint(IEnumerable<NtsGeometry> parts, ISpatialReference sr, GeometryBase like)
        {
            MultipointClass m = new MultipointClass();
            foreach (NtsGeometry g in parts)
                foreach (Coordinate c in g.Coordinates)
                    m.m_points.Add(PointOf(c));
            Inherit(m, sr, like);
            return m;
        }

        internal static PolylineClass ToPolyline(IEnumerable<NtsGeometry> parts, ISpatialReference sr, GeometryBase like)
        {
            PolylineClass pl = new PolylineClass();
            foreach (NtsGeometry g in parts)
            {
                List<NtsGeometry> lines = new List<NtsGeometry>();
                if (g is NtsPolygon)
                    Flatten(g.Boundary, lines);
                else
                    lines.Add(g);
                foreach (NtsGeometry l in lines)
                {
                    if (!(l is LineString))
                        continue;
                    PathClass path = new PathClass();
                    path.Rebuild(PointsOf(l.Coordinates), null);
                    pl.m_parts.Add(path);
                }
            }
            Inherit(pl, sr, like);
            return pl;
        }

        private static RingClass RingFrom(LineString ls, bool clockwise)
        {
            Coordinate[] cs = ls.Coordinates;
            if (Orientation.IsCCW(cs) == clockwise)
                cs = cs.Reverse().ToArray();
            RingClass r = new RingClass();
            r.Rebuild(PointsOf(cs), null);
            return r;
        }

        internal static PolygonClass ToPolygon(IEnumerable<NtsGeometry> parts, ISpatialReference sr, GeometryBase like)
        {
            PolygonClass pg = new PolygonClass();
            foreach (NtsGeometry g in parts)
            {
                NtsPolygon p = g as NtsPolygon;
                if (p == null || p.IsEmpty)
                    continue;
                pg.m_parts.Add(RingFrom(p.ExteriorRing, true));
                foreach (LineString hole in p.InteriorRings)
                    pg.m_parts.Add(RingFrom(hole, false));
            }
            Inherit(pg, sr, like);
            pg.m_knownSimple = true;
            return pg;
        }

        internal static int DimensionOf(esriGeometryDimension d)
        {
            switch (d)
            {
                case esriGeometryDimension.esriGeometry0Dimension:
                    return 0;
                case esriGeometryDimension.esriGeometry1Dimension:
                    return 1;
                default:
                    return 2;
            }
        }

        internal static GeometryBase OfDimension(NtsGeometry g, int dim, ISpatialReference sr, GeometryBase like)
        {
            List<NtsGeometry> all = new List<NtsGeometry>();
            Flatten(g, all);
            List<NtsGeometry> parts = all.Where(x => (int)x.Dimension == dim).ToList();
            if (dim == 0)
                return ToMultipoint(parts, sr, like);
            if (dim == 1)
                return ToPolyline(parts, sr, like);
            return ToPolygon(parts, sr, like);
        }

        /// <summary>An NTS result as the host's geometry of the result's own dimension (a point stays a point).</summary>
        internal static IGeometry FromNts(NtsGeometry g, ISpatialReference sr, GeometryBase like)
        {
            if (g is NetTopologySuite.Geometries.Point && !g.IsEmpty)
            {
                PointClass p = PointOf(g.Coordinate);
                Inherit(p, sr, like);
                return p;
            }
            int dim = g.IsEmpty ? (like == null ? 2 : DimensionOf(like.Dimension)) : (int)g.Dimension;
            return OfDimension(g, dim, sr, like);
        }

        /// <summary>The other operand in this one's spatial reference (projected on the fly, as the host does).</summary>
        internal static GeometryBase Aligned(GeometryBase a, GeometryBase b)
        {
            if (b == null || a.m_spatialReference == null || b.m_spatialReference == null
                || SpatialReferences.SameSystem(a.m_spatialReference, b.m_spatialReference))
                return b;
            GeometryBase c = b.CopyGeometry();
            c.Project(a.m_spatialReference);
            return c;
        }

        // ---- simplicity ----
        internal static bool IsSimple(GeometryBase g)
        {
            if (g.IsEmpty)
                return true;
            NtsGeometry n = ToNts(g);
            if (g is PolygonClass || g is RingClass)
                return n.IsValid;
            return n.IsSimple;
        }

        internal static bool IsValidArea(PolygonClass p)
        {
            NtsGeometry n = AreaOf(p);
            return n.IsValid;
        }

        internal static GeometryBase FixArea(PolygonClass p)
        {
            List<NtsGeometry> rings = new List<NtsGeometry>();
            foreach (RingClass r in p.Rings)
            {
                NtsPolygon rp = RingPolygon(r);
                if (!rp.IsEmpty)
                    rings.Add(GeometryFixer.Fix(rp));
            }
            // Rings not inside another ring are areas; rings inside are holes (symmetric difference of nested rings).
            NtsGeometry result = Factory.CreatePolygon();
            foreach (NtsGeometry r in rings)
                result = OverlayNGRobust.Overlay(result, r, SpatialFunction.SymDifference);
            return ToPolygon(Parts(result), p.m_spatialReference, p);
        }

        private static List<NtsGeometry> Parts(NtsGeometry g)
        {
            List<NtsGeometry> l = new List<NtsGeometry>();
            Flatten(g, l);
            return l;
        }

        // ---- topological operators ----
        internal static IGeometry Buffer(GeometryBase g, double distance)
        {
            ISpatialReference sr = g.m_spatialReference;
            if (g is PointClass && !g.IsEmpty)
            {
                // A true circle, as the host builds it.
                PolygonClass circle = new PolygonClass();
                circle.m_spatialReference = sr;
                if (distance > 0)
                    circle.SetCircle((PointClass)g, distance);
                circle.m_knownSimple = true;
                return circle;
            }
            NtsGeometry n = ToNts(g);
            BufferParameters bp = new BufferParameters(30);
            NtsGeometry b = g.IsEmpty ? Factory.CreatePolygon() : BufferOp.Buffer(n, distance, bp);
            return ToPolygon(Parts(b), sr, g);
        }

        internal static GeometryBase UnionAll(GeometryBase self, List<GeometryBase> items)
        {
            ISpatialReference sr = self.m_spatialReference ?? (items.Count > 0 ? items[0].m_spatialReference : null);
            int dim = items.Count > 0 ? DimensionOf(items[0].Dimension) : DimensionOf(self.Dimension);
            List<NtsGeometry> ns = items.Where(i => !i.IsEmpty).Select(i => ToNts(sr == null ? i : Aligned(self.m_spatialReference == null ? items[0] : self, i))).ToList();
            NtsGeometry u = ns.Count == 0 ? Factory.CreateGeometryCollection() : UnaryUnionOp.Union(ns);
            if (self is PolylineClass)
                dim = 1;
            else if (self is PolygonClass)
                dim = 2;
            else if (self is MultipointClass)
                dim = 0;
            return MergeLines(OfDimension(u, dim, sr, self));
        }

        /// <summary>Lines that meet end to end are joined into one path, as the host's union does.</summary>
        private static GeometryBase MergeLines(GeometryBase g)
        {
            PolylineClass pl = g as PolylineClass;
            if (pl == null || pl.m_parts.Count < 2)
                return g;
            NetTopologySuite.Operation.Linemerge.LineMerger merger = new NetTopologySuite.Operation.Linemerge.LineMerger();
            merger.Add(ToNts(pl));
            return ToPolyline(merger.GetMergedLineStrings(), pl.m_spatialReference, pl);
        }

        internal static IGeometry Overlay(GeometryBase a, IGeometry other, OverlayKind kind, esriGeometryDimension dimension)
        {
            GeometryBase b = Aligned(a, (GeometryBase)other);
            ISpatialReference sr = a.m_spatialReference ?? b.m_spatialReference;
            int dim = DimensionOf(dimension);
            NtsGeometry na = ToNts(a), nb = ToNts(b);
            NtsGeometry r;
            switch (kind)
            {
                case OverlayKind.Union:
                    r = OverlayNGRobust.Overlay(na, nb, SpatialFunction.Union);
                    return MergeLines(OfDimension(r, dim, sr, a));
                case OverlayKind.Difference:
                    r = OverlayNGRobust.Overlay(na, nb, SpatialFunction.Difference);
                    break;
                case OverlayKind.SymDifference:
                    r = OverlayNGRobust.Overlay(na, nb, SpatialFunction.SymDifference);
                    break;
                default:
                    int da = (int)na.Dimension, db = (int)nb.Dimension;
                    if (dim < Math.Min(da, db))
                    {
                        // A lower-dimension intersection: where the boundaries meet.
                        if (da == 2)
                            na = na.Boundary;
                        if (db == 2)
                            nb = nb.Boundary;
                        if (dim == 0 && da >= 1 && db >= 1)
                        {
                            NtsGeometry pts = OverlayNGRobust.Overlay(na, nb, SpatialFunction.Intersection);
                            List<NtsGeometry> comps = Parts(pts);
                            List<NtsGeometry> points = new List<NtsGeometry>();
                            foreach (NtsGeometry c in comps)
                            {
                                if (c is NetTopologySuite.Geometries.Point)
                                    points.Add(c);
                                else if (c is LineString)
                                {
                                    points.Add(((LineString)c).StartPoint);
                                    points.Add(((LineString)c).EndPoint);
                                }
                            }
                            MultipointClass mp = ToMultipoint(points, sr, a);
                            mp.Simplify();
                            return mp;
                        }
                    }
                    r = OverlayNGRobust.Overlay(na, nb, SpatialFunction.Intersection);
                    break;
            }
            GeometryBase result = OfDimension(r, dim, sr, a);
            if (result is MultipointClass)
                ((MultipointClass)result).Simplify();
            return result;
        }

        /// <summary>The pieces a cutter splits a polygon or polyline into (none when it doesn't split it).</summary>
        private static List<NtsGeometry> Pieces(GeometryBase g, GeometryBase cutter)
        {
            NtsGeometry ng = ToNts(g), nc = ToNts(cutter);
            List<NtsGeometry> pieces;
            if (g is PolygonClass)
            {
                Polygonizer pz = new Polygonizer();
                pz.Add(OverlayNGRobust.Overlay(ng.Boundary, nc, SpatialFunction.Union));
                pieces = pz.GetPolygons().Where(p => ng.Covers(NetTopologySuite.Algorithm.InteriorPoint.GetInteriorPoint(p))).ToList();
            }
            else
            {
                NtsGeometry split = OverlayNGRobust.Overlay(ng, nc, SpatialFunction.Difference);
                NtsGeometry shared = OverlayNGRobust.Overlay(ng, nc, SpatialFunction.Intersection);
                pieces = Parts(split).Where(p => p is LineString).ToList();
                if (!Parts(shared).Any(p => p is LineString) && pieces.Count <= ng.NumGeometries)
                    pieces.Clear();
            }
            if (pieces.Count < 2)
                pieces.Clear();
            return pieces;
        }

        internal static List<GeometryBase> CutPieces(GeometryBase g, GeometryBase cutter)
        {
            cutter = Aligned(g, cutter);
            List<GeometryBase> l = new List<GeometryBase>();
            foreach (NtsGeometry piece in Pieces(g, cutter))
                l.Add(g is PolygonClass ? (GeometryBase)ToPolygon(new[] { piece }, g.m_spatialReference, g) : ToPolyline(new[] { piece }, g.m_spatialReference, g));
            return l;
        }

        internal static void Cut(GeometryBase g, GeometryBase cutter, out IGeometry leftGeom, out IGeometry rightGeom)
        {
            cutter = Aligned(g, cutter);
            ISpatialReference sr = g.m_spatialReference;
            List<SegmentBase> cutSegs = cutter is PolycurveBase ? ((PolycurveBase)cutter).AllSegments() : new List<SegmentBase>();
            List<NtsGeometry> left = new List<NtsGeometry>(), right = new List<NtsGeometry>();
            foreach (NtsGeometry piece in Pieces(g, cutter))
            {
                // The side of the cutter the piece lies on, seen from a point inside it.
                NtsGeometry probe = piece is LineString
                    ? ((LineString)piece).GetPointN(((LineString)piece).NumPoints / 2)
                    : NetTopologySuite.Algorithm.InteriorPoint.GetInteriorPoint(piece);
                if (piece is LineString && ((LineString)piece).NumPoints == 2)
                {
                    Coordinate c0 = piece.Coordinates[0], c1 = piece.Coordinates[1];
                    probe = Factory.CreatePoint(new Coordinate((c0.X + c1.X) / 2, (c0.Y + c1.Y) / 2));
                }
                double along = 0, from = 0;
                bool isRight = false;
                CurveOps.QueryPointAndDistance(cutSegs, esriSegmentExtension.esriNoExtension,
                    new PointClass(probe.Coordinate.X, probe.Coordinate.Y), false, new PointClass(), ref along, ref from, ref isRight);
                (isRight ? right : left).Add(piece);
            }
            if (g is PolygonClass)
            {
                leftGeom = ToPolygon(Parts(left.Count > 0 ? UnaryUnionOp.Union(left) : Factory.CreatePolygon()), sr, g);
                rightGeom = ToPolygon(Parts(right.Count > 0 ? UnaryUnionOp.Union(right) : Factory.CreatePolygon()), sr, g);
            }
            else
            {
                leftGeom = MergeLines(ToPolyline(left, sr, g));
                rightGeom = MergeLines(ToPolyline(right, sr, g));
            }
        }

        internal static esriNonSimpleReasonEnum NonSimpleReason(GeometryBase g)
        {
            PartBase[] parts = g is PolycurveBase ? ((PolycurveBase)g).m_parts.ToArray() : g is PartBase ? new[] { (PartBase)g } : new PartBase[0];
            foreach (PartBase p in parts)
            {
                if (p.IsEmpty)
                    return esriNonSimpleReasonEnum.esriNonSimpleEmptyPart;
                if (p is RingClass && !p.IsClosed)
                    return esriNonSimpleReasonEnum.esriNonSimpleUnclosedRing;
                foreach (SegmentBase s in p.m_segs)
                    if (s.SegLength == 0)
                        return esriNonSimpleReasonEnum.esriNonSimpleShortSegments;
            }
            if (g is PolygonClass && GeometryNts.IsValidArea((PolygonClass)g))
                return esriNonSimpleReasonEnum.esriNonSimpleRingOrientation;
            return esriNonSimpleReasonEnum.esriNonSimpleSelfIntersections;
        }

        // ---- relational operators ----
        internal static double Tolerance(GeometryBase a, GeometryBase b)
        {
            ISpatialReference sr = a.m_spatialReference ?? b.m_spatialReference;
            return SpatialReferences.Tolerance(sr);
        }

        private static NtsGeometry Homogeneous(GeometryBase g)
        {
            NtsGeometry n = ToNts(g);
            if (n is GeometryCollection && n.GetType() == typeof(GeometryCollection) && !n.IsEmpty)
                n = UnaryUnionOp.Union(n);
            return n;
        }

        internal static bool Relate(GeometryBase a, GeometryBase b, Predicate pred)
        {
            if (a == null || b == null || a.IsEmpty || b.IsEmpty)
                return pred == Predicate.Disjoint;
            b = Aligned(a, b);
            double tol = Tolerance(a, b);
            if (a is PointClass)
                return RelatePoint((PointClass)a, b, true, pred, tol);
            if (b is PointClass)
                return RelatePoint((PointClass)b, a, false, pred, tol);
            NtsGeometry na = Homogeneous(a), nb = Homogeneous(b);
            double dist = DistanceOp.Distance(na, nb);
            if (pred == Predicate.Disjoint)
                return dist > tol;
            if (dist > tol)
                return false;
            if (tol > 0)
            {
                NtsGeometry[] snapped = GeometrySnapper.Snap(na, nb, tol);
                na = snapped[0];
                nb = snapped[1];
                // A point lying within the tolerance of a curve counts as on it.
                if (na is NetTopologySuite.Geometries.Point && nb.Dimension > Dimension.Point)
                    na = SnapPointTo((NetTopologySuite.Geometries.Point)na, nb, tol);
                if (nb is NetTopologySuite.Geometries.Point && na.Dimension > Dimension.Point)
                    nb = SnapPointTo((NetTopologySuite.Geometries.Point)nb, na, tol);
            }
            switch (pred)
            {
                case Predicate.Contains:
                    return na.Contains(nb);
                case Predicate.Within:
                    return na.Within(nb);
                case Predicate.Crosses:
                    return na.Crosses(nb);
                case Predicate.Overlaps:
                    return na.Overlaps(nb);
                case Predicate.Touches:
                    return na.Touches(nb);
                default:
                    return na.EqualsTopologically(nb);
            }
        }

        private enum Where
        {
            Interior,
            Boundary,
            Exterior
        }

        /// <summary>Where a point lies on a geometry, within the tolerance.</summary>
        private static Where Locate(PointClass p, GeometryBase g, double tol)
        {
            if (g is PointClass)
                return Near(p, (PointClass)g, tol) ? Where.Interior : Where.Exterior;
            if (g is MultipointClass)
                return ((MultipointClass)g).m_points.Exists(q => Near(p, q, tol)) ? Where.Interior : Where.Exterior;
            List<SegmentBase> segs = g is EnvelopeClass ? ((EnvelopeClass)g).ToPolygon().AllSegments() : SegmentsOf(g);
            if (segs == null)
            {
                // Bags: by their union.
                NtsGeometry n = Homogeneous(g);
                return DistanceOp.Distance(n, Factory.CreatePoint(new Coordinate(p.m_x, p.m_y))) <= tol ? Where.Interior : Where.Exterior;
            }
            double d = double.MaxValue;
            foreach (SegmentBase s in segs)
            {
                double along, qx, qy;
                d = Math.Min(d, s.Nearest(p.m_x, p.m_y, out along, out qx, out qy));
            }
            bool area = g is PolygonClass || g is EnvelopeClass;
            if (area)
            {
                if (d <= tol)
                    return Where.Boundary;
                if (g.m_locator == null || g.m_ntsCache == null)
                {
                    NtsGeometry n = ToNts(g);
                    g.m_locator = new NetTopologySuite.Algorithm.Locate.IndexedPointInAreaLocator(n);
                }
                Location loc = ((NetTopologySuite.Algorithm.Locate.IndexedPointInAreaLocator)g.m_locator).Locate(new Coordinate(p.m_x, p.m_y));
                return loc == Location.Interior ? Where.Interior : loc == Location.Boundary ? Where.Boundary : Where.Exterior;
            }
            if (d > tol)
                return Where.Exterior;
            // A curve's boundary: the ends of its open parts.
            PartBase[] parts = g is PolycurveBase ? ((PolycurveBase)g).m_parts.ToArray() : g is PartBase ? new[] { (PartBase)g } : null;
            if (parts != null)
            {
                foreach (PartBase part in parts)
                    if (!part.IsEmpty && !part.IsClosed && (Near(p, part.Vertex(0), tol) || Near(p, part.Vertex(part.VertexCount - 1), tol)))
                        return Where.Boundary;
            }
            else if (g is SegmentBase && !((SegmentBase)g).IsClosed && (Near(p, ((SegmentBase)g).m_from, tol) || Near(p, ((SegmentBase)g).m_to, tol)))
                return Where.Boundary;
            return Where.Interior;
        }

        private static bool Near(PointClass a, PointClass b, double tol)
        {
            return Math.Sqrt(SegmentBase.Sq(a.m_x - b.m_x) + SegmentBase.Sq(a.m_y - b.m_y)) <= tol;
        }

        /// <summary>A relation between a point and another geometry (pointFirst: the point is the operator's geometry).</summary>
        private static bool RelatePoint(PointClass p, GeometryBase g, bool pointFirst, Predicate pred, double tol)
        {
            Where w = Locate(p, g, tol);
            bool allNear = g is PointClass ? Near(p, (PointClass)g, tol)
                : g is MultipointClass && ((MultipointClass)g).m_points.TrueForAll(q => Near(p, q, tol));
            switch (pred)
            {
                case Predicate.Disjoint:
                    return w == Where.Exterior;
                case Predicate.Touches:
                    return w == Where.Boundary;
                case Predicate.Equals:
                    return allNear;
                case Predicate.Within:
                    return pointFirst ? w == Where.Interior : allNear;
                case Predicate.Contains:
                    return pointFirst ? allNear : w == Where.Interior;
                default:
                    return false;
            }
        }

        private static NtsGeometry SnapPointTo(NetTopologySuite.Geometries.Point p, NtsGeometry target, double tol)
        {
            NtsGeometry boundary = target.Dimension == Dimension.Surface ? target.Boundary : target;
            Coordinate[] near = DistanceOp.NearestPoints(boundary, p);
            if (near[0].Distance(p.Coordinate) <= tol)
            {
                // Onto the curve exactly: a vertex inserted there keeps the relation exact.
                return Factory.CreatePoint(near[0]);
            }
            return p;
        }

        // ---- proximity ----
        internal static double Distance(GeometryBase a, GeometryBase b)
        {
            if (a.IsEmpty || b.IsEmpty)
                return 0;
            b = Aligned(a, b);
            // Exact against true curves when one side is a point.
            if (b is PointClass && (a is PolycurveBase || a is PartBase || a is SegmentBase) && !(a is PolygonClass && Relate(a, b, Predicate.Contains)))
                return NearestDistance(a, (PointClass)b);
            if (a is PointClass && (b is PolycurveBase || b is PartBase || b is SegmentBase) && !(b is PolygonClass && Relate(b, a, Predicate.Contains)))
                return NearestDistance(b, (PointClass)a);
            return DistanceOp.Distance(ToNts(a), ToNts(b));
        }

        private static List<SegmentBase> SegmentsOf(GeometryBase g)
        {
            if (g is PolycurveBase)
                return ((PolycurveBase)g).AllSegments();
            if (g is PartBase)
                return ((PartBase)g).m_segs;
            if (g is SegmentBase)
                return new List<SegmentBase> { (SegmentBase)g };
            return null;
        }

        private static double NearestDistance(GeometryBase curve, PointClass p)
        {
            List<SegmentBase> segs = SegmentsOf(curve);
            if (segs.Count == 0)
                return DistanceOp.Distance(ToNts(curve), ToNts(p));
            double best = double.MaxValue;
            foreach (SegmentBase s in segs)
            {
                double along, qx, qy;
                best = Math.Min(best, s.Nearest(p.m_x, p.m_y, out along, out qx, out qy));
            }
            return best;
        }

        internal static IPoint NearestPoint(GeometryBase g, PointClass p, esriSegmentExtension extension)
        {
            p = (PointClass)Aligned(g, p);
            PointClass result = new PointClass();
            result.m_spatialReference = g.m_spatialReference;
            if (g.IsEmpty)
                return result;
            List<SegmentBase> segs = SegmentsOf(g);
            bool inside = g is PolygonClass && Relate(g, p, Predicate.Contains);
            if (inside)
            {
                result.SetFrom(p);
                result.m_spatialReference = g.m_spatialReference;
                return result;
            }
            if (segs != null && segs.Count > 0)
            {
                double along = 0, from = 0;
                bool right = false;
                CurveOps.QueryPointAndDistance(segs, extension, p, false, result, ref along, ref from, ref right);
                return result;
            }
            Coordinate[] near = DistanceOp.NearestPoints(ToNts(g), ToNts(p));
            result.PutCoords(near[0].X, near[0].Y);
            return result;
        }

        internal static void Centroid(PolygonClass poly, PointClass outPoint)
        {
            if (poly.IsEmpty)
            {
                outPoint.SetEmpty();
                return;
            }
            NtsGeometry c = ToNts(poly).Centroid;
            outPoint.PutCoords(c.Coordinate.X, c.Coordinate.Y);
        }

        internal static void LabelPointOf(PolygonClass poly, PointClass outPoint)
        {
            if (poly.IsEmpty)
            {
                outPoint.SetEmpty();
                return;
            }
            NtsGeometry c = NetTopologySuite.Algorithm.InteriorPoint.GetInteriorPoint(ToNts(poly));
            outPoint.PutCoords(c.Coordinate.X, c.Coordinate.Y);
        }
    }
}
