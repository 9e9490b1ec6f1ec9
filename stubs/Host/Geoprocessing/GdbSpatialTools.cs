// Stand-in for the host's overlay, proximity and generalization tools (geoprocessing): Dissolve,
// FeatureToPolygon, Buffer, GenerateNearTable, Identity, AggregatePoints, AggregatePolygons and
// SmoothPolygon, worked out on GdbStore classes with NetTopologySuite. Plain where noted: clusters are
// single-linkage within the distance, aggregate point groups are convex hulls, and smoothing cuts
// corners (Chaikin) within the tolerance instead of the host's PAEK curves.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.Operation.Linemerge;
using NetTopologySuite.Operation.Polygonize;
using NetTopologySuite.Operation.Union;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;

namespace ESRI.ArcGIS.Geoprocessing
{
    /// <summary>
    /// Every public tool reads its source rows through Items, which runs the source's where clause
    /// on a GdbTable and turns each shape into an NTS geometry. It then builds a fresh output class
    /// with Output, which deletes any class of that name, lays out OBJECTID, SHAPE and the copied
    /// attributes, and adds "_1" to clashing names. Rows are written with Insert, and Done saves
    /// the store unless an edit session is open; the tool returns the output's catalog path.
    /// Distance text becomes metres through Meters and UnitMeters. Plane scales shapes onto a metre
    /// plane before buffering, distance tests, clustering or smoothing, and scales them back
    /// afterwards. For geographic data the x scale uses the cosine of the shape's own latitude, or
    /// of the average latitude for the two aggregate tools.
    /// </summary>
    internal static class GdbSpatialTools
    {
        private const double MetersPerDegree = 111319.49079327357;

        #region Inputs, outputs, units

        private class Item
        {
            public int OID;
            public object[] Values;
            public NtsGeometry Shape;
        }

        private static List<Item> Items(KeyValuePair<GdbTable, string> src)
        {
            GdbTable t = src.Key;
            QueryFilterClass q = new QueryFilterClass { WhereClause = src.Value };
            int si = t.Def.ShapeIndex;
            List<Item> items = new List<Item>();
            foreach (DataRow r in t.Query(q))
            {
                GeometryBase g = si >= 0 ? r[si] as GeometryBase : null;
                items.Add(new Item { OID = GdbRow.OIDOf(t, r), Values = r.ItemArray, Shape = g != null ? GeometryNts.ToNts(g) : null });
            }
            return items;
        }

        private static bool Geographic(ISpatialReference sr)
        {
            return sr is IGeographicCoordinateSystem;
        }

        /// <summary>A distance with its unit ("0.25 NauticalMiles", "150 Meters") in metres; a bare number is in
        /// the data's units (metres returned as they are for projected data).</summary>
        private static double Meters(string text, ISpatialReference sr, out bool hadUnit)
        {
            hadUnit = false;
            string[] p = (text ?? "").Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) return 0;
            double v = double.Parse(p[0], CultureInfo.InvariantCulture);
            if (p.Length < 2 || p[1].Equals("Unknown", StringComparison.OrdinalIgnoreCase)) return v * UnitMeters(sr);
            hadUnit = true;
            string u = p[1].ToLowerInvariant().TrimEnd('s');
            switch (u)
            {
                case "nauticalmile": return v * 1852.0;
                case "meter": return v;
                case "kilometer": return v * 1000.0;
                case "mile": return v * 1609.344;
                case "statutemile": return v * 1609.344;
                case "feet":
                case "foot": return v * 0.3048;
                case "yard": return v * 0.9144;
                case "decimaldegree": return v * MetersPerDegree;
                default: throw new COMException("Unknown distance unit: " + p[1], unchecked((int)0x80070057));
            }
        }

        private static double Meters(string text, ISpatialReference sr)
        {
            bool hadUnit;
            return Meters(text, sr, out hadUnit);
        }

        private static double UnitMeters(ISpatialReference sr)
        {
            if (Geographic(sr)) return MetersPerDegree;
            IProjectedCoordinateSystem pcs = sr as IProjectedCoordinateSystem;
            return pcs != null && pcs.CoordinateUnit != null ? pcs.CoordinateUnit.MetersPerUnit : 1.0;
        }

        /// <summary>Maps data coordinates to metres on a plane: geographic data around a latitude, projected data by
        /// its unit.</summary>
        private class Plane
        {
            private readonly double m_sx, m_sy;

