using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Writes a row of an attributed relationship table for each element of the given name in a
    /// feature of the source table: the source key holds the feature's GFID, the destination key
    /// the GFID of the feature the element refers to; with mappings, the element's own values
    /// fill the row's attributes. The rows carry the feature's client key; in an update, a delete
    /// marker before them removes the rows an earlier run wrote for the feature.
    /// </summary>
    internal class AIXM51AttribteRelationshipOverride : IAIXMLogicOverride
    {
        private const string _c_gfid = "gfid";
        private const string _embeddedDeleteMarker = "embedded_delete";

        private readonly AIXM51RelationshipOverride _relationshipOverride;
        private readonly string _elementName;
        private readonly string _sourceTableName;
        private readonly string _sourceID;
        private readonly string _destinationID;
        private readonly string _destinationTableName;
        private readonly AIXMMappings _mappings;

        public AIXM51AttribteRelationshipOverride(AIXM51RelationshipOverride relationshipOverride, string elementName, string sourceTableName, string sourceID, string destinationID, string destinationTableName, AIXMMappings mappings)
        {
            _relationshipOverride = relationshipOverride;
            _elementName = elementName.ToLower();
            _sourceTableName = sourceTableName;
            _sourceID = sourceID.ToLower();
            _destinationID = destinationID.ToLower();
            _destinationTableName = destinationTableName;
            _mappings = mappings;
        }

        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            List<AIXMFeatureContainer> rows = new List<AIXMFeatureContainer>();
            if (feature.FeatureXML == null || feature.TableName.ToLower() != _sourceTableName.ToLower() || !feature.FieldData.ContainsKey(_c_gfid))
                return rows;

            foreach (XElement element in feature.FeatureXML.Descendants().Where(o => o.Name.LocalName.ToLower() == _elementName).ToList())
            {
                XAttribute href = element.DescendantsAndSelf().Attributes().FirstOrDefault(a => a.Name.LocalName.ToLower() == "href");
                if (href == null)
                    continue;

                AIXMFeatureContainer row = new AIXMFeatureContainer(element, _destinationTableName, feature.Update, feature.Source, feature.UID + ":" + href.Value, _elementName);
                if (_mappings != null)
                {
                    _mappings.ParseFeatureFields(row, element, "");
                }
                row.FieldData["clientkey_id"] = feature.UID;
                row.FieldData[_sourceID] = feature.FieldData[_c_gfid];
                row.FieldData[_destinationID] = _relationshipOverride.GetGfid(href.Value.Replace("urn:uuid:", "").Replace("#uuid.", ""));
                rows.Add(row);
            }
            if (feature.Update == UpdateType.Update)
                rows.Insert(0, new AIXMFeatureContainer(new XElement("placeholder"), _destinationTableName, feature.Update, feature.Source, feature.UID, _embeddedDeleteMarker));
            return rows;
        }

        public List<AIXMFeatureContainer> FlushRemaining()
        {
            return new List<AIXMFeatureContainer>();
        }
    }
}
