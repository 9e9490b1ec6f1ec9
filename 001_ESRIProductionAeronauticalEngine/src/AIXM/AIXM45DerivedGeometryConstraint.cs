using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Class representing a derived geometry sequence of airspace features. 
    /// This constraint may be satisfied by creating a derived geometry that includes each of the airspaces 
    /// in this sequence and their associated relationships.
    /// </summary>
    class AIXM45DerivedGeometryConstraint
    {
        private const string _c_sameExtentName = "AseUidSameExtent";
        private const string _c_baseName = "AseUidBase";
        private const string _c_baseOperation = "BASE";
        private const string _c_sameExtentOperation = "SAMEEXT";
        private const string _c_componentName = "AseUidComponent";
        private const string _c_codeName = "codeOpr";
        private const string _c_derivedUid = "AdgUid";
        private const string _c_airspaceUid = "AseUid";
        private const string _c_firstMemberFieldName = "firstmember_id";
        private const string _c_secondMemberFieldName = "secondmember_id";
        private const string _c_sequenceFieldName = "numseq_val";
        private const string _c_operationFieldName = "opr_code";
        private const string _c_typeCodeFieldName = "type_code";
        private const string _c_typeCodeFieldValue = "DERIVED";
        private const string _c_gfidKey = "gfid";
        private const string _c_aaTableName = "airspaceassociation";

        private readonly string _derivedUid;
        private Dictionary<string, AIXMFeatureContainer> _features;
        private UpdateType _updateType;
        private string _sourceText;
        
        /// <summary>
        /// If the constraint is satisfied, this property represents whether the constraint has been processed and can be 
        /// discarded. 
        /// </summary>
        public bool Discard { get; private set; }

        /// <summary>
        /// A failure anywhere here is recorded on the feature's Errors instead of thrown; the
        /// caller checks Errors before keeping the constraint, since _features may then still be
        /// null.
        /// </summary>
        public AIXM45DerivedGeometryConstraint(AIXMFeatureContainer feature, UpdateType updateType, string sourceText)
        {
            try
            {
                _updateType = updateType;
                _sourceText = sourceText;
                Discard = false;

                /*
                 * Use linq to identify valid XElements that need to be transformed into AIXM45 Features.
                 * The final the transformation, airspaces are paired with their associated operation e.g. INTER or UNION.
                 * So its necessary to create a list of all interesting elements in the XML heirarchy of the message.
                 */

                List<XElement> childelements = new List<XElement>();

                // DescendantNodes walks in document order, so the list keeps the message's
                // sequence of base, component and operation elements that CollapseElements depends
                // on.
                foreach (XNode element in feature.FeatureXML.DescendantNodes())
                {
                    XElement convertedElement = GetNodeAsElement(element);
                    if (convertedElement != null)
                    {
                        childelements.Add(convertedElement);
                    }
                }

                // Throws if the AdgUid or its AseUid child is missing, which routes the feature to
                // the error list.
                _derivedUid = ConstructUID(feature.FeatureXML.Element(_c_derivedUid).Element(_c_airspaceUid));
                var derived = CollapseElements(childelements);
                // ToDictionary throws on a repeated UID, so an airspace listed twice in one
                // sequence fails the whole constraint.
                _features = derived.ToDictionary(f => f.UID);

            }
            catch(Exception e)
            {
                feature.Errors.Add(e.Message);
            }
        }

        /// <summary>
        /// Utilizes the index of produced GFIDs, to determine if any of the airspace features referenced in this constaint 
        /// have been produced.
        /// </summary>     
        public void UpdateConstraints(Dictionary<string, string> airspaceGfidMap)
        {
            //Update associations with GFIDs of referenced airspaces
            foreach(string uid in _features.Keys)
            {
                // Airspaces not yet produced keep no secondmember_id, which holds Satisfied false
                // until a later ASE element supplies the GFID.
                if (airspaceGfidMap.ContainsKey(uid))
                    _features[uid].FieldData[_c_secondMemberFieldName] = airspaceGfidMap[uid];
            }

            //Update associations with GFIDs of referenced derived geometry
            if (airspaceGfidMap.ContainsKey(_derivedUid))
            {
                foreach (AIXMFeatureContainer feature in _features.Values)
                {
                    feature.FieldData[_c_firstMemberFieldName] = airspaceGfidMap[_derivedUid];
                }
            }
        }

        /// <summary>
        /// If all associations have the GFIDS of the referenced airspaces and derived geometry,
        /// this contraint is fulfilled and can now be passed back to the parser.
        /// </summary>
        public bool Satisfied()
        {
            foreach(AIXMFeatureContainer feature in _features.Values)
            {
                if (!feature.FieldData.ContainsKey(_c_firstMemberFieldName) || !feature.FieldData.ContainsKey(_c_secondMemberFieldName))
                    return false;
            }
            // Sets Discard as a side effect so the owner can remove satisfied constraints after
            // iterating.
            return Discard = true;
        }

        public IEnumerable<AIXMFeatureContainer> GetFeatures()
        {
            return _features.Values;
        }

        /// <summary>
        /// Key is the element name followed by every text value beneath it, joined by colons, e.g.
        /// AseUid with texts "A" and "B" gives "AseUid:A:B".
        /// </summary>
        private string ConstructUID(XElement element)
        {
            List<string> clientKey = new List<string>();
            clientKey.Add(element.Name.LocalName);
            foreach (XNode node in element.DescendantNodes())
            {
                if (node is XText)
                    clientKey.Add((node as XText).Value);
            }

            return string.Join(":", clientKey.ToArray());
        }

        /// <summary>
        /// Each association row gets a fresh GUID as its GFID.
        /// </summary>
        private string NewGuid()
        {
            IUID id = new UIDClass();
            id.Generate();

            return id.Value.ToString(); 
        }

        /// <summary>
        /// The sequence number is written to numseq_val; an explicit operation wins over the BASE
        /// and SAMEEXT defaults, and other elements with no operation get no opr_code.
        /// </summary>
        private AIXMFeatureContainer CreateFeature(XElement element, int sequence, XElement operation = null)
        {
            AIXMFeatureContainer feature = new AIXMFeatureContainer(element, _c_aaTableName, _updateType, _sourceText, null, null);
            
            /*
             * Derived member location 
             * AseUidBase -> represents the first member of the sequence.
             * AseUidSameExtent -> represents the first member of the sequence.
             * When associating with Airspaces the Name is AseUid.
             */
            feature.UID = ConstructDerivedUID(element);

            /*
             * Every feature has a unique GFID generated
             */
            feature.FieldData[_c_sequenceFieldName] = sequence.ToString();
            feature.FieldData[_c_gfidKey] = NewGuid();
            feature.FieldData[_c_typeCodeFieldName] = _c_typeCodeFieldValue;
            
            /* 
             * The first member of the sequence has no associated operation.
             */
            if (operation != null)
            {
                feature.FieldData[_c_operationFieldName] = GetOperation(operation);
            }
            else if (element.Name.LocalName == _c_baseName)
            {
                feature.FieldData[_c_operationFieldName] = _c_baseOperation;
            } 
            else if (element.Name.LocalName == _c_sameExtentName)
            {
                feature.FieldData[_c_operationFieldName] = _c_sameExtentOperation;
            }

            return feature;
        }

        /// <summary>
        /// Always prefixed with AseUid regardless of the element name, so base, same-extent and
        /// component members share the key form used for airspaces in the GFID map.
        /// </summary>
        private string ConstructDerivedUID(XElement element)
        {
            List<string> clientKey = new List<string>();
            clientKey.Add(_c_airspaceUid); 
            foreach (XNode node in element.DescendantNodes())
            {
                if (node is XText)
                    clientKey.Add((node as XText).Value);
            }

            return string.Join(":", clientKey.ToArray());
        }

        /// <summary>
        /// Only the first child node is read; an operation element without leading text gives an
        /// empty code.
        /// </summary>
        private string GetOperation(XElement operation)
        {
            if (operation.FirstNode is XText) 
                return (operation.FirstNode as XText).Value;
            else
                return "";
        }

        /// <summary>
        /// A single element gets sequence 0; otherwise the first element is 1 and each following
        /// pair takes 2, 3 and so on.
        /// </summary>
        private IEnumerable<AIXMFeatureContainer> CollapseElements(IEnumerable<XElement> elements)
        {
            List<AIXMFeatureContainer> features = new List<AIXMFeatureContainer>();

            if (elements.Count() == 1)
            {
                features.Add(CreateFeature(elements.First(), 0));
                return features;
            }

            //First element has no associated operation!
            features.Add(CreateFeature(elements.First(), 1));

            // Always true once past the single-element case, since an empty list already threw in
            // First above.
            if (elements.Count() > 1)
            {
                features.AddRange(PairUpElements(elements.Skip(1), 2));
            }

            return features;
        }

        /// <summary>
        /// Consumes the list two at a time as airspace then operation, e.g. [A, INTER, B, UNION]
        /// yields INTER/A at sequence n and UNION/B at n+1; an odd count throws.
        /// </summary>
        private List<AIXMFeatureContainer> PairUpElements(IEnumerable<XElement> enumerable, int sequence)
        {
            if (enumerable.Count() == 0)
                return new List<AIXMFeatureContainer>();

            if (enumerable.Count() == 1)
                throw new InvalidOperationException("Derived geometry sequence missing either an operation or airspace.");

            XElement operation = enumerable.Skip(1).First();
            XElement airspace = enumerable.First();
            List<AIXMFeatureContainer> list = PairUpElements(enumerable.Skip(2), sequence + 1);
            // The feature is built from the operation element with the airspace as its operation
            // argument, and inserted first to keep sequence order.
            list.Insert(0, CreateFeature(operation, sequence, airspace));
            return list;
        }

        /// <summary>
        /// For every element in the derived geometry construct we create seperate features.
        /// TO do that we need to transform the XNode into an XElement.
        /// Also we are interested only in Airspaces(AseUid), Operations(Opr), Base(AseUidBase), and SameExtent(AseUidSameExtent)
        /// </summary>        
        private XElement GetNodeAsElement(XNode node)
        {
            // Only the four named element types pass; text nodes and all other elements are
            // dropped.
            XElement element = node as XElement;
            if (element == null)
                return null;

            string n = element.Name.LocalName;
            if (n == _c_sameExtentName || n == _c_baseName || n == _c_componentName || n == _c_codeName)
                return element;

            return null;
        }

    }
}
