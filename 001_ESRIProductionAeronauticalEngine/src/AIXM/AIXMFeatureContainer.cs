/*
 * Holds the data read from AIXM XML features before they are written to geodatabase tables, and
 * parses AIXM 5.1 GML geometry elements into point lists, radii and angles. AIXMFeatureContainer
 * wraps one feature element, derives a UID from its Uid child (or falls back to an identifier
 * element or an id attribute), and collects field values keyed by field name, seeded with the
 * source field. AIXM_51_Geometry picks a geometry kind from the element's name or from a
 * CentreLine descendant, then fills its points, centre, radius and angles. It relies on
 * AIXM_51_Radius to convert distances to meters and AIXM_51_Angle to turn degree values into
 * radians. Smaller helpers pair fields with their indexes, describe AIXM 4.5 features already
 * stored, and add dictionary entries only when the key is absent.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    internal class AIXMFeatureContainer : IDisposable
    {
        /// <summary>
        /// Field name under which the constructor stores a non-empty source string in FieldData.
        /// </summary>
        const string _sourceFieldName = "source_txt";

        public string ElementName { get; set; }
        public string TableName { get; set; }
        public string UID { get; set; }
        public string OldClientKey { get; set; }
        public bool DelayWrite { get; set; }
        public bool UpdateGuids { get; set; }

        /// <summary>
        /// Maps field names to the values to write; when a source is given the constructor has
        /// already put it here under source_txt.
        /// </summary>
        public Dictionary<string, string> FieldData { get; private set; }
        public Dictionary<string, List<string>> DuplicateFieldValues { get; private set; }

        public UpdateType Update { get; set; }
        public IGeometry Geometry { get; set; }
        public XElement FeatureXML { get; set; }
        public List<string> Errors { get; private set; }
        public string Source { get; private set; }
        public List<AIXMPoint> Points { get; set; }
        public AIXMGeometryType GeometryType { get; set; }

        public List<AIXM_51_Geometry> Points_51 { get; set; }
        public ISpatialReference PrimaryProjection { get; set; }
        public ISpatialReference MercatorProjection { get; set; }
        public int ExistingFeatureObjectid { get; set; }

        public AIXMFeatureContainer(XElement featureXML, string tableName, UpdateType update, string source,
            string sUID = null, string sElementName = null)
        {
            FeatureXML = featureXML;
            // With no element name passed, the XML local name is lower-cased, e.g. "Airspace"
            // becomes "airspace"; a passed name keeps its case. A null featureXML with no name
            // leaves ElementName as the null or empty value passed.
            ElementName = (String.IsNullOrEmpty(sElementName) && featureXML != null) ? FeatureXML.Name.LocalName.ToLower() : sElementName;
            TableName = tableName;
            FieldData = new Dictionary<string, string>();
            DuplicateFieldValues = new Dictionary<string, List<string>>();
            Update = update;
            Errors = new List<string>();
            DelayWrite = false;
            UpdateGuids = false;
            Source = source;
            // An empty or null source adds no source_txt entry, so nothing overwrites that field
            // later on its account.
            if (!string.IsNullOrEmpty(Source))
            {
                FieldData[_sourceFieldName] = Source;
            }
            Points = new List<AIXMPoint>();
            GeometryType = AIXMGeometryType.None;

            OldClientKey = "";

            //Create the UID
            if (String.IsNullOrEmpty(sUID))
            {
                string strUID = GetUID(featureXML);
                if (String.IsNullOrEmpty(strUID))
                {
                    strUID = GetClientKey(featureXML);
                }
                UID = strUID;
            }
            else
            {
                UID = sUID;
            }

            // Initialized to -1 here; the constructor sets no other value.
            ExistingFeatureObjectid = -1;
        }

        /// <summary>
        /// The Contains test is case-sensitive. An element whose own name contains "Uid" is used
        /// directly; otherwise a child named after the element plus "Uid" is looked up through
        /// XPath, e.g. element "Xyz" looks for "XyzUid". A missing child yields "" from
        /// ConstructUID.
        /// </summary>
        private string GetUID(XElement element)
        {
            if (element.Name.LocalName.Contains("Uid"))
                return ConstructUID(element);
            else
                return ConstructUID(element.XPathSelectElement(element.Name.LocalName + "Uid"));
        }

        /// <summary>
        /// Joins the element's local name and every text node beneath it, in document order, with
        /// colons. Example: an XyzUid element with children holding "A1" and "B2" gives
        /// "XyzUid:A1:B2". A null element returns "" so the caller can fall back to the client key.
        /// </summary>
        private string ConstructUID(XElement element)
        {
            if (element == null)
                return "";
            List<string> lstTokens = new List<string>();
            //...add element name
            lstTokens.Add(element.Name.LocalName);
            //...and element values
            foreach (XNode node in element.DescendantNodes())
            {
                // XCData derives from XText, so CDATA contents are included too.
                if (node is XText)
                {
                    lstTokens.Add((node as XText).Value);
                }
            }
            return string.Join(":", lstTokens.ToArray());
        }

        /// <summary>
        /// Tries the first element named "identifier" (the element itself or any descendant,
        /// case-insensitive) and returns its full text value. Failing that it uses the first
        /// attribute whose local name is "id" in any case or namespace, and returns "" when neither
        /// exists.
        /// </summary>
        private string GetClientKey(XElement xElement)
        {
            string strClientKey = "";
            XElement identifierElement = GetElementFromPath(xElement, "identifier");
            if (identifierElement != null) //this is in AIXM 4.0 and AIXM 4.5
                return identifierElement.Value;

            XAttribute idAttribute = xElement.Attributes().FirstOrDefault(o => o.Name.LocalName.ToLower() == "id");
            if (idAttribute != null)
                return idAttribute.Value;

            return strClientKey;
        }

        /// <summary>
        /// Matches a single local name case-insensitively and ignores namespaces; the element
        /// itself is checked before its descendants, which follow in document order.
        /// </summary>
        private XElement GetElementFromPath(XElement xElement, string sName)
        {
            return xElement.DescendantsAndSelf().FirstOrDefault(o => o.Name.LocalName.ToLower() == sName.ToLower());
        }

        /// <summary>
        /// The copy keeps the UID and element name and gets its own FieldData dictionary; the
        /// geometry, points, errors, duplicate values and flags are not carried over.
        /// </summary>
        public AIXMFeatureContainer GetCopy()
        {
            AIXMFeatureContainer f =  new AIXMFeatureContainer(FeatureXML, TableName, Update, Source, UID, ElementName);
            f.FeatureXML = FeatureXML;
            // A fresh dictionary, so later edits to either container's fields do not reach the
            // other.
            f.FieldData = new Dictionary<string, string>(FieldData);
            return f;
        }

        #region IDisposable Members

        /// <summary>
        /// Releases only the Geometry COM reference; point geometries held in Points are not
        /// released here.
        /// </summary>
        public void Dispose()
        {
            if (Geometry != null)
                Marshal.ReleaseComObject(Geometry);
        }
        #endregion
    }

    /// <summary>
    /// Pairs a field with its position so callers can carry both together.
    /// </summary>
    internal class IndexedField
    {
        public int Index { get; private set; }
        public IField Field { get; private set; }

        public IndexedField(int index, IField field)
        {
            Index = index;
            Field = field;
        }
    }

    /// <summary>
    /// Latitude, longitude, arc values and the path type are fixed at construction, while centre,
    /// radius, unit, geometry and the two flags stay settable.
    /// </summary>
    internal class AIXMPoint
    {
        public double Lat { get; private set; }
        public double Lon { get; private set; }
        public double LatArc { get; private set; }
        public double LonArc { get; private set; }
        public double LatCen { get; set; }
        public double LonCen { get; set; }
        public double Radius { get; set; }
        public esriUnits RadiusUOM { get; set; }

        public PathType NextPointPathType { get; private set; }
        public IPoint Geometry { get; set; }

        public bool GeoBorderPoint { get; set; }
        public bool CorridorPoint { get; set; }

        public AIXMPoint(double lat, double lon, double latArc, double lonArc, PathType pathType, double latCen, double lonCen, double radius, esriUnits uom)
        {
            Lat = lat;
            Lon = lon;
            LatArc = latArc;
            LonArc = lonArc;
            LatCen = latCen;
            LonCen = lonCen;
            Radius = radius;
            RadiusUOM = uom;

            NextPointPathType = pathType;

            // Both flags start false for every new point.
            GeoBorderPoint = false;
            CorridorPoint = false;
        }
    }

    internal class AIXM_51_Geometry
    {
        /// <summary>
        /// Backing field for EndCapStyleCurved; false unless the radius-based constructor or a
        /// caller sets it.
        /// </summary>
        private bool m_bEndCapStyleCurved = false;

        public AIXM51_GeometryType GeometryType { get; private set; }
        
        public List<AIXM_51_Point> PointList { get; private set; }
        public AIXM_51_Point CenterPoint { get; private set; }
        public AIXM_51_Angle StartAngle { get; private set; }
        public AIXM_51_Angle EndAngle { get; private set; }
        public AIXM_51_Radius Radius { get; private set; }
        public AIXM_51_Radius LeftRadius { get; private set; }
        public AIXM_51_Radius RightRadius { get; private set; }
        public string UOM { get; private set; }
        public bool Referenced { get; private set; }
        public bool EndCapStyleCurved { get { return m_bEndCapStyleCurved; } set { m_bEndCapStyleCurved = value; } }
        public bool Flip { get; private set; }

        /// <summary>
        /// Coordinates split on space, comma, tab and newline only; empty entries are dropped, so
        /// "10, 20" and "10 20" both give two tokens.
        /// </summary>
        readonly char[] m_stringSplitChars = " ,\t\n".ToCharArray();

        public AIXM_51_Geometry(XElement oElement, Dictionary<string, string> oNamespaceDictionary, bool blnFlip, int dimension)
        {
            PointList = new List<AIXM_51_Point>();
            // PointList is created before parsing because the point-type branches add to it, while
            // the circle and arc branches never reassign it.
            PopulateElement(oElement,oNamespaceDictionary,blnFlip, dimension);
        }

        /// <summary>
        /// All name checks are case-insensitive. The corridor test runs first, so any element with
        /// a CentreLine descendant is treated as a corridor whatever its own name. The dimension
        /// argument decides how many tokens make one position.
        /// </summary>
        private void PopulateElement(XElement oElement, Dictionary<string, string> oNamespaceDictionary, bool blnFlip, int dimension)
        {
            // With blnFlip false, token 0 is read as lat and token 1 as lon; with true the two
            // indexes swap. The two values are then passed to AIXM_51_Point in that order.
            int lat = blnFlip ? 1 : 0;
            int lon = blnFlip ? 0 : 1;
            Flip = blnFlip;

            XElement elemCorridorTest = GetDescandantXElementParent(oElement, "CentreLine");
            if (elemCorridorTest != null)
            {
                GeometryType = AIXM51_GeometryType.AIXM51Corridor;
                PointList = new List<AIXM_51_Point>();
                // Descendants covers every nested element, so pos and posList elements anywhere
                // below oElement, not only inside CentreLine, are collected in document order.
                IEnumerable<XElement> xEnumerable = oElement.Descendants();
                foreach (XElement elem in xEnumerable)
                {
                    String strCoordinate = elem.Value;
                    String[] strCoordinateTokens = strCoordinate.Split(m_stringSplitChars, StringSplitOptions.RemoveEmptyEntries);
                    if (elem.Name.LocalName.ToLower() == "pos")
                    {
                        // expect 2 or 3 elements on arrays for non-corridor
                        if (strCoordinateTokens.Length == dimension)
                        {
                            PointList.Add(new AIXM_51_Point(LTKUtilities.ToDoubleForce(strCoordinateTokens[lat]), LTKUtilities.ToDoubleForce(strCoordinateTokens[lon])));
                        }
                    }
                    else if (elem.Name.LocalName.ToLower() == "poslist")
                    {
                        // Reads the list in strides of dimension. Example: dimension 2 and "10 20
                        // 30 40" give two points from (10, 20) and (30, 40). With dimension 3, the
                        // third value of each triple is skipped.
                        for (Int32 i = 0; i < strCoordinateTokens.Length; i += dimension)
                        {
                            PointList.Add(new AIXM_51_Point(LTKUtilities.ToDoubleForce(strCoordinateTokens[i + lat]), LTKUtilities.ToDoubleForce(strCoordinateTokens[i + lon])));
                        }
                    }
                    else if (elem.Name.LocalName.ToLower() == "width")
                    {
                        // Width becomes Radius in meters; if several width elements occur, the
                        // last one wins.
                        Radius = new AIXM_51_Radius(elem);
                    }
                }
            }
            else if (oElement.Name.LocalName.ToLower() == "GeodesicString".ToLower() || oElement.Name.LocalName.ToLower() == "LinearRing".ToLower() || oElement.Name.LocalName.ToLower() == "Geodesic".ToLower())
            {
                // GeodesicString, LinearRing and Geodesic all map to the same type and are parsed
                // like a line string.
                GeometryType = AIXM51_GeometryType.AIXM51GeodesicString;
                PointList = new List<AIXM_51_Point>();
                IEnumerable<XElement> xEnumerable = oElement.Descendants();
                foreach (XElement elem in xEnumerable)
                {
                    String strCoordinate = elem.Value;
                    String[] strCoordinateTokens = strCoordinate.Split(m_stringSplitChars, StringSplitOptions.RemoveEmptyEntries);
                    if (elem.Name.LocalName.ToLower() == "pos")
                    {
                        // expect 2 or 3 elements on arrays for non-corridor
                        if (strCoordinateTokens.Length == dimension)
                        {
                            PointList.Add(new AIXM_51_Point(LTKUtilities.ToDoubleForce(strCoordinateTokens[lat]), LTKUtilities.ToDoubleForce(strCoordinateTokens[lon])));
                        }
                    }
                    else if (elem.Name.LocalName.ToLower() == "poslist")
                    {
                        for (Int32 i = 0; i < strCoordinateTokens.Length; i += dimension)
                        {
                            PointList.Add(new AIXM_51_Point(LTKUtilities.ToDoubleForce(strCoordinateTokens[i + lat]), LTKUtilities.ToDoubleForce(strCoordinateTokens[i + lon])));
                        }
                    }
                }
            }
            else if (oElement.Name.LocalName.ToLower() == "LineStringSegment".ToLower() || oElement.Name.LocalName.ToLower() == "linestring")
            {
                // Only the local names LineStringSegment and LineString reach this branch; the
                // corridor and geodesic checks above take precedence.
                GeometryType = AIXM51_GeometryType.AIXM51LineString;
                PointList = new List<AIXM_51_Point>();
                IEnumerable<XElement> xEnumerable = oElement.Descendants();
                foreach (XElement elem in xEnumerable)
                {
                    String strCoordinate = elem.Value;
                    String[] strCoordinateTokens = strCoordinate.Split(m_stringSplitChars, StringSplitOptions.RemoveEmptyEntries);
                    if (elem.Name.LocalName.ToLower() == "pos")
                    {
                        // expect 2 or 3 elements on arrays for non-corridor
                        if (strCoordinateTokens.Length == dimension)
                        {
                            PointList.Add(new AIXM_51_Point(LTKUtilities.ToDoubleForce(strCoordinateTokens[lat]), LTKUtilities.ToDoubleForce(strCoordinateTokens[lon])));
                        }
                    }
                    else if (elem.Name.LocalName.ToLower() == "poslist")
                    {
                        for (Int32 i = 0; i < strCoordinateTokens.Length; i += dimension)
                        {
                            PointList.Add(new AIXM_51_Point(LTKUtilities.ToDoubleForce(strCoordinateTokens[i + lat]), LTKUtilities.ToDoubleForce(strCoordinateTokens[i + lon])));
                        }
                    }
                }
            }
            else if (oElement.Name.LocalName.ToLower() == "CircleByCenterPoint".ToLower())
            {
                GeometryType = AIXM51_GeometryType.AIXM51CircleByCenterPoint;
                IEnumerable<XElement> xEnumerable = oElement.Descendants();
                foreach (XElement elem in xEnumerable)
                {
                    // Only a pos or posList with exactly dimension tokens becomes the centre, so a
                    // multi-point posList is ignored. Later matches overwrite earlier ones, so the
                    // last qualifying position is kept.
                    if (elem.Name.LocalName.ToLower() == "pos" || elem.Name.LocalName.ToLower() == "poslist")
                    {
                        String strCoordinate = elem.Value;
                        String[] strCoordinateTokens = strCoordinate.Split(m_stringSplitChars, StringSplitOptions.RemoveEmptyEntries);
                        // expect 2 or 3 elements on arrays for non-corridor
                        if (strCoordinateTokens.Length == dimension)
                        {
                            CenterPoint = new AIXM_51_Point(LTKUtilities.ToDoubleForce(strCoordinateTokens[lat]), LTKUtilities.ToDoubleForce(strCoordinateTokens[lon]));
                        }
                    }
                    else if (elem.Name.LocalName.ToLower() == "radius")
                    {
                        Radius = new AIXM_51_Radius(elem);
                    }
                }
            }
            else if (oElement.Name.LocalName.ToLower() == "ArcByCenterPoint".ToLower())
            {
                // Same centre and radius rules as the circle branch, plus start and end angles;
                // later angle elements overwrite earlier ones.
                GeometryType = AIXM51_GeometryType.AIXM51ArcByCenterPoint;
                IEnumerable<XElement> xEnumerable = oElement.Descendants();
                foreach (XElement elem in xEnumerable)
                {
                    if (elem.Name.LocalName.ToLower() == "pos" || elem.Name.LocalName.ToLower() == "poslist")
                    {
                        String strCoordinate = elem.Value;
                        String[] strCoordinateTokens = strCoordinate.Split(m_stringSplitChars, StringSplitOptions.RemoveEmptyEntries);
                        // expect 2 or 3 elements on arrays for non-corridor
                        if (strCoordinateTokens.Length == dimension)
                        {
                            CenterPoint = new AIXM_51_Point(LTKUtilities.ToDoubleForce(strCoordinateTokens[lat]), LTKUtilities.ToDoubleForce(strCoordinateTokens[lon]));
                        }
                    }
                    else if (elem.Name.LocalName.ToLower() == "radius")
                    {
                        Radius = new AIXM_51_Radius(elem);
                    }
                    else if (elem.Name.LocalName.ToLower() == "startangle")
                    {
                        StartAngle = new AIXM_51_Angle(elem);
                    }
                    else if (elem.Name.LocalName.ToLower() == "endangle")
                    {
                        EndAngle = new AIXM_51_Angle(elem);
                    }
                }
            }
            else
            {
                // Every other element name falls here and is typed as a point, with all qualifying
                // pos and posList coordinates collected.
                GeometryType = AIXM51_GeometryType.AIXM51Point;
                PointList = new List<AIXM_51_Point>();
                IEnumerable<XElement> xEnumerable = oElement.Descendants();
                foreach (XElement elem in xEnumerable)
                {
                    String strCoordinate = elem.Value;
                    String[] strCoordinateTokens = strCoordinate.Split(m_stringSplitChars, StringSplitOptions.RemoveEmptyEntries);
                    if (elem.Name.LocalName.ToLower() == "pos")
                    {
                        // expect 2 or 3 elements on arrays for non-corridor
                        if (strCoordinateTokens.Length == dimension)
                        {
                            PointList.Add(new AIXM_51_Point(LTKUtilities.ToDoubleForce(strCoordinateTokens[lat]), LTKUtilities.ToDoubleForce(strCoordinateTokens[lon])));
                        }
                    }
                    else if (elem.Name.LocalName.ToLower() == "poslist")
                    {
                        for (Int32 i = 0; i < strCoordinateTokens.Length; i += dimension)
                        {
                            PointList.Add(new AIXM_51_Point(LTKUtilities.ToDoubleForce(strCoordinateTokens[i + lat]), LTKUtilities.ToDoubleForce(strCoordinateTokens[i + lon])));
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Looks only at descendants, not the element itself, matching the key case-insensitively.
        /// It returns the first match's parent, and null when nothing matches.
        /// </summary>
        private XElement GetDescandantXElementParent(XElement xElement, string strKey)
        {
            XElement xElemRet = xElement.Descendants().FirstOrDefault(o => o.Name.LocalName.ToLower() == strKey.ToLower());
           if (xElemRet != null)
            {
                if (xElemRet.Parent != null)
                {
                    return xElemRet.Parent;
                }
                return xElemRet;
            }
            return null;
        }

        public AIXM_51_Geometry(AIXM_51_GeometryElement geomElem, Dictionary<string, string> oNamespaceDictionary, bool blnFlip, int dimension)
        {
            PointList = new List<AIXM_51_Point>();
            // Referenced is copied before parsing; PopulateElement does not change it.
            Referenced = geomElem.Referenced;
            PopulateElement(geomElem.XMLElement, oNamespaceDictionary, blnFlip, dimension);
        }

        /// <summary>
        /// Builds geometry directly from given points and widths without XML. Flip and Referenced
        /// stay false.
        /// </summary>
        public AIXM_51_Geometry(List<AIXM_51_Point> oPointList, AIXM51_GeometryType oGeometryType, double dblLeftRadius, double dblRightRadius, bool blnEndCapStyleCurved)
        {
            GeometryType = oGeometryType;
            PointList = oPointList;
            LeftRadius = new AIXM_51_Radius(dblLeftRadius);
            RightRadius = new AIXM_51_Radius(dblRightRadius);
            // Radius holds the combined width: left 2 and right 3 give Radius built from 5 NM,
            // converted to meters like each side.
            Radius = new AIXM_51_Radius(dblLeftRadius + dblRightRadius);
            EndCapStyleCurved = blnEndCapStyleCurved;
        }

        public AIXM_51_Geometry(List<AIXM_51_Point> oPointList, AIXM51_GeometryType oGeometryType)
        {
            GeometryType = oGeometryType;
            PointList = oPointList;
            // No parsing happens here; the list is stored as given and Flip is set to true.
            Flip = true;
        }
    }

    /// <summary>
    /// Stores a distance converted to meters, keeping the unit string it was read with.
    /// </summary>
    internal class AIXM_51_Radius
    {
        public double Radius { get; private set; }
        public string UOM { get; private set; }

        /// <summary>
        /// The value is always taken as nautical miles, so UOM reads "NM" for every radius built
        /// this way.
        /// </summary>
        public AIXM_51_Radius(double dblRadius)
        {
            UOM = "NM";
            esriUnits uomRadius = GetUOM();
            Radius = GeodesyUtilities.ConvertDistance(dblRadius, uomRadius, esriUnits.esriMeters);

        }

        public AIXM_51_Radius(XElement oElement)
        {
            // The uom attribute is required: if it is missing, Attribute returns null and reading
            // Value throws NullReferenceException.
            UOM = oElement.Attribute("uom").Value;
            double dblRadius = LTKUtilities.ToDoubleForce(oElement.Value);
            esriUnits uomRadius = GetUOM();
            Radius = GeodesyUtilities.ConvertDistance(dblRadius, uomRadius, esriUnits.esriMeters);
        }

        /// <summary>
        /// Trims and upper-cases the unit, so "[nmi_i]" and " nm " both map to nautical miles. Any
        /// unit not listed, including an empty string, is treated as meters and so left
        /// unconverted.
        /// </summary>
        private esriUnits GetUOM()
        {
            switch (UOM.Trim().ToUpper())
            {
                case "NM":
                case "NMI_I":
                case "[NMI_I]":
                    return esriUnits.esriNauticalMiles;
                case "KM":
                    return esriUnits.esriKilometers;
                case "M":
                    return esriUnits.esriMeters;
                case "FT":
                    return esriUnits.esriFeet;
                default:
                    return esriUnits.esriMeters;
            }
        }
    }

    internal class AIXM_51_Angle
    {
        public double Angle { get; private set; }
        public double AngleInDeg { get; private set; }
        public string UOM { get; private set; }

        /// <summary>
        /// Like AIXM_51_Radius, a missing uom attribute throws when Value is read.
        /// </summary>
        public AIXM_51_Angle(XElement oElement)
        {
            UOM = oElement.Attribute("uom").Value;
            // The comparison ignores case but not surrounding spaces, so " deg" takes the other
            // branch.
            if (UOM.ToUpper() == "DEG")
            {
                double dblAngle = LTKUtilities.ToDoubleForce(oElement.Value);
                // AngleInDeg keeps the degree value exactly as read, before any normalization.
                AngleInDeg = dblAngle;
                // The degree value is normalized into -360..360, converted to radians, then
                // normalized into -π..π, so Angle ends in that radian range.
                dblAngle = GeodesyUtilities.NormalizeAngle(dblAngle, -360.0, 360.0);
                Angle = GeodesyUtilities.DegreesToRadians(dblAngle);
                Angle = GeodesyUtilities.NormalizeAngle(Angle, -Math.PI, Math.PI);
            }
            else
            {
                // For any other unit the number is stored unconverted in both Angle and
                // AngleInDeg.
                Angle = LTKUtilities.ToDoubleForce(oElement.Value);
                AngleInDeg = Angle;
            }
        }
    }

    internal class AIXM_51_Point
    {
        public double Latitude { get; private set; }
        public double Longitude { get; private set; }

        public AIXM_51_Point(double dLat, double dLong)
        { 
            Longitude = dLat;
            Latitude = dLong;
        }

        public AIXM_51_Point(XElement oElement)
        { 

        }
    }

    /// <summary>
    /// Pairs an XML geometry element with a Referenced flag that the matching AIXM_51_Geometry
    /// constructor copies over.
    /// </summary>
    internal class AIXM_51_GeometryElement
    {
        public bool Referenced { get; private set; }
        public XElement XMLElement { get; private set; }

        public AIXM_51_GeometryElement(XElement oElement, bool blnReferencend = false)
        {
            XMLElement = oElement;
            Referenced = blnReferencend;
        }
    }

    internal static class AIXMExtensions
    {
        /// <summary>
        /// Adds the pair only when the key is absent and returns true. On a duplicate key the
        /// existing value is kept and false is returned; e.g. adding "a" twice leaves the first
        /// value in place.
        /// </summary>
        public static bool AddIfMissing<T,S>(this Dictionary<T,S> dic, T key, S val)
        {
            if (!dic.ContainsKey(key))
            {
                dic.Add(key, val);
            }
            else
                return false;
            return true;
        }
    }

    /// <summary>
    /// Record of a feature already stored, identified by OID, GFID and client key, with its subtype
    /// and table.
    /// </summary>
    internal class AIXM45PreExistingFeature
    {
        public int OID { get; private set; }
        public string GFID { get; private set; }
        public string ClientKey { get; private set; }
        public int Subtype { get; private set; }
        public string Table { get; private set; }
        public string NewClientKey { get; set; }
        public Dictionary<string, string> OtherGuids { get; private set; }
        public HashSet<string> HashSetKey { get; private set; }

        public AIXM45PreExistingFeature(int oid, string gfid, string clientKey, int subtype, string table, Dictionary<string, string> otherGuids = null, bool attrRel = false)
        {
            OID = oid;
            GFID = gfid;
            ClientKey = clientKey;
            Subtype = subtype;
            Table = table;
            // NewClientKey starts equal to ClientKey and stays so unless a caller sets it.
            NewClientKey = clientKey;
            // A passed dictionary is stored by reference, so later changes to it by the caller
            // show here; null becomes a new empty dictionary.
            OtherGuids = otherGuids == null ? new Dictionary<string,string>() : otherGuids;
            // The key set always holds the GFID, and also the client key when attrRel is true. If
            // both values are equal, the set holds one entry.
            HashSetKey = new HashSet<string>(attrRel ? new string[]{ gfid, clientKey} : new string[]{gfid});
        }
    }

}
