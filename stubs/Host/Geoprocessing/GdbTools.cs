// Stand-in for the host's system toolboxes (geoprocessing): the tools the code runs by name, worked out
// on the geodatabase store (GdbStore), the geometry work handed on to NetTopologySuite. Parameters come by
// position (an IVariantArray or object[]) or by name (an IPropertySet); messages go to the given
// IGPMessages. A tool not written here raises a COMException naming it. Inputs are feature classes,
// feature layers, layer names made by MakeFeatureLayer, or catalog paths. Distances with units
// ("0.25 NauticalMiles") on geographic data are measured in metres on a local plane around each
// feature (GEODESIC and PLANAR alike).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geoprocessing
{
    public static class GdbTools
    {
        /// <summary>The arguments of one tool run, by position or by name.</summary>
        public class Args
        {
            private readonly object[] m_positional;
            private readonly IPropertySet m_named;

            public Args(object parameters)
            {
                if (parameters is IPropertySet) m_named = (IPropertySet)parameters;
                else if (parameters is IVariantArray)
                {
                    IVariantArray a = (IVariantArray)parameters;
                    m_positional = Enumerable.Range(0, a.Count).Select(a.get_Element).ToArray();
                }
                else if (parameters is IArray)
                {
                    IArray a = (IArray)parameters;
                    m_positional = Enumerable.Range(0, a.Count).Select(a.get_Element).ToArray();
                }
                else m_positional = parameters as object[] ?? new object[0];
            }

            public object Get(int index, string name)
            {
                if (m_named != null)
                {
                    try { return m_named.GetProperty(name); } catch (COMException) { return null; }
                }
                object v = index < m_positional.Length ? m_positional[index] : null;
                if (v is IGPValue) v = ((IGPValue)v).GetAsText();
                return v is string && (string)v == "#" ? null : v;
            }

            public string Text(int index, string name)
            {
                object v = Get(index, name);
                if (v is IGPValue) return ((IGPValue)v).GetAsText();
                if (v is IDataset) return GdbCatalogPath.Of((IDataset)v);
                return v == null ? null : Convert.ToString(v);
            }
        }

        /// <summary>Runs a tool ("CreateFeatureClass" or "CreateFeatureClass_management") and returns its output.</summary>
        public static object Run(string tool, object parameters, IGPMessages messages)
        {
            string name = tool ?? "";
            int us = name.LastIndexOf('_');
            if (us > 0) name = name.Substring(0, us);
            Args a = new Args(parameters);
            if (messages != null) messages.AddMessage("Executing: " + tool);
            object result;
            switch (name.ToLowerInvariant())
            {
                case "createfeatureclass": result = CreateFeatureClass(a); break;
                case "makefeaturelayer": result = MakeFeatureLayer(a); break;
                case "dissolve": result = GdbSpatialTools.Dissolve(a); break;
                case "featuretopolygon": result = GdbSpatialTools.FeatureToPolygon(a); break;
                case "buffer": result = GdbSpatialTools.Buffer(a); break;
                case "generateneartable": result = GdbSpatialTools.GenerateNearTable(a); break;
                case "identity": result = GdbSpatialTools.Identity(a); break;
                case "aggregatepoints": result = GdbSpatialTools.AggregatePoints(a); break;
                case "aggregatepolygons": result = GdbSpatialTools.AggregatePolygons(a); break;
                case "smoothpolygon": result = GdbSpatialTools.SmoothPolygon(a); break;
                default: throw new COMException("The tool is not available here: " + tool, unchecked((int)0x80040354));
            }
            if (messages != null) messages.AddMessage("Succeeded: " + tool);
            return result;
        }

        /// <summary>Feature layers made by MakeFeatureLayer: name, class and definition query.</summary>
        private static readonly Dictionary<string, KeyValuePair<GdbTable, string>> s_layers = new Dictionary<string, KeyValuePair<GdbTable, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The class and where clause of a tool input: a class, a feature layer, a layer name or a catalog path.</summary>
        public static KeyValuePair<GdbTable, string> Source(object input)
        {
            if (input is GdbTable) return new KeyValuePair<GdbTable, string>((GdbTable)input, null);
            Carto.IFeatureLayer layer = input as Carto.IFeatureLayer;
            if (layer != null)
            {
                Carto.IFeatureLayerDefinition def = input as Carto.IFeatureLayerDefinition;
                return new KeyValuePair<GdbTable, string>((GdbTable)layer.FeatureClass, def != null ? def.DefinitionExpression : null);
            }
            string text = input is IGPValue ? ((IGPValue)input).GetAsText() : Convert.ToString(input);
            text = (text ?? "").Trim().Trim('\'', '"');
            KeyValuePair<GdbTable, string> found;
            if (s_layers.TryGetValue(text, out found)) return found;
            GdbTable t = GdbCatalogPath.Open(text) as GdbTable;
            if (t == null) throw new COMException("The input is not a table or feature class: " + text, unchecked((int)0x80040351));
            return new KeyValuePair<GdbTable, string>(t, null);
        }

        /// <summary>MakeFeatureLayer(in_features, out_layer, where_clause): a named layer later tools take as input.</summary>
        private static object MakeFeatureLayer(Args a)
        {
            KeyValuePair<GdbTable, string> src = Source(a.Get(0, "in_features"));
            string name = a.Text(1, "out_layer");
            string where = a.Text(2, "where_clause");
            if (!string.IsNullOrEmpty(src.Value)) where = string.IsNullOrEmpty(where) ? src.Value : "(" + src.Value + ") AND (" + where + ")";
            s_layers[name] = new KeyValuePair<GdbTable, string>(src.Key, where);
            return name;
        }

        private static esriGeometryType GeometryType(string text, esriGeometryType fallback)
        {
            switch ((text ?? "").ToUpperInvariant())
            {
                case "POINT": return esriGeometryType.esriGeometryPoint;
                case "MULTIPOINT": return esriGeometryType.esriGeometryMultipoint;
                case "POLYLINE": return esriGeometryType.esriGeometryPolyline;
                case "POLYGON": return esriGeometryType.esriGeometryPolygon;
                case "MULTIPATCH": return esriGeometryType.esriGeometryMultiPatch;
                default: return fallback;
            }
        }

        /// <summary>CreateFeatureClass(out_path, out_name, geometry_type, template, has_m, has_z, spatial_reference):
        /// OBJECTID, SHAPE, and the template's attribute fields; geometry type and spatial reference from the
        /// arguments, else from the template.</summary>
        private static object CreateFeatureClass(Args a)
        {
            string outPath = a.Text(0, "out_path");
            string outName = a.Text(1, "out_name");
            string templatePath = a.Text(3, "template");
            IFeatureClass template = null;
            if (!string.IsNullOrEmpty(templatePath))
                template = GdbCatalogPath.Open(templatePath.Split(';')[0].Trim().Trim('\'', '"')) as IFeatureClass;

            esriGeometryType type = GeometryType(a.Text(2, "geometry_type"), template != null ? template.ShapeType : esriGeometryType.esriGeometryPolygon);
            ISpatialReference sr = a.Get(6, "spatial_reference") as ISpatialReference;
            // Without a spatial_reference argument this stub copies the template's spatial
            // reference, unlike ArcGIS, where the template's spatial reference has no effect on
            // the output's.
            if (sr == null && template != null) sr = ((IGeoDataset)template).SpatialReference;

            IFieldsEdit fields = new FieldsClass();
            fields.AddField(FieldClass.Make("OBJECTID", esriFieldType.esriFieldTypeOID, 4));
            GeometryDefClass g = new GeometryDefClass();
            g.GeometryType = type;
            g.SpatialReference = sr;
            IGeometryDef tg = template != null ? template.Fields.get_Field(template.FindField(template.ShapeFieldName)).GeometryDef : null;
            string hasZ = a.Text(5, "has_Z"), hasM = a.Text(4, "has_M");
            g.HasZ = string.Equals(hasZ, "ENABLED", StringComparison.OrdinalIgnoreCase) || (string.Equals(hasZ, "SAME_AS_TEMPLATE", StringComparison.OrdinalIgnoreCase) && tg != null && tg.HasZ);
            g.HasM = string.Equals(hasM, "ENABLED", StringComparison.OrdinalIgnoreCase) || (string.Equals(hasM, "SAME_AS_TEMPLATE", StringComparison.OrdinalIgnoreCase) && tg != null && tg.HasM);
            FieldClass shape = FieldClass.Make("SHAPE", esriFieldType.esriFieldTypeGeometry, 0);
            shape.GeometryDef = g;
            fields.AddField(shape);
            if (template != null)
            {
                for (int i = 0; i < template.Fields.FieldCount; i++)
                {
                    IField f = template.Fields.get_Field(i);
                    if (f.Type == esriFieldType.esriFieldTypeOID || f.Type == esriFieldType.esriFieldTypeGeometry) continue;
                    if (((IFields)fields).FindField(f.Name) >= 0) continue;
                    fields.AddField(FieldClass.CopyOf(f));
                }
            }

            object container = GdbCatalogPath.Open(outPath);
            IFeatureClass created = container is IFeatureDataset
                ? ((IFeatureDataset)container).CreateFeatureClass(outName, (IFields)fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "")
                : ((IFeatureWorkspace)container).CreateFeatureClass(outName, (IFields)fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
            return GdbCatalogPath.Of((IDataset)created);
        }
    }
}
