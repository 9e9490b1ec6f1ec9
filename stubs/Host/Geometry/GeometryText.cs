// Stand-in helper of the host's geometry: a text form of every geometry kind (true curves, z, m and ids kept) and of
// spatial references, that reads back to equal objects. The geodatabase store persists shapes with it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ESRI.ArcGIS.Geometry
{
    /// <summary>
    /// Turns geometries into a single line of space-separated tokens and reads them back. Each
    /// geometry is written as its kind, its z/m/id awareness letters (or "-" when none are set) and
    /// then its own numbers in round-trip format, with a count before every nested list of points,
    /// parts, segments or bag items. A spatial reference follows the first " @" as ';'-separated
    /// fields: "SR;", its kind, its factory code, fourteen domain values and then its WKT. The
    /// readers take tokens in exactly the order the writers emit them, so any change to one side
    /// must be made to the other. ReadSpatialReference also accepts bare WKT: a small bracket
    /// parser builds a GEOGCS or PROJCS from it with factory code 0, and stores a
    /// Mercator_Auxiliary_Sphere projection as Mercator with the auxiliary-sphere flag set.
    /// </summary>
    public static class GeometryText
    {
        private const string SrMark = " @";

        // ---- geometries ----
        public static string Write(IGeometry g)
        {
            if (g == null)
                return "";
            StringBuilder sb = new StringBuilder();
            WriteGeometry(sb, (GeometryBase)g);
            if (g.SpatialReference != null)
                sb.Append(SrMark).Append(WriteSpatialReference(g.SpatialReference));
            return sb.ToString();
        }

        public static IGeometry Read(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            string sr = null;
            int at = s.IndexOf(SrMark, StringComparison.Ordinal);
            if (at >= 0)
            {
                sr = s.Substring(at + SrMark.Length);
                s = s.Substring(0, at);
            }
            Reader r = new Reader(s);
            GeometryBase g = ReadGeometry(r);
            if (sr != null)
                g.SpatialReference = ReadSpatialReference(sr);
            return g;
        }

        private static string Num(double v)
        {
            return v.ToString("R", CultureInfo.InvariantCulture);
        }

        private static void WriteGeometry(StringBuilder sb, GeometryBase g)
        {
            string flags = (g.m_zAware ? "Z" : "") + (g.m_mAware ? "M" : "") + (g.m_idAware ? "I" : "");
            sb.Append(Kind(g)).Append(' ').Append(flags.Length == 0 ? "-" : flags);
            if (g is PointClass)
                WritePoint(sb, (PointClass)g);
            else if (g is EnvelopeClass)
            {
                EnvelopeClass e = (EnvelopeClass)g;
                foreach (double v in new[] { e.m_xmin, e.m_ymin, e.m_xmax, e.m_ymax, e.m_zmin, e.m_zmax, e.m_mmin, e.m_mmax })
                    sb.Append(' ').Append(Num(v));
            }
            else if (g is MultipointClass)
            {
                MultipointClass m = (MultipointClass)g;
                sb.Append(' ').Append(m.m_points.Count);
                foreach (PointClass p in m.m_points)
                    WritePoint(sb, p);
            }
            else if (g is PolycurveBase)
            {
                PolycurveBase pc = (PolycurveBase)g;
                sb.Append(' ').Append(pc.m_parts.Count);
                foreach (PartBase p in pc.m_parts)
                    WritePart(sb, p);
            }
            else if (g is PartBase)
                WritePart(sb, (PartBase)g);
            else if (g is SegmentBase)
                WriteSegment(sb, (SegmentBase)g);
            else if (g is GeometryBagClass)
            {
                GeometryBagClass b = (GeometryBagClass)g;
                sb.Append(' ').Append(b.m_items.Count);
                foreach (GeometryBase item in b.m_items)
                {
                    sb.Append(' ');
                    WriteGeometry(sb, item);
                }
            }
            else
                throw new NotSupportedException(g.GeometryType.ToString());
        }

        private static string Kind(GeometryBase g)
        {
            if (g is MultiPatchClass)
                return "MULTIPATCH";
            if (g is PointClass)
                return "POINT";
            if (g is EnvelopeClass)
                return "ENVELOPE";
            if (g is MultipointClass)
                return "MULTIPOINT";
            if (g is PolylineClass)
                return "POLYLINE";
            if (g is PolygonClass)
                return "POLYGON";
            if (g is RingClass)
                return "RING";
            if (g is PathClass)
                return "PATH";
            if (g is LineClass)
                return "LINE";
            if (g is CircularArcClass)
                return "CIRCULARARC";
            if (g is EllipticArcClass)
                return "ELLIPTICARC";
            if (g is BezierCurveClass)
                return "BEZIER";
            if (g is GeometryBagClass)
                return "BAG";
            throw new NotSupportedException(g.GeometryType.ToString());
        }

        private static void WritePoint(StringBuilder sb, PointClass p)
        {
            sb.Append(' ').Append(Num(p.m_x)).Append(' ').Append(Num(p.m_y)).Append(' ').Append(Num(p.m_z))
                .Append(' ').Append(Num(p.m_m)).Append(' ').Append(p.m_id.ToString(CultureInfo.InvariantCulture));
        }

        private static void WritePart(StringBuilder sb, PartBase p)
        {
            sb.Append(' ').Append(p.m_segs.Count);
            if (p.m_segs.Count == 0)
            {
                sb.Append(p.m_start == null ? " 0" : " 1");
                if (p.m_start != null)
                    WritePoint(sb, p.m_start);
            }
            foreach (SegmentBase s in p.m_segs)
            {
                sb.Append(' ').Append(Kind(s));
                WriteSegment(sb, s);
            }
        }

        private static void WriteSegment(StringBuilder sb, SegmentBase s)
        {
            WritePoint(sb, s.m_from);
            WritePoint(sb, s.m_to);
            double[] extra;
            if (s is CircularArcClass)
            {
                CircularArcClass a = (CircularArcClass)s;
                extra = new[] { a.m_cx, a.m_cy, a.m_central };
            }
            else if (s is EllipticArcClass)
            {
                EllipticArcClass e = (EllipticArcClass)s;
                extra = new[] { e.m_cx, e.m_cy, e.m_a, e.m_b, e.m_rotation, e.m_t0, e.m_sweep };
            }
            else if (s is BezierCurveClass)
            {
                BezierCurveClass b = (BezierCurveClass)s;
                extra = new[] { b.m_c1x, b.m_c1y, b.m_c2x, b.m_c2y };
            }
            else
                extra = new double[0];
            foreach (double v in extra)
                sb.Append(' ').Append(Num(v));
        }

        private sealed class Reader
        {
            private readonly string[] m_tokens;
            private int m_at;

            internal Reader(string s)
            {
                m_tokens = s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            }

            internal string Next()
            {
                return m_tokens[m_at++];
            }

            internal double Number()
            {
                return double.Parse(Next(), NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            internal int Integer()
            {
                return int.Parse(Next(), CultureInfo.InvariantCulture);
            }
        }

        private static GeometryBase New(string kind)
        {
            switch (kind)
            {
                case "POINT":
                    return new PointClass();
                case "ENVELOPE":
                    return new EnvelopeClass();
                case "MULTIPOINT":
                    return new MultipointClass();
                case "POLYLINE":
                    return new PolylineClass();
                case "POLYGON":
                    return new PolygonClass();
                case "MULTIPATCH":
                    return new MultiPatchClass();
                case "RING":
                    return new RingClass();
                case "PATH":
                    return new PathClass();
                case "LINE":
                    return new LineClass();
                case "CIRCULARARC":
                    return new CircularArcClass();
                case "ELLIPTICARC":
                    return new EllipticArcClass();
                case "BEZIER":
                    return new BezierCurveClass();
                case "BAG":
                    return new GeometryBagClass();
            }
            throw new FormatException("Unknown geometry kind '" + kind + "'.");
        }

        private static GeometryBase ReadGeometry(Reader r)
        {
            GeometryBase g = New(r.Next());
            string flags = r.Next();
            g.m_zAware = flags.Contains("Z");
            g.m_mAware = flags.Contains("M");
            g.m_idAware = flags.Contains("I");
            if (g is PointClass)
                ReadPoint(r, (PointClass)g);
            else if (g is EnvelopeClass)
            {
                EnvelopeClass e = (EnvelopeClass)g;
                e.m_xmin = r.Number();
                e.m_ymin = r.Number();
                e.m_xmax = r.Number();
                e.m_ymax = r.Number();
                e.m_zmin = r.Number();
                e.m_zmax = r.Number();
                e.m_mmin = r.Number();
                e.m_mmax = r.Number();
            }
            else if (g is MultipointClass)
            {
                int n = r.Integer();
                for (int i = 0; i < n; i++)
                {
                    PointClass p = new PointClass();
                    ReadPoint(r, p);
                    ((MultipointClass)g).m_points.Add(p);
                }
            }
            else if (g is PolycurveBase)
            {
                PolycurveBase pc = (PolycurveBase)g;
                int n = r.Integer();
                for (int i = 0; i < n; i++)
                {
                    PartBase part = pc.NewPart();
                    part.m_zAware = g.m_zAware;
                    part.m_mAware = g.m_mAware;
                    part.m_idAware = g.m_idAware;
                    ReadPart(r, part);
                    pc.m_parts.Add(part);
                }
            }
            else if (g is PartBase)
                ReadPart(r, (PartBase)g);
            else if (g is SegmentBase)
                ReadSegment(r, (SegmentBase)g);
            else if (g is GeometryBagClass)
            {
                int n = r.Integer();
                for (int i = 0; i < n; i++)
                    ((GeometryBagClass)g).m_items.Add(ReadGeometry(r));
            }
            return g;
        }

        private static void ReadPoint(Reader r, PointClass p)
        {
            p.m_x = r.Number();
            p.m_y = r.Number();
            p.m_z = r.Number();
            p.m_m = r.Number();
            p.m_id = r.Integer();
        }

        private static void ReadPart(Reader r, PartBase p)
        {
            int n = r.Integer();
            if (n == 0 && r.Integer() == 1)
            {
                p.m_start = new PointClass();
                ReadPoint(r, p.m_start);
            }
            for (int i = 0; i < n; i++)
            {
                SegmentBase s = (SegmentBase)New(r.Next());
                ReadSegment(r, s);
                s.m_zAware = p.m_zAware;
                s.m_mAware = p.m_mAware;
                p.m_segs.Add(s);
            }
        }

        private static void ReadSegment(Reader r, SegmentBase s)
        {
            ReadPoint(r, s.m_from);
            ReadPoint(r, s.m_to);
            if (s is CircularArcClass)
            {
                CircularArcClass a = (CircularArcClass)s;
                a.m_cx = r.Number();
                a.m_cy = r.Number();
                a.m_central = r.Number();
            }
            else if (s is EllipticArcClass)
            {
                EllipticArcClass e = (EllipticArcClass)s;
                e.m_cx = r.Number();
                e.m_cy = r.Number();
                e.m_a = r.Number();
                e.m_b = r.Number();
                e.m_rotation = r.Number();
                e.m_t0 = r.Number();
                e.m_sweep = r.Number();
            }
            else if (s is BezierCurveClass)
            {
                BezierCurveClass b = (BezierCurveClass)s;
                b.m_c1x = r.Number();
                b.m_c1y = r.Number();
                b.m_c2x = r.Number();
                b.m_c2y = r.Number();
            }
        }

        // ---- spatial references ----
        public static string WriteSpatialReference(ISpatialReference sr)
        {
            SpatialReferenceBase s = sr as SpatialReferenceBase;
            if (s == null)
                return "";
            string kind = s is GeographicCoordinateSystemClass ? "GCS" : s is ProjectedCoordinateSystemClass ? "PCS" : "UNKNOWN";
            StringBuilder sb = new StringBuilder("SR;").Append(kind).Append(';').Append(s.m_factoryCode.ToString(CultureInfo.InvariantCulture));
            foreach (double v in new[]
            {
                s.m_xmin, s.m_xmax, s.m_ymin, s.m_ymax, s.m_xyResolution, s.m_xyTolerance, s.m_zmin, s.m_zmax, s.m_zResolution,
                s.m_zTolerance, s.m_mmin, s.m_mmax, s.m_mResolution, s.m_mTolerance
            })
                sb.Append(';').Append(Num(v));
            sb.Append(';').Append(s.Wkt);
            return sb.ToString();
        }

        public static ISpatialReference ReadSpatialReference(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            if (!s.StartsWith("SR;", StringComparison.Ordinal))
                return FromWkt(s, 0);
            string[] f = s.Split(new[] { ';' }, 18);
            int code = int.Parse(f[2], CultureInfo.InvariantCulture);
            SpatialReferenceBase sr = f[1] == "UNKNOWN" ? new UnknownCoordinateSystemClass() : FromWkt(f[17], code);
            double[] v = new double[14];
            for (int i = 0; i < 14; i++)
                v[i] = double.Parse(f[3 + i], NumberStyles.Float, CultureInfo.InvariantCulture);
            sr.m_xmin = v[0];
            sr.m_xmax = v[1];
            sr.m_ymin = v[2];
            sr.m_ymax = v[3];
            sr.m_xyResolution = v[4];
            sr.m_xyTolerance = v[5];
            sr.m_zmin = v[6];
            sr.m_zmax = v[7];
            sr.m_zResolution = v[8];
            sr.m_zTolerance = v[9];
            sr.m_mmin = v[10];
            sr.m_mmax = v[11];
            sr.m_mResolution = v[12];
            sr.m_mTolerance = v[13];
            return sr;
        }

        // A WKT node: NAME["text", number, NODE[...], ...]
        private sealed class WktNode
        {
            internal string Name;
            internal readonly List<object> Args = new List<object>();

            internal WktNode Child(string name)
            {
                foreach (object o in Args)
                    if (o is WktNode && string.Equals(((WktNode)o).Name, name, StringComparison.OrdinalIgnoreCase))
                        return (WktNode)o;
                return null;
            }

            internal IEnumerable<WktNode> Children(string name)
            {
                foreach (object o in Args)
                    if (o is WktNode && string.Equals(((WktNode)o).Name, name, StringComparison.OrdinalIgnoreCase))
                        yield return (WktNode)o;
            }

            internal string Text(int i)
            {
                return (string)Args[i];
            }

            internal double Number(int i)
            {
                return Convert.ToDouble(Args[i], CultureInfo.InvariantCulture);
            }
        }

        private static WktNode ParseWkt(string s, ref int at)
        {
            WktNode n = new WktNode();
            int open = s.IndexOfAny(new[] { '[', '(' }, at);
            n.Name = s.Substring(at, open - at).Trim();
            at = open + 1;
            while (at < s.Length)
            {
                char c = s[at];
                if (c == ']' || c == ')')
                {
                    at++;
                    return n;
                }
                if (c == ',' || char.IsWhiteSpace(c))
                {
                    at++;
                    continue;
                }
                if (c == '"')
                {
                    int end = s.IndexOf('"', at + 1);
                    n.Args.Add(s.Substring(at + 1, end - at - 1));
                    at = end + 1;
                    continue;
                }
                int stop = s.IndexOfAny(new[] { ',', ']', ')', '[', '(' }, at);
                if (s[stop] == '[' || s[stop] == '(')
                {
                    n.Args.Add(ParseWkt(s, ref at));
                    continue;
                }
                n.Args.Add(double.Parse(s.Substring(at, stop - at).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture));
                at = stop;
            }
            return n;
        }

        private static SpatialReferenceBase FromWkt(string wkt, int code)
        {
            int at = 0;
            WktNode root = ParseWkt(wkt.Trim(), ref at);
            if (string.Equals(root.Name, "GEOGCS", StringComparison.OrdinalIgnoreCase))
            {
                GeographicCoordinateSystemClass g = Geographic(root);
                g.m_factoryCode = code;
                return g;
            }
            if (!string.Equals(root.Name, "PROJCS", StringComparison.OrdinalIgnoreCase))
                return new UnknownCoordinateSystemClass();
            ProjectedCoordinateSystemClass p = new ProjectedCoordinateSystemClass();
            p.m_factoryCode = code;
            p.m_name = root.Text(0);
            p.m_gcs = Geographic(root.Child("GEOGCS"));
            string projection = root.Child("PROJECTION").Text(0);
            if (projection == "Mercator_Auxiliary_Sphere")
            {
                p.m_auxiliarySphere = true;
                projection = "Mercator";
            }
            p.m_projection = new ProjectionClass(projection);
            p.m_parameters.Clear();
            foreach (WktNode param in root.Children("PARAMETER"))
                p.m_parameters[param.Text(0)] = param.Number(1);
            WktNode unit = root.Child("UNIT");
            if (unit != null)
                p.m_unit = new LinearUnitClass(unit.Text(0), unit.Number(1));
            return p;
        }

        private static GeographicCoordinateSystemClass Geographic(WktNode n)
        {
            GeographicCoordinateSystemClass g = new GeographicCoordinateSystemClass();
            g.m_name = n.Text(0);
            WktNode datum = n.Child("DATUM");
            g.m_datum = datum.Text(0);
            WktNode sph = datum.Child("SPHEROID");
            g.m_spheroid = new SpatialReferences.Spheroid(sph.Text(0), sph.Number(1), sph.Number(2));
            WktNode unit = n.Child("UNIT");
            if (unit != null)
                g.m_unit = new AngularUnitClass(unit.Text(0), unit.Number(1));
            return g;
        }
    }
}
