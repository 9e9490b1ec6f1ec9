/*
 * Turns an AIXM feature's XML into a list of AIXMPoint vertices and sets the feature's geometry
 * type. CreateGeometry picks point, line or polygon handling by matching the feature's element
 * name against three lowercase lists. Point and line builders search for descendants named in
 * _vertexElements. Polygons are gathered by a recursive walk that collects vertex elements, flags
 * the points under Gbr elements as geoborder points, and builds buffered vertices for corridor
 * elements. Circle vertices without a radius get one in degrees, and each geoborder run is clipped
 * to the stretch between its neighbouring vertices. Coordinates are read from degree-minute-second
 * strings that end in a hemisphere letter.
 */
using ESRI.ArcGIS.esriSystem;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
   
    internal class InternalAIXMGeometryCreator
    {
        /// <summary>
        /// Keyed by the exact, case-sensitive XML local name (e.g. "Rpa"). GetPolygonVertices uses
        /// it to spot corridor elements and to find their width, unit and vertex child names.
        /// </summary>
        private readonly Dictionary<string, ConstructedPolygonElementKey> _constructedPolygonKeys;

        public InternalAIXMGeometryCreator()
        {
            _constructedPolygonKeys = new Dictionary<string, ConstructedPolygonElementKey>();
            _constructedPolygonKeys["Rpa"] = new ConstructedPolygonElementKey("Rpa", "valWid", "uomDim", "Rpp");
            _constructedPolygonKeys["Acr"] = new ConstructedPolygonElementKey("Acr", "valWidth", "uomWidth", "Avx");
            _constructedPolygonKeys["Rwy"] = new ConstructedPolygonElementKey("Rwy", "valWid", "uomDimRwy","Rcp");
        }

        private const string _c_geoLat = "geoLat";
        private const string _c_geoLong = "geoLong";
        private const string _c_geoLatArc = "geoLatArc";
        private const string _c_geoLongArc = "geoLongArc";
        private const string _c_geoLatCen = "geoLatCen";
        private const string _c_geoLongCen = "geoLongCen";
        private const string _c_radius = "valRadius";
        private const string _c_radiusUOM = "uomRadius";
        private const string _c_codeType = "codeType";
        /// <summary>
        /// An "ase" feature whose FieldData has this key set to "1" keeps Polygon as its type but
        /// loses its points.
        /// </summary>
        private const string _airspaceDerivedField = "derived_code";

        /// <summary>
        /// Splits a coordinate string at the decimal point into its whole part and its fraction.
        /// </summary>
        private readonly char[] _latSplitChars = new char[]{'.'};

        /// <summary>
        /// Lowercase names matched against feature.ElementName. GetElementGeometryType checks this
        /// list first, so a name that is also in the polygon list, such as "apg", gets point
        /// geometry.
        /// </summary>
        private readonly string[] _pointElements = {"ahp", "agl", "dpn","dme","fcp","fdn","gsd","ils","mkr","mls", "ndb","obs","rcp","rdn","ser","sns","tcn","tcp","thp","uni","vor", "ilz", "igp", "men", "mah", "apg", "flg", "rlg", "tyg", "nsc"};
        private readonly string[] _lineElements = {"gbr", "hpe", "rsg"};
        private readonly string[] _polygonElements = {"abd", "apg", "fpg", "rpg", "tlg", "tsg", "acr", "apn", "rpa", "fpa", "tla", "tsa", "ase", "rwy"};

        /// <summary>
        /// Capitalised XML local names. Their order matters. CreatePointGeometry takes the first
        /// name that has a match. CreateLineGeometry appends all matches of each name in turn, so
        /// line vertices are grouped by this order rather than by their order in the document.
        /// </summary>
        private readonly string[] _vertexElements = { "Avx", "Asp", "Fpp", "Gbv", "Plg", "Rpp", "Tsp", "Tap", "TcnUidSta", "VorUidSta", "DpnUidSta", "NdbUidSta", "DmeUidSta", "MkrUidSta", "TcnUidEnd", "VorUidEnd", "DpnUidEnd", "NdbUidEnd", "DmeUidEnd", "MkrUidEnd", "Circle", "RcpUid", "Vor", "Ndb", "Ilz", "Mah", "Ahp", "Agl", "Dpn", "Dme", "Fcp", "Fdn", "Gsd", "Ils", "Mkr", "Mls", "Obs", "Rcp", "Rdn", "Ser", "Sns", "Tcn", "Tcp", "Thp", "Uni" };
        
      

        /// <summary>
        /// Returns without changes when FeatureXML is null. Any exception is caught and its message
        /// added to feature.Errors. The feature then keeps whatever Points and GeometryType it had
        /// before the failing step.
        /// </summary>
        public void CreateGeometry(AIXMFeatureContainer feature)
        {
            if (feature.FeatureXML == null) return;
            
            try
            {
                ElementGeometryType geometryType = GetElementGeometryType(feature.ElementName);

                switch (geometryType)
                {
                    case ElementGeometryType.Point:
                        feature.Points = CreatePointGeometry(feature);
                        feature.GeometryType = AIXMGeometryType.Point;
                        break;
                    case ElementGeometryType.Line:
                        feature.Points = CreateLineGeometry(feature);
                        feature.GeometryType = AIXMGeometryType.Line;
                        break;
                    case ElementGeometryType.Polygon:
                        feature.Points = CreatePolygonGeometry(feature);
                        // A derived airspace is cleared to an empty point list. A runway with more
                        // than two collected points is cut down to its two farthest-apart points.
                        if (DerivedAirspace(feature) && feature.Points.Count > 0)
                        {
                            feature.Points = new List<AIXMPoint>();
                        }
                        else if (feature.ElementName == "rwy" && feature.Points.Count > 2)
                        {
                            feature.Points = ReduceMultipointLine(feature.Points);
                        }
                        feature.GeometryType = AIXMGeometryType.Polygon;
                        break;
                    default:
                        feature.GeometryType = AIXMGeometryType.None;
                        break;
                }
            }
            catch (Exception ex)
            {
                feature.Errors.Add("Geometry parsing failed: " + ex.Message);
            }
   
        }

        /// <summary>
        /// Compares every ordered pair, including each point with itself, using planar distance in
        /// degrees. The map is keyed by distance, so a later pair with the same distance replaces
        /// an earlier one. For example, with (0,0), (0,1) and (0,3), the largest key 3 is written
        /// first by ((0,0),(0,3)) and then by ((0,3),(0,0)), so the result is [(0,3), (0,0)].
        /// </summary>
        private List<AIXMPoint> ReduceMultipointLine(List<AIXMPoint> points)
        {
            Dictionary<double, Tuple<AIXMPoint, AIXMPoint>> longestEdgeToPointMap = new Dictionary<double, Tuple<AIXMPoint, AIXMPoint>>();

            foreach (var fromPoint in points)
            {
                foreach (var toPoint in points)
                {
                    longestEdgeToPointMap[CalculateDistance(fromPoint, toPoint)] = new Tuple<AIXMPoint, AIXMPoint>(fromPoint, toPoint);
                }
            }

            var maxResult = longestEdgeToPointMap[longestEdgeToPointMap.Keys.Max()];

            return new List<AIXMPoint>
                       {
                           maxResult.Item1,
                           maxResult.Item2
                       };
        }

        /// <summary>
        /// True only for "ase" features whose derived_code field is exactly "1". Every other
        /// element name returns false.
        /// </summary>
        private bool DerivedAirspace(AIXMFeatureContainer feature)
        {
            if (feature.ElementName == "ase")
            {
                return feature.FieldData.ContainsKey(_airspaceDerivedField) && feature.FieldData[_airspaceDerivedField] == "1";
            }
            else
                return false;
        }

        /// <summary>
        /// Builds the name of the feature's own UID child, e.g. "Vor" becomes "VorUid".
        /// </summary>
        private string ElementUIDName(XElement xmlElement)
        {
            string nodeName = xmlElement.Name.LocalName;
            return nodeName + "Uid";
        }

        /// <summary>
        /// Each coordinate comes from the closest matching descendant, and a missing one becomes 0.
        /// The path type and radius come from the first matching descendant in document order.
        /// Later code reads 0 as "not given", so a real coordinate of exactly 0 is treated the same
        /// as a missing one.
        /// </summary>
        private AIXMPoint CreateAIXMPoint(XElement element)
        {
            double lat = ExtractLatitude(element);
            double lon = ExtractLongitude(element);
            double latArc = ExtractLatitudeArc(element);
            double lonArc = ExtractLongitudeArc(element);
            PathType pathType = GetPathType(element);

            double latCen = ExtractLatitudeCenter(element);
            double lonCen = ExtractLongitudeCenter(element);
            double radius = ExtractRadius(element);
           

            esriUnits radiusUOM = ExtractUnits(element.Descendants(_c_radiusUOM).FirstOrDefault());
            return new AIXMPoint(lat, lon, latArc, lonArc, pathType, latCen, lonCen, radius, radiusUOM);
        }

        /// <summary>
        /// Returns 0 when valRadius is absent or does not parse, because TryParse leaves the out
        /// value at 0 on failure.
        /// </summary>
        private double ExtractRadius(XElement element)
        {
            var xradius = element.Descendants(_c_radius).FirstOrDefault();
            if (xradius == null) return 0;
            double radius = 0;
            double.TryParse(xradius.Value, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out radius);
            return radius;
        }

        /// <summary>
        /// Matching ignores case and surrounding spaces, so " nm " maps to nautical miles. A null
        /// element or an unlisted code gives esriUnknownUnits.
        /// </summary>
        private esriUnits ExtractUnits(XElement uomElement)
        {
            if (uomElement == null) return esriUnits.esriUnknownUnits;

            switch (uomElement.Value.Trim().ToUpper())
            {
                case "NM":
                    return esriUnits.esriNauticalMiles;
                case "KM":
                    return esriUnits.esriKilometers;
                case "M":
                    return esriUnits.esriMeters;
                case "FT":
                    return esriUnits.esriFeet;
                default:
                    return esriUnits.esriUnknownUnits;
            }
        }

        private double ExtractLongitudeCenter(XElement element)
        {
            XElement longitudeElement = ClosestDescendant(element, _c_geoLongCen);
            if (longitudeElement == null) return 0;
            return ParseLong(longitudeElement.Value);
        }

        private double ExtractLatitudeCenter(XElement element)
        {
            XElement latitudeElement = ClosestDescendant(element, _c_geoLatCen);
            if (latitudeElement == null) return 0;
            return ParseLat(latitudeElement.Value);
        }

        private List<AIXMPoint> GetPointList(IEnumerable<XElement> nodes)
        {
            var pointList = new List<AIXMPoint>();
            foreach (var node in nodes)
            {
                pointList.Add(CreateAIXMPoint(node));
            }
            return pointList;
        }

        /// <summary>
        /// Collects vertices from the whole feature XML, fills in missing circle radii, then
        /// resolves geoborder runs when any points were found.
        /// </summary>
        private List<AIXMPoint> CreatePolygonGeometry(AIXMFeatureContainer feature)
        {
            List<AIXMPoint> polygonPoints = new List<AIXMPoint>();
            GetPolygonVertices(feature.FeatureXML, polygonPoints);

            foreach (AIXMPoint polygonVertex in polygonPoints)
            {
                // For a circle vertex with no positive radius, a zero centre falls back to the
                // vertex itself and a zero arc point falls back to the vertex. The radius is the
                // planar distance between the two, in degrees. Example: Lat 10, Lon 20, no centre,
                // LatArc 10.5, LonArc 20 gives a radius of 0.5 in esriDecimalDegrees. Because the
                // centre was zero, it is then set to the arc point (10.5, 20).
                if (polygonVertex.NextPointPathType == PathType.CIR && polygonVertex.Radius <= 0)
                {
                    var ctrLat = (polygonVertex.LatCen != 0) ? polygonVertex.LatCen : polygonVertex.Lat;
                    var ctrLon = (polygonVertex.LonCen != 0) ? polygonVertex.LonCen : polygonVertex.Lon;
                    var ptLat = (polygonVertex.LatArc != 0) ? polygonVertex.LatArc : polygonVertex.Lat;
                    var ptLon = (polygonVertex.LonArc != 0) ? polygonVertex.LonArc : polygonVertex.Lon;
                    polygonVertex.Radius = CalculateDistance(ctrLat, ctrLon, ptLat, ptLon);
                    polygonVertex.RadiusUOM = polygonVertex.Radius > 0 ? esriUnits.esriDecimalDegrees : esriUnits.esriUnknownUnits;
                    if (polygonVertex.LatCen == 0 && polygonVertex.LonCen == 0 && polygonVertex.Radius > 0)
                    {
                        polygonVertex.LatCen = polygonVertex.LatArc;
                        polygonVertex.LonCen = polygonVertex.LonArc;
                    }
                }
            }

            return (polygonPoints.Count() > 0) ? IntersectGeoborder(polygonPoints) : polygonPoints;
        }

        /// <summary>
        /// Copies ordinary vertices as they are and replaces each run of consecutive geoborder
        /// points with its clipped section.
        /// </summary>
        private List<AIXMPoint> IntersectGeoborder(List<AIXMPoint> polygonPoints)
        {
            List<AIXMPoint> replacementPolygonPoints = new List<AIXMPoint>();
            int i = 0;
            while (i < polygonPoints.Count)
            {
                if (polygonPoints[i].GeoBorderPoint)
                {
                    int nextPoint = 0;
                    replacementPolygonPoints.AddRange(GeoborderSubsection(polygonPoints, i, out nextPoint));
                    i = nextPoint;
                    // A next index of 0 means the run reached the last vertex. Its closing
                    // neighbour is the first vertex, which has already been handled, so the walk
                    // stops.
                    if (i == 0)
                    {
                        break;
                    }
                }
                else
                {
                    replacementPolygonPoints.Add(polygonPoints[i]);
                    i++;
                }
            }
            return replacementPolygonPoints;
        }

        /// <summary>
        /// Finds the border points nearest the vertex before the run and the vertex after it, and
        /// returns the points between them. GetRange leaves out the point at the higher index.
        /// Example: with the start nearest index 1 and the end nearest index 4, the result is
        /// indices 1, 2, 3. With start 4 and end 1, it is 3, 2, 1. When both are nearest the same
        /// index, the result is empty.
        /// </summary>
        private IEnumerable<AIXMPoint> ClipGeoborder(List<AIXMPoint> geoBorder, AIXMPoint startPoint, AIXMPoint endPoint)
        {
            var distanceFromStart = DistancesFrom(startPoint, geoBorder);
            var distanceFromEnd = DistancesFrom(endPoint, geoBorder);

            int startIndex = IndexOfMin(distanceFromStart);
            int endIndex = IndexOfMin(distanceFromEnd);

            if (startIndex < endIndex)
                return geoBorder.GetRange(startIndex, (endIndex - startIndex));

            return geoBorder.GetRange(endIndex, (startIndex - endIndex)).AsEnumerable().Reverse().ToList();
        }

        /// <summary>
        /// The strict comparison keeps the first of equal minima. An empty list returns 0.
        /// </summary>
        private int IndexOfMin(List<double> values)
        {
            int minDistIndex = 0;
            double minDistValue = double.MaxValue;
            for (int i = 0; i < values.Count; i++)
            {
                if (values[i] < minDistValue)
                {
                    minDistValue = values[i];
                    minDistIndex = i;
                }
            }
            return minDistIndex;
        }

        private List<double> DistancesFrom(AIXMPoint comparePoint, List<AIXMPoint> points)
        {
            var result = new List<double>();
            foreach (var compPoint in points)
            {
                result.Add(CalculateDistance(comparePoint, compPoint));
            }
            return result;
        }

        /// <summary>
        /// The start vertex is the one before the run, wrapping to the last vertex when the run
        /// begins at index 0. The end vertex is the one after the run, wrapping to index 0 when the
        /// run reaches the end of the list.
        /// </summary>
        private IEnumerable<AIXMPoint> GeoborderSubsection(List<AIXMPoint> polygonPoints, int i, out int nextPoint)
        {
            AIXMPoint startPoint = i == 0 ? polygonPoints.Last() : polygonPoints[i - 1];
            List<AIXMPoint> geoBorder = GetGeoborderSection(polygonPoints, i, out nextPoint);
            AIXMPoint endPoint = polygonPoints[nextPoint];

            return ClipGeoborder(geoBorder, startPoint, endPoint);
        }

        /// <summary>
        /// Gathers consecutive geoborder points from startIndex. nextIndex is set to 0 when the run
        /// reaches the end of the list.
        /// </summary>
        private List<AIXMPoint> GetGeoborderSection(List<AIXMPoint> points, int startIndex, out int nextIndex)
        {
            var result = new List<AIXMPoint>();
            int i = startIndex;
            while (i < points.Count && points[i].GeoBorderPoint)
            {
                result.Add(points[i]);
                i++;
            }
            nextIndex = (i >= points.Count) ? 0 : i;
            return result;
        }

        private double CalculateDistance(AIXMPoint fromPoint, AIXMPoint toPoint)
        {
            return CalculateDistance(fromPoint.Lat, fromPoint.Lon, toPoint.Lat, toPoint.Lon);
        }

        /// <summary>
        /// Plain Euclidean distance that treats latitude and longitude degrees as flat axes, not a
        /// distance on the earth's surface; e.g. (0,0) to (3,4) is 5.
        /// </summary>
        private double CalculateDistance(double fromLat, double fromLon, double toLat, double toLon)
        {
            return Math.Sqrt(Math.Pow((toLat - fromLat), 2) + Math.Pow((toLon - fromLon), 2));
        }

        /// <summary>
        /// Depth-first walk in document order. A vertex element becomes one point and its children
        /// are not visited. A Gbr element adds flagged border points. A corridor element replaces
        /// everything gathered so far. Any other element is searched through its child elements.
        /// </summary>
        private void GetPolygonVertices(XElement xmlElement, List<AIXMPoint> returnPoints)
        {
            if (_vertexElements.Contains(xmlElement.Name.LocalName))
            {
                returnPoints.Add(CreateAIXMPoint(xmlElement));
            }
            else if (xmlElement.Name.LocalName == "Gbr")
            {
                InsertGeoborder(xmlElement, returnPoints);
            }
            else if (_constructedPolygonKeys.ContainsKey(xmlElement.Name.LocalName))
            {
                CreateCorridorGeometry(xmlElement, _constructedPolygonKeys[xmlElement.Name.LocalName], returnPoints);
            }
            else
            {
                foreach (var childNode in xmlElement.Nodes())
                {
                    if (childNode is XElement)
                    {
                        GetPolygonVertices(childNode as XElement, returnPoints);
                    }
                }
            }
        }

        /// <summary>
        /// The radius is half the width, e.g. a width of 60 gives each vertex a radius of 30 in the
        /// parsed unit. Clearing the list throws away any vertices gathered earlier in the walk. A
        /// width that is missing, zero or does not parse leaves the list empty.
        /// </summary>
        private void CreateCorridorGeometry(XElement xmlElement, ConstructedPolygonElementKey elementKeys, List<AIXMPoint> returnPoints)
        {
            double corridorWidth = ExtractCorridorWidth(xmlElement, elementKeys.WidthKey) / 2;
            esriUnits corridorUnit = ExtractCorridorUOM(xmlElement, elementKeys.UomKey);

            returnPoints.Clear();
            if (corridorWidth > 0)
            {
                foreach (XElement vertex in xmlElement.Descendants(elementKeys.PointKey))
                {
                    AIXMPoint aVertex = CreateAIXMPoint(vertex);
                    aVertex.Radius = corridorWidth;
                    aVertex.RadiusUOM = corridorUnit;
                    returnPoints.Add(aVertex);
                }
            }
        }

        /// <summary>
        /// Reads the unit only from a direct child with the given name, not from deeper
        /// descendants.
        /// </summary>
        private esriUnits ExtractCorridorUOM(XElement xmlElement, string widthElement)
        {
            return ExtractUnits(xmlElement.Element(widthElement));
        }

        /// <summary>
        /// Reads only a direct child. A missing or unparseable value returns 0.
        /// </summary>
        private double ExtractCorridorWidth(XElement xmlElement, string widthEle)
        {
            XElement width = xmlElement.Element(widthEle);
            double corrWidth = 0;
            if (width != null)
            {
                var widthString = width.Value;
                double.TryParse(widthString, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat,
                                out corrWidth);
            }
            return corrWidth;
        }

        /// <summary>
        /// Runs the same recursive walk into a separate list, so every vertex found under the Gbr
        /// is flagged before it is appended.
        /// </summary>
        private void InsertGeoborder(XElement xmlElement, List<AIXMPoint> returnPoints)
        {
            List<AIXMPoint> geoBorder = new List<AIXMPoint>();
            foreach (var childNode in xmlElement.Nodes())
            {
                if (childNode is XElement)
                {
                    GetPolygonVertices(childNode as XElement, geoBorder);
                }
            }

            foreach (var vertex in geoBorder)
            {
                vertex.GeoBorderPoint = true;
            }

            returnPoints.AddRange(geoBorder);
        }


        /// <summary>
        /// Returns at most one point, trying three sources in order. First, the feature's own
        /// "&lt;name&gt;Uid" descendant if it contains a geoLat. Next, the first descendant found
        /// for any name in _vertexElements. Last, the feature element itself when it has any
        /// geoLat. If none match, the list is empty.
        /// </summary>
        private List<AIXMPoint> CreatePointGeometry(AIXMFeatureContainer feature)
        {
            List<AIXMPoint> pointList = new List<AIXMPoint>();
            XElement uidElement = feature.FeatureXML.Descendants(ElementUIDName(feature.FeatureXML)).FirstOrDefault();
            if (uidElement != null && uidElement.Descendants(_c_geoLat).FirstOrDefault() != null) //If Element Name Uid Exists
            {
                pointList.Add(CreateAIXMPoint(uidElement));
                return pointList;
            }
            else
            {
                foreach (var eleName in _vertexElements)
                {
                    var pointEle = feature.FeatureXML.Descendants(eleName).FirstOrDefault();
                    if (pointEle != null)
                    {
                        pointList.Add(CreateAIXMPoint(pointEle));
                        return pointList;
                    }
                }
                if (feature.FeatureXML.Descendants(_c_geoLat).FirstOrDefault() != null)
                {
                    pointList.Add(CreateAIXMPoint(feature.FeatureXML));
                }
                
                return pointList;
            }
        }

        /// <summary>
        /// For "Rsg", First() throws when no RsgUid descendant exists. CreateGeometry catches that
        /// and records it as an error.
        /// </summary>
        private List<AIXMPoint> CreateLineGeometry(AIXMFeatureContainer feature)
        {
            XElement geometryElement = (feature.FeatureXML.Name.LocalName == "Rsg") ? feature.FeatureXML.Descendants(ElementUIDName(feature.FeatureXML)).First() : feature.FeatureXML;

            List<AIXMPoint> outLine = new List<AIXMPoint>();
            foreach (string vertex in _vertexElements)
            {
                IEnumerable<XElement> nodes = geometryElement.Descendants(vertex);
                outLine.AddRange(GetPointList(nodes));
            }
            return outLine;
        }

        private enum ElementGeometryType { Point, Line, Polygon, None }

        /// <summary>
        /// The match is exact and case-sensitive, and point is checked before line and polygon.
        /// </summary>
        private ElementGeometryType GetElementGeometryType(string elementName)
        {
            if (_pointElements.Contains(elementName)) return ElementGeometryType.Point;
            if (_lineElements.Contains(elementName)) return ElementGeometryType.Line;
            if (_polygonElements.Contains(elementName)) return ElementGeometryType.Polygon;
            return ElementGeometryType.None;
        }

        /// <summary>
        /// Uses the first codeType descendant, lowercased. An unlisted value gives Other, and no
        /// codeType at all gives None.
        /// </summary>
        private PathType GetPathType(XElement xmlElement)
        {
            var xpathType = xmlElement.Descendants(_c_codeType).FirstOrDefault();
            if (xpathType != null)
            {
                string nextPath = xpathType.Value.ToLower();

                switch (nextPath)
                {
                    case "abe": return PathType.ABE;
                    case "grc": return PathType.GRC;
                    case "cca": return PathType.CCA;
                    case "cwa": return PathType.CWA;
                    case "rhl": return PathType.RHL;
                    case "fnt": return PathType.FNT;
                    case "end": return PathType.END;
                    case "cir": return PathType.CIR;
                    default: return PathType.Other;
                }
            }
            return PathType.None;
        }

        /// <summary>
        /// Picks the matching descendant with the fewest levels below the parent, or null when
        /// there is none. For example, a geoLat directly under the parent beats one nested two
        /// levels deeper.
        /// </summary>
        private XElement ClosestDescendant(XElement parent, string elementName)
        {
            List<KeyValuePair<XElement, int>> candidateElements = new List<KeyValuePair<XElement, int>>();
            foreach (var childElement in parent.Descendants(elementName))
            {
                candidateElements.Add(new KeyValuePair<XElement, int>(childElement, CalculateElementDistance(parent, childElement)));
            }

            return MinimumDistanceElement(candidateElements);
        }

        /// <summary>
        /// Counts Parent steps from the element up to the parent, so a direct child gives 1.
        /// </summary>
        private int CalculateElementDistance(XElement parent, XElement element, int level = 0)
        {
            if (element == null || parent == null || element == parent)
            {
                return level;
            }
            else
            {
                return CalculateElementDistance(parent, element.Parent, level + 1);
            }
        }

        /// <summary>
        /// Reversing the list and replacing on equal distance means that, among the nearest
        /// candidates, the first in document order wins.
        /// </summary>
        private XElement MinimumDistanceElement(List<KeyValuePair<XElement, int>> candidateElements)

        {
            XElement lastMinimum = null;
            int minimumDistance = Int32.MaxValue;
            candidateElements.Reverse();
            foreach (var candidatePair in candidateElements)
            {
                if (minimumDistance >= candidatePair.Value)
                {
                    lastMinimum = candidatePair.Key;
                    minimumDistance = candidatePair.Value;
                }
            }
            return lastMinimum;
        }

        private double ExtractLatitude(XElement value)
        {
            XElement latitudeElement = ClosestDescendant(value, _c_geoLat);
            if (latitudeElement == null) return 0;
            return ParseLat(latitudeElement.Value);
            
        }
        private double ExtractLongitude(XElement value)
        {
            XElement longitudeElement = ClosestDescendant(value, _c_geoLong);
            if (longitudeElement == null) return 0;
            return ParseLong(longitudeElement.Value);
        }

        private double ExtractLatitudeArc(XElement value)
        {
            XElement latitudeElement = ClosestDescendant(value, _c_geoLatArc);
            if (latitudeElement == null) return 0;
            return ParseLat(latitudeElement.Value);
        }
        private double ExtractLongitudeArc(XElement value)
        {
            XElement longitudeElement = ClosestDescendant(value, _c_geoLongArc);
            if (longitudeElement == null) return 0;
            return ParseLong(longitudeElement.Value);
        }

        

        private double ParseLat(string latString)
        {
            return ParseLatLong(latString, 2);
        }
        private double ParseLong(string lonString)
        {
            return ParseLatLong(lonString, 3);
        }

        /// <summary>
        /// The last character is taken as the hemisphere letter. The whole part splits into
        /// degreeWidth digits of degrees and then two-digit groups of minutes and seconds, and the
        /// fraction joins the last group. Example: "4530.5N" gives [45, 30.5], so 45 + 30.5/60 =
        /// 45.508333. "0123015W" gives [12, 30, 15], so -(12 + 0.5 + 0.0041667).
        /// </summary>
        private double ParseLatLong(string latLonString, int degreeWidth)
        {
            var trimmedLatString = latLonString.Trim();
            // Only an N or E ending is positive; any other last character makes the value
            // negative.
            double hemisphereFactor = (trimmedLatString.EndsWith("N") || trimmedLatString.EndsWith("E")) ? 1 : -1;
            string[] splitDot = trimmedLatString.Substring(0, trimmedLatString.Length - 1)
                                                .Split(_latSplitChars);

            string majorLat = splitDot[0];
            string minorLat = (splitDot.Length > 1) ? ("." + splitDot[1]) : ".0";

            var coordinates = SplitLatLong(new string(majorLat.Take(degreeWidth).ToArray()),
                                           majorLat.Skip(degreeWidth),
                                           minorLat);

            // ElementAtOrDefault gives 0 for minutes or seconds that are absent, so "45.5N" is
            // simply 45.5 degrees.
            double degree = coordinates.ElementAtOrDefault(0);
            double minute = coordinates.ElementAtOrDefault(1) / 60;
            double second = coordinates.ElementAtOrDefault(2) / 3600;

            var latitude = (degree + minute + second) * hemisphereFactor;

            return latitude;
        }

        private List<double> SplitLatLong(string current, IEnumerable<char> rest, string decimalPortion)
        {
            List<double> coordinates = new List<double>();
            if (rest.Count() > 0)
            {
                coordinates.Add(Utilities.LTKUtilities.ToDoubleForce(current));
                coordinates.AddRange(SplitLatLong(new string(rest.Take(2).ToArray()), rest.Skip(2), decimalPortion));
            }
            else
            {
                coordinates.Add(Utilities.LTKUtilities.ToDoubleForce(current + decimalPortion));
            }

            return coordinates;
        }

    }

}
