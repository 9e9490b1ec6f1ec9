// Stand-in for the host's table and object class objects (geodatabase): a class of a GdbStore seen through
// one workspace (version): rows, cursors, selections, fields, subtypes, schema locks and class schema edits.
// Feature classes are GdbFeatureClass (this plus IFeatureClass). A class with a class extension (its EXTCLSID, a class
// found among the loaded assemblies) starts it when first asked for it or when its rows are stored or deleted, and tells
// it (IObjectClassEvents) of each object created, changed or deleted.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbTable : GdbDatasetBase, ITable, IObjectClass, ISubtypes, ISchemaLock, IClassSchemaEdit, IVersionedView,
        IVersionedObject3, ITableWrite2, ISQLPrivilege, IDatasetEditInfo
    {
        public GdbClassDef Def { get; private set; }
        /// <summary>
        /// Any lock passed to ChangeSchemaLock is only recorded here, with no check of other
        /// holders, whereas the geodatabase fails to grant an exclusive schema lock while other
        /// shared locks are held on the class.
        /// </summary>
        private esriSchemaLock m_lock = esriSchemaLock.esriSharedSchemaLock;

        public GdbTable(GdbWorkspace workspace, GdbClassDef def) : base(workspace)
        {
            Def = def;
        }

        /// <summary>A table of query results (IQueryDef), not kept in the store.</summary>
        public GdbTable(GdbWorkspace workspace, GdbClassDef def, DataTable transient) : this(workspace, def)
        {
            m_transient = transient;
        }

        private readonly DataTable m_transient;
        public GdbStore Store { get { return Workspace.Store; } }
        public DataTable Data { get { return m_transient ?? Workspace.TableOf(Def); } }

        public override string Name { get { return Def.Name; } }

        public override esriDatasetType Type
        {
            get { return Def.IsFeatureClass ? esriDatasetType.esriDTFeatureClass : esriDatasetType.esriDTTable; }
        }

        public override void Delete()
        {
            Store.DeleteClass(Def);
        }

        public override void Rename(string Name)
        {
            if (Store.NameTaken(Name)) throw new COMException("The name is taken: " + Name, unchecked((int)0x80040352));
            string old = Def.Name;
            Store.Classes.Remove(old);
            Def.Name = Name;
            Store.Classes[Name] = Def;
            foreach (GdbVersionData v in Store.Versions.Values)
            {
                DataTable t;
                if (v.Tables.TryGetValue(old, out t)) { v.Tables.Remove(old); t.TableName = Name; v.Tables[Name] = t; }
            }
            foreach (GdbRelDef r in Store.Relationships.Values)
            {
                if (r.OriginClassName == old) r.OriginClassName = Name;
                if (r.DestinationClassName == old) r.DestinationClassName = Name;
            }
            Workspace.ForgetHandle(old);
            Store.SchemaChanged();
        }

        #region Rows (the store's only way to change rows: journaled for edit sessions)

        public DataRow FindDataRow(int oid)
        {
            return Def.OIDIndex >= 0 ? Data.Rows.Find(oid) : null;
        }

        /// <summary>A new row's values: the fields' default values (subtype defaults when there are subtypes).</summary>
        internal object[] DefaultValues()
        {
            object[] vals = new object[Def.Fields.Count];
            GdbSubtype st = null;
            if (HasSubtype) Def.Subtypes.TryGetValue(Def.DefaultSubtypeCode, out st);
            for (int i = 0; i < vals.Length; i++)
            {
                FieldClass f = Def.Fields[i];
                object dv = f.DefaultValue;
                object sdv;
                if (st != null && st.DefaultValues.TryGetValue(f.Name, out sdv)) dv = sdv;
                vals[i] = GdbClassDef.ToColumnValue(f, dv);
            }
            int sf = SubtypeFieldIndex;
            if (sf >= 0 && vals[sf] is DBNull && Def.Subtypes.Count > 0) vals[sf] = GdbClassDef.ToColumnValue(Def.Fields[sf], Def.DefaultSubtypeCode);
            return vals;
        }

        internal DataRow InsertDataRow(object[] values)
        {
            int oidIdx = Def.OIDIndex;
            if (oidIdx >= 0) values[oidIdx] = Def.NextOID++;
            // A global ID field gets the new row's ID, as the geodatabase assigns it.
            for (int gi = 0; gi < Def.Fields.Count; gi++)
                if (Def.Fields[gi].Type == esriFieldType.esriFieldTypeGlobalID && values[gi] is DBNull)
                    values[gi] = Guid.NewGuid().ToString("B").ToUpperInvariant();
            int si = Def.ShapeIndex;
            if (si >= 0) values[si] = GdbGeometryText.Stored(values[si], Def.SpatialReference);
            DataTable t = Data;
            DataRow dr = t.Rows.Add(values);
            int oid = oidIdx >= 0 ? (int)values[oidIdx] : -1;
            Workspace.Version.Journal(() =>
            {
                DataRow r = oid >= 0 ? t.Rows.Find(oid) : dr;
                if (r != null) t.Rows.Remove(r);
            });
            Store.Touch();
            return dr;
        }

        internal void UpdateDataRow(DataRow dr, object[] values)
        {
            object[] old = dr.ItemArray;
            int si = Def.ShapeIndex;
            if (si >= 0 && !ReferenceEquals(values[si], old[si])) values[si] = GdbGeometryText.Stored(values[si], Def.SpatialReference);
            int oidIdx = Def.OIDIndex;
            if (oidIdx >= 0) values[oidIdx] = old[oidIdx];
            dr.ItemArray = values;
            DataTable t = Data;
            int oid = oidIdx >= 0 ? (int)old[oidIdx] : -1;
            Workspace.Version.Journal(() =>
            {
                DataRow r = oid >= 0 ? t.Rows.Find(oid) : dr;
                if (r != null) r.ItemArray = old;
            });
            Store.Touch();
        }

        internal void DeleteDataRow(DataRow dr)
        {
            object[] old = dr.ItemArray;
            DataTable t = Data;
            t.Rows.Remove(dr);
            Workspace.Version.Journal(() => t.Rows.Add(old));
            Store.Touch();
            // Composite relationships delete the related destination objects with the origin.
            foreach (GdbRelDef r in Store.Relationships.Values.Where(x => x.IsComposite && x.OriginClassName == Def.Name).ToList())
            {
                GdbRelationshipClass rc = Workspace.RelationshipHandle(r);
                foreach (DataRow d in rc.RelatedDataRows(this, old, true).ToList()) rc.DestinationTable.DeleteDataRow(d);
            }
        }

        public virtual GdbRow MakeRow(DataRow dr)
        {
            return new GdbRow(this, dr);
        }

        private readonly Dictionary<int, GdbRow> m_editRows = new Dictionary<int, GdbRow>();

        /// <summary>The object of a fetched row. In an edit session there is one object a row (by OID), as the
        /// host's geodatabase gives: fetched again, it is the same object, with the stored values unless it has
        /// values set and not yet stored.</summary>
        internal GdbRow FetchRow(DataRow dr)
        {
            int oid = GdbRow.OIDOf(this, dr);
            if (oid < 0 || !Workspace.Version.Editing)
            {
                m_editRows.Clear();
                return MakeRow(dr);
            }
            GdbRow row;
            if (m_editRows.TryGetValue(oid, out row) && row.Refetch(dr)) return row;
            row = MakeRow(dr);
            m_editRows[oid] = row;
            return row;
        }

        /// <summary>The rows a filter selects (where clause, spatial filter, postfix ORDER BY), in OID order.</summary>
        public virtual List<DataRow> Query(IQueryFilter filter)
        {
            string where = filter != null ? filter.WhereClause : null;
            string postfix = filter is IQueryFilterDefinition ? ((IQueryFilterDefinition)filter).PostfixClause : null;
            return GdbWhere.Select(this, where, postfix);
        }

        public int FindField(string Name)
        {
            return Def.FindField(Name);
        }

        public IFields Fields
        {
            get { return new FieldsClass(Def.Fields); }
        }

        public bool HasOID { get { return Def.OIDIndex >= 0; } }
        public string OIDFieldName { get { return Def.OIDFieldName ?? ""; } }

        public UID CLSID
        {
            get
            {
                UID u = new UIDClass();
                // A class created without a CLSID gets the stand-in's own feature/object class id.
                u.Value = Def.CLSID ?? (Def.IsFeatureClass ? "{6B838106-1868-4ACA-91A6-083C51D3C1BF}" : "{59B36396-72E4-4025-81B5-3BE65A03F34D}");
                return u;
            }
        }

        public UID EXTCLSID
        {
            get
            {
                if (Def.EXTCLSID == null) return null;
                UID u = new UIDClass();
                u.Value = Def.EXTCLSID;
                return u;
            }
        }

        public object Extension { get { return Def.FeatureType == esriFeatureType.esriFTAnnotation && this is IFeatureClass ? new ESRI.ArcGIS.Carto.AnnotationClassExtensionClass((IFeatureClass)this) : ClassExtension; } }

        private object m_classExtension;
        private bool m_classExtensionStarted;

        /// <summary>The class extension named by the class's EXTCLSID, started with the class (null when none is found).</summary>
        internal object ClassExtension
        {
            get
            {
                if (m_classExtensionStarted || Def.EXTCLSID == null) return m_classExtension;
                m_classExtensionStarted = true;
                Type type = ESRI.ArcGIS.ADF.ComponentRegistry.FindType(Def.EXTCLSID);
                // A class extension that cannot be found or built yields null here and the class
                // still opens, whereas the geodatabase fails to open a class whose extension is
                // not available.
                if (type == null || !typeof(IClassExtension).IsAssignableFrom(type)) return null;
                m_classExtension = Activator.CreateInstance(type);
                ((IClassExtension)m_classExtension).Init(new GdbClassHelper(this), ExtensionProperties);
                return m_classExtension;
            }
        }

        /// <summary>Tells the class extension of an object created (stored the first time), changed or deleted.</summary>
        internal void ObjectEvent(IObject obj, bool created, bool deleted)
        {
            IObjectClassEvents events = ClassExtension as IObjectClassEvents;
            if (events == null) return;
            if (deleted) events.OnDelete(obj);
            else if (created) events.OnCreate(obj);
            else events.OnChange(obj);
        }

        /// <summary>
        /// Each call returns a new, empty property set, so properties set on it are neither stored
        /// nor handed to later callers, unlike the geodatabase, which returns the class's stored
        /// extension properties.
        /// </summary>
        public IPropertySet ExtensionProperties { get { return new PropertySetClass(); } }

        public void AddField(IField Field)
        {
            Store.AddField(Def, Field);
        }

        public void DeleteField(IField Field)
        {
            Store.DeleteField(Def, Field.Name);
        }

        public IRow CreateRow()
        {
            GdbRow row = FetchRow(InsertDataRow(DefaultValues()));
            row.Created = true;
            return row;
        }

        public IRow GetRow(int OID)
        {
            DataRow dr = FindDataRow(OID);
            if (dr == null) throw new COMException("A row with this OID was not found: " + OID, unchecked((int)0x80040952));
            return FetchRow(dr);
        }

        internal List<DataRow> RowsOf(object oids)
        {
            List<DataRow> rows = new List<DataRow>();
            IEnumerable<int> ids = oids is int[] ? (int[])oids : oids is System.Collections.IEnumerable ? ((System.Collections.IEnumerable)oids).Cast<object>().Select(o => Convert.ToInt32(o)) : new int[0];
            foreach (int id in ids)
            {
                DataRow dr = FindDataRow(id);
                if (dr != null) rows.Add(dr);
            }
            return rows;
        }

        /// <summary>
        /// Recycling is ignored: every fetched row is its own object, whereas a recycling cursor in
        /// the geodatabase reuses one row object, overwriting it on each call to NextRow.
        /// </summary>
        public ICursor GetRows(object oids, bool Recycling)
        {
            return new GdbCursor(this, RowsOf(oids), GdbCursor.Mode.Search);
        }

        public IRowBuffer CreateRowBuffer()
        {
            return MakeBuffer();
        }

        internal virtual GdbRow MakeBuffer()
        {
            return new GdbRow(this, DefaultValues());
        }

        public void UpdateSearchedRows(IQueryFilter QueryFilter, IRowBuffer buffer)
        {
            GdbRow b = (GdbRow)buffer;
            foreach (DataRow dr in Query(QueryFilter))
            {
                object[] vals = dr.ItemArray;
                for (int i = 0; i < vals.Length; i++)
                    if (b.Changed(i)) vals[i] = b.Values[i];
                UpdateDataRow(dr, vals);
            }
        }

        public void DeleteSearchedRows(IQueryFilter QueryFilter)
        {
            foreach (DataRow dr in Query(QueryFilter)) DeleteDataRow(dr);
        }

        public int RowCount(IQueryFilter QueryFilter)
        {
            return Query(QueryFilter).Count;
        }

        /// <summary>
        /// Recycling is ignored here too, so rows from Search and Update cursors stay valid after
        /// the next fetch, unlike recycled rows in the geodatabase.
        /// </summary>
        public ICursor Search(IQueryFilter QueryFilter, bool Recycling)
        {
            return new GdbCursor(this, Query(QueryFilter), GdbCursor.Mode.Search);
        }

        public ICursor Update(IQueryFilter QueryFilter, bool Recycling)
        {
            return new GdbCursor(this, Query(QueryFilter), GdbCursor.Mode.Update);
        }

        /// <summary>
        /// The buffering flag is ignored: each inserted row is added to the table at once rather
        /// than being held until a flush.
        /// </summary>
        public ICursor Insert(bool useBuffering)
        {
            return new GdbCursor(this, new List<DataRow>(), GdbCursor.Mode.Insert);
        }

        /// <summary>
        /// The selection type and the selection container are ignored; the set always holds the
        /// matching OIDs, however the caller asked for them to be kept.
        /// </summary>
        public ISelectionSet Select(IQueryFilter QueryFilter, esriSelectionType selType, esriSelectionOption selOption, IWorkspace selectionContainer)
        {
            GdbSelectionSet set = new GdbSelectionSet(this);
            if (selOption == esriSelectionOption.esriSelectionOptionEmpty) return set;
            foreach (DataRow dr in Query(QueryFilter))
            {
                set.Add(GdbRow.OIDOf(this, dr));
                if (selOption == esriSelectionOption.esriSelectionOptionOnlyOne) break;
            }
            return set;
        }

        #endregion

        #region IObjectClass

        public int ObjectClassID { get { return Def.ID; } }
        public string AliasName { get { return Def.AliasName ?? Def.Name; } }

        public IEnumRelationshipClass get_RelationshipClasses(esriRelRole role)
        {
            List<object> list = new List<object>();
            foreach (GdbRelDef r in Store.Relationships.Values)
            {
                bool origin = string.Equals(r.OriginClassName, Def.Name, StringComparison.OrdinalIgnoreCase);
                bool dest = string.Equals(r.DestinationClassName, Def.Name, StringComparison.OrdinalIgnoreCase);
                if ((role == esriRelRole.esriRelRoleAny && (origin || dest)) || (role == esriRelRole.esriRelRoleOrigin && origin) || (role == esriRelRole.esriRelRoleDestination && dest))
                    list.Add(Workspace.RelationshipHandle(r));
            }
            return new GdbEnum(list);
        }

        #endregion

        #region ISubtypes

        public bool HasSubtype { get { return !string.IsNullOrEmpty(Def.SubtypeFieldName); } }

        public int DefaultSubtypeCode
        {
            get { return Def.DefaultSubtypeCode; }
            set { Def.DefaultSubtypeCode = value; Store.SchemaChanged(); }
        }

        private GdbSubtype SubtypeOf(int code)
        {
            GdbSubtype s;
            if (!Def.Subtypes.TryGetValue(code, out s)) throw new COMException("The subtype code was not found: " + code, unchecked((int)0x80040513));
            return s;
        }

        public object get_DefaultValue(int SubtypeCode, string FieldName)
        {
            int i = Def.FindField(FieldName);
            if (i < 0) throw new COMException("Field not found: " + FieldName, unchecked((int)0x80040653));
            GdbSubtype s;
            object v;
            if (Def.Subtypes.TryGetValue(SubtypeCode, out s) && s.DefaultValues.TryGetValue(FieldName, out v)) return v;
            // The subtype field of a subtype holds the subtype's own code.
            if (s != null && string.Equals(FieldName, Def.SubtypeFieldName, StringComparison.OrdinalIgnoreCase)) return SubtypeCode;
            return Def.Fields[i].DefaultValue;
        }

        public void set_DefaultValue(int SubtypeCode, string FieldName, object Value)
        {
            int i = Def.FindField(FieldName);
            if (i < 0) throw new COMException("Field not found: " + FieldName, unchecked((int)0x80040653));
            SubtypeOf(SubtypeCode).DefaultValues[Def.Fields[i].Name] = GdbClassDef.ToColumnValue(Def.Fields[i], Value);
            Store.SchemaChanged();
        }

        public IDomain get_Domain(int SubtypeCode, string FieldName)
        {
            int i = Def.FindField(FieldName);
            if (i < 0) throw new COMException("Field not found: " + FieldName, unchecked((int)0x80040653));
            GdbSubtype s;
            string dn;
            IDomain d;
            if (Def.Subtypes.TryGetValue(SubtypeCode, out s) && s.DomainNames.TryGetValue(FieldName, out dn))
                return dn != null && Store.Domains.TryGetValue(dn, out d) ? d : null;
            return Def.Fields[i].Domain;
        }

        public void set_Domain(int SubtypeCode, string FieldName, IDomain Domain)
        {
            int i = Def.FindField(FieldName);
            if (i < 0) throw new COMException("Field not found: " + FieldName, unchecked((int)0x80040653));
            if (Domain != null)
            {
                if (!Store.Domains.ContainsKey(Domain.Name)) throw new COMException("The domain is not in the workspace: " + Domain.Name, unchecked((int)0x80040363));
                if (!FieldClass.DomainFits(Def.Fields[i].Type, Domain.FieldType))
                    throw new COMException("The domain's field type does not match the field: " + FieldName, unchecked((int)0x80040365));
            }
            SubtypeOf(SubtypeCode).DomainNames[Def.Fields[i].Name] = Domain != null ? Domain.Name : null;
            Store.SchemaChanged();
        }

        public string SubtypeFieldName
        {
            get { return Def.SubtypeFieldName ?? ""; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Def.SubtypeFieldName = null;
                    Def.Subtypes.Clear();
                }
                else
                {
                    int i = Def.FindField(value);
                    if (i < 0) throw new COMException("Field not found: " + value, unchecked((int)0x80040653));
                    esriFieldType t = Def.Fields[i].Type;
                    if (t != esriFieldType.esriFieldTypeInteger && t != esriFieldType.esriFieldTypeSmallInteger)
                        throw new COMException("A subtype field must be an integer field: " + value, unchecked((int)0x80040512));
                    Def.SubtypeFieldName = Def.Fields[i].Name;
                }
                Store.SchemaChanged();
            }
        }

        public int SubtypeFieldIndex { get { return HasSubtype ? Def.FindField(Def.SubtypeFieldName) : -1; } }

        public string get_SubtypeName(int SubtypeCode)
        {
            return SubtypeOf(SubtypeCode).Name;
        }

        public IEnumSubtype Subtypes
        {
            get { return new GdbSubtypeEnum(Def.Subtypes.Values.Select(s => new KeyValuePair<int, string>(s.Code, s.Name))); }
        }

        public void AddSubtype(int SubtypeCode, string SubtypeName)
        {
            if (!HasSubtype) throw new COMException("The class has no subtype field.", unchecked((int)0x80040511));
            if (Def.Subtypes.ContainsKey(SubtypeCode)) throw new COMException("The subtype code already exists: " + SubtypeCode, unchecked((int)0x80040514));
            Def.Subtypes[SubtypeCode] = new GdbSubtype(SubtypeCode, SubtypeName);
            Store.SchemaChanged();
        }

        public void DeleteSubtype(int SubtypeCode)
        {
            SubtypeOf(SubtypeCode);
            Def.Subtypes.Remove(SubtypeCode);
            Store.SchemaChanged();
        }

        #endregion

        #region ISchemaLock, IClassSchemaEdit, IVersionedView

        public void ChangeSchemaLock(esriSchemaLock schemaLock)
        {
            m_lock = schemaLock;
        }

        public esriSchemaLock SchemaLock { get { return m_lock; } }

        public void RegisterAsObjectClass(string OIDFieldName, string ConfigKeyword)
        {
            int i = Def.FindField(OIDFieldName);
            if (i < 0)
            {
                Store.AddField(Def, FieldClass.Make(OIDFieldName, esriFieldType.esriFieldTypeOID, 4));
                i = Def.FindField(OIDFieldName);
                foreach (GdbVersionData v in Store.Versions.Values)
                {
                    DataTable t;
                    if (!v.Tables.TryGetValue(Def.Name, out t)) continue;
                    int next = 1;
                    foreach (DataRow r in t.Rows) r[i] = next++;
                    Def.NextOID = Math.Max(Def.NextOID, next);
                    t.PrimaryKey = new[] { t.Columns[i] };
                }
            }
            else if (Def.Fields[i].Type != esriFieldType.esriFieldTypeOID)
            {
                throw new COMException("The field is not an object id field: " + OIDFieldName, unchecked((int)0x80040656));
            }
            Def.OIDFieldName = Def.Fields[i].Name;
            if (ConfigKeyword != null) Def.ConfigKeyword = ConfigKeyword;
            Store.SchemaChanged();
        }

        public void AlterAliasName(string Name)
        {
            Def.AliasName = Name;
            Store.SchemaChanged();
        }

        public void AlterFieldAliasName(string FieldName, string AliasName)
        {
            int i = Def.FindField(FieldName);
            if (i < 0) throw new COMException("Field not found: " + FieldName, unchecked((int)0x80040653));
            Def.Fields[i].AliasName = AliasName;
            Store.SchemaChanged();
        }

        public void AlterDomain(string FieldName, IDomain Domain)
        {
            int i = Def.FindField(FieldName);
            if (i < 0) throw new COMException("Field not found: " + FieldName, unchecked((int)0x80040653));
            IDomain stored = null;
            if (Domain != null && !Store.Domains.TryGetValue(Domain.Name, out stored))
                throw new COMException("The domain is not in the workspace: " + Domain.Name, unchecked((int)0x80040363));
            Def.Fields[i].Domain = stored;
            Store.SchemaChanged();
        }

        public void AlterDefaultValue(string FieldName, object Value)
        {
            int i = Def.FindField(FieldName);
            if (i < 0) throw new COMException("Field not found: " + FieldName, unchecked((int)0x80040653));
            Def.Fields[i].DefaultValue = GdbClassDef.ToColumnValue(Def.Fields[i], Value);
            Store.SchemaChanged();
        }

        public bool HasVersionedView { get { return Def.VersionedViewName != null; } }

        public string VersionedViewName { get { return Def.VersionedViewName ?? ""; } }

        /// <summary>
        /// Only the view's name is recorded; no database view is created.
        /// </summary>
        public void CreateVersionedView(string viewName)
        {
            Def.VersionedViewName = viewName;
            Store.SchemaChanged();
        }

        public void DropVersionedView()
        {
            Def.VersionedViewName = null;
            Store.SchemaChanged();
        }

        #endregion

        #region IVersionedObject3, ITableWrite2, ISQLPrivilege, IDatasetEditInfo

        public bool IsRegisteredAsVersioned { get { return Def.Versioned; } }

        public IVersion Version { get { return Workspace as IVersion; } }

        /// <summary>Only classes of an enterprise store can be registered as versioned.</summary>
        public void RegisterAsVersioned(bool isVersioned)
        {
            if (isVersioned && !Store.IsEnterprise) throw new COMException("Only enterprise geodatabase classes can be versioned.", unchecked((int)0x80040386));
            Def.Versioned = isVersioned;
            Store.SchemaChanged();
        }

        /// <summary>
        /// The move-edits-to-base option is ignored, and GetVersionRegistrationInfo always reports
        /// it as off, whereas the geodatabase records that option.
        /// </summary>
        public void RegisterAsVersioned3(bool moveEditsToBase)
        {
            RegisterAsVersioned(true);
        }

        /// <summary>
        /// The compress-default option is ignored; unregistering only clears the versioned flag.
        /// </summary>
        public void UnRegisterAsVersioned3(bool compressDefault)
        {
            RegisterAsVersioned(false);
        }

        public void GetVersionRegistrationInfo(out bool isRegistered, out bool isMovingEditsToBase)
        {
            isRegistered = Def.Versioned;
            isMovingEditsToBase = false;
        }

        public ICursor InsertRows(bool useBuffering)
        {
            return Insert(useBuffering);
        }

        public void WriteRow(IRow Row)
        {
            Row.Store();
        }

        public void RemoveRow(IRow Row)
        {
            Row.Delete();
        }

        /// <summary>The store grants every privilege (select 1, update 2, insert 4, delete 8).</summary>
        public int SQLPrivileges { get { return 15; } }
        /// <summary>Every user has every privilege on the store already: nothing to record.</summary>
        public void Grant(string user, int privileges, bool withGrant) { }

        /// <summary>
        /// Always true, whatever the workspace's edit state or the user's privileges, which the
        /// geodatabase takes into account when it reports whether a class can be edited.
        /// </summary>
        public bool CanEdit { get { return true; } }

        #endregion
    }
}
