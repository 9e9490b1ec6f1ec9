using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Logic to process the AIXM embdedded table parsing,
    /// entries array formats json entries must be of format
    /// 
    /// 3 base arrays required:
    /// - embeddedpath = the xml path to the features embedded features
    /// - linkedIdName = the feild name to populate with the parent key on the child table
    /// - tableName = the target child table name
    /// 
    /// 3 base arrays optional:
    /// - exclusions = An exclusion list of embedded features not to import
    /// - filterDataset = reverse the key popultaion, by updating the parent rows with child table gfid
    /// - embeddedFields = the additonal xml elements to collect from, ex AssociatedNavaid to gather AssociatedNavaidElement
    ///
    ///Non List optional:
    /// - movingIdName = name of the field updated into the linkedIdName for the parent feature id if exists
    /// - guidBuilder = SQL func to create the gfid key from the source record
    /// </summary>
    internal class AIXMEmbeddedTableOverride : IAIXMLogicOverride, IAIXMGuidCreatorRegister
    {
        /// <summary>
        /// The key field that links child rows to their parent.
        /// </summary>
        private const string _gfidName = "gfid";
        private const string _clientKey = "clientkey_id";
        /// <summary>
        /// Marks a container that tells later processing to delete the embedded rows of a parent
        /// before new ones are written.
        /// </summary>
        private const string _embeddedDeleteMarker = "embedded_delete";

        private readonly string _elementName;
        private readonly string _linkedIdName;
        private readonly string _tableName;

        private readonly AIXMMappings _mappings;
        private readonly HashSet<string> _exclusionList;
        private readonly bool _Reverse;
        private RelationshipOverride _RelationShipOverride;
        private readonly IEnumerable<string> _additionalElements;
        /// <summary>
        /// When this is set, only the tables or elements it names are processed; the exclusion list
        /// is checked first.
        /// </summary>
        private readonly HashSet<string> _inclusionList;
        private readonly HashSet<string> _exclusiveCreateList;
        private readonly IAIXMLogicOverride _domainOverride;
        private readonly HashSet<string> _predicatedTables;
        private IAIXMGuidCreator _guidCreator;

        /// <summary>
        /// The construct for the AIXM Embeddded table override
        /// </summary>
        /// <param name="mappings">The existing AIXM mappings</param>
        /// <param name="elementName">The embedded element name to load</param>
        /// <param name="linkedIdName">The link end name of the foreign key pair</param>
        /// <param name="tableName">The child table name of the object to write in to</param>
        /// <param name="oRelationshioOverride">key symroy information</param>
        /// <param name="ipExclusionList">exclusion list for embedded features</param>
        /// <param name="blnReverse">reverse the key linkage</param>
        /// <param name="additionalElements">Additional child table element type to browse for fields</param>
        /// <param name="inclusionList">inclusion list for embedded features</param>
        public AIXMEmbeddedTableOverride(AIXMMappings mappings, string elementName, string linkedIdName, string tableName, RelationshipOverride oRelationshioOverride, List<string> ipExclusionList = null, bool blnReverse = false, IEnumerable<string> additionalElements = null, IEnumerable<string> inclusionList = null, IAIXMLogicOverride domainOverride = null, IEnumerable<string> exclusiveCreateList = null)
        {
            _mappings = mappings;
            _elementName = elementName;
            _linkedIdName = linkedIdName;
            _tableName = tableName;
            _Reverse = blnReverse;
            _RelationShipOverride = oRelationshioOverride;
            if (additionalElements != null)
                _additionalElements = additionalElements;
            if (ipExclusionList != null)
                _exclusionList = new HashSet<string>(ipExclusionList.Select(s => s.ToLower()));
            if (inclusionList != null)
                _inclusionList = new HashSet<string>(inclusionList.Select(s => s.ToLower()));
            if (exclusiveCreateList != null)
                _exclusiveCreateList = new HashSet<string>(exclusiveCreateList.Select(s => s.ToLower()));

            _domainOverride = domainOverride;
            // Child rows in these tables record the parent table name, so a single child table can
            // serve many parent types.
            _predicatedTables = new HashSet<string>() { "notes", "availability", "sectordefinition" };
        }

        /// <summary>
        /// Parse the embabeded structre from the parent feature
        /// </summary>
        /// <param name="feature"></param>
        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            var features = new List<AIXMFeatureContainer>();

            // A parent without a gfid produces no child rows, but a withdrawn parent still
            // produces a delete marker.
            if (!Excluded(feature))
            {
                string parentKeyValue = "";

                //If this feature is embedded, get the gdfid and clear the error for the parent feature
                //As if this is the only feature in the parent, we do not want to call in bad geometry
                if (feature.FieldData.ContainsKey(_gfidName))
                {
                    parentKeyValue = feature.FieldData[_gfidName];

                    foreach (XElement xChild in GetAttributeElements(feature.FeatureXML))
                    {
                        //If the feature has a null, ignore the feature
                        if (xChild.Parent != null && xChild.Parent.Name.LocalName.ToLower() == xChild.Name.LocalName.ToLower())
                            continue;

                        if (!xChild.HasElements || HasNilAttribute(xChild))
                            continue;

                        // This depends only on the parent element, so when the check fails, no
                        // children are created for this parent at all.
                        if (!CheckForExclusivity(feature.FeatureXML))
                            return features;

                        // When a GUID creator is registered, the client key and gfid are derived
                        // from the parent UID and the child element; otherwise a random GUID is
                        // used.
                        AIXMFeatureContainer relatedTableFeature = _guidCreator == null ?
                            new AIXMFeatureContainer(xChild, _tableName, feature.Update, feature.Source) :
                            new AIXMFeatureContainer(xChild, _tableName, feature.Update, feature.Source, _guidCreator.CreateClientKey(feature.UID, xChild));

                        _mappings.ParseFeatureFields(relatedTableFeature, xChild, "");
                        relatedTableFeature.FieldData[_gfidName] = _guidCreator == null ? NewGuid() : _guidCreator.CreateGuid(relatedTableFeature.UID);

                        //Update keys
                        if (_RelationShipOverride != null)
                            _RelationShipOverride.ApplyOverride(relatedTableFeature);

                        //if we are switching the order of the relationship, get the key from the new feature to update the parent table
                        if (!_Reverse)
                        {
                            //if we do not have a link from the child table, as all these features are singular we can use the parent key for all cases.
                            relatedTableFeature.FieldData[_linkedIdName] = parentKeyValue;
                        }
                        else
                        {
                            //use the parents feild to update the childed key
                            feature.FieldData[_linkedIdName] = relatedTableFeature.FieldData[_gfidName];
                        }

                        if (_predicatedTables.Contains(_tableName.ToLower()))
                        {
                            relatedTableFeature.FieldData["referenceclass_code"] = feature.TableName;
                            relatedTableFeature.FieldData["predicated_txt"] = feature.TableName;
                        }

                        if (_tableName.ToLower() == "lightelement")
                        {
                            // The light system class depends on the obstacle table it came from;
                            // any other parent table gets "0".
                            switch (feature.TableName)
                            {
                                case "obstaclepoint":
                                    relatedTableFeature.FieldData["lightsysclass_code"] = "2";
                                    break;
                                case "obstaclepolygon":
                                    relatedTableFeature.FieldData["lightsysclass_code"] = "4";
                                    break;
                                case "obstacleline":
                                    relatedTableFeature.FieldData["lightsysclass_code"] = "3";
                                    break;
                                default:
                                    relatedTableFeature.FieldData["lightsysclass_code"] = "0";
                                    break;
                            }
                        }

                        // The child inherits the parent client key only when it has none of its
                        // own.
                        if (feature.FieldData.ContainsKey(_clientKey) && (!relatedTableFeature.FieldData.ContainsKey(_clientKey) || String.IsNullOrEmpty(relatedTableFeature.FieldData[_clientKey])))
                            relatedTableFeature.FieldData[_clientKey] = feature.FieldData[_clientKey];

                        features.Add(relatedTableFeature);
                    }
                    //Marker for pass through the products engine
                    if (features.Count > 0 && feature.Update == UpdateType.Changed)
                    {
                        // The old client key is preferred so that the delete finds the rows
                        // written under the previous key.
                        string key = String.IsNullOrEmpty(feature.OldClientKey) ? feature.UID : feature.OldClientKey;
                        AIXMFeatureContainer deleteMarker = new AIXMFeatureContainer(feature.FeatureXML, _tableName, feature.Update, feature.Source, key, _embeddedDeleteMarker);
                        foreach (AIXMFeatureContainer ff in features)
                            ff.Update = UpdateType.New;
                        // The marker must come first so the delete runs before the inserts.
                        features.Insert(0, deleteMarker);
                    }

                    // Errors on the parent are cleared, so that if the embedded content is all it
                    // holds, it is not rejected for missing geometry.
                    feature.Errors.Clear();
                }
                if (feature.Update == UpdateType.Withdrawn)
                {
                    AIXMFeatureContainer oCopy = new AIXMFeatureContainer(feature.FeatureXML, _tableName, feature.Update, feature.Source, feature.UID, _embeddedDeleteMarker);
                    features.Add(oCopy);
                }
            }

            // Delete markers also go through the domain override.
            if (_domainOverride != null)
            {
                foreach (AIXMFeatureContainer oFeature in features)
                {
                    _domainOverride.ApplyOverride(oFeature);
                }
            }

            return features;
        }

        private bool HasNilAttribute(XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.Name.LocalName.ToLower() == "nil" && attribute.Value.ToLower() == "true")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// With no exclusive list, every parent is allowed.
        /// </summary>
        private bool CheckForExclusivity(XElement element)
        {
            if (_exclusiveCreateList == null)
                return true;

            string localName = element.Name.LocalName.ToLower();
            if (_exclusiveCreateList.Contains(localName))
                return true;

            return false;
        }

        /// <summary>
        /// An exclusion match wins over an inclusion match; when an inclusion list is set, anything
        /// not in it is excluded.
        /// </summary>
        private bool Excluded(AIXMFeatureContainer feature)
        {
            if (_exclusionList != null)
            {
                if (_exclusionList.Contains(feature.TableName.ToLower()) || _exclusionList.Contains(feature.ElementName.ToLower()))
                {
                    return true;
                }
            }

            if (_inclusionList != null)
            {
                if (_inclusionList.Contains(feature.TableName.ToLower()) || _inclusionList.Contains(feature.ElementName.ToLower()))
                {
                    return false;
                }
                else return true;
            }
            return false;
        }

        /// <summary>
        /// Given an xml element, browse ing ests for the childen of _elementName
        /// </summary>
        /// <param name="oElement"></param>
        /// <returns></returns>
        private IEnumerable<XElement> GetAttributeElements(XElement oElement)
        {
            //get the element info for the target attribute
            var targetAttribute = oElement.Descendants().Where(o => o != null && o.Name.LocalName.ToLower() == _elementName.ToLower());

            if (_additionalElements != null)
            {
                // The first query is materialised before the additional elements are added to it.
                List<XElement> ipList = new List<XElement>(targetAttribute);

                foreach (string additionalElement in _additionalElements)
                {
                    // Elements are matched by local name at any depth, so elements with the same
                    // name from other namespaces or branches are collected as well.
                    ipList.AddRange(oElement.Descendants().Where(o => o != null && o.Name.LocalName.ToLower() == additionalElement.ToLower()));
                }
                targetAttribute = ipList;
            }

            return targetAttribute;
        }

        private string NewGuid()
        {
            UID pUID = new UIDClass();
            pUID.Generate();
            return pUID.Value.ToString();
        }

        /// <summary>
        /// No op - content will be processed inline as this is a child table
        /// </summary>
        /// <returns></returns>
        public List<AIXMFeatureContainer> FlushRemaining()
        {
            return new List<AIXMFeatureContainer>();
        }


        public void RegisterGuidCreator(IAIXMGuidCreator creator)
        {
            _guidCreator = creator;
        }
    }
}
