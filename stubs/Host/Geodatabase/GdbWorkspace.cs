// Stand-in for the host's workspace objects (geodatabase): a GdbStore seen through one of its versions.
// Opens and creates its datasets, holds its domains, and runs edit sessions (an undo journal kept in
// the version; StopEditing(false) and AbortEditOperation roll back, StopEditing(true) saves the file). An edit
// operation started while one runs joins it (its callers pair each start with a stop, nested helpers included).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbWorkspace : IWorkspace, IWorkspace2, IFeatureWorkspace, IWorkspaceEdit, IWorkspaceEdit2,
        IWorkspaceDomains2, IDataset, IWorkspaceConfiguration, ISQLSyntax, IDatabaseConnectionInfo2, IWorkspaceExtensionManager, IFeatureWorkspaceManage,
        ITopologyWorkspace
    {
        public GdbStore Store { get; private set; }
        public GdbVersionData Version { get; private set; }
        /// <summary>The name given to an in-memory workspace when it was created.</summary>
        public string InMemoryName;
        private readonly Dictionary<string, GdbDatasetBase> m_handles = new Dictionary<string, GdbDatasetBase>(StringComparer.OrdinalIgnoreCase);

        public GdbWorkspace(GdbStore store, GdbVersionData version)
        {
            Store = store;
            Version = version;
        }

        /// <summary>The rows of a class in this workspace's version.</summary>
        public DataTable TableOf(GdbClassDef def)
        {
            DataTable t;
            if (!Version.Tables.TryGetValue(def.Name, out t))
            {
                t = def.NewDataTable(Store.CaseSensitive);
                Version.Tables[def.Name] = t;
            }
            return t;
        }

        internal void ForgetHandle(string name)
        {
            m_handles.Remove(name);
        }

        #region Opening datasets

        /// <summary>The one object of a class of this workspace (a GdbFeatureClass or a GdbTable).</summary>
        public GdbTable ClassHandle(GdbClassDef def)
        {
            GdbDatasetBase h;
            if (!m_handles.TryGetValue(def.Name, out h) || !(h is GdbTable))
            {
                h = def.IsFeatureClass ? new GdbFeatureClass(this, def) : new GdbTable(this, def);
                m_handles[def.Name] = h;
            }
            return (GdbTable)h;
        }

        public GdbRelationshipClass RelationshipHandle(GdbRelDef def)
        {
            GdbDatasetBase h;
            if (!m_handles.TryGetValue(def.Name, out h) || !(h is GdbRelationshipClass))
            {
                h = new GdbRelationshipClass(this, def);
                m_handles[def.Name] = h;
            }
            return (GdbRelationshipClass)h;
        }

        public GdbFeatureDataset DatasetHandle(GdbDatasetDef def)
        {
            GdbDatasetBase h;
            if (!m_handles.TryGetValue(def.Name, out h) || !(h is GdbFeatureDataset))
            {
                h = new GdbFeatureDataset(this, def);
                m_handles[def.Name] = h;
            }
            return (GdbFeatureDataset)h;
        }

        private static COMException NotFound(string name)
        {
            return new COMException("The item was not found: " + name, unchecked((int)0x80040351));
        }

        public object OpenDataset(string name, esriDatasetType type)
        {
            switch (type)
            {
                case esriDatasetType.esriDTFeatureDataset: return OpenFeatureDataset(name);
                case esriDatasetType.esriDTRelationshipClass: return OpenRelationshipClass(name);
                case esriDatasetType.esriDTRepresentationClass: return GdbRepresentationWorkspaceExtension.Open(this, name);
                default: return OpenTable(name);
            }
        }

        public ITable OpenTable(string Name)
        {
            GdbClassDef def = Store.FindClass(Name);
            if (def != null) return ClassHandle(def);
            GdbRelDef rel = Store.FindRelationship(Name);
            if (rel != null && rel.TableClass != null) return ClassHandle(rel.TableClass);
            throw NotFound(Name);
        }

        public IFeatureClass OpenFeatureClass(string Name)
        {
            GdbClassDef def = Store.FindClass(Name);
            if (def == null || !def.IsFeatureClass) throw NotFound(Name);
            return (IFeatureClass)ClassHandle(def);
        }

        public IFeatureDataset OpenFeatureDataset(string Name)
        {
            GdbDatasetDef def = Store.FindFeatureDataset(Name);
            if (def == null) throw NotFound(Name);
            return DatasetHandle(def);
        }

        public IRelationshipClass OpenRelationshipClass(string Name)
        {
            GdbRelDef def = Store.FindRelationship(Name);
            if (def == null) throw NotFound(Name);
            return RelationshipHandle(def);
        }

        public IEnumDatasetName SubsetNames(string datasetName)
        {
            return new GdbEnum(SubsetsOf(datasetName).Select(d => (object)new GdbName(this, d.Name, d.Type)));
        }

        /// <summary>The classes and relationship classes of a feature dataset (null: those outside any dataset).</summary>
        public List<IDataset> SubsetsOf(string datasetName)
        {
            List<IDataset> list = new List<IDataset>();
            foreach (GdbClassDef c in Store.Classes.Values)
            {
                if (c.RelationshipName != null) continue;
                if (string.Equals(c.DatasetName ?? "", datasetName ?? "", StringComparison.OrdinalIgnoreCase))
                    list.Add(ClassHandle(c));
            }
            foreach (GdbRelDef r in Store.Relationships.Values)
            {
                if (string.Equals(r.DatasetName ?? "", datasetName ?? "", StringComparison.OrdinalIgnoreCase))
                    list.Add(RelationshipHandle(r));
            }
            return list;
        }

        private List<IDataset> TopLevel(esriDatasetType type)
        {
            List<IDataset> all = new List<IDataset>();
            foreach (GdbDatasetDef d in Store.FeatureDatasets.Values) all.Add(DatasetHandle(d));
            all.AddRange(SubsetsOf(null));
            if (type == esriDatasetType.esriDTAny) return all;
            return all.Where(d => d.Type == type).ToList();
        }

        #endregion

        #region IWorkspace, IWorkspace2, IDataset

        public string PathName
        {
            get
            {
                if (Store.Kind == "Shapefile" && Store.Path != null) return System.IO.Path.GetDirectoryName(Store.Path);
                return Store.Path ?? InMemoryName ?? "";
            }
        }

        public esriWorkspaceType Type
        {
            get { return GdbWorkspaceFactory.ForKind(Store.Kind).WorkspaceType; }
        }

        esriDatasetType IDataset.Type { get { return esriDatasetType.esriDTContainer; } }

        public IPropertySet ConnectionProperties
        {
            get
            {
                PropertySetClass ps = new PropertySetClass();
                ps.SetProperty("DATABASE", PathName);
                if (Store.IsEnterprise)
                {
                    ps.SetProperty("VERSION", Version.Name);
                    ps.SetProperty("USER", "SDE");
                }
                return ps;
            }
        }

        public IWorkspaceFactory WorkspaceFactory
        {
            get { return GdbWorkspaceFactory.ForKind(Store.Kind); }
        }

        public IEnumDatasetName get_DatasetNames(esriDatasetType DatasetType)
        {
            return new GdbEnum(TopLevel(DatasetType).Select(d => (object)new GdbName(this, d.Name, d.Type)));
        }

        public IEnumDataset get_Datasets(esriDatasetType DatasetType)
        {
            return new GdbEnum(TopLevel(DatasetType));
        }

        public bool IsDirectory()
        {
            return Store.Kind == "Shapefile";
        }

        public bool Exists()
        {
            return Store.Path == null || File.Exists(Store.Path);
        }

        public void ExecuteSQL(string sqlStmt)
        {
            GdbSql.Execute(this, sqlStmt);
        }

        public bool get_NameExists(esriDatasetType DatasetType, string Name)
        {
            switch (DatasetType)
            {
                case esriDatasetType.esriDTFeatureClass:
                    {
                        GdbClassDef c = Store.FindClass(Name);
                        return c != null && c.IsFeatureClass;
                    }
                case esriDatasetType.esriDTTable:
                    {
                        GdbClassDef c = Store.FindClass(Name);
                        return c != null && !c.IsFeatureClass && c.RelationshipName == null;
                    }
                case esriDatasetType.esriDTFeatureDataset: return Store.FindFeatureDataset(Name) != null;
                case esriDatasetType.esriDTRelationshipClass: return Store.FindRelationship(Name) != null;
                case esriDatasetType.esriDTAny: return Store.NameTaken(Name);
                default: return false;
            }
        }

        public string Name
        {
            get { return Store.Path != null ? System.IO.Path.GetFileName(Store.Path) : InMemoryName ?? ""; }
        }

        public string BrowseName { get { return Name; } }
        public string Category { get { return GdbWorkspaceFactory.ForKind(Store.Kind).get_WorkspaceDescription(false); } }
        public IName FullName { get { return new GdbName(this); } }
        IWorkspace IDataset.Workspace { get { return this; } }
        public IEnumDataset Subsets { get { return get_Datasets(esriDatasetType.esriDTAny); } }
        public IPropertySet PropertySet { get { return ConnectionProperties; } }
        public bool CanCopy() { return false; }
        public bool CanDelete() { return false; }
        public bool CanRename() { return false; }
        public IDataset Copy(string copyName, IWorkspace copyWorkspace) { throw new COMException("Copy is not supported on a workspace.", unchecked((int)0x80004001)); }
        public void Delete() { throw new COMException("A workspace cannot be deleted here.", unchecked((int)0x80004001)); }
        public void Rename(string Name) { throw new COMException("A workspace cannot be renamed here.", unchecked((int)0x80004001)); }

        #endregion

        #region IFeatureWorkspace: creating

        private void CheckNewName(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new COMException("A dataset name is required.", unchecked((int)0x80040354));
            if (name.Contains(".") && !Store.IsEnterprise)
                throw new COMException("Invalid dataset name: " + name, unchecked((int)0x80040354));
            if (Store.NameTaken(GdbStore.Unqualified(name)))
                throw new COMException("The table already exists: " + name, unchecked((int)0x80040352));
        }

        private static string Guid(UID uid)
        {
            return uid == null || uid.Value == null ? null : uid.Value.ToString();
        }

        internal GdbClassDef NewClassDef(string Name, IFields Fields, UID CLSID, UID EXTCLSID, string ConfigKeyword, bool featureClass)
        {
            CheckNewName(Name);
            GdbClassDef def = new GdbClassDef(GdbStore.Unqualified(Name), featureClass);
            if (Fields != null)
            {
                for (int i = 0; i < Fields.FieldCount; i++)
                {
                    IField f = Fields.get_Field(i);
                    if (def.FindField(f.Name) >= 0) throw new COMException("Duplicate field name: " + f.Name, unchecked((int)0x80040655));
                    def.Fields.Add(FieldClass.CopyOf(f));
                }
            }
            FieldClass oid = def.Fields.FirstOrDefault(f => f.Type == esriFieldType.esriFieldTypeOID);
            if (oid != null) def.OIDFieldName = oid.Name;
            def.CLSID = Guid(CLSID);
            def.EXTCLSID = Guid(EXTCLSID);
            def.ConfigKeyword = ConfigKeyword;
            return def;
        }

        public ITable CreateTable(string Name, IFields Fields, UID CLSID, UID EXTCLSID, string ConfigKeyword)
        {
            GdbClassDef def = NewClassDef(Name, Fields, CLSID, EXTCLSID, ConfigKeyword, false);
            Store.AddClass(def);
            return ClassHandle(def);
        }

        public IFeatureClass CreateFeatureClass(string Name, IFields Fields, UID CLSID, UID EXTCLSID, esriFeatureType FeatureType, string ShapeFieldName, string ConfigKeyword)
        {
            return CreateFeatureClass(null, Name, Fields, CLSID, EXTCLSID, FeatureType, ShapeFieldName, ConfigKeyword);
        }

        internal IFeatureClass CreateFeatureClass(GdbDatasetDef dataset, string Name, IFields Fields, UID CLSID, UID EXTCLSID, esriFeatureType FeatureType, string ShapeFieldName, string ConfigKeyword)
        {
            GdbClassDef def = NewClassDef(Name, Fields, CLSID, EXTCLSID, ConfigKeyword, true);
            int s = def.FindField(ShapeFieldName);
            if (s < 0 || def.Fields[s].Type != esriFieldType.esriFieldTypeGeometry)
                s = def.Fields.FindIndex(f => f.Type == esriFieldType.esriFieldTypeGeometry);
            if (s < 0) throw new COMException("The shape field is missing: " + ShapeFieldName, unchecked((int)0x80040653));
            if (def.Fields[s].GeometryDef == null) def.Fields[s].GeometryDef = new GeometryDefClass();
            if (dataset != null)
            {
                def.DatasetName = dataset.Name;
                if (def.Fields[s].GeometryDef.SpatialReference == null && dataset.SpatialReference != null)
                    ((IGeometryDefEdit)def.Fields[s].GeometryDef).SpatialReference = dataset.SpatialReference;
            }
            def.ShapeFieldName = def.Fields[s].Name;
            def.FeatureType = FeatureType;
            Store.AddClass(def);
            return (IFeatureClass)ClassHandle(def);
        }

        public IFeatureDataset CreateFeatureDataset(string Name, ISpatialReference SpatialReference)
        {
            CheckNewName(Name);
            GdbDatasetDef def = new GdbDatasetDef(GdbStore.Unqualified(Name), SpatialReference);
            def.ID = Store.NextClassID++;
            Store.FeatureDatasets[def.Name] = def;
            Store.SchemaChanged();
            return DatasetHandle(def);
        }

        public IRelationshipClass CreateRelationshipClass(string relClassName, IObjectClass OriginClass, IObjectClass DestinationClass, string forwardLabel, string backwardLabel, esriRelCardinality Cardinality, esriRelNotification Notification, bool IsComposite, bool IsAttributed, IFields relAttrFields, string OriginPrimaryKey, string destPrimaryKey, string OriginForeignKey, string destForeignKey)
        {
            return CreateRelationshipClass(null, relClassName, OriginClass, DestinationClass, forwardLabel, backwardLabel, Cardinality, Notification, IsComposite, IsAttributed, relAttrFields, OriginPrimaryKey, destPrimaryKey, OriginForeignKey, destForeignKey);
        }

        internal IRelationshipClass CreateRelationshipClass(GdbDatasetDef dataset, string relClassName, IObjectClass OriginClass, IObjectClass DestinationClass, string forwardLabel, string backwardLabel, esriRelCardinality Cardinality, esriRelNotification Notification, bool IsComposite, bool IsAttributed, IFields relAttrFields, string OriginPrimaryKey, string destPrimaryKey, string OriginForeignKey, string destForeignKey)
        {
            GdbTable origin = OriginClass as GdbTable;
            GdbTable destination = DestinationClass as GdbTable;
            if (origin == null || destination == null)
                throw new COMException("The origin or destination class of " + relClassName + " is missing.", unchecked((int)0x80004003));
            CheckNewName(relClassName);
            GdbRelDef r = new GdbRelDef();
            r.Name = GdbStore.Unqualified(relClassName);
            r.DatasetName = dataset != null ? dataset.Name : null;
            r.OriginClassName = origin.Def.Name;
            r.DestinationClassName = destination.Def.Name;
            r.ForwardPathLabel = forwardLabel;
            r.BackwardPathLabel = backwardLabel;
            r.Cardinality = Cardinality;
            r.Notification = Notification;
            r.IsComposite = IsComposite;
            r.IsAttributed = IsAttributed;
            r.OriginPrimaryKey = OriginPrimaryKey;
            r.DestinationPrimaryKey = destPrimaryKey;
            r.OriginForeignKey = OriginForeignKey;
            r.DestinationForeignKey = destForeignKey;
            if (origin.Def.FindField(OriginPrimaryKey) < 0)
                throw new COMException("The origin primary key is not a field of " + origin.Def.Name + ": " + OriginPrimaryKey, unchecked((int)0x80040653));
            if (!r.HasTable && destination.Def.FindField(OriginForeignKey) < 0)
                throw new COMException("The origin foreign key is not a field of " + destination.Def.Name + ": " + OriginForeignKey, unchecked((int)0x80040653));
            r.ID = Store.NextClassID++;
            if (r.HasTable)
            {
                GdbClassDef t = new GdbClassDef(r.Name, false);
                t.RelationshipName = r.Name;
                t.Fields.Add(FieldClass.Make("RID", esriFieldType.esriFieldTypeOID, 4));
                t.OIDFieldName = "RID";
                t.Fields.Add(FieldClass.Make(OriginForeignKey, origin.Def.Fields[origin.Def.FindField(OriginPrimaryKey)].Type, 255));
                int dk = destination.Def.FindField(destPrimaryKey);
                t.Fields.Add(FieldClass.Make(destForeignKey, dk >= 0 ? destination.Def.Fields[dk].Type : esriFieldType.esriFieldTypeInteger, 255));
                if (relAttrFields != null)
                {
                    for (int i = 0; i < relAttrFields.FieldCount; i++)
                    {
                        IField f = relAttrFields.get_Field(i);
                        if (t.FindField(f.Name) < 0 && f.Type != esriFieldType.esriFieldTypeOID) t.Fields.Add(FieldClass.CopyOf(f));
                    }
                }
                t.ID = Store.NextClassID++;
                Store.Classes[t.Name] = t;
                foreach (GdbVersionData v in Store.Versions.Values) v.Tables[t.Name] = t.NewDataTable(Store.CaseSensitive);
                r.TableClass = t;
            }
            Store.Relationships[r.Name] = r;
            Store.SchemaChanged();
            return RelationshipHandle(r);
        }

        public IQueryDef CreateQueryDef()
        {
            return new GdbQueryDef(this);
        }

        #endregion

        #region IWorkspaceEdit

        /// <summary>
        /// The withUndoRedo argument is ignored, and the undo journal is always kept. In the real
        /// workspace, false starts a session without undo and redo.
        /// </summary>
        public void StartEditing(bool withUndoRedo)
        {
            if (Version.Editing) throw new COMException("An edit session is already running.", unchecked((int)0x80040356));
            Version.Editing = true;
            Version.HasEdits = false;
            Version.Operations.Clear();
            Version.Redone.Clear();
        }

        public void StopEditing(bool saveEdits)
        {
            if (!Version.Editing) throw new COMException("No edit session is running.", unchecked((int)0x80040357));
            if (!saveEdits)
            {
                for (int i = Version.Operations.Count - 1; i >= 0; i--) Version.UndoOperation(Version.Operations[i]);
            }
            Version.Operations.Clear();
            Version.Redone.Clear();
            Version.Editing = false;
            Version.InOperation = false;
            if (saveEdits && Version.HasEdits) Store.Save();
            Version.HasEdits = false;
        }

        public bool IsBeingEdited()
        {
            return Version.Editing;
        }

        /// <summary>Edit operations started inside the running one: they join it, and their stops end nothing.</summary>
        private int m_joinedOperations;

        public void StartEditOperation()
        {
            if (!Version.Editing) throw new COMException("No edit session is running.", unchecked((int)0x80040357));
            if (Version.InOperation) { m_joinedOperations++; return; }
            m_joinedOperations = 0;
            Version.InOperation = true;
            Version.Operations.Add(new List<Action>());
            Version.Redone.Clear();
        }

        public void StopEditOperation()
        {
            // Stopping when no operation runs does nothing: callers stop their operation and then have the edit session
            // helper stop it again before it saves (the aero processes do). An operation started inside a running one
            // joined it, and its stop leaves the running one going.
            if (m_joinedOperations > 0) { m_joinedOperations--; return; }
            Version.InOperation = false;
        }

        public void AbortEditOperation()
        {
            if (!Version.InOperation) throw new COMException("No edit operation is running.", unchecked((int)0x80040359));
            Version.InOperation = false;
            List<Action> op = Version.Operations[Version.Operations.Count - 1];
            Version.Operations.RemoveAt(Version.Operations.Count - 1);
            Version.UndoOperation(op);
        }

        public void UndoEditOperation()
        {
            if (Version.Operations.Count == 0) return;
            List<Action> op = Version.Operations[Version.Operations.Count - 1];
            Version.Operations.RemoveAt(Version.Operations.Count - 1);
            Version.UndoOperation(op);
        }

        /// <summary>
        /// Redo does nothing in this stub and HasRedos always gives false. The real workspace
        /// reapplies the last undone edit operation here.
        /// </summary>
        public void RedoEditOperation()
        {
            // Undone operations are not kept for redo here.
        }

        public void HasUndos(out bool hasUndos)
        {
            hasUndos = Version.Operations.Count > 0;
        }

        public void HasRedos(out bool hasRedos)
        {
            hasRedos = false;
        }

        public void HasEdits(out bool pHasEdits)
        {
            pHasEdits = Version.HasEdits;
        }

        /// <summary>
        /// EnableUndoRedo and DisableUndoRedo have empty bodies here, so undo stays available
        /// either way. In the real workspace they switch undo and redo on and off inside an edit
        /// session.
        /// </summary>
        public void EnableUndoRedo()
        {
        }

        public void DisableUndoRedo()
        {
        }

        public bool IsInEditOperation
        {
            get { return Version.InOperation; }
        }

        #endregion

        #region IWorkspaceDomains2

        public IEnumDomain Domains
        {
            get { return new GdbEnum(Store.Domains.Values.Select(d => (object)DomainCopy(d))); }
        }

        public IEnumDomain get_DomainsByFieldType(esriFieldType FieldType)
        {
            return new GdbEnum(Store.Domains.Values.Where(d => d.FieldType == FieldType).Select(d => (object)DomainCopy(d)));
        }

        /// <summary>A copy of a stored domain: changes reach the store through AlterDomain.</summary>
        private static IDomain DomainCopy(IDomain d)
        {
            return (IDomain)((IClone)d).Clone();
        }

        public IDomain get_DomainByName(string DomainName)
        {
            IDomain d;
            return DomainName != null && Store.Domains.TryGetValue(DomainName, out d) ? DomainCopy(d) : null;
        }

        public int AddDomain(IDomain Domain)
        {
            if (Domain == null || string.IsNullOrEmpty(Domain.Name)) throw new COMException("A domain needs a name.", unchecked((int)0x80040360));
            if (Store.Domains.ContainsKey(Domain.Name)) throw new COMException("The domain already exists: " + Domain.Name, unchecked((int)0x80040361));
            IDomain copy = DomainCopy(Domain);
            copy.DomainID = Store.NextClassID++;
            Domain.DomainID = copy.DomainID;
            Store.Domains[copy.Name] = copy;
            Store.SchemaChanged();
            return copy.DomainID;
        }

        /// <summary>IFeatureWorkspaceManage: deletes the named table, feature class or feature dataset.</summary>
        public void DeleteByName(IDatasetName aName)
        {
            IDataset ds = aName.Type == esriDatasetType.esriDTFeatureDataset ? (IDataset)OpenFeatureDataset(aName.Name) : (IDataset)OpenTable(aName.Name);
            ds.Delete();
        }

        public void DeleteDomain(string DomainName)
        {
            if (!CanDeleteDomain(DomainName)) throw new COMException("The domain is in use: " + DomainName, unchecked((int)0x80040362));
            Store.Domains.Remove(DomainName);
            Store.SchemaChanged();
        }

        public bool CanDeleteDomain(string DomainName)
        {
            foreach (GdbClassDef c in Store.Classes.Values)
            {
                if (c.Fields.Any(f => f.Domain != null && string.Equals(f.Domain.Name, DomainName, StringComparison.OrdinalIgnoreCase))) return false;
                if (c.Subtypes.Values.Any(s => s.DomainNames.Values.Any(n => string.Equals(n, DomainName, StringComparison.OrdinalIgnoreCase)))) return false;
            }
            return true;
        }

        public void AlterDomain(IDomain Domain)
        {
            IDomain old;
            if (Domain == null || !Store.Domains.TryGetValue(Domain.Name, out old)) throw new COMException("The domain was not found.", unchecked((int)0x80040363));
            if (old.FieldType != Domain.FieldType || old.Type != Domain.Type)
                throw new COMException("The domain's type cannot be altered: " + Domain.Name, unchecked((int)0x80040364));
            IDomain copy = DomainCopy(Domain);
            copy.DomainID = old.DomainID;
            Store.Domains[old.Name] = copy;
            // Fields holding the domain see the altered one.
            foreach (GdbClassDef c in Store.Classes.Values)
                foreach (FieldClass f in c.Fields)
                    if (f.Domain != null && string.Equals(f.Domain.Name, copy.Name, StringComparison.OrdinalIgnoreCase)) f.Domain = copy;
            Store.SchemaChanged();
        }

        #endregion

        #region ISQLSyntax, IDatabaseConnectionInfo2, IWorkspaceExtensionManager

        /// <summary>"db.owner.table", "owner.table" or "table" into its parts ("" for parts not given).</summary>
        public void ParseTableName(string FullName, out string dbName, out string ownerName, out string TableName)
        {
            string[] p = (FullName ?? "").Split('.');
            dbName = p.Length > 2 ? p[p.Length - 3] : "";
            ownerName = p.Length > 1 ? p[p.Length - 2] : "";
            TableName = p[p.Length - 1];
        }

        /// <summary>Enterprise stores qualify a table with its owner; the others use the bare name.</summary>
        public string QualifyTableName(string dbName, string ownerName, string TableName)
        {
            if (!Store.IsEnterprise || string.IsNullOrEmpty(ownerName)) return TableName;
            return ownerName + "." + TableName;
        }

        public string GetSpecialCharacter(esriSQLSpecialCharacters sqlSC)
        {
            bool access = Store.Kind == "PersonalGDB";
            switch (sqlSC)
            {
                case esriSQLSpecialCharacters.esriSQL_WildcardManyMatch: return access ? "*" : "%";
                case esriSQLSpecialCharacters.esriSQL_WildcardSingleMatch: return access ? "?" : "_";
                case esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix: return access ? "[" : "\"";
                case esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix: return access ? "]" : "\"";
                default: return "";
            }
        }

        public string GetFunctionName(esriSQLFunctionName sqlFunc)
        {
            bool access = Store.Kind == "PersonalGDB";
            switch (sqlFunc)
            {
                case esriSQLFunctionName.esriSQL_UPPER: return access ? "UCASE" : "UPPER";
                case esriSQLFunctionName.esriSQL_LOWER: return access ? "LCASE" : "LOWER";
                // Functions other than UPPER and LOWER get an empty name in this stub. The real
                // workspace gives its database's name for many more functions.
                default: return "";
            }
        }

        public string GetSqlFieldPrefix()
        {
            return GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
        }

        public string GetSqlFieldSuffix()
        {
            return GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
        }

        /// <summary>
        /// The user is fixed to SDE here, as is USER in ConnectionProperties. The real connection
        /// reports the user it is connected as.
        /// </summary>
        public string ConnectedUser { get { return Store.IsEnterprise ? "SDE" : ""; } }
        public string ConnectedDatabase { get { return Store.IsEnterprise ? System.IO.Path.GetFileNameWithoutExtension(PathName) : ""; } }

        /// <summary>An enterprise store stands for a SQL Server one (its SQL is the plain SQL of GdbWhere).</summary>
        public esriConnectionDBMS ConnectionDBMS
        {
            get { return Store.IsEnterprise ? esriConnectionDBMS.esriDBMS_SQLServer : esriConnectionDBMS.esriDBMS_Unknown; }
        }

        /// <summary>The store's one workspace extension is the representation extension (GdbRepresentationWorkspaceExtension).</summary>
        public object FindExtension(UID extensionCLSID)
        {
            // Any other extension CLSID gives null in this stub. The real workspace returns
            // whichever extension is registered under that CLSID.
            if (extensionCLSID != null && string.Equals(extensionCLSID.Value as string, GdbRepresentationWorkspaceExtension.CLSID, StringComparison.OrdinalIgnoreCase))
                return new GdbRepresentationWorkspaceExtension(this);
            return null;
        }

        #endregion

        /// <summary>ITopologyWorkspace: the topology of that name in a feature dataset of the store; null when none.</summary>
        public ITopology OpenTopology(string Name)
        {
            foreach (GdbDatasetDef d in Store.FeatureDatasets.Values)
                if (d.Topologies.ContainsKey(Name)) return d.Topologies[Name];
            return null;
        }

        public IEnumConfigurationKeyword ConfigurationKeywords
        {
            // This stub lists one fixed keyword. The real workspace lists the configuration
            // keywords its database defines.
            get { return new GdbEnum(new object[] { new GdbConfigurationKeyword("DEFAULTS", "Default storage") }); }
        }
    }
}
