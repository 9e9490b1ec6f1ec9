using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Translates stored coded values back to their domain names on export, for the feature row and
    /// each supplemental row.
    /// </summary>
    internal class AIXM51ExportDomainTranslationLogic : IAIXMExportLogic
    {
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> _tablemappings;
        private readonly List<string> _errors;
        public AIXM51ExportDomainTranslationLogic(Dictionary<string, Dictionary<string, AIXMFieldDomain>> tableValues, List<string> errors)
        {
            _errors = errors;
            _tablemappings = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            //Covert Name ==> Value to Value ==> Name
            foreach (var kv in tableValues)
                _tablemappings.Add(kv.Key, GetMapping(kv.Value));
        }

        /// <summary>
        /// Inverts each field domain from name to value into value to name. If two names share one
        /// value, the last one wins.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> GetMapping(Dictionary<string, AIXMFieldDomain> values)
        {
            Dictionary<string, Dictionary<string, string>> toReturn = new Dictionary<string, Dictionary<string, string>>();
            foreach (KeyValuePair<string, AIXMFieldDomain> kv in values)
            {
                toReturn[kv.Key] = new Dictionary<string, string>();
                foreach (var kv2 in kv.Value.Domain)
                {
                    toReturn[kv.Key][kv2.Value] = kv2.Key;
                }
            }
            return toReturn;
        }

        public AIXMExportFeature ProcessFeature(AIXMExportFeature feature, IRow row, AIXMExportFeatureSupplement supplement)
        {
            ReplaceDomainValues(feature.Data, feature.TableName);
            foreach (Dictionary<string, string> supplementalTable in supplement.Data)
            {
                ReplaceDomainValues(supplementalTable, feature.TableName);
            }
            return feature;
        }

        //This takes in a lookup where {key = [tablename.]fieldName, value = domainValue} and changes the value to domainName (if the field name & value pair is a aixm/repo domain)
        private void ReplaceDomainValues(Dictionary<string, string> values, string tableName)
        {
            List<KeyValuePair<string, string>> replacementPairs = new List<KeyValuePair<string, string>>();
            foreach (var kv in values)
            {
                string sTableName;
                string fieldName = ExtractField(kv.Key, out sTableName);
                //if parent table name is at index 0 when splitting on '.', then there is no tableName included
                // The domain tables are keyed in lower case, as the JSON loader stores them.
                sTableName = (string.IsNullOrEmpty(sTableName) ? tableName : sTableName).ToLower();
                if (_tablemappings.ContainsKey(sTableName))
                {
                    Dictionary<string, Dictionary<string, string>> map = _tablemappings[sTableName];
                    if (map.ContainsKey(fieldName))
                    {
                        // The lookup uses the lower-cased stored value, so map keys are expected
                        // to be lower case. The name that matches is written in upper case.
                        if (map[fieldName].ContainsKey(kv.Value.ToLower()))
                            replacementPairs.Add(new KeyValuePair<string, string>(kv.Key, map[fieldName][kv.Value.ToLower()].ToUpper()));
                    }
                }
            }
            // Replacements are collected first and applied afterwards, because assigning to the
            // dictionary while enumerating it would throw.
            foreach (var pair in replacementPairs)
                values[pair.Key] = pair.Value;
        }

        //For a given fieldname, return the field name and parent featureclass name (if it has one exlcuding the "DBO.")
        private string ExtractField(string field, out string sTableName)
        {
            sTableName = "";
            string[] tokens = field.Split('.');
            if (tokens.Length > 1)
            {
                // Uses the second-to-last token, so "dbo.Runway.width" gives table "Runway" and
                // field "width", and any owner prefix is dropped.
                sTableName = tokens[tokens.Length - 2];
            }
            return tokens.Last();
        }
    }
}
