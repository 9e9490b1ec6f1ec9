// Part of the host's annotation stand-ins (not a host type): an annotation feature is a feature of an
// annotation feature class (feature type esriFTAnnotation) with the usual annotation fields. Its element is
// kept in the Element field; the text fields (TextString, FontName, FontSize, Angle, alignments, offsets,
// Bold/Italic/Underline) and the shape are written from it, so that a store saved to its file keeps the
// annotation, and an element is built back from them when the Element field holds none.
using System;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    public static class AnnotationFeatureSupport
    {
        private static int Field(IRow row, string name) { return row.Fields.FindField(name); }

        private static object Get(IRow row, string name)
        {
            int i = Field(row, name);
            if (i < 0) return null;
            object v = row.get_Value(i);
            return v is DBNull ? null : v;
        }

        private static void Set(IRow row, string name, object value)
        {
            int i = Field(row, name);
            if (i >= 0) row.set_Value(i, value ?? DBNull.Value);
        }

        public static IElement GetAnnotation(IFeature feature)
        {
            IElement e = Get(feature, "Element") as IElement;
            if (e != null) return e;
            string text = Get(feature, "TextString") as string;
            IGeometry shape = feature.Shape;
            if (text == null && shape == null) return null;
            TextElementClass t = new TextElementClass { Text = text ?? "" };
            ITextSymbol s = t.Symbol;
            if (Get(feature, "FontName") != null) t.FontName = Convert.ToString(Get(feature, "FontName"));
            if (Get(feature, "FontSize") != null) s.Size = Convert.ToDouble(Get(feature, "FontSize"));
            if (Get(feature, "Angle") != null) s.Angle = Convert.ToDouble(Get(feature, "Angle"));
            if (Get(feature, "Bold") != null) t.Bold = Convert.ToInt32(Get(feature, "Bold")) != 0;
            if (Get(feature, "Italic") != null) t.Italic = Convert.ToInt32(Get(feature, "Italic")) != 0;
            if (Get(feature, "Underline") != null) t.Underline = Convert.ToInt32(Get(feature, "Underline")) != 0;
            if (Get(feature, "HorizontalAlignment") != null) s.HorizontalAlignment = (esriTextHorizontalAlignment)Convert.ToInt32(Get(feature, "HorizontalAlignment"));
            if (Get(feature, "VerticalAlignment") != null) s.VerticalAlignment = (esriTextVerticalAlignment)Convert.ToInt32(Get(feature, "VerticalAlignment"));
            if (Get(feature, "XOffset") != null) t.XOffset = Convert.ToDouble(Get(feature, "XOffset"));
            if (Get(feature, "YOffset") != null) t.YOffset = Convert.ToDouble(Get(feature, "YOffset"));
            t.Geometry = AnchorOf(shape, s);
            return t;
        }

        /// <summary>The point a text is placed at: the point itself, else the element's own point in the outline it was
        /// saved with (its text box, which the symbol's alignment lays out about that point).</summary>
        private static IGeometry AnchorOf(IGeometry shape, ITextSymbol s)
        {
            if (shape == null || shape is IPoint) return shape;
            double x = s.HorizontalAlignment == esriTextHorizontalAlignment.esriTHACenter ? 0.5 : s.HorizontalAlignment == esriTextHorizontalAlignment.esriTHARight ? 1 : 0;
            double y = s.VerticalAlignment == esriTextVerticalAlignment.esriTVACenter ? 0.5 : s.VerticalAlignment == esriTextVerticalAlignment.esriTVATop ? 1 : 0;
            IPoint p = new PointClass();
            p.PutCoords(shape.Envelope.XMin + x * shape.Envelope.Width, shape.Envelope.YMin + y * shape.Envelope.Height);
            p.SpatialReference = shape.SpatialReference;
            return p;
        }

        public static void SetAnnotation(IFeature feature, IElement element)
        {
            Set(feature, "Element", element);
            if (element == null) return;
            ITextElement t = element as ITextElement;
            if (t != null)
            {
                Set(feature, "TextString", t.Text);
                ITextSymbol s = t.Symbol;
                if (s != null)
                {
                    Set(feature, "FontSize", s.Size);
                    Set(feature, "Angle", s.Angle);
                    Set(feature, "HorizontalAlignment", (int)s.HorizontalAlignment);
                    Set(feature, "VerticalAlignment", (int)s.VerticalAlignment);
                    if (s.Font != null)
                    {
                        Set(feature, "FontName", s.Font.Name);
                        Set(feature, "Bold", s.Font.Bold ? 1 : 0);
                        Set(feature, "Italic", s.Font.Italic ? 1 : 0);
                        Set(feature, "Underline", s.Font.Underline ? 1 : 0);
                    }
                    ISimpleTextSymbol st = s as ISimpleTextSymbol;
                    if (st != null) { Set(feature, "XOffset", st.XOffset); Set(feature, "YOffset", st.YOffset); }
                }
            }
            // The feature's shape is the element's outline (a text's box), as the host stores it.
            IGeometry g = element.Geometry;
            if (g != null && !g.IsEmpty)
            {
                IPolygon outline = new PolygonClass();
                element.QueryOutline(null, outline);
                outline.SpatialReference = g.SpatialReference;
                esriGeometryType shapeType = ((IFeatureClass)feature.Class).ShapeType;
                feature.Shape = shapeType == esriGeometryType.esriGeometryPolygon ? outline : g;
            }
        }

        public static int GetLinkedFeatureID(IFeature feature)
        {
            object v = Get(feature, "FeatureID");
            return v == null ? -1 : Convert.ToInt32(v);
        }

        public static void SetLinkedFeatureID(IFeature feature, int id) { Set(feature, "FeatureID", id < 0 ? null : (object)id); }

        public static esriAnnotationStatus GetStatus(IFeature feature)
        {
            object v = Get(feature, "Status");
            return v == null ? esriAnnotationStatus.esriAnnoStatusPlaced : (esriAnnotationStatus)Convert.ToInt32(v);
        }

        public static void SetStatus(IFeature feature, esriAnnotationStatus status) { Set(feature, "Status", (int)status); }
    }
}
