/*
 * Maps the field values of an AIXM feature container through per-table lookups loaded from a JSON
 * file. The lookups are keyed by lowercased table name, then by field name, then by source value.
 * A matched value is replaced in place. A mapped value that contains a colon is a "field:value"
 * redirect, written to another field after subtype_code and DuplicateFieldValues are filled. The
 * feature is edited in place and no extra features are ever returned.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

using ESRI.Production.Aeronautical.Engine.AIXM;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    internal class AIXMDomainOverride : IAIXMLogicOverride
    {
        /// <summary>
        /// Table name to field name to domain, all lowercased by JsonBuilder, so lookups lowercase
        /// the feature's names first.
        /// </summary>
        Dictionary<string, Dictionary<string, AIXMFieldDomain>> _domainOverrides;
        const string _c_subtypeField = "subtype_code";

        /// <summary>
        /// A colon in a mapped value marks it as a redirect.
        /// </summary>
        readonly char[] _splitValue = new char[] { ':' };

        /// <summary>
        /// Construct domain overrides from the domain file
        /// </summary>
        public AIXMDomainOverride(string domainCSVPath)
        {
            // JsonBuilder turns each named entry of field-to-value maps into a lowercased table
            // entry of AIXMFieldDomain objects.
            JsonLoader<Dictionary<string, AIXMFieldDomain>, Dictionary<string, Dictionary<string, string>>> tables = new JsonLoader<Dictionary<string, AIXMFieldDomain>, Dictionary<string, Dictionary<string, string>>>(domainCSVPath, JsonBuilder);
            _domainOverrides = tables.Values;
        }

        /// <summary>
        /// Apply overrides to input AIXM field
        /// </summary>
        /// <param name="feature">AIXM Feature Container</param>
        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            if (_domainOverrides.ContainsKey(feature.TableName.ToLower()))
            {
                Dictionary<string, AIXMFieldDomain> fieldMap = _domainOverrides[feature.TableName.ToLower()];
                List<string> values = new List<string>();
                List<string> fromLocations = new List<string>();

                // The keys are copied with ToList because the loop writes back into FieldData,
                // which would otherwise break the key enumeration.
                foreach (string key in feature.FieldData.Keys.ToList())
                {
                    string field = key.ToLower();
                    string serverValue = feature.FieldData[key].ToLower();
                    if (fieldMap.ContainsKey(field))
                    {
                        if (fieldMap[field].Domain.ContainsKey(serverValue))
                        {
                            // Example: if this field's domain maps "x" to "other_field:5", the
                            // pair is collected here. After the loop, other_field becomes "5" and
                            // this field is removed. A mapping of "x" to "5" is written in place
                            // instead.
                            if (RedirectCheck(fieldMap[field].Domain[serverValue]))
                            {
                                //Feature will be recorded in the source data as one location, but can be deposited in the incorrect featutre
                                values.Add(fieldMap[field].Domain[serverValue]);
                                fromLocations.Add(field);
                            }
                            else
                            {
                                feature.FieldData[key] = fieldMap[field].Domain[serverValue];
                            }
                        }
                    }
                }
                PopulateSubtype(fieldMap, feature);
                PopulateDuplicateValues(fieldMap, feature);

                // Redirects are written before the source fields are removed, so a redirect that
                // targets one of those source fields does not survive.
                foreach (string redirect in values)
                {
                    RedirectValue(feature, redirect);
                }

                foreach (string removedKey in fromLocations)
                {
                    feature.FieldData.Remove(removedKey);
                }
            }
            // Always empty, because this override only edits the feature it is given.
            return new List<AIXMFeatureContainer>();
        }

        private void PopulateDuplicateValues(Dictionary<string, AIXMFieldDomain> fieldMap, AIXMFeatureContainer feature)
        {
            foreach (string duplicateSchemaKey in feature.DuplicateFieldValues.Keys)
            {
                string schemaKey = duplicateSchemaKey.ToLower();
                List<string> setValues = new List<string>();
                foreach (string duplicateSchemaValue in feature.DuplicateFieldValues[duplicateSchemaKey])
                {
                    string schemaValue = duplicateSchemaValue.ToLower();
                    if (fieldMap.ContainsKey(schemaKey))
                    {
                        if (fieldMap[schemaKey].Domain.ContainsKey(schemaValue))
                        {
                            setValues.Add(fieldMap[schemaKey].Domain[schemaValue]);
                        }
                    }

                    //backpopulate "other" based on 'purpose'
                    if (schemaValue == "other")
                    {
                        setValues.Add("Other");
                    }
                }
                // Mapped values are gathered first and appended after the inner loop, because
                // adding to a list while enumerating it throws. The original values stay in the
                // list.
                feature.DuplicateFieldValues[duplicateSchemaKey].AddRange(setValues);
            }
        }

        private void RedirectValue(AIXMFeatureContainer feature, string data_lower)
        {
            // With "a:b:c" the field is "a" and the value is "c", and the middle part is dropped.
            string[] vals = data_lower.Split(_splitValue);
            string field = vals.FirstOrDefault();
            string value = vals.LastOrDefault();
            if (!String.IsNullOrEmpty(field) && !String.IsNullOrEmpty(value))
            {
                feature.FieldData[field] = value;
            }
        }

        private bool RedirectCheck(string value)
        {
            return value.Contains(_splitValue[0]);
        }

        private void PopulateSubtype(Dictionary<string, AIXMFieldDomain> fieldMap, AIXMFeatureContainer feature)
        {
            string elementName = feature.ElementName.ToLower();
            // The lookup key in the subtype_code domain is the element name, not a field value.
            if (fieldMap.ContainsKey(_c_subtypeField) && fieldMap[_c_subtypeField].Domain.ContainsKey(elementName))
            {
                feature.FieldData[_c_subtypeField] = fieldMap[_c_subtypeField].Domain[elementName];
            }
        }

        private KeyValuePair<string, Dictionary<string, AIXMFieldDomain>> JsonBuilder(string name, Dictionary<string, Dictionary<string, string>> values)
        {
            Dictionary<string, AIXMFieldDomain> domains = new Dictionary<string, AIXMFieldDomain>();
            foreach (KeyValuePair<string, Dictionary<string, string>> kv in values)
            {
                domains.Add(kv.Key.ToLower(), new AIXMFieldDomain(name.ToLower(), kv.Key.ToLower(), kv.Value));
            }
            return new KeyValuePair<string, Dictionary<string, AIXMFieldDomain>>(name.ToLower(), domains);
        }

        public List<AIXMFeatureContainer> FlushRemaining()
        {
            return new List<AIXMFeatureContainer>();
        }
    }
}
