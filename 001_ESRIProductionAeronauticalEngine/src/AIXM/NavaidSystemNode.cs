using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Wraps one navaid system feature, records its type, whether it is a primary system and which
    /// embedded component types it contains.
    /// </summary>
    internal class NavaidSystemNode
    {
        private const string _gfidName = "gfid";
        /// <summary>
        /// feature associated with this node
        /// </summary>
        public AIXMFeatureContainer Feature { get; private set; }
        /// <summary>
        /// navaid systems connected to this one
        /// </summary>
        public List<NavaidSystemNode> Connections { get; private set; }
        /// <summary>
        /// navaid type of associated feature, lowercased
        /// </summary>
        public string NavaidType { get; private set; }
        /// <summary>
        /// types of embedded information in this feature
        /// </summary>
        public List<string> EmbeddedTypes { get; private set; }
        /// <summary>
        /// defines if this node is a primary node
        /// </summary>
        public bool Primary { get; set; }
        /// <summary>
        /// guid of this feature, if available
        /// </summary>
        public string GFID { get; private set; }

        public NavaidSystemNode(AIXMFeatureContainer feature)
        {
            Feature = feature;
            Connections = new List<NavaidSystemNode>();
            NavaidType = feature.ElementName.ToLower();
            // Only vor, ils, mls and ndb start out as primary; Primary stays settable so callers
            // can change it afterward.
            Primary = NavaidType == "vor" || NavaidType == "ils" || NavaidType == "mls" || NavaidType == "ndb";
            EmbeddedTypes = new List<string>();
            // These names match exactly as written and are case-sensitive, with no namespace.
            foreach (var childType in new string[] { "Ilz", "Igp", "Men", "Mah" })
            {
                if (feature.FeatureXML.Descendants(childType).Count() > 0)
                    EmbeddedTypes.Add(childType);
            }

            // Stays null when the parsed fields hold no gfid entry.
            GFID = feature.FieldData.ContainsKey(_gfidName) ? feature.FieldData[_gfidName] : null;
        }
    }
}
