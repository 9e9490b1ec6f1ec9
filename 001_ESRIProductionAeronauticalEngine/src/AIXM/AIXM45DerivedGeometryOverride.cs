/*
 * Turns AIXM 4.5 derived-geometry (adg) features into airspace association rows once every
 * airspace they reference has a known gfid. ApplyOverride runs for each parsed feature. Adg
 * features become pending constraints, and ase features add their gfid to a shared UID→gfid map.
 * After either kind, every pending constraint is re-checked. PrePopulate seeds that map and an
 * index of existing associations from the target tables, so references to airspaces already in the
 * database can be resolved too. Withdrawn features, and changed geometries that replace stored
 * ones, produce "embedded delete" features that the update cursor turns into row deletions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    class AIXM45DerivedGeometryOverride : IAIXMLogicOverride, IAIXMLogicPrePopulate
    {
        private const string _c_adgElementName = "adg";
        private const string _c_airspaceElementName = "ase";
        private const string _c_gfidKey = "gfid";
        private const string _c_airspaceTableName = "airspace";
        private const string _c_airspaceAssocationTableName = "airspaceassociation";
        private const string _c_firstMemberFieldName = "firstmember_id";
        private const string _embeddedDeleteMarker = "embedded_delete";

        /// <summary>
        /// Airspace client key or UID mapped to its gfid. It is filled by PrePopulate from the
        /// airspace table and by each incoming ase feature, and read by every constraint on each
        /// re-check.
        /// </summary>
        private Dictionary<string, string> _airspaceGfidMap = new Dictionary<string, string>();
        /// <summary>
        /// Derived geometries still waiting for airspace gfids; an entry is removed only after
        /// Satisfied has set its Discard flag.
        /// </summary>
        private List<AIXM45DerivedGeometryConstraint> _constraints = new List<AIXM45DerivedGeometryConstraint>();
        /// <summary>
        /// Existing association client keys grouped by their firstmember_id gfid, used to delete
        /// the old members of a derived geometry before its new members are written.
        /// </summary>
        private Dictionary<string, List<string>> _existingAssociations = new Dictionary<string, List<string>>();
        private readonly AIXMMappings _mappings;

        /// <param name="mappings">The AIXM mappings being used, so we if we need to remap 
        /// recently written, derived geometries</param>
        public AIXM45DerivedGeometryOverride(AIXMMappings mappings)
        {
           
            _mappings = mappings;
        }

        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            List<AIXMFeatureContainer> results = new List<AIXMFeatureContainer>();
            if (feature.Update != UpdateType.Withdrawn)
            {
                /* 
                 * Derived geometry constraints discussed below. 
                 * The constraint begins with ADG (derivedGeometry) elements.
                 */
                if (feature.ElementName == _c_adgElementName)
                {
                    AIXM45DerivedGeometryConstraint constraint = new AIXM45DerivedGeometryConstraint(feature, feature.Update, feature.Source);
                    // The constraint constructor records problems in feature.Errors instead of
                    // throwing, so a non-empty error list means the adg XML could not be split
                    // into members and the constraint is dropped.
                    if (feature.Errors.Count == 0)
                    {
                        _constraints.Add(constraint);
                        // Only the association features produced by the constraint are returned;
                        // the adg feature itself is flagged with DelayWrite.
                        feature.DelayWrite = true;
                    }
                    // A new constraint can be satisfied at once when all its airspaces were
                    // already seen or pre-populated.
                    results.AddRange(ReturnCompletedDerivedGeometries());
                }

                /*
                 * The contraint continues with ASE (Airspace) elements. 
                 */
                else if (feature.ElementName == _c_airspaceElementName)
                {
                    // An airspace arriving after its adg may complete one or more pending
                    // constraints, so every constraint is re-checked here.
                    _airspaceGfidMap.AddIfMissing(feature.UID, feature.FieldData[_c_gfidKey]);
                    results.AddRange(ReturnCompletedDerivedGeometries());
                }
            }
            else
            {
                if (feature.ElementName == _c_adgElementName)
                {
                    feature.DelayWrite = true;
                }

                // A withdrawn feature whose UID has a known gfid yields a Withdrawn association
                // marker with that gfid. For the airspaceassociation table,
                // AixmUpdateCursor.GetRow deletes rows whose first or second member equals that
                // gfid or is null.
                if (_airspaceGfidMap.ContainsKey(feature.UID))
                {
                    string gfid = _airspaceGfidMap[feature.UID];
                   
                    AIXMFeatureContainer embeddedDeleteDerived = new AIXMFeatureContainer(new XElement("placeholder"), _c_airspaceAssocationTableName, UpdateType.Withdrawn, _embeddedDeleteMarker, feature.UID, _embeddedDeleteMarker);
                    embeddedDeleteDerived.FieldData[_c_gfidKey] = gfid;
                    results.Add(embeddedDeleteDerived);
                } 
            }

            return results;
        }

        /// <summary>
        /// Order matters in the returned list: embedded deletes are placed ahead of the new
        /// association features, so old rows are removed before the replacements are written.
        /// </summary>
        private List<AIXMFeatureContainer> ReturnCompletedDerivedGeometries()
        {
            List<AIXMFeatureContainer> features = new List<AIXMFeatureContainer>();
            
            //If any of our derived geometries now have the GFIDs of their owner child airspaces
            //Return them
            foreach (AIXM45DerivedGeometryConstraint constraint in _constraints)
            {
                // Each call re-applies the whole map, so a constraint picks up gfids for airspaces
                // that arrived since its last check.
                constraint.UpdateConstraints(_airspaceGfidMap);
                if (constraint.Satisfied())
                    features.AddRange(constraint.GetFeatures());
            }
            //Remove the Completed Derived Geometries from our constraint list
            _constraints.RemoveAll(constraint => constraint.Discard);

            //Now that we have completed the derived Geometry - 
            //Where there is existing data, we will clean up
            HashSet<string> AirspaceClientKeys = new HashSet<string>();
          
            //We also have to parse our constraints with the appropriate key generators as to not duplicate data
            foreach(AIXMFeatureContainer feature in features)
            {
                // Completed features go through the mappings only here, after both member ids have
                // been filled in.
                _mappings.ParseFeatureFields(feature, null, "");
                if (feature.Update == UpdateType.Changed)
                {
                    // A changed derived geometry is written as new rows, because the update cursor
                    // creates rows for New instead of searching for them. Its old rows are cleared
                    // by the embedded deletes built below from its firstmember_id.
                    feature.Update = UpdateType.New;
                    if (feature.FieldData.ContainsKey(_c_firstMemberFieldName))
                    {
                        AirspaceClientKeys.Add(feature.FieldData[_c_firstMemberFieldName]);
                    }
                }
            }

            //Always Insert the Embedded Delete at the frong of our feature list
            //Embedded delete are processed first!
            foreach (string clientkey in AirspaceClientKeys)
            {
                if (_existingAssociations.ContainsKey(clientkey))
                {
                    // Example: if _existingAssociations maps G1 to [k1, k2] and a changed feature
                    // has firstmember_id G1, two Withdrawn features, one for k1 and one for k2,
                    // are inserted at index 0.
                    features.InsertRange(0, CreateEmbeddedDeletes(_existingAssociations[clientkey]));
                }
            }

            return features;
        }

        /// <summary>
        /// Builds one Withdrawn association feature per existing client key. Each carries the
        /// embedded delete marker that AixmUpdateCursor.GetRow recognizes.
        /// </summary>
        private IEnumerable<AIXMFeatureContainer> CreateEmbeddedDeletes(List<string> clientkeys)
        {
            List<AIXMFeatureContainer> list = new List<AIXMFeatureContainer>();
            foreach(string key in clientkeys)
            {
                list.Add(new AIXMFeatureContainer(new XElement("placeholder"), _c_airspaceAssocationTableName, UpdateType.Withdrawn, _embeddedDeleteMarker, key, _embeddedDeleteMarker));
            }

            return list;
        }

        public List<AIXMFeatureContainer> FlushRemaining()
        {
            // Constraints still unsatisfied when the message ends produce no output.
            return new List<AIXMFeatureContainer>();
        }

        public void PrePopulate(string tableName, List<AIXM45PreExistingFeature> tableValues)
        {
            if (tableName == _c_airspaceTableName)
            {
                foreach (AIXM45PreExistingFeature pe in tableValues)
                {
                    // Pre-existing airspaces overwrite any earlier entry for the same client key,
                    // unlike the add-if-missing path in ApplyOverride.
                    _airspaceGfidMap[pe.ClientKey] = pe.GFID;
                }
            }

            if (tableName == _c_airspaceAssocationTableName)
            {
                foreach (AIXM45PreExistingFeature pe in tableValues)
                {
                    // Only associations that carry a firstmember_id guid are indexed; they are
                    // grouped by that derived-geometry gfid.
                    if (pe.OtherGuids.ContainsKey(_c_firstMemberFieldName))
                    {
                        string gfid = pe.OtherGuids[_c_firstMemberFieldName];
                        if (!_existingAssociations.ContainsKey(gfid))
                        {
                            _existingAssociations[gfid] = new List<string>();
                        }
                        _existingAssociations[gfid].Add(pe.ClientKey);
                    }
                }
            }

        }
    }
}
