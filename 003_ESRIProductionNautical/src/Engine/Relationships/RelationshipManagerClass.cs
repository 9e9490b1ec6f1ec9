/*
 * Keeps master/slave and collection links as rows of the frel table and answers every query by
 * re-reading that table, so nothing is cached and each call sees earlier edits. InitializeManager
 * must run first, since every table and field name comes from the workspace and product
 * configuration it stores. GetRelationships and the extent search reduce features to a class name
 * and UID, match them against slave links (RIND 2) and peer links sourced at the collections table
 * (RIND 3), and wrap the results as MasterClass, SlaveClass and CollectionClass objects.
 * CollectionClass calls back through the internal members to read and edit its own links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The relationships of a production database, kept in its feature relationship table (frel):
    /// a master points at each of its slaves (RIND 2, slave), a collection row of the collections
    /// table points at each of its members (RIND 3, peer); each end is a class name and a UID.
    /// Which classes and subtypes may be masters of which slaves is read from the master/slaves
    /// table (MASTER_FC, MASTER_SUBTYPE, SLAVE_FC, SLAVE_SUBTYPE; a subtype of 99999 or none
    /// stands for any). Lights are the features whose subtype (or class) is named LIGHTS.
    /// </summary>
    [ComVisible(true), Guid("0B7E4C2D-8A31-4F65-9D1E-5C3A72B8E904"), ClassInterface(ClassInterfaceType.None)]
    public class RelationshipManagerClass : RelationshipManager, IRelationshipManager, IMasterSlaveManager, ICollectionsManager
    {
        /// <summary>
        /// RIND values written to and matched in frel rows; the master and collection queries
        /// ignore links with any other RIND, though RemoveOrphanRelationships checks them all.
        /// </summary>
        internal const int c_lSlaveIndicator = 2;
        internal const int c_lPeerIndicator = 3;
        /// <summary>
        /// Means any subtype in a rule. SubtypeOf also gives it for a feature without a subtype
        /// value, so such a feature matches only rules whose subtype is any: a rule subtype of 5
        /// never matches it, a null rule subtype does.
        /// </summary>
        private const int c_lAnySubtype = 99999;
        private const string c_sNOIDField = "NOID";
        private const string c_sLightsName = "LIGHTS";

        /// <summary>
        /// Null until InitializeManager runs; the members that open tables or ask for field names
        /// use them without a null check.
        /// </summary>
        private IWorkspace m_ipWorkspace;
        private IProductConfiguration m_ipProductConfiguration;

        public void InitializeManager(IWorkspace ipWorkspace, IProductConfiguration ipProductConfiguration)
        {
            m_ipWorkspace = ipWorkspace;
            m_ipProductConfiguration = ipProductConfiguration;
        }

        #region IRelationshipManager

        public IRelationshipSet GetRelationships(IEnumFeature ipEnumFeature, int lRelationshipType)
        {
            List<IFeature> features = new List<IFeature>();
            if (ipEnumFeature != null)
            {
                // Reset so the whole enumeration is read even if the caller has already advanced
                // it; the features are gathered into a list before any link work.
                ipEnumFeature.Reset();
                for (IFeature ipFeature = ipEnumFeature.Next(); ipFeature != null; ipFeature = ipEnumFeature.Next())
                {
                    features.Add(ipFeature);
                }
            }
            return Relationships(features, lRelationshipType);
        }

        /// <summary>
        /// The features of the classes named in the queries (dataset name, definition query) that
        /// lie in the extent and meet their class's query.
        /// </summary>
        public IRelationshipSet GetRelationshipsFromExtentWithDefQuery(IPropertySetArray ipFeatureClassQueries, IEnvelope ipExtent, int lRelationshipType)
        {
            List<IFeature> features = new List<IFeature>();
            for (int i = 0; ipFeatureClassQueries != null && i < ipFeatureClassQueries.Count; i++)
            {
                object oNames, oValues;
                // Each property set maps dataset names to where clauses; the names and values come
                // back as parallel arrays, so index j pairs a class with its query.
                ipFeatureClassQueries.get_Element(i).GetAllProperties(out oNames, out oValues);
                object[] names = (object[])oNames;
                object[] values = (object[])oValues;
                for (int j = 0; j < names.Length; j++)
                {
                    // A name that cannot be opened, or that opens as a plain table, is skipped
                    // rather than failing the whole call.
                    IFeatureClass ipFeatureClass = OpenClass(Convert.ToString(names[j])) as IFeatureClass;
                    if (ipFeatureClass == null)
                    {
                        continue;
                    }
                    ISpatialFilter ipFilter = new SpatialFilterClass();
                    ipFilter.WhereClause = Convert.ToString(values[j]);
                    // Without an extent, or with an empty one, only the where clause filters, so
                    // every matching feature of the class is taken.
                    if (ipExtent != null && !ipExtent.IsEmpty)
                    {
                        ipFilter.Geometry = ipExtent;
                        ipFilter.GeometryField = ipFeatureClass.ShapeFieldName;
                        ipFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                    }
                    // A non-recycling cursor, since each feature object is kept in the list after
                    // the cursor moves on.
                    IFeatureCursor ipCursor = ipFeatureClass.Search(ipFilter, false);
                    for (IFeature ipFeature = ipCursor.NextFeature(); ipFeature != null; ipFeature = ipCursor.NextFeature())
                    {
                        features.Add(ipFeature);
                    }
                }
            }
            return Relationships(features, lRelationshipType);
        }

        /// <summary>
        /// The masters of the features (a feature that is master, and the master of a feature that
        /// is slave) and the collections the features are members of, each once.
        /// </summary>
        private IRelationshipSet Relationships(IEnumerable<IFeature> features, int lRelationshipType)
        {
            // The frel table is read once into a list here, and every feature is matched against
            // that snapshot.
            List<FrelRow> links = FrelRows().ToList();
            string sCollections = CollectionsTableName;
            List<KeyValuePair<string, string>> masters = new List<KeyValuePair<string, string>>();
            List<string> collections = new List<string>();
            foreach (IFeature ipFeature in features)
            {
                // Features from another workspace are skipped, as are those whose class has no UID
                // field (UIDOf then gives null).
                if (!SameWorkspace(ipFeature))
                {
                    continue;
                }
                string sClass = ClassName(ipFeature.Class);
                string sUID = UIDOf(ipFeature);
                if (sUID == null)
                {
                    continue;
                }
                // lRelationshipType is a bit mask, so both kinds may be asked for at once.
                if ((lRelationshipType & (int)pltsRelationshipType.pltsMASTER_SLAVE) != 0)
                {
                    foreach (FrelRow link in links.Where(l => l.Rind == c_lSlaveIndicator))
                    {
                        // A default pair has a null Key, so a link that touches the feature
                        // neither as source nor as destination adds nothing.
                        KeyValuePair<string, string> master = new KeyValuePair<string, string>();
                        // If the feature is the source it is itself a master; if it is the
                        // destination, its master is the link's source. Example: for the link A a1
                        // -> B b1, A a1 is the master whether a1 or b1 was given.
                        if (link.IsSource(sClass, sUID))
                        {
                            master = new KeyValuePair<string, string>(sClass, sUID);
                        }
                        else if (link.IsDestination(sClass, sUID))
                        {
                            master = new KeyValuePair<string, string>(link.SrcClass, link.SrcUID);
                        }
                        // Masters are kept once, matching class names unqualified and ignoring
                        // case but UIDs exactly, so a master reached through several slaves
                        // appears once.
                        if (master.Key != null && !masters.Any(m => SameClass(m.Key, master.Key) && m.Value == master.Value))
                        {
                            masters.Add(master);
                        }
                    }
                }
                if ((lRelationshipType & (int)pltsRelationshipType.pltsCOLLECTION) != 0)
                {
                    // Only peer links whose source is the collections table count, and the
                    // collection's name is the link's source UID.
                    foreach (FrelRow link in links.Where(l => l.Rind == c_lPeerIndicator && SameClass(l.SrcClass, sCollections) && l.IsDestination(sClass, sUID)))
                    {
                        if (!collections.Contains(link.SrcUID))
                        {
                            collections.Add(link.SrcUID);
                        }
                    }
                }
            }

            RelationshipSetClass ipSet = new RelationshipSetClass();
            foreach (KeyValuePair<string, string> master in masters)
            {
                // The master row may be missing; then its class comes from the link, its names are
                // empty and its slaves are still listed.
                IFeature ipMaster = FindRow(master.Key, master.Value) as IFeature;
                List<ISlave> slaves = new List<ISlave>();
                // Slaves are taken from every link of the master, not only from links to the given
                // features, and slave rows that cannot be found are dropped.
                foreach (FrelRow link in links.Where(l => l.Rind == c_lSlaveIndicator && l.IsSource(master.Key, master.Value)))
                {
                    IFeature ipSlave = FindRow(link.DestClass, link.DestUID) as IFeature;
                    if (ipSlave != null)
                    {
                        // The slave's UID is passed as its NOID, as the master's UID is for
                        // MasterClass.
                        slaves.Add(new SlaveClass(link.DestUID, ipSlave, ClassName(ipSlave.Class), DisplayName(ipSlave), SecondaryName(ipSlave)));
                    }
                }
                ipSet.Masters.Add(new MasterClass(master.Value, ipMaster, ipMaster == null ? master.Key : ClassName(ipMaster.Class),
                    ipMaster == null ? "" : DisplayName(ipMaster), ipMaster == null ? "" : SecondaryName(ipMaster), new EnumSlaveClass(slaves)));
            }
            foreach (string sCollection in collections)
            {
                // A collection with no row left in the collections table is left out.
                ICollection ipCollection = GetCollection(sCollection);
                if (ipCollection != null)
                {
                    ipSet.Collections.Add(ipCollection);
                }
            }
            return ipSet;
        }

        #endregion

        #region IMasterSlaveManager

        public bool CanBeMaster(string sFeatureClassName, int lSubtypeCode)
        {
            // A rule with MASTER_FC X and no subtype makes every subtype code of X a master; with
            // MASTER_SUBTYPE 5 only code 5 is. A master/slaves table that cannot be opened gives
            // false.
            return RuleRows().Any(r => r.Matches(r.MasterClass, r.MasterSubtype, sFeatureClassName, lSubtypeCode));
        }

        public bool CanBeSlave(string sFeatureClassName, int lSubtypeCode)
        {
            return RuleRows().Any(r => r.Matches(r.SlaveClass, r.SlaveSubtype, sFeatureClassName, lSubtypeCode));
        }

        public bool IsLightFeature(string sFeatureClassName, int lSubtypeCode)
        {
            string sName = sFeatureClassName;
            // OpenClass gives null for a name it cannot open, and then the class name itself is
            // compared.
            ISubtypes ipSubtypes = OpenClass(sFeatureClassName) as ISubtypes;
            // With code 99999, with no subtypes, or with a code the class does not know (the
            // COMException), the class name decides, so a class named LIGHTS without subtypes is a
            // light.
            if (lSubtypeCode != c_lAnySubtype && ipSubtypes != null && ipSubtypes.HasSubtype)
            {
                try
                {
                    sName = ipSubtypes.get_SubtypeName(lSubtypeCode);
                }
                catch (COMException)
                {
                    sName = sFeatureClassName;
                }
            }
            return string.Equals(sName, c_sLightsName, StringComparison.OrdinalIgnoreCase);
        }

        public IStringArray GetMasterFeatureClassNames()
        {
            IStringArray ipNames = new StrArrayClass();
            // Class names are kept once, ignoring case; the master/slaves table is re-read on each
            // call.
            foreach (string sName in RuleRows().Select(r => r.MasterClass).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                ipNames.Add(sName);
            }
            return ipNames;
        }

        public bool IsMasterFeature(string sFeatureClassName, string sUID)
        {
            // Each call scans the whole frel table; a feature is a master while it is the source
            // of any slave link.
            return FrelRows().Any(l => l.Rind == c_lSlaveIndicator && l.IsSource(sFeatureClassName, sUID));
        }

        public bool IsSlaveFeature(string sFeatureClassName, string sUID)
        {
            return FrelRows().Any(l => l.Rind == c_lSlaveIndicator && l.IsDestination(sFeatureClassName, sUID));
        }

        public ISet GetSlaveFeatures(string sMasterFeatureClassName, string sMasterUID)
        {
            ISet ipSet = new SetClass();
            // The links are listed first, so the frel cursor is finished before FindRow searches
            // other tables.
            foreach (FrelRow link in FrelRows().Where(l => l.Rind == c_lSlaveIndicator && l.IsSource(sMasterFeatureClassName, sMasterUID)).ToList())
            {
                IRow ipSlave = FindRow(link.DestClass, link.DestUID);
                if (ipSlave != null)
                {
                    ipSet.Add(ipSlave);
                }
            }
            return ipSet;
        }

        /// <summary>
        /// The features at the master's place (their shapes meet its shape) that may be slaves or
        /// masters; the master itself is among them.
        /// </summary>
        public ISet AvailableSlaves(string sMasterFeatureClassName, string sMasterUID)
        {
            ISet ipSet = new SetClass();
            IFeature ipMaster = FindRow(sMasterFeatureClassName, sMasterUID) as IFeature;
            // An unknown master, or one without a shape, gives an empty set.
            if (ipMaster == null || ipMaster.Shape == null)
            {
                return ipSet;
            }
            List<RuleRow> rules = RuleRows().ToList();
            // The candidates are every class named in any rule, on either side, each once.
            IEnumerable<string> classes = rules.Select(r => r.MasterClass).Concat(rules.Select(r => r.SlaveClass)).Distinct(StringComparer.OrdinalIgnoreCase);
            foreach (string sClass in classes)
            {
                IFeatureClass ipFeatureClass = OpenClass(sClass) as IFeatureClass;
                if (ipFeatureClass == null)
                {
                    continue;
                }
                ISpatialFilter ipFilter = new SpatialFilterClass();
                ipFilter.Geometry = ipMaster.Shape;
                ipFilter.GeometryField = ipFeatureClass.ShapeFieldName;
                ipFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                IFeatureCursor ipCursor = ipFeatureClass.Search(ipFilter, false);
                for (IFeature ipFeature = ipCursor.NextFeature(); ipFeature != null; ipFeature = ipCursor.NextFeature())
                {
                    // A feature qualifies if it matches any rule as slave or as master. Existing
                    // links are not consulted, so slaves of this or other masters are included.
                    int lSubtype = SubtypeOf(ipFeature);
                    if (rules.Any(r => r.Matches(r.SlaveClass, r.SlaveSubtype, sClass, lSubtype) || r.Matches(r.MasterClass, r.MasterSubtype, sClass, lSubtype)))
                    {
                        ipSet.Add(ipFeature);
                    }
                }
            }
            return ipSet;
        }

        public void AddMasterSlaveRelationship(string sMasterFeatureClassName, string sMasterUID, string sSlaveFeatureClassName, string sSlaveUID)
        {
            // An identical slave link is not added twice, so repeated calls leave one row.
            if (FrelRows().Any(l => l.Rind == c_lSlaveIndicator && l.IsSource(sMasterFeatureClassName, sMasterUID) && l.IsDestination(sSlaveFeatureClassName, sSlaveUID)))
            {
                return;
            }
            AddFrelRow(sMasterFeatureClassName, sMasterUID, sSlaveFeatureClassName, sSlaveUID, c_lSlaveIndicator);
        }

        public void RemoveMasterSlaveRelationship(string sMasterFeatureClassName, string sMasterUID, string sSlaveFeatureClassName, string sSlaveUID)
        {
            // Every matching row is deleted, duplicates included; if no row matches, nothing
            // happens.
            DeleteFrelRows(l => l.Rind == c_lSlaveIndicator && l.IsSource(sMasterFeatureClassName, sMasterUID) && l.IsDestination(sSlaveFeatureClassName, sSlaveUID));
        }

        public void RemoveAllSlaves(string sMasterFeatureClassName, string sMasterUID)
        {
            DeleteFrelRows(l => l.Rind == c_lSlaveIndicator && l.IsSource(sMasterFeatureClassName, sMasterUID));
        }

        /// <summary>
        /// A light is master only while no other master is at its place: a feature that may be
        /// master, and is no light, takes its place.
        /// </summary>
        public bool NeedToSwapMasters(string sMasterFeatureClassName, string sMasterUID, string sFeatureClassName, string sUID)
        {
            IFeature ipMaster = FindRow(sMasterFeatureClassName, sMasterUID) as IFeature;
            IFeature ipFeature = FindRow(sFeatureClassName, sUID) as IFeature;
            if (ipMaster == null || ipFeature == null)
            {
                return false;
            }
            // Example: a master in a subtype named LIGHTS, and a feature that is no light and
            // whose class and subtype a rule allows as master, give true. Two lights, or a feature
            // no rule makes master, give false, as does a missing row.
            int lMasterSubtype = SubtypeOf(ipMaster);
            int lSubtype = SubtypeOf(ipFeature);
            return IsLightFeature(sMasterFeatureClassName, lMasterSubtype)
                && !IsLightFeature(sFeatureClassName, lSubtype)
                && CanBeMaster(sFeatureClassName, lSubtype);
        }

        /// <summary>
        /// The feature becomes the master of the old master's slaves, and of the old master.
        /// </summary>
        public void SwapMasters(string sMasterFeatureClassName, string sMasterUID, string sFeatureClassName, string sUID)
        {
            // The slave links are listed before RemoveAllSlaves deletes them. Example: for an old
            // master L with slaves A and B, swapping to A removes L->A and L->B, skips A itself,
            // then adds A->B and A->L.
            List<FrelRow> slaves = FrelRows().Where(l => l.Rind == c_lSlaveIndicator && l.IsSource(sMasterFeatureClassName, sMasterUID)).ToList();
            RemoveAllSlaves(sMasterFeatureClassName, sMasterUID);
            foreach (FrelRow link in slaves)
            {
                if (!link.IsDestination(sFeatureClassName, sUID))
                {
                    AddMasterSlaveRelationship(sFeatureClassName, sUID, link.DestClass, link.DestUID);
                }
            }
            AddMasterSlaveRelationship(sFeatureClassName, sUID, sMasterFeatureClassName, sMasterUID);
        }

        #endregion

        #region ICollectionsManager

        public ICollection CreateCollection(pltsCollectionType eCollectionType)
        {
            ITable ipTable = CollectionsTable;
            // The new name is an upper-case GUID in braces and is written to both NOID and UID, so
            // either field finds the row.
            string sName = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            IRow ipRow = ipTable.CreateRow();
            // SetValue skips fields the table lacks, so a table without NOID or without a type
            // field still gets a row.
            SetValue(ipRow, c_sNOIDField, sName);
            SetValue(ipRow, UIDField, sName);
            SetValue(ipRow, CollectionTypeField(ipTable), (int)eCollectionType);
            ipRow.Store();
            // The returned object holds only the name and type; its members are read from frel
            // later.
            return new CollectionClass(this, sName, eCollectionType);
        }

        /// <summary>
        /// Deletes the collection's row, its links to its members and its links as a member of
        /// other collections.
        /// </summary>
        public void DeleteCollection(string sCollectionName)
        {
            string sCollections = CollectionsTableName;
            // Links are removed where the collection, as a row of the collections table, is either
            // end of a peer link, and this happens before its row is deleted; the member rows
            // themselves stay.
            DeleteFrelRows(l => l.Rind == c_lPeerIndicator && (l.IsSource(sCollections, sCollectionName) || l.IsDestination(sCollections, sCollectionName)));
            IRow ipRow = GetCollectionRow(sCollectionName);
            if (ipRow != null)
            {
                ipRow.Delete();
            }
        }

        public ICollection GetCollection(string sCollectionName)
        {
            IRow ipRow = GetCollectionRow(sCollectionName);
            if (ipRow == null)
            {
                return null;
            }
            pltsCollectionType eType = pltsCollectionType.pltsUnk;
            // A missing type field or a null value leaves the type as pltsUnk.
            int iType = ipRow.Fields.FindField(CollectionTypeField(ipRow.Table));
            if (iType >= 0 && !(ipRow.get_Value(iType) is DBNull) && ipRow.get_Value(iType) != null)
            {
                eType = (pltsCollectionType)Convert.ToInt32(ipRow.get_Value(iType));
            }
            return new CollectionClass(this, sCollectionName, eType);
        }

        public IRow GetCollectionRow(string sCollectionName)
        {
            ITable ipTable = CollectionsTable;
            int iName = NameField(ipTable);
            if (iName < 0)
            {
                return null;
            }
            // A full scan compares the text of the name field, and the first match is returned.
            ICursor ipCursor = ipTable.Search(null, false);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
            {
                if (Convert.ToString(ipRow.get_Value(iName)) == sCollectionName)
                {
                    return ipRow;
                }
            }
            return null;
        }

        public ICursor GetCollectionCursor(string sCollectionName)
        {
            IRow ipRow = GetCollectionRow(sCollectionName);
            // No row gives an empty OID array, so the result is a cursor over no rows rather than
            // null.
            int[] oids = ipRow == null ? new int[0] : new[] { ipRow.OID };
            return CollectionsTable.GetRows(oids, false);
        }

        #endregion

        #region Used by the repair tool

        /// <summary>
        /// Deletes the relationships whose source or destination row is not in the database (as
        /// after an extraction of part of it); gives their number.
        /// </summary>
        internal int RemoveOrphanRelationships()
        {
            // Links of any RIND are checked at both ends. The list is built first because each
            // FindRow scans another table, so each link costs up to two scans.
            List<FrelRow> orphans = FrelRows().ToList().Where(l => FindRow(l.SrcClass, l.SrcUID) == null || FindRow(l.DestClass, l.DestUID) == null).ToList();
            // Rows are deleted by OID, and the count is of the orphans found: 3 orphan links give
            // 3.
            DeleteFrelRows(l => orphans.Any(o => o.OID == l.OID));
            return orphans.Count;
        }

        #endregion

        #region Used by the collections

        internal string CollectionsTableName
        {
            // Unqualified so that it matches the class names AddFrelRow stores and SameClass
            // compares.
            get { return Unqualified(m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_COLLECTIONS)); }
        }

        internal IEnumerable<FrelRow> MemberLinks(string sCollectionName)
        {
            string sCollections = CollectionsTableName;
            // Lazy: the frel table is read each time the result is enumerated, not when this
            // method is called.
            return FrelRows().Where(l => l.Rind == c_lPeerIndicator && l.IsSource(sCollections, sCollectionName));
        }

        internal void AddMember(string sCollectionName, string sFeatureClassName, string sUID)
        {
            // No duplicate check here; CollectionClass.AddFeature makes it before calling.
            AddFrelRow(CollectionsTableName, sCollectionName, sFeatureClassName, sUID, c_lPeerIndicator);
        }

        internal void RemoveMember(string sCollectionName, string sFeatureClassName, string sUID)
        {
            string sCollections = CollectionsTableName;
            DeleteFrelRows(l => l.Rind == c_lPeerIndicator && l.IsSource(sCollections, sCollectionName) && l.IsDestination(sFeatureClassName, sUID));
        }

        /// <summary>The row of a class (or of the collections table) with the UID, or null.</summary>
        internal IRow FindRow(string sClassName, string sUID)
        {
            ITable ipTable = OpenClass(sClassName) as ITable;
            if (ipTable == null)
            {
                return null;
            }
            // Collection rows are found by NameField (NOID, else UID) and rows of other classes by
            // the UID field. The scan is full, and the first match wins.
            int iUID = SameClass(sClassName, CollectionsTableName) ? NameField(ipTable) : ipTable.FindField(UIDField);
            if (iUID < 0)
            {
                return null;
            }
            ICursor ipCursor = ipTable.Search(null, false);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
            {
                if (Convert.ToString(ipRow.get_Value(iUID)) == sUID)
                {
                    return ipRow;
                }
            }
            return null;
        }

        internal static bool SameClass(string sName1, string sName2)
        {
            // For example, "DB.OWNER.Buoys" and "buoys" are the same class, since only the part
            // after the last dot is compared, ignoring case.
            return string.Equals(Unqualified(sName1), Unqualified(sName2), StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Tables

        private ITable CollectionsTable
        {
            // Opened afresh on each access, as is the frel table.
            get { return ((IFeatureWorkspace)m_ipWorkspace).OpenTable(m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_COLLECTIONS)); }
        }

        private ITable FrelTable
        {
            get { return ((IFeatureWorkspace)m_ipWorkspace).OpenTable(m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_FREL)); }
        }

        private string UIDField
        {
            get { return m_ipProductConfiguration.GetCommonField(Constants.COMMON_FIELD_UID); }
        }

        /// <summary>A collection is named by its NOID (its UID where the table has no NOID).</summary>
        private int NameField(ITable ipTable)
        {
            int iName = ipTable.FindField(c_sNOIDField);
            // FindField gives -1 when neither field exists, and callers then find no collection.
            return iName >= 0 ? iName : ipTable.FindField(UIDField);
        }

        /// <summary>The collection type is the collections table's subtype.</summary>
        private string CollectionTypeField(ITable ipTable)
        {
            ISubtypes ipSubtypes = ipTable as ISubtypes;
            // The table's subtype field when it has subtypes, else the configuration's secondary
            // display field, else an empty name that SetValue skips.
            if (ipSubtypes != null && ipSubtypes.HasSubtype)
            {
                return ipSubtypes.SubtypeFieldName;
            }
            IRelationshipConfiguration ipRelationshipConfig = m_ipProductConfiguration as IRelationshipConfiguration;
            return ipRelationshipConfig == null ? "" : ipRelationshipConfig.SecondaryDisplayField;
        }

        private IEnumerable<FrelRow> FrelRows()
        {
            ITable ipTable = FrelTable;
            int iSrcClass = ipTable.FindField(Constants.HC_FIELD_SRC_FC);
            int iSrcUID = ipTable.FindField(Constants.HC_FIELD_SRCUID);
            int iDestClass = ipTable.FindField(Constants.HC_FIELD_DEST_FC);
            int iDestUID = ipTable.FindField(Constants.HC_FIELD_DESTUID);
            int iRind = ipTable.FindField(Constants.HC_FIELD_RIND);
            ICursor ipCursor = ipTable.Search(null, false);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
            {
                // A null RIND reads as 0, which matches neither indicator.
                object oRind = ipRow.get_Value(iRind);
                // An iterator: rows are yielded while the search cursor is open, so callers that
                // edit or search other tables list the rows first.
                yield return new FrelRow
                {
                    OID = ipRow.OID,
                    SrcClass = Convert.ToString(ipRow.get_Value(iSrcClass)),
                    SrcUID = Convert.ToString(ipRow.get_Value(iSrcUID)),
                    DestClass = Convert.ToString(ipRow.get_Value(iDestClass)),
                    DestUID = Convert.ToString(ipRow.get_Value(iDestUID)),
                    Rind = oRind == null || oRind is DBNull ? 0 : Convert.ToInt32(oRind)
                };
            }
        }

        private void AddFrelRow(string sSrcClass, string sSrcUID, string sDestClass, string sDestUID, int lRind)
        {
            IRow ipRow = FrelTable.CreateRow();
            // Both class names are stored unqualified, so "DB.OWNER.Buoys" is stored as "Buoys".
            SetValue(ipRow, Constants.HC_FIELD_SRC_FC, Unqualified(sSrcClass));
            SetValue(ipRow, Constants.HC_FIELD_SRCUID, sSrcUID);
            SetValue(ipRow, Constants.HC_FIELD_DEST_FC, Unqualified(sDestClass));
            SetValue(ipRow, Constants.HC_FIELD_DESTUID, sDestUID);
            SetValue(ipRow, Constants.HC_FIELD_RIND, lRind);
            ipRow.Store();
        }

        private void DeleteFrelRows(Func<FrelRow, bool> match)
        {
            ITable ipTable = FrelTable;
            // The OIDs are listed before any delete, so the frel search is finished before rows
            // go.
            foreach (int lOID in FrelRows().Where(match).Select(l => l.OID).ToList())
            {
                ipTable.GetRow(lOID).Delete();
            }
        }

        private IEnumerable<RuleRow> RuleRows()
        {
            ITable ipTable;
            try
            {
                // Because this is an iterator, the table is opened only when enumeration starts,
                // so the catch runs then and not at the call.
                ipTable = ((IFeatureWorkspace)m_ipWorkspace).OpenTable(m_ipProductConfiguration.GetSupportTable(Constants.SUPPORT_TABLE_MASTER_SLAVES));
            }
            catch (COMException)
            {
                // A database without master/slave rules has no masters.
                yield break;
            }
            int iMasterClass = ipTable.FindField("MASTER_FC");
            int iMasterSubtype = ipTable.FindField("MASTER_SUBTYPE");
            int iSlaveClass = ipTable.FindField("SLAVE_FC");
            int iSlaveSubtype = ipTable.FindField("SLAVE_SUBTYPE");
            ICursor ipCursor = ipTable.Search(null, false);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
            {
                // A missing subtype field or a null value stands for any subtype through
                // SubtypeValue.
                yield return new RuleRow
                {
                    MasterClass = Convert.ToString(ipRow.get_Value(iMasterClass)),
                    MasterSubtype = SubtypeValue(iMasterSubtype < 0 ? null : ipRow.get_Value(iMasterSubtype)),
                    SlaveClass = Convert.ToString(ipRow.get_Value(iSlaveClass)),
                    SlaveSubtype = SubtypeValue(iSlaveSubtype < 0 ? null : ipRow.get_Value(iSlaveSubtype))
                };
            }
        }

        private static int SubtypeValue(object oValue)
        {
            // Null or DBNull gives 99999, and 3 gives 3.
            return oValue == null || oValue is DBNull ? c_lAnySubtype : Convert.ToInt32(oValue);
        }

        #endregion

        #region Features

        private object OpenClass(string sClassName)
        {
            try
            {
                // Every class is opened as a table, feature classes included; callers cast the
                // result, and a name that cannot be opened gives null.
                return ((IFeatureWorkspace)m_ipWorkspace).OpenTable(sClassName);
            }
            catch (COMException)
            {
                return null;
            }
        }

        private bool SameWorkspace(IFeature ipFeature)
        {
            IDataset ipDataset = ipFeature.Class as IDataset;
            // The same workspace object, or workspaces whose RelationManagerUtility.GetKey values
            // are equal.
            return ipDataset != null && (ipDataset.Workspace == m_ipWorkspace
                || string.Equals(RelationManagerUtility.GetKey(ipDataset.Workspace), RelationManagerUtility.GetKey(m_ipWorkspace)));
        }

        private string UIDOf(IRow ipRow)
        {
            int iUID = ipRow.Fields.FindField(UIDField);
            // Null when the row has no UID field, which GetRelationships treats as a feature to
            // skip.
            return iUID < 0 ? null : Convert.ToString(ipRow.get_Value(iUID));
        }

        private int SubtypeOf(IFeature ipFeature)
        {
            IRelationshipConfiguration ipRelationshipConfig = m_ipProductConfiguration as IRelationshipConfiguration;
            // The subtype is the value of the field SecondaryDisplayField names; if there is no
            // such configuration, field or value, the result is 99999.
            int iField = ipRelationshipConfig == null ? -1 : ipFeature.Fields.FindField(ipRelationshipConfig.SecondaryDisplayField);
            object oValue = iField < 0 ? null : ipFeature.get_Value(iField);
            return SubtypeValue(oValue);
        }

        private string DisplayName(IFeature ipFeature)
        {
            IRelationshipConfiguration ipRelationshipConfig = m_ipProductConfiguration as IRelationshipConfiguration;
            int iField = ipFeature.Fields.FindField(ipRelationshipConfig.PrimaryDisplayField);
            // The primary display field's text, empty when the feature has no such field.
            return iField < 0 ? "" : Convert.ToString(ipFeature.get_Value(iField));
        }

        /// <summary>The name of the feature's subtype, or of its class when it has none.</summary>
        private string SecondaryName(IFeature ipFeature)
        {
            int lSubtype = SubtypeOf(ipFeature);
            ISubtypes ipSubtypes = ipFeature.Class as ISubtypes;
            // For example, subtype 3 of a class with subtypes gives subtype 3's name, while 99999
            // or a class without subtypes gives the unqualified class name.
            if (lSubtype != c_lAnySubtype && ipSubtypes != null && ipSubtypes.HasSubtype)
            {
                return ipSubtypes.get_SubtypeName(lSubtype);
            }
            return ClassName(ipFeature.Class);
        }

        private static string ClassName(IObjectClass ipClass)
        {
            return Unqualified(((IDataset)ipClass).Name);
        }

        private static string Unqualified(string sName)
        {
            // "a.b.C" gives "C"; null gives "".
            string[] parts = (sName ?? "").Split('.');
            return parts[parts.Length - 1];
        }

        private static void SetValue(IRow ipRow, string sField, object oValue)
        {
            // A missing field or an empty field name makes the call do nothing, with no error.
            int iField = string.IsNullOrEmpty(sField) ? -1 : ipRow.Fields.FindField(sField);
            if (iField >= 0)
            {
                ipRow.set_Value(iField, oValue);
            }
        }

        #endregion

        /// <summary>A row of the feature relationship table.</summary>
        internal class FrelRow
        {
            public int OID;
            public string SrcClass;
            public string SrcUID;
            public string DestClass;
            public string DestUID;
            public int Rind;

            public bool IsSource(string sClass, string sUID)
            {
                // UIDs compare exactly, with case; class names compare unqualified and ignoring
                // case.
                return SrcUID == sUID && SameClass(SrcClass, sClass);
            }

            public bool IsDestination(string sClass, string sUID)
            {
                return DestUID == sUID && SameClass(DestClass, sClass);
            }
        }

        /// <summary>A row of the master/slaves table: a master class and subtype, and a slave's.</summary>
        private class RuleRow
        {
            public string MasterClass;
            public int MasterSubtype;
            public string SlaveClass;
            public int SlaveSubtype;

            /// <summary>
            /// For example, rule class "Buoys" with subtype 99999 matches "DB.OWNER.BUOYS" with any
            /// code; with subtype 2 it matches code 2 only.
            /// </summary>
            public bool Matches(string sRuleClass, int lRuleSubtype, string sClass, int lSubtype)
            {
                return SameClass(sRuleClass, sClass) && (lRuleSubtype == c_lAnySubtype || lRuleSubtype == lSubtype);
            }
        }
    }
}
