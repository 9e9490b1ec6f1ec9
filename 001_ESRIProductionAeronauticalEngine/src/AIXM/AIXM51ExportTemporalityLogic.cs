/*
 * Stamps each exported feature with its temporality type, three event ids, and valid-from and
 * feature-from times in ISO 8601 round-trip form. The export type decides the times: a snapshot
 * uses the moment this object was built, while any other type keeps a feature's own non-empty
 * dates and falls back to the from time.
 */
using System;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    internal class AIXM51ExportTemporalityLogic : IAIXMExportLogic
    {
        private const string _c_temporalityTemplateName = "temporality_type";
        private string _exportType;
        private DateTime _fromTime;
        private DateTime _toTime;
        private readonly DateTime _currentTime;

        private const string _c_validFrom = "validfrom_date";
        private const string _c_featureFrom = "featurefrom_date";

        public AIXM51ExportTemporalityLogic(string exportType, DateTime from, DateTime to)
        {
            _exportType = exportType;
            _fromTime = from.ToUniversalTime();
            _toTime = to.ToUniversalTime();
            // The current time is taken once, so every feature in one export gets the same
            // snapshot timestamp.
            _currentTime = DateTime.Now.ToUniversalTime();
        }

        public AIXMExportFeature ProcessFeature(AIXMExportFeature feature, IRow row, AIXMExportFeatureSupplement supplement)
        {
            // The export type is stored upper-cased; each event id appends its digit to the OID,
            // so OID 42 gives id_420, id_421 and id_422.
            feature.Data[_c_temporalityTemplateName] = _exportType.ToUpper();
            //For XLinking, these need to be consistent across the all tables.
            feature.Data["event_id0"] = string.Format("id_{0}0", row.OID);
            feature.Data["event_id1"] = string.Format("id_{0}1", row.OID);
            feature.Data["event_id2"] = string.Format("id_{0}2", row.OID);

            switch (_exportType.ToLower())
            {
                case "snapshot":
                    // A snapshot overwrites any dates already present in the feature.
                    feature.Data[_c_validFrom] = _currentTime.ToString("o");
                    feature.Data[_c_featureFrom] = _currentTime.ToString("o");
                    feature.Data["indeterminate_position"] = "unknown";
                    break;
                case "permdelta":
                    // For permdelta and any other type, existing non-empty values survive; only
                    // missing or empty ones take the from time, which is already converted to UTC.
                    feature.Data[_c_validFrom] = NullOrNot(feature, _c_validFrom, _fromTime.ToString("o"));
                    feature.Data[_c_featureFrom] = NullOrNot(feature, _c_featureFrom, _fromTime.ToString("o"));
                    feature.Data["indeterminate_position"] = "unknown";
                    break;
                default: //Just in case
                    feature.Data[_c_validFrom] = NullOrNot(feature, _c_validFrom, _fromTime.ToString("o"));
                    feature.Data[_c_featureFrom] = NullOrNot(feature, _c_featureFrom, _fromTime.ToString("o"));
                    feature.Data["indeterminate_position"] = "unknown";
                    break;
            }
            return feature;
        }

        private string NullOrNot(AIXMExportFeature feature, string field, string replacementValue)
        {
            // A key that is absent, or that maps to null or an empty string, counts as missing.
            return feature.Data.ContainsKey(field) && !string.IsNullOrEmpty(feature.Data[field]) ? feature.Data[field] : replacementValue;
        }
    }
}
