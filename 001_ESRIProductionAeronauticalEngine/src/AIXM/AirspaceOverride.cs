using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// This class handles overrides for airspaces in the AIXM 4.5 schema. Mainly it uses element
    /// uid's to merge airspace geometry elements. The three main types are:
    /// <list type="bullet">
    /// <item><term>Airspace/Geoborder</term> - These two are linked by processing the <code>&lt;Ase&gt;</code> 
    /// and the <code>&lt;Gbr&gt;</code> elements and finding geoborders whose uids match those in the airspace elements</item>
    /// <item><term>AirCorridor</term> - The airspace UID is used for airspaces
    /// and the AseUid element is used for air corridors.</item> 
    /// <item><term>Airspace Borders</term> - The airspace UID is used for airspaces
    /// and the AseUid element is used for airspace borders.</item>
    /// </list>    
    /// </summary>
    internal class AirspaceOverride : IAIXMLogicOverride, IAIXMLogicPrePopulate
    {
        #region Constants
        private const string _airspaceTableName = "airspace";
        private const string _geoborderTableName = "geoborder";
        private const string _geoborderUIDElement = "GbrUid";
        private const string _airspaceUIDElement = "AseUid";
        private const string _airCorridorElement = "Acr";
        private const string _airspaceBorderElement = "Abd";
        private const string _airspaceElement = "Ase";
        private const string _airspaceDerivedField = "derived_code";
        #endregion

        #region Storage
        private Dictionary<string, AIXMFeatureContainer> _geoborders = new Dictionary<string, AIXMFeatureContainer>();
        private Dictionary<string, AIXMFeatureContainer> _aircorridors = new Dictionary<string, AIXMFeatureContainer>();
        private Dictionary<string, AIXMFeatureContainer> _airspaceborders = new Dictionary<string, AIXMFeatureContainer>();
        private Dictionary<string, AIXMFeatureContainer> _airspaces = new Dictionary<string, AIXMFeatureContainer>();
        private Dictionary<string, AIXM45PreExistingFeature> _existingAirspaces = new Dictionary<string, AIXM45PreExistingFeature>();
        #endregion

        /// <summary>
        /// Apply this override to the incoming feature
        /// </summary>
        /// <param name="feature">The feature containing the data</param>
        /// <returns>A list of modified features which will be written to the disk.</returns>
        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            List<AIXMFeatureContainer> result = new List<AIXMFeatureContainer>();
            string tablename = feature.TableName.ToLower();
            if (tablename == _airspaceTableName)
            {
                InsertFeature(feature);
            }
            else if (tablename == _geoborderTableName)
            {
                // Geoborders are keyed by the text of their GbrUid, the same key that borders
                // build from their own GbrUid references, so the two match. A later geoborder with
                // the same key replaces the earlier one.
                string key = ConstructUID(feature.FeatureXML.Descendants(_geoborderUIDElement).FirstOrDefault());
                // A copy is stored so that later merging into airspace XML leaves the geoborder
                // feature that is being written unchanged.
                _geoborders[key] = feature.GetCopy();
            }            
            // Each airspace-table or geoborder arrival retries every pending pairing, because
            // whichever piece arrives last completes the match.
            if (tablename == _airspaceTableName || tablename == _geoborderTableName)
                result.AddRange(UpdateDependents(feature));
            return result;
        }

        /// <summary>
        /// Check if the feature is an airspace, air corridor or airspace border and add it
        /// to the matching dictionary
        /// </summary>
        /// <param name="feature">The feature to insert</param>
        private void InsertFeature(AIXMFeatureContainer feature)
        {
            // The airspace table holds three element kinds; corridors and borders are keyed by the
            // airspace UID they reference, airspaces by their own UID.
            switch (feature.FeatureXML.Name.LocalName)
            {
                case _airCorridorElement:
                    UpdateDictionary(_aircorridors, feature, GetLinkedAirspaceUID(feature));
                    break;
                case _airspaceBorderElement:
                    UpdateDictionary(_airspaceborders, feature, GetLinkedAirspaceUID(feature));
                    break;
                case _airspaceElement:
                    if (feature.Update == UpdateType.New || feature.Update == UpdateType.Snapshot)
                    {
                        // New and snapshot airspaces are marked "0" here; any that reach flush
                        // without a merged corridor or border are remarked "1".
                        feature.FieldData[_airspaceDerivedField] = "0";
                    }
                    UpdateDictionary(_airspaces, feature, feature.UID);
                    break;
            }
        }

        /// <summary>
        /// Extract the airspace UID from the feature
        /// </summary>
        /// <param name="feature">The feature to extra the airspace UID from</param>
        /// <returns>The airspace UID</returns>
        private string GetLinkedAirspaceUID(AIXMFeatureContainer feature)
        {
            var ase = feature.FeatureXML.Descendants(_airspaceUIDElement).FirstOrDefault();
            return ConstructUID(ase);
        }

        /// <summary>
        /// Add the XML to the specified dictionary
        /// </summary>
        /// <param name="dic">The dictionary to add the key and value to</param>
        /// <param name="feature">The value to add, the feature containing the XML</param>
        /// <param name="airspaceUID">The key to use for the dictionary</param>
        private void UpdateDictionary(Dictionary<string, AIXMFeatureContainer> dic, AIXMFeatureContainer feature, string airspaceUID)
        {
            // Everything stored here is held back; only a successful merge or the flush releases
            // it. A repeated key replaces the earlier entry.
            feature.DelayWrite = true;
            dic[airspaceUID] = feature;
        }

        /// <summary>
        /// Check for new dependents of the current feature, i.e. if an airspace has been added and it 
        /// has an airspace border or corridor attached in the dictionaries. Merge the XML and copy the 
        /// extra attributes into the parent feature. Use the currentFeature to determine if the feature 
        /// to return has already been returned for writing. This is done to avoid double visits.
        /// </summary>
        /// <param name="currentFeature">The feature parsed</param>
        /// <returns>A list of features which will be written out again with merged XML.</returns>
        private List<AIXMFeatureContainer> UpdateDependents(AIXMFeatureContainer currentFeature)
        {
            var removalAirspaceKeys = new List<string>();
            var removalCorridorKeys = new List<string>();
            var removalBorderKeys = new List<string>();
            var result = new List<AIXMFeatureContainer>();
            
            foreach (var airspace in _airspaces.Values)
            {
                // Check for geoborder / airspace
                if (_airspaceborders.ContainsKey(airspace.UID))
                {
                    // A border whose geoborders have not all arrived is skipped, so the airspace
                    // stays held until a later call can complete it.
                    if (PendingGeoborder(_airspaceborders[airspace.UID])) continue;
                    var border = MergeBorder(airspace, _airspaceborders[airspace.UID]);
                    // The feature being processed is left out because the caller already writes
                    // it, which avoids returning it twice.
                    if (border != currentFeature) result.Add(border);
                    removalAirspaceKeys.Add(airspace.UID);
                    removalBorderKeys.Add(airspace.UID);
                }
                // Check for corridor / airspace
                else if (_aircorridors.ContainsKey(airspace.UID))
                {
                    var corridor = MergeCorridor(airspace, _aircorridors[airspace.UID]);
                    if (corridor != currentFeature) result.Add(corridor);
                    removalAirspaceKeys.Add(airspace.UID);
                    removalCorridorKeys.Add(airspace.UID);
                }
            }
            // Remove references to objects now that they have been added to their parent
            RemoveEntries(_airspaces, removalAirspaceKeys);
            RemoveEntries(_aircorridors, removalCorridorKeys);
            RemoveEntries(_airspaceborders, removalBorderKeys);
            // Return the objects to be written to the output file
            return result;
        }

        /// <summary>
        /// Add the geoborders of the border to the airspace XML element then set the 
        /// attributes of the airspace and return the reference to the airspace
        /// </summary>
        /// <param name="airspace">The feature to add the XML to</param>
        /// <param name="border">The border which contains the XML to add</param>
        /// <returns>The airspace with new borer XML attached</returns>
        private AIXMFeatureContainer MergeBorder(AIXMFeatureContainer airspace, AIXMFeatureContainer border)
        {
            MergeGeoborders(border);
            // The border's XML and fields are merged into the airspace; the border itself is never
            // returned and so never written separately.
            airspace.FeatureXML.Add(border.FeatureXML);
            airspace.DelayWrite = false;
            CopyExtraAttributes(airspace, border);
            return airspace;
        }
        /// <summary>
        /// Copy the extra attributes from the subElement to the airspace element
        /// </summary>
        /// <param name="airspace">The main element to hold the attributes</param>
        /// <param name="subElement">The sub element to copy the attributes from</param>
        private void CopyExtraAttributes(AIXMFeatureContainer airspace, AIXMFeatureContainer subElement)
        {
            foreach (var keyValue in subElement.FieldData)
            {
                // Fields already on the airspace win; only missing keys are copied from the merged
                // piece.
                if (!airspace.FieldData.ContainsKey(keyValue.Key))
                {
                    airspace.FieldData[keyValue.Key] = keyValue.Value;
                }
            }
        }

        /// <summary>
        /// Adds the cooresponding Geoborder Element after the parent of each GbrUid element
        /// </summary>
        /// <param name="border">The border to add elements to</param>
        private void MergeGeoborders(AIXMFeatureContainer border)
        {
            var additions= new List<KeyValuePair<XElement, XElement>>();
            foreach (var element in border.FeatureXML.Descendants(_geoborderUIDElement))
            {
                var key = ConstructUID(element);
                
                if (!_geoborders.ContainsKey(key))
                {
                    border.Errors.Add("Could not find geoborder.");
                    // On a missing geoborder, the method stops before any additions are made, so
                    // the border is never left half merged. PendingGeoborder normally stops this
                    // case from being reached.
                    return;
                }
                // Cannot add to the element here due to collection modification while processing
                additions.Add(new KeyValuePair<XElement, XElement>(element.Parent, _geoborders[key].FeatureXML));
            }
            foreach(var addition in additions)
            {
                // Each geoborder's XML is inserted right after the element that holds the matching
                // GbrUid.
                addition.Key.AddAfterSelf(addition.Value);
            }
        }

        /// <summary>
        /// Test if the border has any unmerged GbrUid elements
        /// </summary>
        /// <param name="border">The border to test</param>
        /// <returns>True if a geoborder is not yet in the geoborder store</returns>
        private bool PendingGeoborder(AIXMFeatureContainer border)
        {
            foreach (var element in border.FeatureXML.Descendants(_geoborderUIDElement))
            {
                if (!_geoborders.ContainsKey(ConstructUID(element))) return true;                
            }
            return false;            
        }

        /// <summary>
        /// Add the corridor's XML to the airspace and set it's delay flag to false
        /// </summary>
        /// <param name="airspace">The parent feature to add the XML to</param>
        /// <param name="corridor">The feature with the XML to add</param>
        /// <returns>A parent feature with it's XML appended to it</returns>
        private AIXMFeatureContainer MergeCorridor(AIXMFeatureContainer airspace, AIXMFeatureContainer corridor)
        {
            airspace.FeatureXML.Add(corridor.FeatureXML);
            airspace.DelayWrite = false;
            CopyExtraAttributes(airspace, corridor);
            return airspace;
        }

        /// <summary>
        /// Remove all the entries with the specified list of keys from the dictionary
        /// </summary>
        /// <param name="dic">The dictionary to remove keys and their values from</param>
        /// <param name="removalKeys">A list of keys for the entries to remove</param>
        private void RemoveEntries(Dictionary<string, AIXMFeatureContainer> dic, List<string> removalKeys)
        {
            foreach (string key in removalKeys) dic.Remove(key);
        }

        /// <summary>
        /// Construct a UID from the element. The element's name and each Xml sub element's text are combined into the UID, 
        /// separated by a ':', in the order they are found in the tree.
        /// </summary>
        /// <param name="element">The xml to extract the text from.</param>
        /// <returns>The UID for this element.</returns>
        private string ConstructUID(XElement element)
        {
            List<string> id = new List<string>();
            id.Add(element.Name.LocalName);
            // Text nodes are joined in document order after the element's local name; for example
            // GbrUid holding "X" gives "GbrUid:X". Two elements with the same texts therefore
            // produce the same key.
            foreach (var descendant in element.DescendantNodes())
            {
                if (descendant is XText)
                {
                    id.Add((descendant as XText).Value);
                }
            }
            return string.Join(":", id.ToArray());
        }

        /// <summary>
        /// Return a list of the features contained in the airspace dictionary and the airspaceborder dictionary.
        /// This list will not include airspaces which have had a corridor or a border merged into their XML.
        /// </summary>
        /// <returns>A list of airspaces which weren't merged and the changed airspaceborders of existing airspaces</returns>
        public List<AIXMFeatureContainer> FlushRemaining()
        {
            var jobs = new List<AIXMFeatureContainer>();
            // Airspaces that were never merged are released here, each with its derived flag set
            // to "1" when it is new or a snapshot.
            foreach (var job in _airspaces.Values)
            {
                job.DelayWrite = false;
                if (job.Update == UpdateType.New || job.Update == UpdateType.Snapshot)
                {
                    job.FieldData[_airspaceDerivedField] = "1";
                }
            }
            jobs.AddRange(_airspaces.Values);
            // airspace border has changed and the airspace exists in the output
            foreach (var job in _airspaceborders)
            {
                // Changed borders that never met an airspace in this input are written only when
                // that airspace already exists in the output; the stored key acts as that
                // airspace's client key.
                if (job.Value.Update == UpdateType.Changed && _existingAirspaces.ContainsKey(job.Key))
                {
                    job.Value.DelayWrite = false;
                    // All parsed fields are cleared so that this update rewrites only the
                    // clientkey link of the existing airspace and none of its attributes.
                    job.Value.FieldData.Clear();
                    job.Value.OldClientKey = job.Key;
                    job.Value.FieldData["CLIENTKEY_ID".ToLower()] = job.Key;
                    jobs.Add(job.Value);
                }
            }
            return jobs;
        }

        /// <summary>
        /// Store the existing airspaces by their client key. This table will be checked later to only add
        /// airspaceborders which have airspaces linked.
        /// </summary>
        /// <param name="tableName">The name of the table the values belong to</param>
        /// <param name="tableValues">The existing features of the table</param>
        public void PrePopulate(string tableName, List<AIXM45PreExistingFeature> tableValues)
        {
            if (tableName == _airspaceTableName)
            {
                foreach (var airspace in tableValues)
                {
                    // Existing airspaces are keyed by client key; the flush looks up borders by
                    // their linked airspace UID against these keys.
                    _existingAirspaces[airspace.ClientKey] = airspace;
                }
            }
        }
    }
}
