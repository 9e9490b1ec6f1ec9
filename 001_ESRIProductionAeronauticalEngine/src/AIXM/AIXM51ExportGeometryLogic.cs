/*
 * Turns feature geometry into space-separated coordinate strings for the AIXM export and writes
 * them into the export feature's data or into its supplemental rows. ProcessFeature picks the
 * source shape, PosListNameForDimension picks the data key from the shape's dimension, and
 * GetPosList dispatches on geometry type to the point or vertex-collection formatter. Each
 * coordinate pair is written Y first, then X, with en-US number formatting. A main shape that
 * yields an empty string is reported to the error list passed in at construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    internal class AIXM51ExportGeometryLogic : IAIXMExportLogic
    {
        private const string _c_geometryTemplateNamePoint = "pos_list_point";
        private const string _c_geometryTemplateNameLine = "pos_list_line";
        private const string _c_geometryTemplateNamePolygon = "pos_list_polygon";
        private readonly List<string> _errors;
        /// <summary>
        /// A fixed en-US culture keeps the decimal separator a period whatever the machine's
        /// locale, so 12.5 is never written as 12,5.
        /// </summary>
        private readonly CultureInfo _cultureInfo = new CultureInfo("en-US");
        public AIXM51ExportGeometryLogic(List<string> errors) { _errors = errors; }

        public AIXMExportFeature ProcessFeature(AIXMExportFeature exportFeature, IRow row, AIXMExportFeatureSupplement supplement)
        {
            IFeature feature = row as IFeature;
            // A row that is a feature wins over supplement.Shape; ShapeCopy gives a separate
            // geometry, so the weeding in GetPointCollectionPosList and the release below act on
            // the copy and not on the feature's stored shape.
            if (feature != null || supplement.Shape != null)
            {
                IGeometry shape = feature != null ? feature.ShapeCopy : supplement.Shape;
                if (shape != null)
                {
                    string templateName =PosListNameForDimension(shape.Dimension);
                    string value = GetPosList(shape);
                    exportFeature.Data[templateName] = value;
                    // The empty value is stored under the template key before the error is logged,
                    // so the feature keeps a pos-list entry either way.
                    if (string.IsNullOrEmpty(value))
                        _errors.Add(string.Format("{0} feature with oid {1} had an invalid or unsupported pos list", exportFeature.TableName,row.OID));
                    Marshal.ReleaseComObject(shape);
                }
            }
            else
            {
                // Without a main shape, each supplemental row whose "shape" entry names a key in
                // SubShapes has that entry replaced in place by the sub-shape's pos list; a name
                // with no matching key throws, and no error is logged here for an empty result.
                if (supplement.SubShapes.Count > 0)//Only if there were successful shapes found
                {
                    foreach (Dictionary<string, string> dict in supplement.Data)
                    {
                        if (dict.ContainsKey("shape"))
                        {
                            IGeometry geometry = supplement.SubShapes[dict["shape"]];
                            string templateName = PosListNameForDimension(geometry.Dimension);
                            string value = GetPosList(geometry);
                            dict["shape"] = value;
                            
                            Marshal.ReleaseComObject(geometry);
                        }
                    }
                }
            }
            return exportFeature;
        }

        private string PosListNameForDimension(esriGeometryDimension esriGeometryDimension)
        {
            if (esriGeometryDimension == esriGeometryDimension.esriGeometry0Dimension)
                return _c_geometryTemplateNamePoint;
            else if (esriGeometryDimension == esriGeometryDimension.esriGeometry1Dimension)
                return _c_geometryTemplateNameLine;
            else if (esriGeometryDimension == esriGeometryDimension.esriGeometry2Dimension)
                return _c_geometryTemplateNamePolygon;
            // Any dimension other than 0, 1 or 2 falls back to the point key.
            return _c_geometryTemplateNamePoint;
        }

        private string GetPosList(IGeometry geometry)
        {
            if (geometry == null)
                return "";
            // if geometry is of a point, line, or poly variety, convert its parts to pos lists. 
            switch (geometry.GeometryType)
            {
                case esriGeometryType.esriGeometryPoint:
                    return GetPointPosList(geometry);
                case esriGeometryType.esriGeometryLine:
                case esriGeometryType.esriGeometryCircularArc:
                case esriGeometryType.esriGeometryPath:
                case esriGeometryType.esriGeometryPolyline:
                case esriGeometryType.esriGeometryEllipticArc:
                    return GetLinePosList(geometry);
                case esriGeometryType.esriGeometryPolygon:
                case esriGeometryType.esriGeometryRing:
                case esriGeometryType.esriGeometryEnvelope:
                case esriGeometryType.esriGeometryMultipoint:
                    return GetPolygonPosList(geometry);
            }
            // Any other geometry type yields an empty string, which ProcessFeature reports as an
            // invalid pos list.
            return "";
        }

        private string GetPolygonPosList(IGeometry geometry)
        {
            return GetPointCollectionPosList(geometry);
        }
        private string GetLinePosList(IGeometry geometry)
        {
            return GetPointCollectionPosList(geometry);
        }


        private string GetPointCollectionPosList(IGeometry geometry)
        {
            // Polycurves are generalized in place before their vertices are read, so the exported
            // vertex count can be lower than the source's; other geometry types pass through
            // unchanged.
            IGeometry geo = Weed(geometry);
            IPointCollection ptCollection = geo as IPointCollection;
            List<string> posLists = new List<string>();
            if (ptCollection != null && !geo.IsEmpty)
            {
                IEnumVertex enumVertex = ptCollection.EnumVertices;
                IPoint currentPoint = null;
                int partIndex = -1;
                int vertexIndex = -1;
                // Vertices are read across all parts in order and joined with single spaces, with
                // no marker between parts; vertices (X 10, Y 20) and (X 11, Y 21) give "20 10 21
                // 11".
                for (int i = 0; i < ptCollection.PointCount; i++)
                {
                    enumVertex.Next(out currentPoint, out partIndex, out vertexIndex);
                    posLists.Add(GetPointPosList(currentPoint));
                }
            }
            return string.Join(" ", posLists);
        }

        private IGeometry Weed(IGeometry geometry)
        {
            var polyline = geometry as IPolycurve;
            if (polyline != null)
                polyline.Weed(1.0);
            return geometry;
        }
        private string GetPointPosList(IGeometry geometry)
        {
            IPoint point = geometry as IPoint;
            if (point != null && !point.IsEmpty)
            {
                string x = point.X.ToString(_cultureInfo);
                string y = point.Y.ToString(_cultureInfo);
                // Y is passed first, so a point at X -77.5, Y 38.9 is written "38.9 -77.5"; a null
                // or empty point gives an empty string.
                return FormatPoint(y, x);
            }
            return "";
        }

        private string FormatPoint(string x, string y)
        {
            return String.Format("{0} {1}", x, y);
        }
    }
}
