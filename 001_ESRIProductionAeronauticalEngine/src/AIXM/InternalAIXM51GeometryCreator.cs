using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 5.1 twin of InternalAIXMGeometryCreator: reads the GML geometry of a feature's
    /// time slice into its geometry parts (points, curve segments, surface rings). The axis order
    /// comes from the message's srsName: latitude first (EPSG:4326) unless it names CRS84; the
    /// coordinate count of a position from srsDimension (2 by default).
    /// </summary>
    internal class InternalAIXM51GeometryCreator
    {
        private static readonly string[] _pointElements = { "point", "elevatedpoint" };
        private static readonly string[] _surfaceElements = { "surface", "elevatedsurface", "polygon", "multisurface" };
        private static readonly string[] _curveElements = { "curve", "elevatedcurve", "linestring", "multicurve" };
        private static readonly string[] _segmentElements = { "geodesicstring", "linestringsegment", "linestring", "arcbycenterpoint", "circlebycenterpoint", "linearring", "geodesic" };

        private readonly bool _flip = true;
        private readonly int _dimension = 2;
        private readonly Dictionary<string, string> _namespaces = new Dictionary<string, string>();

        public InternalAIXM51GeometryCreator(string aixmMessagePath)
        {
            // The first srsName and srsDimension of the message set the axis order and the
            // coordinate count for every geometry in it.
            try
            {
                using (XmlReader reader = XmlReader.Create(aixmMessagePath))
                {
                    bool srsFound = false;
                    while (reader.Read() && !srsFound)
                    {
                        if (reader.NodeType != XmlNodeType.Element || !reader.HasAttributes)
                            continue;
                        string srsName = reader.GetAttribute("srsName");
                        if (!string.IsNullOrEmpty(srsName))
                        {
                            _flip = !srsName.ToUpper().Contains("CRS84");
                            string srsDimension = reader.GetAttribute("srsDimension");
                            int dimension;
                            if (int.TryParse(srsDimension, out dimension) && dimension > 1)
                                _dimension = dimension;
                            srsFound = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void CreateGeometry(AIXMFeatureContainer feature)
        {
            if (feature.FeatureXML == null)
                return;

            try
            {
                XElement geometry = FindFirst(feature.FeatureXML, _pointElements);
                if (geometry != null)
                {
                    feature.GeometryType = AIXMGeometryType.Point;
                    feature.Points_51 = new List<AIXM_51_Geometry>() { new AIXM_51_Geometry(geometry, _namespaces, _flip, _dimension) };
                    return;
                }

                geometry = FindFirst(feature.FeatureXML, _surfaceElements);
                if (geometry != null)
                {
                    feature.GeometryType = AIXMGeometryType.Polygon;
                    feature.Points_51 = GetSegments(geometry);
                    return;
                }

                geometry = FindFirst(feature.FeatureXML, _curveElements);
                if (geometry != null)
                {
                    feature.GeometryType = AIXMGeometryType.Line;
                    feature.Points_51 = GetSegments(geometry);
                }
            }
            catch (Exception ex)
            {
                feature.Errors.Add("Geometry parsing failed: " + ex.Message);
            }
        }

        private static XElement FindFirst(XElement root, string[] names)
        {
            return root.Descendants().FirstOrDefault(o => names.Contains(o.Name.LocalName.ToLower()));
        }

        /// <summary>
        /// The segments of a curve or surface in document order (a line string is its own segment); a
        /// segment inside another one (a ring inside a polygon) is taken once, at its outermost level.
        /// </summary>
        private List<AIXM_51_Geometry> GetSegments(XElement geometry)
        {
            List<AIXM_51_Geometry> segments = new List<AIXM_51_Geometry>();
            foreach (XElement element in geometry.DescendantsAndSelf())
            {
                if (!_segmentElements.Contains(element.Name.LocalName.ToLower()))
                    continue;
                if (element.Ancestors().TakeWhile(a => a != geometry).Any(a => _segmentElements.Contains(a.Name.LocalName.ToLower())))
                    continue;
                // Interior rings of a surface are left out.
                if (element.Ancestors().TakeWhile(a => a != geometry).Any(a => a.Name.LocalName.ToLower() == "interior"))
                    continue;
                segments.Add(new AIXM_51_Geometry(new AIXM_51_GeometryElement(element), _namespaces, _flip, _dimension));
            }
            return segments;
        }
    }
}
