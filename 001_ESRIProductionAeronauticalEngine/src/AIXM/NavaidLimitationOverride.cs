using ESRI.ArcGIS.esriSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    internal class NavaidLimitationOverride : IAIXMLogicOverride, IAIXMLogicPrePopulate, IAIXMNaturalKeyValidator
    {
        private Dictionary<string, string> _navaidIds = new Dictionary<string, string>(); //gfid = guid
        private Dictionary<string, NavUsageLimitRelationship> _limitationIDs = new Dictionary<string, NavUsageLimitRelationship>(); //gfid = {uid, limitation type, remarks}
        private string _lastSource = "";
        private HashSet<string> _oldClientKeys = new HashSet<string>();
        private readonly AIXMMappings _mappings;
        private const string _c_navUsageLimitName = "NavUsageLimit";
        private const string _c_navaidId = "navaid_id";
        private const string _c_navaidLimitiationId = "navaidlimitation_id";
        private const string _c_navaidTable = "navaidcomponent";
        private const string _c_limitationTable = "navaidlimitation";
        private const string _c_gfidField = "gfid";

        private const string _embeddedDeleteMarker = "embedded_delete";

        private const string _c_remarkField = "remarks_txt";
        private const string _c_limitationTypeField = "limitationtype_code";

        private const string _codeTypeElement = "codeType";
        private const string _remarkElement = "txtRmk";
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="mappings"></param>
        public NavaidLimitationOverride(AIXMMappings mappings)
        {
            _mappings = mappings;
        }

        /// <summary>
        /// this special method converts from one very complexly nested node in navaid to many nodes at one below - as per TFS 15002
        /// </summary>
        /// <param name="feature"></param>
        /// <returns></returns>
        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            var retVal = new List<AIXMFeatureContainer>();

            // Both checks run on every feature, so one call can record a limitation and a
            // component, though a table name can only match one.
            if (feature.TableName.ToLower() == _c_limitationTable) //navaid limitation goes to navusagelimit
            {
                var navaidUid = GetNavaidUid(feature); //not avail unit i.e. vor, ndb, 
                _lastSource = feature.Source;
                //for each element make a table element node
                var axElements = feature.FeatureXML.DescendantsAndSelf().Where(o => o.Name.LocalName.ToLower() == "usagelimit").ToList();
                var limitType = GetLimitType(feature.FeatureXML);

                // A New feature skips the first usagelimit match, which is the feature's own node
                // when it is itself a usagelimit element, since that record keeps its own gfid and
                // is linked below; a Changed feature re-emits every match as new because the old
                // record is turned into a delete.
                int startIndex = (feature.Update == UpdateType.Changed ? 0 : 1); //if this is changed, include all elements cause usagelimit will be deleted
                for (int i = startIndex; i < axElements.Count; i++)
                {
                    var element = axElements[i];
                    var item = new AIXMFeatureContainer(element, feature.TableName, UpdateType.New, feature.Source, null, null);
                    _mappings.ParseFeatureFields(item, null, ""); //record should parse fine
                    item.FieldData[_c_gfidField] = NewGuid();
                    // Each split record is keyed by its freshly generated gfid, so FlushRemaining
                    // can later emit one NavUsageLimit link per record without parsing the gfid
                    // back out of the XML.
                    _limitationIDs[item.FieldData[_c_gfidField]] = new NavUsageLimitRelationship(navaidUid, limitType, GetRemarks(element)); //if try to parse the gfid works, but this is more general
                    retVal.Add(item);
                }

                // Changed and Withdrawn features are rewritten as embedded deletes of the old
                // record, keyed by the old client key when one is present; the old key is
                // remembered so ValidKey accepts it.
                if (feature.Update == UpdateType.Changed || feature.Update == UpdateType.Withdrawn)
                {
                    _oldClientKeys.Add(feature.OldClientKey);
                    feature.ElementName = _embeddedDeleteMarker; //convert to a delete
                    feature.UID = !string.IsNullOrEmpty(feature.OldClientKey) ? feature.OldClientKey : feature.UID;
                }
                else
                    _limitationIDs[feature.FieldData[_c_gfidField]] = new NavUsageLimitRelationship(navaidUid, limitType, GetRemarks(feature.FeatureXML));
            }

            if (feature.TableName.ToLower() == _c_navaidTable) //navaid component - need to keep track of these for later insertion
            {
                // Components seen in this run are recorded by UID so limitations read earlier or
                // later in the file can still be linked at flush time.
                _navaidIds[feature.UID] = feature.FieldData[_c_gfidField];
            }

            return retVal;
        }

        private string GetRemarks(XElement oUsageElement)
        {
            var remark = oUsageElement.Descendants(_remarkElement).FirstOrDefault();
            return remark == null ? "" : remark.Value; ;
        }

        private string GetLimitType(XElement oUsageElement)
        {
            var remark = oUsageElement.Descendants(_codeTypeElement).FirstOrDefault();
            return remark == null ? "" : remark.Value; ;
        }

        private string NewGuid()
        {
            IUID uid = new UIDClass();
            uid.Generate();
            return uid.Value.ToString();
        }

        //draws from ExtractValue independent of schema or app
        //the last node should look like <UNIQUE_IDENTIFIER_TYPE_PAIR> <UNIQUE_IDENTIFIER_FEATURE_TYPE_PAIR>ILS:ILS_UNIQUE_IDENTIFIER:ARP:DLH:LAT AT LON</UNIQUE_IDENTIFIER_FEATURE_TYPE_PAIR> <UNIQUE_IDENTIFIER>22.562:3.258</UNIQUE_IDENTIFIER> </UNIQUE_IDENTIFIER_TYPE_PAIR>
        //because generically it works, it allows them to change things as they see fit (though they can't change the structure)
        //this returns ILS:ILS_UNIQUE_IDENTIFIER:ARP:DLH:LAT AT LON:22.562:3.258
        //this code returns duplicates from the consolidated unique identifier - but those are created in another overrider, that's fine.
        private string ConstructUID(XElement element)
        {
            List<string> values = new List<string>();
            values.Add(element.Name.LocalName);

            foreach (var node in element.DescendantNodes()) //only check nodes that go deeper (all real elements end with UID so these are only the _UID_TYPE_PAIR elements (ones to be filtered), plus the actual UID we're looking for)
            {
                if (node is XText)
                    values.Add((node as XText).Value);
            }
            return string.Join(":", values.ToArray());
        }

        private string GetNavaidUid(AIXMFeatureContainer feature)
        {
            foreach (var childElement in feature.FeatureXML.Descendants())
            {
                // The first descendant whose name ends in "uid" but does not start with this
                // feature's own element name is taken as the navaid reference; an empty string is
                // returned when none matches, and that never links in FlushRemaining.
                if (childElement.Name.LocalName.ToLower().EndsWith("uid"))
                {
                    if (childElement.Name.LocalName.ToLower().StartsWith(feature.ElementName))
                        continue;
                    else
                    {
                        return ConstructUID(childElement);
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Called once all features are read: only limitations whose navaid UID matches a component
        /// seen in this run or prepopulated are emitted, and the rest are dropped without notice.
        /// </summary>
        public List<AIXMFeatureContainer> FlushRemaining()
        {
            var retVal = new List<AIXMFeatureContainer>();

            foreach (var limitLookup in _limitationIDs)
            {
                if (_navaidIds.ContainsKey(limitLookup.Value.UID)) //only insert if the navaid id exists
                {
                    // The link rows carry no geometry or XML of their own, so a blank element
                    // stands in and the source of the last limitation processed is reused.
                    var item = new AIXMFeatureContainer(new XElement("blank"), _c_navUsageLimitName, UpdateType.Snapshot, _lastSource, null, null);
                    item.FieldData[_c_navaidId] = _navaidIds[limitLookup.Value.UID];
                    item.FieldData[_c_navaidLimitiationId] = limitLookup.Key;
                    item.FieldData[_c_limitationTypeField] = limitLookup.Value.LimitationType; //TFS 15002 - and still happening in CG AIX_5.1.1_Baseline with Minimums
                    item.FieldData[_c_remarkField] = limitLookup.Value.Remarks; //TFS 15002 - and still happening in CG AIX_5.1.1_Baseline with Minimums
                    retVal.Add(item);
                }
            }

            return retVal;
        }

        public void PrePopulate(string tableName, List<AIXM45PreExistingFeature> tableValues)
        {
            // Existing components are seeded by client key so limitations can link to navaids
            // already in the database, not only to those in the current file.
            if (tableName.ToLower() == _c_navaidTable)
            {
                foreach (var id in tableValues)
                {
                    _navaidIds[id.ClientKey] = id.GFID;
                }
            }
        }

        public bool ValidKey(AIXMFeatureContainer feature)
        {
            // For limitation features only, the natural key is accepted just when it is one of the
            // old client keys recorded during ApplyOverride, so only the rewritten deletes pass.
            if (feature.TableName.ToLower() == _c_limitationTable) //historically navaid limitation has failed natural key check, because it was inserted with a NaN clientkey (hence the update/insert check), this resolves that
                return _oldClientKeys.Contains(feature.OldClientKey); //maybe a bit hacky in terms of duplicate keys
            else
                return true;
        }
    }
}
