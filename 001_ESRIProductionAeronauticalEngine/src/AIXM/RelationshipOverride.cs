using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Gives every feature its GFID, one per UID, and fills the foreign key fields of a table from
    /// the UIDs of the features it refers to. The JSON file maps a table name to the reference
    /// elements of its features and the key field each one fills, e.g.
    /// { "runway": { "ahpuid": "airportheliport_id" } }; a reference element named otherwise than
    /// the UID element of the feature it refers to names that after a colon, e.g.
    /// { "designatedpoint": { "ahpuidassoc": "airportheliport_id:AhpUid" } }. In an update, the
    /// GFIDs of the rows already stored are kept for their client keys.
    /// </summary>
    internal class RelationshipOverride : IAIXMLogicOverride, IAIXMLogicPrePopulate
    {
        protected const string _c_gfid = "gfid";

        private readonly Dictionary<string, Dictionary<string, string>> _relationships;
        private readonly Dictionary<string, string> _gfids = new Dictionary<string, string>();

        public RelationshipOverride(string relationshipJson)
        {
            _relationships = new JsonLoader<Dictionary<string, string>, Dictionary<string, string>>(relationshipJson,
                (table, keys) => new KeyValuePair<string, Dictionary<string, string>>(table.ToLower(),
                    keys.ToDictionary(k => k.Key.ToLower(), k => k.Value))).Values;
        }

        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            if (!feature.FieldData.ContainsKey(_c_gfid) && !string.IsNullOrEmpty(feature.UID))
            {
                feature.FieldData[_c_gfid] = GetGfid(feature.UID);
            }

            Dictionary<string, string> keys;
            if (feature.FeatureXML != null && _relationships.TryGetValue(feature.TableName.ToLower(), out keys))
            {
                foreach (XElement reference in feature.FeatureXML.Descendants())
                {
                    string keyField;
                    if (keys.TryGetValue(reference.Name.LocalName.ToLower(), out keyField))
                    {
                        string[] keyParts = keyField.Split(':');
                        keyField = keyParts[0].ToLower();
                        string referencedKey = GetReferencedKey(reference, keyParts.Length > 1 ? keyParts[1] : reference.Name.LocalName);
                        if (!string.IsNullOrEmpty(referencedKey) && referencedKey != feature.UID)
                        {
                            feature.FieldData[keyField] = GetGfid(referencedKey);
                        }
                    }
                }
            }
            return new List<AIXMFeatureContainer>();
        }

        public List<AIXMFeatureContainer> FlushRemaining()
        {
            return new List<AIXMFeatureContainer>();
        }

        public void PrePopulate(string tableName, List<AIXM45PreExistingFeature> tableValues)
        {
            foreach (AIXM45PreExistingFeature existing in tableValues)
            {
                if (!string.IsNullOrEmpty(existing.ClientKey) && !string.IsNullOrEmpty(existing.GFID))
                {
                    _gfids[existing.ClientKey] = existing.GFID;
                }
            }
        }

        /// <summary>
        /// The GFID of the feature with the given key (UID or client key); a key met for the first
        /// time gets a new one.
        /// </summary>
        public string GetGfid(string key)
        {
            string gfid;
            if (!_gfids.TryGetValue(key, out gfid))
            {
                gfid = NewGfid(key);
                _gfids[key] = gfid;
            }
            return gfid;
        }

        /// <summary>
        /// The key of the feature a reference element names: its element name and text values, as
        /// the UID of the referenced feature is made.
        /// </summary>
        protected virtual string GetReferencedKey(XElement reference, string uidElementName)
        {
            List<string> tokens = new List<string>() { uidElementName };
            tokens.AddRange(reference.DescendantNodes().OfType<XText>().Select(t => t.Value));
            return string.Join(":", tokens.ToArray());
        }

        protected virtual string NewGfid(string key)
        {
            return Guid.NewGuid().ToString("B").ToUpper();
        }
    }
}
