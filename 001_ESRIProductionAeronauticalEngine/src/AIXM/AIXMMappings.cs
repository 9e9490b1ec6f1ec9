using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The table and field mappings of a message kind: which table an element is written to, and
    /// which field each value of the element goes into. Both files are JSON objects:
    /// the table file maps element names to table names, the field file maps table names to
    /// objects of value paths to field names. A value path is the chain of element names below
    /// the feature element joined with '.', and an attribute is named by "@" after its element's
    /// path (e.g. "aseuid.codeid", "valdistverupper@uom").
    /// </summary>
    internal class AIXMMappings
    {
        private const string _c_clientKey = "clientkey_id";
        private const char _pathSeparator = '.';
        private const char _attributeMarker = '@';

        /// <summary>
        /// Lower-cased element name to table name.
        /// </summary>
        public Dictionary<string, string> TableMappings { get; private set; }

        /// <summary>
        /// Lower-cased table name to its field mapping (lower-cased value path to lower-cased field name).
        /// </summary>
        public Dictionary<string, AIXMFieldMapping> FieldMappings { get; private set; }

        public AIXMMappings(string tableJson, string fieldJson)
        {
            TableMappings = new JsonLoader<string, string>(tableJson,
                (name, table) => new KeyValuePair<string, string>(name.ToLower(), table)).Values;
            FieldMappings = new JsonLoader<AIXMFieldMapping, Dictionary<string, object>>(fieldJson,
                (table, fields) => new KeyValuePair<string, AIXMFieldMapping>(table.ToLower(),
                    new AIXMFieldMapping(table, fields.ToDictionary(o => o.Key.ToLower(), o => System.Convert.ToString(o.Value).ToLower())))).Values;
        }

        /// <summary>
        /// Reads the values of the element (the feature's own XML when null) into the feature's
        /// field data through the field mapping of the feature's table. A value met twice for one
        /// field is kept in DuplicateFieldValues; a value whose path has no mapping is an error
        /// of the feature.
        /// </summary>
        public void ParseFeatureFields(AIXMFeatureContainer feature, XElement element, string prefix)
        {
            XElement root = element ?? feature.FeatureXML;
            if (root == null)
                return;

            if (!feature.FieldData.ContainsKey(_c_clientKey) && !string.IsNullOrEmpty(feature.UID))
            {
                feature.FieldData[_c_clientKey] = feature.UID;
            }

            AIXMFieldMapping mapping;
            if (!FieldMappings.TryGetValue(feature.TableName.ToLower(), out mapping))
            {
                feature.Errors.Add("No field mapping for table " + feature.TableName);
                return;
            }

            foreach (XElement child in root.Elements())
            {
                ParseElement(feature, mapping, child, string.IsNullOrEmpty(prefix) ? "" : prefix.ToLower() + _pathSeparator);
            }
        }

        private void ParseElement(AIXMFeatureContainer feature, AIXMFieldMapping mapping, XElement element, string parentPath)
        {
            string path = parentPath + element.Name.LocalName.ToLower();

            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration)
                    continue;
                string field;
                if (mapping.Fields.TryGetValue(path + _attributeMarker + attribute.Name.LocalName.ToLower(), out field))
                {
                    SetValue(feature, field, attribute.Value);
                }
            }

            if (element.HasElements)
            {
                foreach (XElement child in element.Elements())
                {
                    ParseElement(feature, mapping, child, path + _pathSeparator);
                }
                return;
            }

            string value = element.Value.Trim();
            if (value.Length == 0)
                return;

            string fieldName;
            if (mapping.Fields.TryGetValue(path, out fieldName))
            {
                SetValue(feature, fieldName, value);
            }
            else
            {
                feature.Errors.Add(string.Format("No field mapping for {0} in table {1}", path, feature.TableName));
            }
        }

        private void SetValue(AIXMFeatureContainer feature, string fieldName, string value)
        {
            if (string.IsNullOrEmpty(fieldName))
                return;

            if (feature.FieldData.ContainsKey(fieldName))
            {
                if (!feature.DuplicateFieldValues.ContainsKey(fieldName))
                {
                    feature.DuplicateFieldValues[fieldName] = new List<string>();
                }
                feature.DuplicateFieldValues[fieldName].Add(value);
            }
            else
            {
                feature.FieldData[fieldName] = value;
            }
        }
    }
}
