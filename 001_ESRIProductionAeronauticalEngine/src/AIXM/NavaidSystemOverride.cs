/*
 * Turns incoming AIXM navaid features into navaid system, navaid component and association rows,
 * and reconciles them with rows already stored, which PrePopulate loads into _existingNavaids.
 * ApplyOverride is called once per feature. New and unchanged features become pending
 * NavaidSystemNode entries in _systemFeatures, and their component GFIDs are recorded in
 * _componentGuids. Changed features are matched against stored rows at once and return updates,
 * new associations and withdrawals, while withdrawn client keys are only queued. FlushRemaining
 * then links the pending nodes through their nested UID elements, collapses each group to one
 * system with a subtype code, emits associations, rewrites airspace relationship GFIDs and handles
 * the queued withdrawals. Stored rows are found only if PrePopulate ran before the ApplyOverride
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using System.Xml.Linq;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Nothing here is cleared after FlushRemaining, so a second pass on the same instance would
    /// carry over the pending nodes, GUID lists and withdrawal queues of the first.
    /// </summary>
    class NavaidSystemOverride : IAIXMLogicOverride, IAIXMLogicPrePopulate
    {
        /// <summary>
        /// ApplyOverride compares these names against TableName.ToLower(). The checks on generated
        /// components and PrePopulate compare them without lowering the case.
        /// </summary>
        const string _navaidSystemTableName = "navaidsystem";
        const string _navaidComponentTableName = "navaidcomponent";
        const string _navaidAssocTableName = "navaidassociation";
        const string _navaidAssocSysGFID = "navaidsystem_id";
        const string _navaidAssocLinkedGFID = "navaidcomponent_id";
        const string _gfidName = "gfid";
        const string _remarksName = "remarks_txt";
        const string _identName = "ident_txt";
        const string _clientkeyName = "clientkey_id";
        const string _subtypeName = "subtype_code";

        /// <summary>
        /// Matched exactly against a container's ElementName, both in GetComponentSubtype and as a
        /// node's NavaidType.
        /// </summary>
        const string _dmeElement = "dme";
        const string _mkrElement = "mkr";
        const string _ndbElement = "ndb";
        const string _tcnElement = "tcn"; 
        const string _vorElement = "vor";
        const string _ilsElement = "ils";
        const string _mlsElement = "mls";
        const string _ilsLocalizerElement = "ilz";
        const string _ilsGlidePathElement = "igp";
        const string _mlsElevationElement = "men";
        const string _mlsAzimuthElement = "mah";

        /// <summary>
        /// Child element names whose presence anywhere in a feature's XML shows which navaid parts
        /// it holds. The sets built from them are the keys of _navaidSystemMappings.
        /// </summary>
        const string _dmeUid = "DmeUid";
        const string _mkrUid = "MkrUid";
        const string _ndbUid = "NdbUid";
        const string _tcnUid = "TcnUid";
        const string _vorUid = "VorUid";
        const string _ilsUid = "IlsUid";
        const string _mlsUid = "MlsUid";
        const string _ilsLocalizer = "Ilz";
        const string _ilsGlidePath = "Igp";
        const string _mlsElevation = "Men";
        const string _mlsAzimuth = "Mah";

        /// <summary>
        /// Used as both the source and the trailing constructor argument on withdrawals built here
        /// from a placeholder element instead of real feature XML.
        /// </summary>
        const string _embeddedDeleteMarker = "embedded_delete";

        /// <summary>
        /// The eleven names tested by GetUIDElements. Order does not matter, because the result
        /// goes into a HashSet.
        /// </summary>
        readonly List<string> _elementNames = new List<string>() { _dmeUid, _mkrUid, _ndbUid, _tcnUid, _vorUid, _ilsUid, _mlsUid, _ilsLocalizer, _ilsGlidePath, _mlsElevation, _mlsAzimuth };
        readonly HashSet<string> _vortacDMETest;
        readonly HashSet<string> _vortacSet;
        readonly HashSet<string> _vordmeSet;
        /// <summary>
        /// Component subtypes 5 to 8 (MLS elevation, MLS azimuth, localizer and glide slope, per
        /// the constructor comment). Stored components of these subtypes are withdrawn directly
        /// when a changed system no longer carries them.
        /// </summary>
        readonly HashSet<int> _ilsmlsSubtypes;

        readonly AIXMMappings _mappings;
        readonly AIXMDomainOverride _domainOverride;
        /// <summary>
        /// Keys are compared by content through CreateSetComparer, so {VorUid, DmeUid} finds the
        /// same entry whatever order the set was built in. Only an exact set matches: a subset or a
        /// superset misses, and callers then fall back to "0".
        /// </summary>
        readonly Dictionary<HashSet<string>, string> _navaidSystemMappings = new Dictionary<HashSet<string>, string>(HashSet<string>.CreateSetComparer());
        /// <summary>
        /// Component element name to UID element. CombineSubtypes indexes it with node.NavaidType,
        /// so a type outside these seven keys would throw KeyNotFoundException.
        /// </summary>
        readonly Dictionary<string, string> _navaidElementToUid = new Dictionary<string, string>();
        /// <summary>
        /// The reverse of GetComponentSubtype: a stored integer subtype to its UID element name,
        /// used to rebuild a stored system's component set.
        /// </summary>
        readonly Dictionary<int, string> _componentSubtypeToUidElement = new Dictionary<int, string>();

        /// <summary>
        /// Pending systems keyed by the UID of the feature that produced them. That is the
        /// component's UID for systems derived from a component, and the system's own UID
        /// otherwise.
        /// </summary>
        Dictionary<string, NavaidSystemNode> _systemFeatures = new Dictionary<string, NavaidSystemNode>();
        /// <summary>
        /// System UID to the component GFIDs that FlushRemaining must link to that system with
        /// association rows.
        /// </summary>
        Dictionary<string, List<string>> _componentGuids = new Dictionary<string, List<string>>();
        ExistingNavaids _existingNavaids = new ExistingNavaids();
        /// <summary>
        /// Supplied by the caller and filled by GenerateAssociationFeature with component GFID to
        /// system nodes, so other code can see which systems a component joined.
        /// </summary>
        Dictionary<string, HashSet<NavaidSystemNode>> _externalComponentSystemMapping;

        /// <summary>
        /// Airspace relationship features, held back so their navaidsystem_id can be rewritten once
        /// every association is known.
        /// </summary>
        List<AIXMFeatureContainer> _navaidSystemAirspaceRelationships = new List<AIXMFeatureContainer>();
        /// <summary>
        /// Client keys of withdrawn components and systems, handled only in FlushRemaining.
        /// </summary>
        List<string> _withdrawnComponents = new List<string>();
        List<string> _withdrawnSystems = new List<string>();

        /// <summary>
        /// Applied to each generated ILS/MLS component. Its extra output is emitted after that
        /// component.
        /// </summary>
        IAIXMLogicOverride _timesheetOverride;

        public NavaidSystemOverride(AIXMMappings mappings, AIXMDomainOverride domainOverride, Dictionary<string, HashSet<NavaidSystemNode>> componentSystemMapping, IAIXMLogicOverride timesheetOverride)
        {
            _mappings = mappings;
            _domainOverride = domainOverride;
            _externalComponentSystemMapping = componentSystemMapping;
            _timesheetOverride = timesheetOverride;
            // Same subtype numbers as the comment below: the four ILS/MLS sub-parts.
            _ilsmlsSubtypes = new HashSet<int>() { 5, 6, 7, 8 };

            _navaidElementToUid.Add(_dmeElement, _dmeUid);
            _navaidElementToUid.Add(_mkrElement, _mkrUid);
            _navaidElementToUid.Add(_ndbElement, _ndbUid);
            _navaidElementToUid.Add(_tcnElement, _tcnUid);
            _navaidElementToUid.Add(_vorElement, _vorUid);
            _navaidElementToUid.Add(_ilsElement, _ilsUid);
            _navaidElementToUid.Add(_mlsElement, _mlsUid);

            //MKR = 0, NDB = 1, DME = 2, VOR = 3, TCN = 4, MLS_ELE = 5, MLS_AZI = 6, LOC = 7, GS = 8
            _componentSubtypeToUidElement.Add(0, _mkrUid);
            _componentSubtypeToUidElement.Add(1, _ndbUid);
            _componentSubtypeToUidElement.Add(2, _dmeUid);
            _componentSubtypeToUidElement.Add(3, _vorUid);
            _componentSubtypeToUidElement.Add(4, _tcnUid);
            _componentSubtypeToUidElement.Add(5, _mlsElevation);
            _componentSubtypeToUidElement.Add(6, _mlsAzimuth);
            _componentSubtypeToUidElement.Add(7, _ilsLocalizer);
            _componentSubtypeToUidElement.Add(8, _ilsGlidePath);

            // Component set to system subtype code. Every set is distinct, since Dictionary.Add
            // throws on a repeated key. Example: XML holding IlsLocalizer and IlsGlidePath
            // elements but no IlsUid gives {Ilz, Igp} and so "14"; a localizer alone gives "13".
            // No set combines TcnUid with DmeUid, so VOR+TACAN+DME groups are handled in
            // CompressSystemFeatures instead.
            _navaidSystemMappings.Add(new HashSet<string>() { _mkrUid }, "1");
            _navaidSystemMappings.Add(new HashSet<string>() { _ndbUid, _mkrUid }, "2");
            _navaidSystemMappings.Add(new HashSet<string>() { _ndbUid }, "3");
            _navaidSystemMappings.Add(new HashSet<string>() { _ndbUid, _dmeUid }, "4");
            _navaidSystemMappings.Add(new HashSet<string>() { _dmeUid }, "5");
            _navaidSystemMappings.Add(new HashSet<string>() { _vorUid, _dmeUid }, "6");
            _navaidSystemMappings.Add(new HashSet<string>() { _vorUid }, "7");
            _navaidSystemMappings.Add(new HashSet<string>() { _vorUid, _tcnUid }, "8");
            _navaidSystemMappings.Add(new HashSet<string>() { _tcnUid }, "9");
            _navaidSystemMappings.Add(new HashSet<string>() { _mlsUid }, "11");
            _navaidSystemMappings.Add(new HashSet<string>() { _mlsUid, _dmeUid }, "11");
            _navaidSystemMappings.Add(new HashSet<string>() { _mlsElevation, _mlsAzimuth, _dmeUid }, "11");
            _navaidSystemMappings.Add(new HashSet<string>() { _mlsElevation, _mlsAzimuth, _dmeUid, _mlsUid }, "11");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsUid, _ilsLocalizer }, "13");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsUid, _ilsLocalizer, _mkrUid }, "13");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsUid, _ilsLocalizer, _dmeUid }, "13");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsUid, _ilsLocalizer, _dmeUid, _mkrUid }, "13");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsLocalizer }, "13");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsLocalizer, _mkrUid }, "13");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsLocalizer, _dmeUid }, "13");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsLocalizer, _dmeUid, _mkrUid }, "13");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsUid }, "14");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsUid, _mkrUid }, "14");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsUid, _dmeUid }, "14");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsUid, _ilsLocalizer, _ilsGlidePath }, "14");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsUid, _ilsLocalizer, _ilsGlidePath, _mkrUid }, "14");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsUid, _ilsLocalizer, _ilsGlidePath, _dmeUid }, "14");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsUid, _ilsLocalizer, _ilsGlidePath, _dmeUid, _mkrUid }, "14");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsLocalizer, _ilsGlidePath }, "14");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsLocalizer, _ilsGlidePath, _mkrUid }, "14");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsLocalizer, _ilsGlidePath, _dmeUid }, "14");
            _navaidSystemMappings.Add(new HashSet<string>() { _ilsLocalizer, _ilsGlidePath, _dmeUid, _mkrUid }, "14");

            // _vortacDMETest spots a VOR node whose group holds VOR, TACAN and DME. The other two
            // sets pick the code written to it for a DME link ("6") or a TACAN link ("8").
            _vortacDMETest = new HashSet<string>() { _vorUid, _tcnUid, _dmeUid };
            _vortacSet = new HashSet<string>() { _vorUid, _tcnUid };
            _vordmeSet = new HashSet<string>() { _vorUid, _dmeUid };
        }

        /// <summary>
        /// Returns extra rows to write alongside the feature, which is itself changed in place
        /// (subtype, DelayWrite). What happens depends first on the update type and then on the
        /// table.
        /// </summary>
        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            List<AIXMFeatureContainer> additionalFeatures = new List<AIXMFeatureContainer>();
            if (feature.Update == UpdateType.Unchanged || feature.Update == UpdateType.New)
            {
                if (feature.TableName.ToLower() == _navaidComponentTableName)
                {
                    // A component's subtype comes only from its element name, through
                    // GetComponentSubtype.
                    feature.FieldData[_subtypeName] = GetComponentSubtype(feature);
                    if (feature.Update == UpdateType.New)
                    {
                        // A new component whose nested UIDs point at a stored component joins that
                        // component's stored system, and no new system is made.
                        AIXM45PreExistingFeature existingSystemFeature = GetExistingSystemFeatureByComponent(feature);
                        if (existingSystemFeature != null)
                        {
                            // The association reuses the component's XML and source, but carries
                            // only the two GFIDs.
                            AIXMFeatureContainer naf = new AIXMFeatureContainer(feature.FeatureXML, _navaidAssocTableName, feature.Update, feature.Source);
                            naf.FieldData[_navaidAssocSysGFID] = existingSystemFeature.GFID;
                            naf.FieldData[_navaidAssocLinkedGFID] = feature.FieldData[_gfidName];
                            additionalFeatures.Add(naf);
                            if (feature.FieldData.ContainsKey(_subtypeName))
                            {
                                // The set is the new component's UID element plus the element of
                                // every stored component of that system. Example: a stored system
                                // with one NDB (1) gaining a DME (2) gives {NdbUid, DmeUid} and so
                                // the update code "4".
                                HashSet<string> combinedSubtypeList = GetAddedSubtypeCombination(existingSystemFeature, feature.FieldData[_subtypeName]);
                                if (combinedSubtypeList.Count > 0)
                                {
                                    additionalFeatures.Add(CreateSystemSubtypeUpdate(existingSystemFeature, combinedSubtypeList));
                                }
                            }
                        }
                        else
                        {
                            // With no stored system, a pending system is made from the component
                            // itself. It is keyed by the component's UID, so GroupSystemFeatures
                            // can link it to neighbours that reference that UID.
                            AIXMFeatureContainer system = CreateSystemFeature(feature);
                            _systemFeatures[feature.UID] = new NavaidSystemNode(system);
                            AddComponentGuid(system.UID, feature);
                        }
                    }
                    else
                    {
                        // Unchanged components also get a pending system. FlushRemaining later
                        // decides whether it survives or merges into a primary node.
                        AIXMFeatureContainer system = CreateSystemFeature(feature);
                        _systemFeatures[feature.UID] = new NavaidSystemNode(system);
                        AddComponentGuid(system.UID, feature);
                    }
                }
                else if (feature.TableName.ToLower() == _navaidSystemTableName)
                {
                    //We need to check the condition where a NavaidComponent gets added as an external or stand alone,
                    //with no NavaidSystem features attached as embedded - but NavaidSystem features that end up getting
                    //created later on downstream (such as MLS or ILS LUGS ...). So setting Delay Write on these
                    //to ensure that all embedded features are processed first.
                    feature.DelayWrite = true;
                    feature.FieldData[_subtypeName] = GetSubtype(feature);
                    _systemFeatures[feature.UID] = new NavaidSystemNode(feature);
                    // ILS/MLS sub-elements inside the system become separate component rows.
                    // Timesheet rows also come back in this list, so only component-table rows are
                    // recorded for later associations.
                    List<AIXMFeatureContainer> componentFeatures = CreateILSMLSComponents(feature, _timesheetOverride);
                    additionalFeatures.AddRange(componentFeatures);
                    foreach (AIXMFeatureContainer component in componentFeatures)
                    {
                        if (component.TableName == _navaidComponentTableName)
                    	{
                        	AddComponentGuid(feature.UID, component);
                        }
                    }
                }
            }
            else if (feature.Update == UpdateType.Changed)
            {
                if (feature.TableName.ToLower() == _navaidComponentTableName)
                {
                    // A non-null result means the component's stored system still fits and only
                    // needs updating. A null result means the component either is not stored or
                    // needs a new system.
                    AIXM45PreExistingFeature existingSystem = CheckExistingSystemFeatureValidity(feature);
                    if (existingSystem != null)
                    {
                        // The update takes the stored system's GFID and client key, so it
                        // overwrites that row rather than adding one.
                        AIXMFeatureContainer system = GetExistingSystemFeature(feature, existingSystem);
                        additionalFeatures.Add(system);
                    }
                    else
                    {
                        // A changed component that is not in the stored data yields nothing.
                        // Otherwise it gets a new system, its links to the old systems are
                        // withdrawn, and those systems get subtype codes recomputed without it.
                        AIXM45PreExistingFeature existingComponent = _existingNavaids.ExistingComponentByClientKey(string.IsNullOrEmpty(feature.OldClientKey) ? feature.UID : feature.OldClientKey);
                        if (existingComponent == null) return additionalFeatures;
                        AIXMFeatureContainer system = CreateSystemFeature(feature);
                        system.Update = UpdateType.New;
                        _systemFeatures[feature.UID] = new NavaidSystemNode(system);
                        // The stored component's GFID is recorded, not a new one, so the later
                        // association points at the existing row.
                        AddComponentGuid(system.UID, existingComponent.GFID);
                        foreach (AIXM45PreExistingFeature existingSystem2 in _existingNavaids.GetAssociatedSystems(existingComponent.GFID))
                        {
                            AIXMFeatureContainer association = CreateWithdrawnAssociation(existingSystem2, existingComponent);
                            additionalFeatures.Add(association);
                        }
                        // GetNewSubtypeCombination leaves out this client key, so each old
                        // system's code reflects the components it keeps.
                        additionalFeatures.AddRange(CreateSystemSubtypeUpdates(new List<string>() { existingComponent.ClientKey }));
                    }
                }
                else if (feature.TableName.ToLower() == _navaidSystemTableName)
                {
                    // A changed system is handled only if a stored system has its UID as client
                    // key. Otherwise nothing is returned for it.
                    AIXM45PreExistingFeature existingFeature = _existingNavaids.ExistingSystemByClientKey(feature.UID);
                    if (existingFeature != null)
                    {
                        AIXMFeatureContainer system = GetExistingSystemFeature(feature, existingFeature);
                        // The code is recomputed from the rebuilt container's XML, which is the
                        // incoming feature's XML.
                        system.FieldData[_subtypeName] = GetSubtype(system);
                        additionalFeatures.Add(system);
                        // Try to find existing sub features for the updated system
                        List<AIXMFeatureContainer> timesheetFeatures = new List<AIXMFeatureContainer>();
                        // Rebuilds the ILS/MLS components from the incoming XML and indexes them
                        // by subtype. Their timesheet rows are collected separately.
                        Dictionary<int, AIXMFeatureContainer> potentialComponentsBySubtype = GetPotentialComponentsBySubtype(feature, _timesheetOverride, timesheetFeatures);
                        HashSet<int> existingSubtypes = new HashSet<int>();
                        List<AIXM45PreExistingFeature> componentsToWithdraw = new List<AIXM45PreExistingFeature>();
                        // Each stored component of this system is matched by subtype. A match
                        // makes the rebuilt container take over the stored GFID and client key. A
                        // stored component with no match becomes a withdrawal candidate.
                        foreach (AIXM45PreExistingFeature existingComponent in _existingNavaids.GetAssociatedComponents(existingFeature.GFID))
                        {
                            if (existingComponent != null)
                            {
                                if (potentialComponentsBySubtype.ContainsKey(existingComponent.Subtype))
                                {
                                    UpdateAttachedComponent(potentialComponentsBySubtype[existingComponent.Subtype], existingComponent);
                                }
                                else
                                {
                                    componentsToWithdraw.Add(existingComponent);
                                }
                                existingSubtypes.Add(existingComponent.Subtype);
                            }
                        }
                        // Every rebuilt component is emitted. Those whose subtype was not stored
                        // are marked New and get a new association. Example: stored localizer (7),
                        // incoming Ilz and Igp: 7 is updated in place, and 8 is added with an
                        // association.
                        foreach (KeyValuePair<int, AIXMFeatureContainer> kvp in potentialComponentsBySubtype)
                        {
                            if (!existingSubtypes.Contains(kvp.Key))
                            {
                                AIXMFeatureContainer newAssoc = GenerateAssociationFeature(system, kvp.Value.FieldData[_gfidName]);
                                kvp.Value.Update = UpdateType.New;
                                newAssoc.Update = UpdateType.New;
                                additionalFeatures.Add(newAssoc);
                            }
                            additionalFeatures.Add(kvp.Value);
                        }
						// Only ILS/MLS stored parts are withdrawn here. Unmatched components of
						// other subtypes stay associated.
						foreach (AIXM45PreExistingFeature existingComponent in componentsToWithdraw)
                        {
                        	//We need to send the ILS/MLS types as delete only, as the system is attached to them and we'll get an error
                        	//about deleting via a feature update.
                        	if (_ilsmlsSubtypes.Contains(existingComponent.Subtype))
                        	{
                        		// A placeholder element is enough, since the withdrawal only needs
                        		// the table, the client key and the GFID.
                        		AIXMFeatureContainer delete = new AIXMFeatureContainer(new XElement("placeholder"), existingComponent.Table, UpdateType.Withdrawn, _embeddedDeleteMarker, existingComponent.ClientKey, _embeddedDeleteMarker);
                                delete.FieldData[_gfidName] = existingComponent.GFID;
								additionalFeatures.Add(delete);
							}
                        }
                        // Timesheet rows go after their components, so those components are
                        // already in the list.
                        additionalFeatures.AddRange(timesheetFeatures);
                    }
                }
            }
            else if (feature.Update == UpdateType.Withdrawn)
            {
                //ClientKey is not encoded in the FeatureXML for a withdraw, so we need to check the oldClientKey
                string featureClientKey = string.IsNullOrEmpty(feature.OldClientKey) ? feature.UID : feature.OldClientKey;
                if (feature.TableName.ToLower() == _navaidComponentTableName)
                {
                    // Withdrawals need the full set of withdrawn keys before systems can be judged
                    // empty, so they wait for FlushRemaining.
                    _withdrawnComponents.Add(featureClientKey);
                }
                else if (feature.TableName.ToLower() == _navaidSystemTableName)
                {
                    _withdrawnSystems.Add(featureClientKey);
                }
            }

            // Airspace relationship features are caught for every update type. They are delayed,
            // and FlushRemaining returns them with their system GFID rewritten.
            if (feature.ElementName.StartsWith("spa"))
            {
                feature.DelayWrite = true;
                _navaidSystemAirspaceRelationships.Add(feature);
            }
            return additionalFeatures;
        }

        /// <summary>
        /// When a new component is being added, we want to look to see if is it already tied into a system
        /// </summary>
        AIXM45PreExistingFeature GetExistingSystemFeatureByComponent(AIXMFeatureContainer feature)
        {
            // Nested UIDs are checked in document order, and the first one that matches a stored
            // component decides the result. That component's first associated system is returned;
            // otherwise the result is null.
            List<string> subUIDs = GetSubUIDs(feature);
            foreach (string subUID in subUIDs)
            {
                AIXM45PreExistingFeature existingComponent = _existingNavaids.ExistingComponentByClientKey(subUID);
                if (existingComponent != null)
                {
                    IEnumerable<AIXM45PreExistingFeature> existingSystems = _existingNavaids.GetAssociatedSystems(existingComponent.ClientKey);
                    return existingSystems.FirstOrDefault();
                }
            }
            return null;
        }

        AIXMFeatureContainer CreateWithdrawnAssociation(AIXM45PreExistingFeature oldSystem, AIXM45PreExistingFeature existingComponent)
        {
            // Withdraws one stored association row, identified by its system GFID and component
            // GFID.
            AIXMFeatureContainer naf = new AIXMFeatureContainer(new XElement("placeholder"), _navaidAssocTableName, UpdateType.Withdrawn, "NavaidSystem update");
            naf.FieldData[_navaidAssocSysGFID] = oldSystem.GFID;
            naf.FieldData[_navaidAssocLinkedGFID] = existingComponent.GFID;
            return naf;
        }

        /// <summary>
        /// For a navaid component change, we want to see if this component is affected by a subtype change, in which case the system
        /// is deleted an recreated with a new Navaid type.
        /// </summary>
        AIXM45PreExistingFeature CheckExistingSystemFeatureValidity(AIXMFeatureContainer feature)
        {
            //Change actions come in with a new client key - we need to be able to get the old client key to tie the
            //update to the existing, to see if we've got a subtype change
            string clientKey = string.IsNullOrEmpty(feature.OldClientKey) ? feature.UID : feature.OldClientKey;
            // Change features may carry a new client key, so the old one is used when present.
            AIXM45PreExistingFeature existingComponent = _existingNavaids.ExistingComponentByClientKey(clientKey);
            if (existingComponent == null)
            {
                return existingComponent;
            }
            List<AIXM45PreExistingFeature> existingSystems = _existingNavaids.GetAssociatedSystems(existingComponent.GFID).ToList();
            // NDB and VOR components always keep their first stored system; null if they have
            // none.
            if (feature.ElementName == _ndbElement || feature.ElementName == _vorElement)
            {
                return existingSystems.FirstOrDefault();
            }
            else
            {
                List<string> subUIDs = GetSubUIDs(feature);
                //If we can't find the subtype change in the set of associated existing components, then we are in an add components scenario
                //so we withdraw the existing associated system and create a new one
                foreach (AIXM45PreExistingFeature existing in existingSystems)
                {
                    List<AIXM45PreExistingFeature> existingAssociatedComponents = _existingNavaids.GetAssociatedComponents(existing.GFID).ToList();
                    // A system is kept if the incoming component lists at least one fewer nested
                    // UID than the system has stored components. Example: 3 stored components with
                    // 2 nested UIDs passes (2 >= 2), but 1 nested UID does not. If no system
                    // passes, or there are none, the result is null, and the caller builds a new
                    // system.
                    if (subUIDs.Count >= existingAssociatedComponents.Count - 1)
                    {
                        return existing;
                    }
                }
                return null;
            }
        }

        void AddComponentGuid(string sysUID, AIXMFeatureContainer feature)
        {
            AddComponentGuid(sysUID, feature.FieldData[_gfidName]);
        }

        /// <summary>
        /// One list per system UID. A GFID added twice is listed twice and gets two associations.
        /// </summary>
        void AddComponentGuid(string sysUID, string componentGuid)
        {
            if (!_componentGuids.ContainsKey(sysUID))
            {
                _componentGuids[sysUID] = new List<string>();
            }
            _componentGuids[sysUID].Add(componentGuid);
        }

        /// <summary>
        /// Points the rebuilt container at the stored row (GFID, client key, UID) and then parses
        /// its fields again.
        /// </summary>
        void UpdateAttachedComponent(AIXMFeatureContainer featureContainer, AIXM45PreExistingFeature existingComponent)
        {
            featureContainer.FieldData[_gfidName] = existingComponent.GFID;
            featureContainer.FieldData[_clientkeyName] = existingComponent.ClientKey;
            featureContainer.UID = existingComponent.ClientKey;
            featureContainer.OldClientKey = existingComponent.ClientKey;
            _mappings.ParseFeatureFields(featureContainer, null, "");
        }

        Dictionary<int, AIXMFeatureContainer> GetPotentialComponentsBySubtype(AIXMFeatureContainer feature, IAIXMLogicOverride timesheetOverride, List<AIXMFeatureContainer> timesheetFeatures)
        {
            List<AIXMFeatureContainer> potentialComponents = CreateILSMLSComponents(feature, timesheetOverride);
            Dictionary<int, AIXMFeatureContainer> subtypeToFeature = new Dictionary<int, AIXMFeatureContainer>();
            foreach (AIXMFeatureContainer potentialComponent in potentialComponents)
            {
                if (potentialComponent.TableName == _navaidComponentTableName)
                {
                	//For whatever reason, some of the NavPoint ILS/MLS components are broken into 2, so we can't just index the
                	//array by the enum subtype.
                	string subtype = potentialComponent.FieldData[_subtypeName];
                    // The subtype was set in GenerateComponent after the domain override, so it
                    // always parses. If two containers share a subtype, the later one replaces the
                    // earlier.
                    subtypeToFeature[int.Parse(subtype)] = potentialComponent;
                }
                else
                {
                    timesheetFeatures.Add(potentialComponent);
                }
            }
            return subtypeToFeature;
        }

        List<AIXMFeatureContainer> CreateILSMLSComponents(AIXMFeatureContainer feature, IAIXMLogicOverride timesheetOverride)
        {
            List<AIXMFeatureContainer> potentialComponents = new List<AIXMFeatureContainer>();
            // Order of results: localizer, glide path, MLS elevation, MLS azimuth, each followed
            // by its timesheet rows.
            potentialComponents.AddRange(GenerateComponent(feature.FeatureXML.Descendants(_ilsLocalizer), feature, timesheetOverride));
            potentialComponents.AddRange(GenerateComponent(feature.FeatureXML.Descendants(_ilsGlidePath), feature, timesheetOverride));
            potentialComponents.AddRange(GenerateComponent(feature.FeatureXML.Descendants(_mlsElevation), feature, timesheetOverride));
            potentialComponents.AddRange(GenerateComponent(feature.FeatureXML.Descendants(_mlsAzimuth), feature, timesheetOverride));
            return potentialComponents;
        }

        List<AIXMFeatureContainer> GenerateComponent(IEnumerable<XElement> enumerable, AIXMFeatureContainer feature, IAIXMLogicOverride timesheetOverride)
        {
            List<AIXMFeatureContainer> retVal = new List<AIXMFeatureContainer>();
            // Only the first matching element becomes a component; any more with the same name are
            // ignored.
            if (enumerable.Count() > 0)
            {
                AIXMFeatureContainer component1 = new AIXMFeatureContainer(enumerable.First(), _navaidComponentTableName, feature.Update, feature.Source);
                _mappings.ParseFeatureFields(component1, null, "");
                // A new GFID each time. For a changed system, UpdateAttachedComponent later
                // replaces it when a stored component matches.
                component1.FieldData[_gfidName] = NewGuid();
                _domainOverride.ApplyOverride(component1);
                // The subtype is set after the domain override, so the override cannot leave a
                // different value here.
                component1.FieldData[_subtypeName] = GetComponentSubtype(component1);
                // The client key is the parent system's UID, which ties the component to the
                // feature it was cut from.
                component1.FieldData[_clientkeyName] = feature.UID;
                retVal.Add(component1);
                retVal.AddRange(timesheetOverride.ApplyOverride(component1));
            }
            return retVal;
        }

        AIXMFeatureContainer GenerateAssociationFeature(AIXMFeatureContainer systemFeature, string componentGfid, NavaidSystemNode assocciatedSystemNode = null)
        {
            //Withdrawn system features get no association
        	if (systemFeature.Update == UpdateType.Withdrawn)
            {
                return null;
            }

            AIXMFeatureContainer naf = new AIXMFeatureContainer(systemFeature.FeatureXML, _navaidAssocTableName, systemFeature.Update, systemFeature.Source);
            string sysGfid = systemFeature.FieldData[_gfidName];

            naf.FieldData[_navaidAssocSysGFID] = sysGfid;
            naf.FieldData[_navaidAssocLinkedGFID] = componentGfid;

            //Add it to the component/System mapping in case we have an ILS stack
            if (assocciatedSystemNode == null)
            {
                // Without a given node, a new node wraps the system feature; otherwise the
                // caller's node is stored, so the shared map holds the grouped node.
                NewListAdd(_externalComponentSystemMapping, componentGfid, new NavaidSystemNode(systemFeature));
            }
            else
            {
                NewListAdd(_externalComponentSystemMapping, componentGfid, assocciatedSystemNode);
            }
            return naf;
        }

        AIXMFeatureContainer CreateSystemFeature(AIXMFeatureContainer feature)
        {
        	// Built from the component's XML, so GetSubtype reads the component's own UID
        	// elements. The client key and UID copy the component's UID.
        	AIXMFeatureContainer retVal = new AIXMFeatureContainer(feature.FeatureXML, _navaidSystemTableName, feature.Update, feature.Source);
            retVal.FieldData[_gfidName] = NewGuid();
            retVal.FieldData[_clientkeyName] = feature.UID;
            retVal.UID = feature.UID;
            _mappings.ParseFeatureFields(retVal, null, "");
            // Set after ParseFeatureFields, so parsing cannot replace the computed code.
            retVal.FieldData[_subtypeName] = GetSubtype(feature);
            retVal.OldClientKey = feature.OldClientKey;
            return retVal;
        }

        AIXMFeatureContainer GetExistingSystemFeature(AIXMFeatureContainer feature, AIXM45PreExistingFeature oExistingFeature)
        {
            // Keeps the incoming XML and update type but takes the stored system's GFID and client
            // key, so writes hit the existing row.
            AIXMFeatureContainer retVal = new AIXMFeatureContainer(feature.FeatureXML, _navaidSystemTableName, feature.Update, feature.Source);
            retVal.FieldData[_gfidName] = oExistingFeature.GFID;
            retVal.FieldData[_clientkeyName] = oExistingFeature.ClientKey;
            retVal.UID = oExistingFeature.ClientKey;
            retVal.OldClientKey = oExistingFeature.ClientKey;            
            _mappings.ParseFeatureFields(retVal, null, "");
            return retVal;
        }

        string GetSubtype(AIXMFeatureContainer feature)
        {
            // Example: XML with NdbUid and MkrUid descendants gives {NdbUid, MkrUid} and so "2". A
            // set not in the table gives "0".
            HashSet<string> uidHash = GetUIDElements(feature.FeatureXML);
            if (_navaidSystemMappings.ContainsKey(uidHash))
            {
                return _navaidSystemMappings[uidHash];
            }
            else
            {
                return "0";
            }
        }

        HashSet<string> GetUIDElements(XElement sourceXml)
        {
            // Descendants leaves out the root, so the feature's own element name never counts
            // toward its set.
            return new HashSet<string>(_elementNames.Where(ele => HasElement(sourceXml, ele)));
        }

        string GetComponentSubtype(AIXMFeatureContainer feature)
	    {
            // These numbers follow the constructor's component subtype list. An unknown element
            // falls to "0", the same value as a marker.
            switch (feature.ElementName)
            {
                case _dmeElement:
                    return "2";
                case _mkrElement:
                    return "0";
                case _ndbElement:
                    return "1";
                case _tcnElement:
                    return "4";
                case _vorElement:
                    return "3";
                case _ilsLocalizerElement:
                    return "7";
                case _ilsGlidePathElement:
                    return "8";
                case _mlsAzimuthElement:
                    return "6";
                case _mlsElevationElement:
                    return "5";
                default:
                    return "0";
            }
	    }

        bool HasElement(XElement xElement, string _uidElement)
        {
            // Finds the element at any depth below the root.
            return xElement.Descendants(_uidElement).Count() != 0;
        }

        List<string> GetSubUIDs(AIXMFeatureContainer feature)
        {
            List<string> retVal = new List<string>();
            if (feature.FeatureXML != null)
            {
                //We're not doing anything at the lower levels - just collecting the elements that have uid's and grabbing their "text" values
                string localName = feature.FeatureXML.Name.LocalName;
                // Collects every descendant whose name ends in "uid", ignoring case. It skips
                // those whose name starts with the root's name, since that is the feature's own
                // identifier. Example: root "Vor" with VorUid and DmeUid children keeps only the
                // DmeUid string.
                foreach (XElement subElement in feature.FeatureXML.Descendants())
                {
                    if (subElement.Name.LocalName.ToLower().EndsWith("uid"))
                    {
                        if (subElement.Name.LocalName.StartsWith(localName))
                        {
                            continue;
                        }
                        retVal.Add(ConstructUID(subElement));
                    }
                }
            }
            return retVal;
        }

        string ConstructUID(XElement element)
        {
            List<string> uidAttributes = new List<string>();
            uidAttributes.Add(element.Name.LocalName);
            // Joins the element name and every text node beneath it with ":", e.g. a DmeUid
            // holding texts A and B gives "DmeUid:A:B". These strings are compared with stored
            // client keys and _systemFeatures keys, so a link forms only where the strings are
            // equal.
            foreach (XNode node in element.DescendantNodes())
            {
                if (node is XText)
                {
                    uidAttributes.Add((node as XText).Value);
                }
            }
            return string.Join(":", uidAttributes.ToArray());
        }

        string NewGuid()
        {
            // Uses the ArcGIS UIDClass to generate a new GUID and returns its value as a string.
            IUID newGuid = new UIDClass();
            newGuid.Generate();
            return newGuid.Value.ToString();
        }

        Dictionary<string, NavaidSystemNode> GroupSystemFeatures(Dictionary<string, NavaidSystemNode> systemFeatures)
        {
            // Adds an edge both ways whenever a node's nested UID equals another pending node's
            // key. The input dictionary is changed and returned as is.
            foreach (NavaidSystemNode node in systemFeatures.Values)
            {
                List<string> subComponents = GetSubUIDs(node.Feature);
                foreach (string guid in subComponents)
                {
                    if (systemFeatures.ContainsKey(guid))
                    {
                        NavaidSystemNode sib = systemFeatures[guid];
                        node.Connections.Add(sib);
                        sib.Connections.Add(node);
                    }
                }
            }
            return systemFeatures;
        }

        List<NavaidSystemNode> CompressSystemFeatures(Dictionary<string, NavaidSystemNode> systemGroupings)
        {
            List<NavaidSystemNode> features = new List<NavaidSystemNode>();
            // Standalone DMEs must lose their links before any combined set is built, or they
            // would fold into a neighbour's code.
            DetachStandaloneDMEs(systemGroupings);
            foreach (NavaidSystemNode nsNode in systemGroupings.Values)
            {
                // For a VOR group holding VOR, TACAN and DME, each connected node is emitted
                // instead of the VOR node. Every pass writes to the VOR's feature, "6" for a DME
                // link and "8" otherwise, so the value left is the one for the last connection.
                if (nsNode.NavaidType == _vorElement && CombineSubtypes(nsNode).SetEquals(_vortacDMETest))
                {
                    foreach (NavaidSystemNode node2 in nsNode.Connections)
                    {
                        string nsType = _navaidSystemMappings[node2.NavaidType == _dmeElement ? _vordmeSet : _vortacSet];
                        nsNode.Feature.FieldData[_subtypeName] = nsType;
                        features.Add(node2);
                    }
                }
                else
                {
                    // A primary node is emitted with the code of its combined set. A non-primary
                    // node with connections is not emitted itself; its component GFIDs still reach
                    // a primary through CreateAssociationFeatures.
                    if (nsNode.Primary)
                    {
                        features.Add(UpdateSubtype(nsNode));
                    }
                    else if (nsNode.Connections.Count == 0)
                    {
                        //We have a singleton non primary node - these are
                        //typically DME components with no VOR or TACAN around
                        features.Add(UpdateSubtype(nsNode));
                    }
                }
            }
            return features;
        }

        void DetachStandaloneDMEs(Dictionary<string, NavaidSystemNode>systemGroupings)
        {
            foreach (NavaidSystemNode node in systemGroupings.Values)
            {
                // A DME with no VOR, NDB or "tacan" neighbour has its own links cleared, so
                // CompressSystemFeatures treats it as a singleton. Its neighbours keep their edge
                // back to it.
                if (node.NavaidType == _dmeElement)
                {
                    bool standalone = true;
                    foreach (NavaidSystemNode conn in node.Connections)
                    {
                        if ((conn.NavaidType == _vorElement) || (conn.NavaidType == _ndbElement) || conn.NavaidType == "tacan")
                        {
                            standalone = false;
                            break;
                        }
                    }
                    if (standalone)
                    {
                        node.Connections.Clear();
                    }
                }
            }
        }

        NavaidSystemNode UpdateSubtype(NavaidSystemNode node)
        {
            // Example: a primary VOR node with no embedded types and one non-primary DME link
            // gives {VorUid, DmeUid}, which is "6".
            HashSet<string> uidHash = CombineSubtypes(node);
            node.Feature.FieldData[_subtypeName] = _navaidSystemMappings.ContainsKey(uidHash) ? _navaidSystemMappings[uidHash] : "0";
            return node;
        }

        HashSet<string> CombineSubtypes(NavaidSystemNode node)
        {
            // Starts from the node's embedded types plus its own UID element, then adds what its
            // non-primary neighbours contribute.
            HashSet<string> hs = new HashSet<string>(node.EmbeddedTypes);
            hs.Add(_navaidElementToUid[node.NavaidType]);
            foreach (NavaidSystemNode conn in node.Connections)
            {
                hs.UnionWith(InnerCombineSubtypes(conn, node));
            }
            return hs;
        }

        HashSet<string> InnerCombineSubtypes(NavaidSystemNode node, NavaidSystemNode parent)
        {
            HashSet<string> hs = new HashSet<string>();
            // A primary node adds nothing and stops the walk, so two primaries never merge codes.
            // Only the node just left is skipped when going on.
            if (!node.Primary)
            {
                hs.Add(_navaidElementToUid[node.NavaidType]);
                foreach (NavaidSystemNode conn in node.Connections)
                {
                    if (conn != parent)
                    {
                        hs.UnionWith(InnerCombineSubtypes(conn, node));
                    }
                }
            }
            return hs;
        }

        List<AIXMFeatureContainer> CreateAssociationFeatures(List<NavaidSystemNode> systemGroupings)
        {
            List<AIXMFeatureContainer> features = new List<AIXMFeatureContainer>();
            foreach (NavaidSystemNode sn in systemGroupings)
            {
                // For each emitted system, walks the same non-primary neighbours as
                // CombineSubtypes. It links their recorded component GFIDs, then the system's own,
                // all to this system's feature.
                foreach (NavaidSystemNode node in sn.Connections)
                {
                    features.AddRange(InnerCreateAssociationFeatures(node, sn, sn.Feature));
                }
                features.AddRange(CreateAssociationsForComponentGfid(sn.Feature, sn.Feature.UID, sn));
            }
            return features;
        }

        IEnumerable<AIXMFeatureContainer> InnerCreateAssociationFeatures(NavaidSystemNode current, NavaidSystemNode parent, AIXMFeatureContainer systemFeature)
        {
            List<AIXMFeatureContainer> retList = new List<AIXMFeatureContainer>();
            // Same stop rule as InnerCombineSubtypes: a primary neighbour and its subtree are left
            // to their own system.
            if (!current.Primary)
            {
                retList.AddRange(CreateAssociationsForComponentGfid(systemFeature, current.Feature.UID, current));
                foreach (NavaidSystemNode node in current.Connections)
                {
                    if (node != parent)
                    {
                        retList.AddRange(InnerCreateAssociationFeatures(node, current, systemFeature));
                    }
                }
            }
            return retList;
        }

        List<AIXMFeatureContainer> CreateAssociationsForComponentGfid(AIXMFeatureContainer systemFeature, string componentUid, NavaidSystemNode systemNode)
        {
            List<AIXMFeatureContainer> retList = new List<AIXMFeatureContainer>();
            // _componentGuids is keyed by pending-system UID, which for derived systems is the
            // component's UID. A node with nothing recorded yields no rows.
            if (_componentGuids.ContainsKey(componentUid))
            {
                foreach (string gfid in _componentGuids[componentUid])
                {
                    AIXMFeatureContainer assocFeature = GenerateAssociationFeature(systemFeature, gfid, systemNode);
                    if (assocFeature != null)
                        retList.Add(assocFeature);
                }
            }
            return retList;
        }

        public List<AIXMFeatureContainer> FlushRemaining()
        {
            // Call only after every feature has gone through ApplyOverride; grouping needs all
            // pending nodes at once. The output is associations, then systems, then airspace
            // relationships, then withdrawal rows.
            Dictionary<string, NavaidSystemNode> result = GroupSystemFeatures(_systemFeatures);
            List<NavaidSystemNode> compressedResult = CompressSystemFeatures(result);
            List<AIXMFeatureContainer> assocFeatures = CreateAssociationFeatures(compressedResult);

            List<AIXMFeatureContainer> retList = new List<AIXMFeatureContainer>();
            retList.AddRange(assocFeatures);
            retList.AddRange(compressedResult.Select(node => node.Feature));

            // Built from the new associations plus stored ones. Stored entries are written last,
            // so they win when a component GFID appears in both.
            Dictionary<string, string> compSysAssocs = GetComponentSystemAssocs(assocFeatures);
            retList.AddRange(UpdateNavaidAirspaceGuids(_navaidSystemAirspaceRelationships, compSysAssocs));

            if (_withdrawnSystems.Count > 0)
            {
                // Withdrawing a system also withdraws each stored component associated with it.
                retList.AddRange(CreateComponentDeletes(_withdrawnSystems));
            }
            if (_withdrawnComponents.Count > 0)
            {
                // Systems losing components first get recomputed codes, then systems left with no
                // remaining component are withdrawn.
                retList.AddRange(CreateSystemSubtypeUpdates(_withdrawnComponents));
                retList.AddRange(CheckForSystemDeletes(_withdrawnComponents));
            }
            return retList;
        }

        IEnumerable<AIXMFeatureContainer> CheckForSystemDeletes(List<string> withdrawnComponents)
        {
            List<AIXMFeatureContainer> systemDeletes = new List<AIXMFeatureContainer>();
            // A system appears once for each of its withdrawn components. It is withdrawn when
            // every stored component associated with it is in the withdrawn set. Example: NDB and
            // MKR both withdrawn deletes the system; only the NDB withdrawn keeps it, with a code
            // update.
            List<AIXM45PreExistingFeature> affectedSystems = GetAffectedSystems(withdrawnComponents);
            HashSet<string> withdrawnClientKeys = new HashSet<string>(withdrawnComponents);
            foreach (AIXM45PreExistingFeature system in affectedSystems)
            {
                bool delete = CheckWithdrawnComponents(withdrawnClientKeys, _existingNavaids.GetAssociatedComponents(system.ClientKey));
                if (delete)
                {
                    systemDeletes.Add(CreateEmbeddedDelete(system, _navaidSystemTableName));
                }
            }
            return systemDeletes;
        }

        bool CheckWithdrawnComponents(HashSet<string> componentSet, IEnumerable<AIXM45PreExistingFeature> relatedComponents)
        {
            // True for an empty list as well, since nothing fails the check.
            foreach (AIXM45PreExistingFeature component in relatedComponents)
            {
                if (!componentSet.Contains(component.ClientKey))
                {
                    return false;
                }
            }
            return true;
        }

        List<AIXM45PreExistingFeature> GetAffectedSystems(List<string> withdrawnComponents)
        {
            List<AIXM45PreExistingFeature> affectedSystems = new List<AIXM45PreExistingFeature>();
            foreach (string componentClientKey in withdrawnComponents)
            {
                // One entry per component and system pair, so the same system can be listed more
                // than once.
                affectedSystems.AddRange(_existingNavaids.GetAssociatedSystems(componentClientKey));
            }
            return affectedSystems;
        }

        IEnumerable<AIXMFeatureContainer> CreateSystemSubtypeUpdates(List<string> withdrawnComponents)
        {
            List<AIXMFeatureContainer> systemUpdates = new List<AIXMFeatureContainer>();
            // Each withdrawn key is treated on its own: the set leaves out only that key. An empty
            // set yields no update, leaving the system to CheckForSystemDeletes.
            foreach (string withdrawn in withdrawnComponents)
            {
                foreach (AIXM45PreExistingFeature system in _existingNavaids.GetAssociatedSystems(withdrawn))
                {
                    HashSet<string> combinedSubtypeList = GetNewSubtypeCombination(system, withdrawn);
                    if (combinedSubtypeList.Count > 0)
                    {
                        systemUpdates.Add(CreateSystemSubtypeUpdate(system, combinedSubtypeList));
                    }
                }
            }
            return systemUpdates;
        }

        AIXMFeatureContainer CreateSystemSubtypeUpdate(AIXM45PreExistingFeature feature, HashSet<string> componentCombination)
        {
            // A placeholder Changed container takes the stored system's identity. The code is the
            // set's entry, or "0" when the set is not in the table.
            AIXMFeatureContainer updateContainer = GetExistingSystemFeature(new AIXMFeatureContainer(new XElement("placeholder"), _navaidSystemTableName, UpdateType.Changed, "System Subtype Update"), feature);
            updateContainer.FieldData[_subtypeName] = _navaidSystemMappings.ContainsKey(componentCombination) ? _navaidSystemMappings[componentCombination] : "0";
            return updateContainer;
        }

        HashSet<string> GetNewSubtypeCombination(AIXM45PreExistingFeature systemFeature, string withdrawnComponentClientkey)
        {
            IEnumerable<AIXM45PreExistingFeature> associatedSubtypes = _existingNavaids.GetAssociatedComponents(systemFeature.GFID);
            HashSet<string> combinedSubtypeList = new HashSet<string>();
            foreach (AIXM45PreExistingFeature component in associatedSubtypes)
            {
                if (component.ClientKey != withdrawnComponentClientkey)
                {
                    // Indexing throws KeyNotFoundException for a stored subtype outside 0 to 8.
                    combinedSubtypeList.Add(_componentSubtypeToUidElement[component.Subtype]);
                }
            }
            return combinedSubtypeList;
        }

        HashSet<string> GetAddedSubtypeCombination(AIXM45PreExistingFeature systemFeature, string newSubtype)
        {
            IEnumerable<AIXM45PreExistingFeature> associatedSubtypes = _existingNavaids.GetAssociatedComponents(systemFeature.GFID);
            HashSet<string> combinedSubtypeList = new HashSet<string>();
            int subType = 0;
            // A subtype that fails to parse stays 0 and so counts as MkrUid. The new subtype is
            // added even if a stored component already has it.
            int.TryParse(newSubtype, out subType);
            combinedSubtypeList.Add(_componentSubtypeToUidElement[subType]);
            foreach (AIXM45PreExistingFeature component in associatedSubtypes)
            {
                combinedSubtypeList.Add(_componentSubtypeToUidElement[component.Subtype]);
            }
            return combinedSubtypeList;
        }

        IEnumerable<AIXMFeatureContainer> CreateComponentDeletes(List<string> withdrawnSystems)
        {
            List<AIXMFeatureContainer> deleteFeatures = new List<AIXMFeatureContainer>();
            // Each withdrawn system key is passed to GetAssociatedComponents, and every stored
            // component found gets an embedded withdrawal.
            foreach (string withdrawnSystemGfid in _withdrawnSystems)
            {
                foreach (AIXM45PreExistingFeature component in _existingNavaids.GetAssociatedComponents(withdrawnSystemGfid))
                {
                    if (component != null)
                    {
						deleteFeatures.Add(CreateEmbeddedDelete(component, _navaidComponentTableName));
					}
                }
            }
            return deleteFeatures;
        }

        AIXMFeatureContainer CreateEmbeddedDelete(AIXM45PreExistingFeature component, string tableName)
        {
            // The withdrawal carries the client key only and no GFID, unlike the ILS/MLS
            // withdrawals made in ApplyOverride.
            return new AIXMFeatureContainer(new XElement("placeholder"), tableName, UpdateType.Withdrawn, _embeddedDeleteMarker, component.ClientKey, _embeddedDeleteMarker);
        }

        Dictionary<string, string> GetComponentSystemAssocs(List<AIXMFeatureContainer> associationFeatures)
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();
            foreach (AIXMFeatureContainer feature in associationFeatures)
            {
                // Maps component GFID to system GFID. Only rows with both fields count, and a
                // later row for the same component replaces an earlier one.
                if (feature.FieldData.ContainsKey(_navaidAssocLinkedGFID) && feature.FieldData.ContainsKey(_navaidAssocSysGFID))
                {
                    retVal[feature.FieldData[_navaidAssocLinkedGFID]] = feature.FieldData[_navaidAssocSysGFID];
                }
            }
            foreach(var kvp in _existingNavaids.GetAllAssociations())
            {
            	retVal[kvp.Key] = kvp.Value;
            }
            return retVal;
        }

        IEnumerable<AIXMFeatureContainer> UpdateNavaidAirspaceGuids(List<AIXMFeatureContainer> systemAirspaceRels, Dictionary<string, string> componentSysMappings)
        {
            foreach (AIXMFeatureContainer afc in systemAirspaceRels)
            {
                // A relationship whose navaidsystem_id holds a mapped GFID (a component's) is
                // switched to that component's system GFID. Unmapped values stay as they are. The
                // same list is changed and returned.
                if (afc.FieldData.ContainsKey(_navaidAssocSysGFID))
                {
                    string tempGUID = afc.FieldData[_navaidAssocSysGFID];
                    if (componentSysMappings.ContainsKey(tempGUID))
                    {
                        afc.FieldData[_navaidAssocSysGFID] = componentSysMappings[tempGUID];
                    }
                }
            }
            return systemAirspaceRels;
        }

        public void PrePopulate(string tableName, List<AIXM45PreExistingFeature> tableValues)
        {
            // Dispatch is by exact table name; any other table is ignored.
            if (tableName == _navaidAssocTableName)
            {
                _existingNavaids.AddAssociations(tableValues);
            }
            if (tableName == _navaidComponentTableName)
            {
                _existingNavaids.AddComponents(tableValues);
            }
            if (tableName == _navaidSystemTableName)
            {
                _existingNavaids.AddSystems(tableValues);
            }
        }

        public void NewListAdd(Dictionary<string, HashSet<NavaidSystemNode>> dic, string key, NavaidSystemNode node)
        {
            // Makes the set on first use of a key; adding the same node again leaves the set
            // unchanged.
            if (!dic.ContainsKey(key))
            {
                dic[key] = new HashSet<NavaidSystemNode>();
            }
            dic[key].Add(node);
        }
    }
}