            public Plane(ISpatialReference sr, double latitude)
            {
                if (Geographic(sr))
                {
                    m_sx = MetersPerDegree * Math.Cos(latitude * Math.PI / 180.0);
                    m_sy = MetersPerDegree;
                }
                else
                {
                    m_sx = m_sy = UnitMeters(sr);
                }
            }

            public NtsGeometry To(NtsGeometry g) { return AffineTransformation.ScaleInstance(m_sx, m_sy).Transform(g); }
            public NtsGeometry From(NtsGeometry g) { return AffineTransformation.ScaleInstance(1.0 / m_sx, 1.0 / m_sy).Transform(g); }
        }

        private static double Latitude(NtsGeometry g)
        {
            return g == null || g.IsEmpty ? 0 : g.EnvelopeInternal.Centre.Y;
        }

        private static double Latitude(IEnumerable<Item> items)
        {
            List<Item> l = items.Where(i => i.Shape != null && !i.Shape.IsEmpty).ToList();
            return l.Count == 0 ? 0 : l.Average(i => Latitude(i.Shape));
        }

        /// <summary>A new class at a catalog path (an existing one of that name is replaced).</summary>
        private static GdbTable Output(string path, esriGeometryType type, ISpatialReference sr, IEnumerable<IField> attributes)
        {
            string store;
            List<string> names;
            if (!GdbCatalogPath.Split(path, out store, out names) || names.Count == 0)
                throw new COMException("The output is not a catalog path: " + path, unchecked((int)0x80070057));
            GdbWorkspace ws = (GdbWorkspace)GdbCatalogPath.OpenWorkspace(store);
            string name = names[names.Count - 1];
            GdbClassDef old = ws.Store.FindClass(name);
            if (old != null) ws.Store.DeleteClass(old);
            IFieldsEdit fields = new FieldsClass();
            fields.AddField(FieldClass.Make("OBJECTID", esriFieldType.esriFieldTypeOID, 4));
            if (type != esriGeometryType.esriGeometryNull)
            {
                FieldClass shape = FieldClass.Make("SHAPE", esriFieldType.esriFieldTypeGeometry, 0);
                shape.GeometryDef = new GeometryDefClass { GeometryType = type, SpatialReference = sr };
                fields.AddField(shape);
            }
            foreach (IField f in attributes)
            {
                FieldClass c = FieldClass.CopyOf(f);
                while (((IFields)fields).FindField(c.Name) >= 0) c.Name = c.Name + "_1";
                fields.AddField(c);
            }
            if (type == esriGeometryType.esriGeometryNull) return (GdbTable)ws.CreateTable(name, (IFields)fields, null, null, "");
            if (names.Count > 1 && ws.Store.FindFeatureDataset(names[names.Count - 2]) != null)
                return (GdbTable)ws.OpenFeatureDataset(names[names.Count - 2]).CreateFeatureClass(name, (IFields)fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
            return (GdbTable)ws.CreateFeatureClass(name, (IFields)fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
        }

        private static IEnumerable<FieldClass> Attributes(GdbTable t)
        {
            return t.Def.Fields.Where(f => f.Type != esriFieldType.esriFieldTypeOID && f.Type != esriFieldType.esriFieldTypeGeometry);
        }

        /// <summary>Inserts a row: shape (an NTS geometry) and values by field name.</summary>
        private static int Insert(GdbTable t, NtsGeometry shape, ISpatialReference sr, IDictionary<string, object> values)
        {
            object[] row = t.DefaultValues();
            int si = t.Def.ShapeIndex;
            if (si >= 0 && shape != null) row[si] = GeometryNts.FromNts(shape, sr, null);
            foreach (KeyValuePair<string, object> kv in values)
            {
                int i = t.FindField(kv.Key);
                if (i >= 0) row[i] = GdbClassDef.ToColumnValue(t.Def.Fields[i], kv.Value);
            }
            return GdbRow.OIDOf(t, t.InsertDataRow(row));
        }

        private static Dictionary<string, object> AttributeValues(GdbTable t, Item item)
        {
            Dictionary<string, object> d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < t.Def.Fields.Count; i++)
            {
                FieldClass f = t.Def.Fields[i];
                if (f.Type == esriFieldType.esriFieldTypeOID || f.Type == esriFieldType.esriFieldTypeGeometry) continue;
                d[f.Name] = item.Values[i];
            }
            return d;
        }

        private static string Path(GdbTable t)
        {
            return GdbCatalogPath.Of(t);
        }

        private static List<NtsGeometry> Parts(NtsGeometry g)
        {
            List<NtsGeometry> parts = new List<NtsGeometry>();
            for (int i = 0; i < g.NumGeometries; i++) if (!g.GetGeometryN(i).IsEmpty) parts.Add(g.GetGeometryN(i));
            return parts;
        }

        private static void Done(GdbTable t)
        {
            if (!t.Workspace.Version.Editing) t.Store.Save();
        }

        #endregion

        /// <summary>Dissolve(in_features, out_feature_class, dissolve_field, statistics_fields, multi_part, unsplit_lines).</summary>
        public static object Dissolve(GdbTools.Args a)
        {
            KeyValuePair<GdbTable, string> src = GdbTools.Source(a.Get(0, "in_features"));
            GdbTable t = src.Key;
            // statistics_fields (argument 3) is never read, so the output holds only the dissolve
            // fields; the host's Dissolve adds a field for each requested statistic, named like
            // SUM_ and the field.
            List<string> keys = (a.Text(2, "dissolve_field") ?? "").Split(';', ',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
            bool singlePart = string.Equals(a.Text(4, "multi_part"), "SINGLE_PART", StringComparison.OrdinalIgnoreCase);
            bool unsplit = string.Equals(a.Text(5, "unsplit_lines"), "UNSPLIT_LINES", StringComparison.OrdinalIgnoreCase);
            List<int> keyIdx = keys.Select(k => t.FindField(k)).ToList();
            if (keyIdx.Any(i => i < 0)) throw new COMException("A dissolve field was not found.", unchecked((int)0x80040653));
            GdbTable output = Output(a.Text(1, "out_feature_class"), t.Def.ShapeType, t.Def.SpatialReference, keyIdx.Select(i => (IField)t.Def.Fields[i]));
            foreach (IGrouping<string, Item> g in Items(src).Where(i => i.Shape != null && !i.Shape.IsEmpty)
                .GroupBy(i => string.Join("\u0001", keyIdx.Select(k => Convert.ToString(i.Values[k], CultureInfo.InvariantCulture)))))
            {
                Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int k = 0; k < keys.Count; k++) values[t.Def.Fields[keyIdx[k]].Name] = g.First().Values[keyIdx[k]];
                NtsGeometry union = UnaryUnionOp.Union(g.Select(i => i.Shape).ToList());
                List<NtsGeometry> pieces;
                if (union is ILineal || union.Dimension == Dimension.Curve)
                {
                    if (unsplit)
                    {
                        pieces = Parts(union);
                    }
                    else
                    {
                        LineMerger merger = new LineMerger();
                        merger.Add(union);
                        pieces = merger.GetMergedLineStrings().Cast<NtsGeometry>().ToList();
                    }
                }
                else pieces = Parts(union);
                if (singlePart)
                {
                    foreach (NtsGeometry p in pieces) Insert(output, p, t.Def.SpatialReference, values);
                }
                else
                {
                    Insert(output, GeometryNts.Factory.BuildGeometry(pieces), t.Def.SpatialReference, values);
                }
            }
            Done(output);
            return Path(output);
        }

        /// <summary>FeatureToPolygon(in_features "a;b", out_feature_class): the polygons the inputs' lines and
        /// polygon boundaries enclose.</summary>
        public static object FeatureToPolygon(GdbTools.Args a)
        {
            List<NtsGeometry> lines = new List<NtsGeometry>();
            ISpatialReference sr = null;
            foreach (string input in (a.Text(0, "in_features") ?? "").Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
            {
                KeyValuePair<GdbTable, string> src = GdbTools.Source(input);
                if (sr == null) sr = src.Key.Def.SpatialReference;
                foreach (Item i in Items(src))
                    if (i.Shape != null && !i.Shape.IsEmpty) lines.Add(i.Shape.Dimension == Dimension.Surface ? i.Shape.Boundary : i.Shape);
            }
            GdbTable output = Output(a.Text(1, "out_feature_class"), esriGeometryType.esriGeometryPolygon, sr, new IField[0]);
            if (lines.Count > 0)
            {
                NtsGeometry noded = UnaryUnionOp.Union(lines);
                Polygonizer polygonizer = new Polygonizer();
                polygonizer.Add(noded);
                foreach (NtsGeometry p in polygonizer.GetPolygons()) Insert(output, p, sr, new Dictionary<string, object>());
            }
            Done(output);
            return Path(output);
        }

        /// <summary>Buffer(in_features, out_feature_class, buffer_distance_or_field, line_side, line_end_type,
        /// dissolve_option, dissolve_field, method): each feature's buffer with its attributes, BUFF_DIST and
        /// ORIG_FID (dissolve_option ALL: one feature).</summary>
        public static object Buffer(GdbTools.Args a)
        {
            KeyValuePair<GdbTable, string> src = GdbTools.Source(a.Get(0, "in_features"));
            GdbTable t = src.Key;
            ISpatialReference sr = t.Def.SpatialReference;
            string distText = a.Text(2, "buffer_distance_or_field");
            int distField = t.FindField(distText ?? "");
            // Only ALL is told apart here, and dissolve_field, line_side, line_end_type and method
            // are not read. The host's Buffer dissolves by the listed fields under LIST and
            // honours side and end type for lines.
            bool all = string.Equals(a.Text(5, "dissolve_option"), "ALL", StringComparison.OrdinalIgnoreCase);
            List<IField> attrs = all ? new List<IField>() : Attributes(t).Cast<IField>().ToList();
            attrs.Add(FieldClass.Make("BUFF_DIST", esriFieldType.esriFieldTypeDouble, 8));
            attrs.Add(FieldClass.Make("ORIG_FID", esriFieldType.esriFieldTypeInteger, 4));
            GdbTable output = Output(a.Text(1, "out_feature_class"), esriGeometryType.esriGeometryPolygon, sr, attrs);
            List<NtsGeometry> buffers = new List<NtsGeometry>();
            foreach (Item i in Items(src))
            {
                if (i.Shape == null || i.Shape.IsEmpty) continue;
                double meters = distField >= 0 ? Convert.ToDouble(i.Values[distField]) * UnitMeters(sr) : Meters(distText, sr);
                Plane plane = new Plane(sr, Latitude(i.Shape));
                NtsGeometry b = plane.From(plane.To(i.Shape).Buffer(meters, 30));
                if (all) { buffers.Add(b); continue; }
                Dictionary<string, object> values = AttributeValues(t, i);
                values["BUFF_DIST"] = meters / UnitMeters(sr);
                values["ORIG_FID"] = i.OID;
                Insert(output, b, sr, values);
            }
            if (all && buffers.Count > 0)
                Insert(output, UnaryUnionOp.Union(buffers), sr, new Dictionary<string, object>());
            Done(output);
            return Path(output);
        }

        /// <summary>GenerateNearTable(in_features, near_features, out_table, search_radius, location, angle, closest,
        /// closest_count, method): IN_FID, NEAR_FID, NEAR_DIST (metres for geographic data, else data units) and
        /// NEAR_RANK of the near features within the radius; only the nearest when closest is CLOSEST or true.</summary>
        public static object GenerateNearTable(GdbTools.Args a)
        {
            KeyValuePair<GdbTable, string> src = GdbTools.Source(a.Get(0, "in_features"));
            KeyValuePair<GdbTable, string> near = GdbTools.Source(a.Get(1, "near_features"));
            ISpatialReference sr = src.Key.Def.SpatialReference;
            bool geographic = Geographic(sr);
            // location, angle and method (arguments 4, 5 and 8) are not read, so no FROM_X, NEAR_X
            // or NEAR_ANGLE fields are written, which the host's tool adds when they are asked
            // for.
            string radiusText = a.Text(3, "search_radius");
            double radius = string.IsNullOrEmpty(radiusText) ? double.MaxValue : Meters(radiusText, sr);
            string closest = a.Text(6, "closest") ?? "CLOSEST";
            bool onlyClosest = closest.Equals("CLOSEST", StringComparison.OrdinalIgnoreCase) || closest.Equals("true", StringComparison.OrdinalIgnoreCase);
            object countValue = a.Get(7, "closest_count");
            int count = countValue == null || Convert.ToString(countValue) == "" ? 0 : Convert.ToInt32(countValue, CultureInfo.InvariantCulture);
            bool sameClass = src.Key.Def == near.Key.Def;

            GdbTable output = Output(a.Text(2, "out_table"), esriGeometryType.esriGeometryNull, null, new IField[]
            {
                FieldClass.Make("IN_FID", esriFieldType.esriFieldTypeInteger, 4), FieldClass.Make("NEAR_FID", esriFieldType.esriFieldTypeInteger, 4),
                FieldClass.Make("NEAR_DIST", esriFieldType.esriFieldTypeDouble, 8), FieldClass.Make("NEAR_RANK", esriFieldType.esriFieldTypeInteger, 4)
            });
            List<Item> nearItems = Items(near).Where(i => i.Shape != null && !i.Shape.IsEmpty).ToList();
            foreach (Item i in Items(src))
            {
                if (i.Shape == null || i.Shape.IsEmpty) continue;
                Plane plane = new Plane(sr, Latitude(i.Shape));
                NtsGeometry mine = plane.To(i.Shape);
                List<KeyValuePair<int, double>> found = new List<KeyValuePair<int, double>>();
                foreach (Item n in nearItems)
                {
                    if (sameClass && n.OID == i.OID) continue;
                    double d = mine.Distance(plane.To(n.Shape));
                    if (d <= radius) found.Add(new KeyValuePair<int, double>(n.OID, d));
                }
                IEnumerable<KeyValuePair<int, double>> ranked = found.OrderBy(f => f.Value).ThenBy(f => f.Key);
                if (onlyClosest) ranked = ranked.Take(1);
                else if (count > 0) ranked = ranked.Take(count);
                int rank = 1;
                foreach (KeyValuePair<int, double> f in ranked)
                {
                    Insert(output, null, null, new Dictionary<string, object>
                    {
                        { "IN_FID", i.OID }, { "NEAR_FID", f.Key },
                        { "NEAR_DIST", geographic ? f.Value : f.Value / UnitMeters(sr) }, { "NEAR_RANK", rank++ }
                    });
                }
            }
            Done(output);
            return Path(output);
        }

        /// <summary>Identity(in_features, identity_features, out_feature_class): the input features cut by the
        /// identity features, with FID_ and the attributes of both (the identity's null outside them).</summary>
        public static object Identity(GdbTools.Args a)
        {
            KeyValuePair<GdbTable, string> src = GdbTools.Source(a.Get(0, "in_features"));
            KeyValuePair<GdbTable, string> idn = GdbTools.Source(a.Get(1, "identity_features"));
            GdbTable t = src.Key, u = idn.Key;
            ISpatialReference sr = t.Def.SpatialReference;
            List<IField> attrs = new List<IField> { FieldClass.Make("FID_" + t.Def.Name, esriFieldType.esriFieldTypeInteger, 4) };
            attrs.AddRange(Attributes(t));
            attrs.Add(FieldClass.Make("FID_" + u.Def.Name, esriFieldType.esriFieldTypeInteger, 4));
            List<FieldClass> idAttrs = Attributes(u).ToList();
            attrs.AddRange(idAttrs.Select(f => { FieldClass c = FieldClass.CopyOf(f); if (attrs.Any(x => string.Equals(x.Name, c.Name, StringComparison.OrdinalIgnoreCase))) c.Name = c.Name + "_1"; return (IField)c; }).ToList());
            GdbTable output = Output(a.Text(2, "out_feature_class"), t.Def.ShapeType, sr, attrs);
            List<Item> ids = Items(idn).Where(i => i.Shape != null && !i.Shape.IsEmpty && i.Shape.Dimension == Dimension.Surface).ToList();
            foreach (Item i in Items(src))
            {
                if (i.Shape == null || i.Shape.IsEmpty) continue;
                Dictionary<string, object> baseValues = AttributeValues(t, i);
                baseValues["FID_" + t.Def.Name] = i.OID;
                NtsGeometry rest = i.Shape;
                foreach (Item id in ids)
                {
                    if (!i.Shape.Intersects(id.Shape)) continue;
                    NtsGeometry piece = i.Shape.Intersection(id.Shape);
                    if (piece.IsEmpty || piece.Dimension != i.Shape.Dimension) continue;
                    Dictionary<string, object> values = new Dictionary<string, object>(baseValues, StringComparer.OrdinalIgnoreCase);
                    values["FID_" + u.Def.Name] = id.OID;
                    for (int k = 0; k < u.Def.Fields.Count; k++)
                    {
                        FieldClass f = u.Def.Fields[k];
                        if (f.Type == esriFieldType.esriFieldTypeOID || f.Type == esriFieldType.esriFieldTypeGeometry) continue;
                        values[baseValues.ContainsKey(f.Name) ? f.Name + "_1" : f.Name] = id.Values[k];
                    }
                    Insert(output, piece, sr, values);
                    rest = rest.Difference(id.Shape);
                }
                if (!rest.IsEmpty && rest.Dimension == i.Shape.Dimension)
                {
                    Dictionary<string, object> values = new Dictionary<string, object>(baseValues, StringComparer.OrdinalIgnoreCase);
                    values["FID_" + u.Def.Name] = -1;
                    Insert(output, rest, sr, values);
                }
            }
            Done(output);
            return Path(output);
        }

        /// <summary>Groups items whose distance (metres on the plane) is within a threshold, transitively.</summary>
        private static List<List<Item>> Clusters(List<Item> items, Plane plane, double meters)
        {
            List<NtsGeometry> shapes = items.Select(i => plane.To(i.Shape)).ToList();
            int[] parent = Enumerable.Range(0, items.Count).ToArray();
            Func<int, int> find = null;
            find = x => parent[x] == x ? x : (parent[x] = find(parent[x]));
            for (int i = 0; i < items.Count; i++)
                for (int j = i + 1; j < items.Count; j++)
                    if (shapes[i].IsWithinDistance(shapes[j], meters)) parent[find(i)] = find(j);
            return Enumerable.Range(0, items.Count).GroupBy(find).Select(g => g.Select(k => items[k]).ToList()).ToList();
        }

        private static GdbTable RelationTable(string path)
        {
            return Output(path, esriGeometryType.esriGeometryNull, null, new IField[]
            {
                FieldClass.Make("OUTPUT_FID", esriFieldType.esriFieldTypeInteger, 4), FieldClass.Make("INPUT_FID", esriFieldType.esriFieldTypeInteger, 4)
            });
        }

        /// <summary>AggregatePoints(in_features, out_feature_class, aggregation_distance, out_table): a polygon (the
        /// convex hull) around each cluster of three or more points within the distance; out_table relates each
        /// polygon (OUTPUT_FID) to its points (INPUT_FID).</summary>
        public static object AggregatePoints(GdbTools.Args a)
        {
            KeyValuePair<GdbTable, string> src = GdbTools.Source(a.Get(0, "in_features"));
            ISpatialReference sr = src.Key.Def.SpatialReference;
            List<Item> items = Items(src).Where(i => i.Shape != null && !i.Shape.IsEmpty).ToList();
            Plane plane = new Plane(sr, Latitude(items));
            double meters = Meters(a.Text(2, "aggregation_distance"), sr);
            GdbTable output = Output(a.Text(1, "out_feature_class"), esriGeometryType.esriGeometryPolygon, sr, new IField[0]);
            string tablePath = a.Text(3, "out_table");
            GdbTable table = string.IsNullOrEmpty(tablePath) ? null : RelationTable(tablePath);
            foreach (List<Item> cluster in Clusters(items, plane, meters).Where(c => c.Count >= 3))
            {
                NtsGeometry hull = plane.To(GeometryNts.Factory.BuildGeometry(cluster.Select(c => c.Shape).ToList())).ConvexHull();
                if (hull.Dimension != Dimension.Surface) hull = hull.Buffer(meters / 100.0);
                int oid = Insert(output, plane.From(hull), sr, new Dictionary<string, object>());
                if (table != null)
                    foreach (Item c in cluster) Insert(table, null, null, new Dictionary<string, object> { { "OUTPUT_FID", oid }, { "INPUT_FID", c.OID } });
            }
            Done(output);
            return Path(output);
        }

        /// <summary>AggregatePolygons(in_features, out_feature_class, aggregation_distance, minimum_area,
        /// minimum_hole_size, orthogonality_option, barrier_features, out_table): polygons within the distance
        /// merged (closed by buffering out and in by half the distance); out_table relates outputs to inputs.</summary>
        public static object AggregatePolygons(GdbTools.Args a)
        {
            KeyValuePair<GdbTable, string> src = GdbTools.Source(a.Get(0, "in_features"));
            ISpatialReference sr = src.Key.Def.SpatialReference;
            List<Item> items = Items(src).Where(i => i.Shape != null && !i.Shape.IsEmpty).ToList();
            Plane plane = new Plane(sr, Latitude(items));
            // minimum_area, minimum_hole_size, orthogonality_option and barrier_features are not
            // read. The host's tool drops small results and holes and keeps aggregates from
            // crossing barriers.
            double meters = Meters(a.Text(2, "aggregation_distance"), sr);
            GdbTable output = Output(a.Text(1, "out_feature_class"), esriGeometryType.esriGeometryPolygon, sr, new IField[0]);
            string tablePath = a.Text(7, "out_table");
            GdbTable table = string.IsNullOrEmpty(tablePath) ? null : RelationTable(tablePath);
            foreach (List<Item> cluster in Clusters(items, plane, meters))
            {
                NtsGeometry merged = UnaryUnionOp.Union(cluster.Select(c => plane.To(c.Shape).Buffer(meters / 2.0, 30)).ToList()).Buffer(-meters / 2.0, 30);
                if (merged.IsEmpty) merged = UnaryUnionOp.Union(cluster.Select(c => plane.To(c.Shape)).ToList());
                int oid = Insert(output, plane.From(merged), sr, new Dictionary<string, object>());
                if (table != null)
                    foreach (Item c in cluster) Insert(table, null, null, new Dictionary<string, object> { { "OUTPUT_FID", oid }, { "INPUT_FID", c.OID } });
            }
            Done(output);
            return Path(output);
        }

        /// <summary>SmoothPolygon(in_features, out_feature_class, algorithm, tolerance): each polygon, in input order
        /// and with its attributes, its corners cut (Chaikin) so that it stays within the tolerance.</summary>
        public static object SmoothPolygon(GdbTools.Args a)
        {
            KeyValuePair<GdbTable, string> src = GdbTools.Source(a.Get(0, "in_features"));
            GdbTable t = src.Key;
            ISpatialReference sr = t.Def.SpatialReference;
            GdbTable output = Output(a.Text(1, "out_feature_class"), esriGeometryType.esriGeometryPolygon, sr, Attributes(t).Cast<IField>().ToList());
            double meters = Meters(a.Text(3, "tolerance"), sr);
            foreach (Item i in Items(src))
            {
                if (i.Shape == null || i.Shape.IsEmpty) continue;
                Plane plane = new Plane(sr, Latitude(i.Shape));
                NtsGeometry local = plane.To(i.Shape);
                NtsGeometry smooth = Chaikin(local, meters);
                Insert(output, plane.From(smooth), sr, AttributeValues(t, i));
            }
            Done(output);
            return Path(output);
        }

        private static NtsGeometry Chaikin(NtsGeometry g, double tolerance)
        {
            List<NetTopologySuite.Geometries.Polygon> polys = new List<NetTopologySuite.Geometries.Polygon>();
            foreach (NtsGeometry p in Parts(g))
            {
                NetTopologySuite.Geometries.Polygon poly = p as NetTopologySuite.Geometries.Polygon;
                if (poly == null) continue;
                LinearRing shell = ChaikinRing((LinearRing)poly.ExteriorRing, tolerance);
                LinearRing[] holes = poly.InteriorRings.Select(h => ChaikinRing((LinearRing)h, tolerance)).ToArray();
                polys.Add(GeometryNts.Factory.CreatePolygon(shell, holes));
            }
            NtsGeometry result = GeometryNts.Factory.BuildGeometry(polys.Cast<NtsGeometry>().ToList());
            return result.IsValid ? result : result.Buffer(0);
        }

        /// <summary>Cuts each corner at a quarter of its edges, at most by the tolerance, twice.</summary>
        private static LinearRing ChaikinRing(LinearRing ring, double tolerance)
        {
            Coordinate[] c = ring.Coordinates;
            for (int pass = 0; pass < 2; pass++)
            {
                List<Coordinate> next = new List<Coordinate>();
                for (int k = 0; k < c.Length - 1; k++)
                {
                    Coordinate p = c[k], q = c[k + 1];
                    double len = p.Distance(q);
                    double f = len > 0 ? Math.Min(0.25, tolerance / len) : 0.25;
                    next.Add(new Coordinate(p.X + (q.X - p.X) * f, p.Y + (q.Y - p.Y) * f));
                    next.Add(new Coordinate(q.X - (q.X - p.X) * f, q.Y - (q.Y - p.Y) * f));
                }
                next.Add(next[0].Copy());
                c = next.ToArray();
            }
            return GeometryNts.Factory.CreateLinearRing(c);
        }
    }
}
