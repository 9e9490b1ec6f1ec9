// Stand-in for the host's relationship class objects (geodatabase): a relationship class of a GdbStore
// with its rules. Relationships of a simple one-to-one/many class are the destination rows whose origin
// foreign key holds the origin's primary key; attributed and many-to-many classes keep them as rows of
// their own table (reached through ITable/IObjectClass here, as the host's attributed classes are tables).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbRelationshipClass : GdbDatasetBase, IRelationshipClass, IRelationshipClass2, ITable, IObjectClass, ISubtypes, ISchemaLock
    {
        public GdbRelDef Def { get; private set; }

        public GdbRelationshipClass(GdbWorkspace workspace, GdbRelDef def) : base(workspace)
        {
            Def = def;
        }

        public override string Name { get { return Def.Name; } }
        public override esriDatasetType Type { get { return esriDatasetType.esriDTRelationshipClass; } }

        public override void Delete()
        {
            Workspace.Store.DeleteRelationship(Def);
        }

        public override void Rename(string Name)
        {
            GdbStore store = Workspace.Store;
            if (store.NameTaken(Name)) throw new COMException("The name is taken: " + Name, unchecked((int)0x80040352));
            store.Relationships.Remove(Def.Name);
            Workspace.ForgetHandle(Def.Name);
            Def.Name = Name;
            store.Relationships[Name] = Def;
            store.SchemaChanged();
        }

        public GdbTable OriginTable { get { return Workspace.ClassHandle(Workspace.Store.FindClass(Def.OriginClassName)); } }
        public GdbTable DestinationTable { get { return Workspace.ClassHandle(Workspace.Store.FindClass(Def.DestinationClassName)); } }

        /// <summary>The table of an attributed or many-to-many class; null for the others.</summary>
        private GdbTable RelTable { get { return Def.TableClass != null ? Workspace.ClassHandle(Def.TableClass) : null; } }

        private GdbTable NeedTable()
        {
            GdbTable t = RelTable;
            if (t == null) throw new COMException("The relationship class " + Def.Name + " is not attributed.", unchecked((int)0x80040380));
            return t;
        }

        #region IRelationshipClass

        public int RelationshipClassID { get { return Def.ID; } }
        public IObjectClass OriginClass { get { return OriginTable; } }
        public IObjectClass DestinationClass { get { return DestinationTable; } }
        public string ForwardPathLabel { get { return Def.ForwardPathLabel; } }
        public string BackwardPathLabel { get { return Def.BackwardPathLabel; } }
        public esriRelCardinality Cardinality { get { return Def.Cardinality; } }
        public esriRelNotification Notification { get { return Def.Notification; } }
        public bool IsComposite { get { return Def.IsComposite; } }
        public bool IsAttributed { get { return Def.IsAttributed; } }
        public string OriginPrimaryKey { get { return Def.OriginPrimaryKey; } }
        public string DestinationPrimaryKey { get { return Def.DestinationPrimaryKey; } }
        public string OriginForeignKey { get { return Def.OriginForeignKey; } }
        public string DestinationForeignKey { get { return Def.DestinationForeignKey; } }

        public IFeatureDataset FeatureDataset
        {
            get
            {
                GdbDatasetDef d = Workspace.Store.FindFeatureDataset(Def.DatasetName);
                return d != null ? Workspace.DatasetHandle(d) : null;
            }
        }

        public IEnumRule RelationshipRules
        {
            get { return new GdbEnum(Def.Rules.Select(r => (object)r.Copy())); }
        }

        /// <summary>Adds a copy of a rule. Its classes must be this class's origin and destination (by
        /// ObjectClassID), and its subtype codes subtypes of them when they have subtypes.</summary>
        public void AddRelationshipRule(IRule Rule)
        {
            IRelationshipRule r = Rule as IRelationshipRule;
            if (r == null) throw new COMException("Not a relationship rule.", unchecked((int)0x80040381));
            GdbTable o = OriginTable, d = DestinationTable;
            if (r.OriginClassID != o.ObjectClassID || r.DestinationClassID != d.ObjectClassID)
                throw new COMException("The rule's origin and destination classes are not those of the relationship class " + Def.Name + ".", unchecked((int)0x80040382));
            if (o.HasSubtype && !o.Def.Subtypes.ContainsKey(r.OriginSubtypeCode))
                throw new COMException("The rule's origin subtype does not exist: " + r.OriginSubtypeCode, unchecked((int)0x80040513));
            if (d.HasSubtype && !d.Def.Subtypes.ContainsKey(r.DestinationSubtypeCode))
                throw new COMException("The rule's destination subtype does not exist: " + r.DestinationSubtypeCode, unchecked((int)0x80040513));
            RelationshipRuleClass copy = RelationshipRuleClass.CopyOf(r);
            GdbStore store = Workspace.Store;
            bool taken = store.Relationships.Values.Any(x => x.Rules.Any(y => y.ID == copy.ID));
            if (copy.ID <= 0 || taken) copy.ID = store.NextClassID++;
            Rule.ID = copy.ID;
            Def.Rules.Add(copy);
            store.SchemaChanged();
        }

        public void DeleteRelationshipRule(IRule Rule)
        {
            Def.Rules.RemoveAll(r => r.ID == Rule.ID);
            Workspace.Store.SchemaChanged();
        }

        private static object KeyValue(GdbRow o, string field)
        {
            int i = o.Owner.FindField(field);
            if (i < 0) throw new COMException("Field not found: " + field, unchecked((int)0x80040653));
            return o.get_Value(i);
        }

        private static bool Same(object a, object b)
        {
            if (a is DBNull || b is DBNull || a == null || b == null) return false;
            if (a is string || b is string) return string.Equals(Convert.ToString(a), Convert.ToString(b), StringComparison.OrdinalIgnoreCase);
            return Convert.ToDouble(a).Equals(Convert.ToDouble(b));
        }

        /// <summary>The rows of the other side related to a row with the given values of one side.</summary>
        internal IEnumerable<DataRow> RelatedDataRows(GdbTable side, object[] values, bool fromOrigin)
        {
            GdbTable other = fromOrigin ? DestinationTable : OriginTable;
            string key = fromOrigin ? Def.OriginPrimaryKey : (Def.TableClass != null ? Def.DestinationPrimaryKey : Def.OriginForeignKey);
            int ki = side.FindField(key);
            if (ki < 0 || ki >= values.Length) return new DataRow[0];
            object kv = values[ki];
            if (Def.TableClass == null)
            {
                int oi = other.FindField(fromOrigin ? Def.OriginForeignKey : Def.OriginPrimaryKey);
                return other.Data.Rows.Cast<DataRow>().Where(r => Same(r[oi], kv)).ToList();
            }
            GdbTable rt = RelTable;
            int a = rt.FindField(fromOrigin ? Def.OriginForeignKey : Def.DestinationForeignKey);
            int b = rt.FindField(fromOrigin ? Def.DestinationForeignKey : Def.OriginForeignKey);
            int oki = other.FindField(fromOrigin ? Def.DestinationPrimaryKey : Def.OriginPrimaryKey);
            HashSet<string> keys = new HashSet<string>(rt.Data.Rows.Cast<DataRow>().Where(r => Same(r[a], kv)).Select(r => Convert.ToString(r[b]).ToUpperInvariant()));
            return other.Data.Rows.Cast<DataRow>().Where(r => !(r[oki] is DBNull) && keys.Contains(Convert.ToString(r[oki]).ToUpperInvariant())).ToList();
        }

        private bool IsOrigin(IObject anObject)
        {
            GdbRow r = anObject as GdbRow;
            if (r == null) throw new COMException("Not an object of this workspace.", unchecked((int)0x80004002));
            if (r.Owner.Def == OriginTable.Def) return true;
            if (r.Owner.Def == DestinationTable.Def) return false;
            throw new COMException("The object is of neither class of " + Def.Name + ".", unchecked((int)0x80040383));
        }

        public ISet GetObjectsRelatedToObject(IObject anObject)
        {
            bool fromOrigin = IsOrigin(anObject);
            GdbRow row = (GdbRow)anObject;
            GdbTable other = fromOrigin ? DestinationTable : OriginTable;
            SetClass set = new SetClass();
            foreach (DataRow dr in RelatedDataRows(row.Owner, row.Values, fromOrigin)) set.Add(other.MakeRow(dr));
            return set;
        }

        public ISet GetObjectsRelatedToObjectSet(ISet anObjectSet)
        {
            SetClass result = new SetClass();
            HashSet<string> seen = new HashSet<string>();
            anObjectSet.Reset();
            for (object o = anObjectSet.Next(); o != null; o = anObjectSet.Next())
            {
                ISet s = GetObjectsRelatedToObject((IObject)o);
                s.Reset();
                for (object r = s.Next(); r != null; r = s.Next())
                {
                    GdbRow gr = (GdbRow)r;
                    if (seen.Add(gr.Owner.Def.Name + ":" + gr.OID)) result.Add(r);
                }
            }
            return result;
        }

        public IRelationship CreateRelationship(IObject OriginObject, IObject DestinationObject)
        {
            object okey = KeyValue((GdbRow)OriginObject, Def.OriginPrimaryKey);
            if (Def.TableClass == null)
            {
                GdbRow d = (GdbRow)DestinationObject;
                d.set_Value(d.Owner.FindField(Def.OriginForeignKey), okey);
                d.Store();
            }
            else
            {
                GdbTable rt = RelTable;
                object[] vals = rt.DefaultValues();
                vals[rt.FindField(Def.OriginForeignKey)] = GdbClassDef.ToColumnValue(rt.Def.Fields[rt.FindField(Def.OriginForeignKey)], okey);
                int di = rt.FindField(Def.DestinationForeignKey);
                vals[di] = GdbClassDef.ToColumnValue(rt.Def.Fields[di], KeyValue((GdbRow)DestinationObject, Def.DestinationPrimaryKey));
                rt.InsertDataRow(vals);
            }
            return new GdbRelationship(this, OriginObject, DestinationObject);
        }

        public IRelationship GetRelationship(IObject OriginObject, IObject DestinationObject)
        {
            GdbRow o = (GdbRow)OriginObject;
            int doid = DestinationObject.OID;
            bool related = RelatedDataRows(o.Owner, o.Values, true).Any(r => GdbRow.OIDOf(DestinationTable, r) == doid);
            return related ? new GdbRelationship(this, OriginObject, DestinationObject) : null;
        }

        public void DeleteRelationship(IObject OriginObject, IObject DestinationObject)
        {
            object okey = KeyValue((GdbRow)OriginObject, Def.OriginPrimaryKey);
            if (Def.TableClass == null)
            {
                GdbRow d = (GdbRow)DestinationObject;
                int fi = d.Owner.FindField(Def.OriginForeignKey);
                if (Same(d.get_Value(fi), okey))
                {
                    d.set_Value(fi, DBNull.Value);
                    d.Store();
                }
            }
            else
            {
                GdbTable rt = RelTable;
                object dkey = KeyValue((GdbRow)DestinationObject, Def.DestinationPrimaryKey);
                int a = rt.FindField(Def.OriginForeignKey), b = rt.FindField(Def.DestinationForeignKey);
                foreach (DataRow r in rt.Data.Rows.Cast<DataRow>().Where(r => Same(r[a], okey) && Same(r[b], dkey)).ToList()) rt.DeleteDataRow(r);
            }
        }

        #endregion

        #region ITable, IObjectClass, ISubtypes of the relationship table (attributed classes)

        public IFields Fields { get { return RelTable != null ? RelTable.Fields : new FieldsClass(new List<FieldClass>()); } }
        public bool HasOID { get { return RelTable != null && RelTable.HasOID; } }
        public string OIDFieldName { get { return RelTable != null ? RelTable.OIDFieldName : ""; } }
        public UID CLSID { get { return RelTable != null ? RelTable.CLSID : null; } }
        public UID EXTCLSID { get { return RelTable != null ? RelTable.EXTCLSID : null; } }
        public object Extension { get { return null; } }
        public IPropertySet ExtensionProperties { get { return new PropertySetClass(); } }
        public int FindField(string Name) { return RelTable != null ? RelTable.FindField(Name) : -1; }
        public void AddField(IField Field) { NeedTable().AddField(Field); }
        public void DeleteField(IField Field) { NeedTable().DeleteField(Field); }
        public IRow CreateRow() { return NeedTable().CreateRow(); }
        public IRow GetRow(int OID) { return NeedTable().GetRow(OID); }
        public ICursor GetRows(object oids, bool Recycling) { return NeedTable().GetRows(oids, Recycling); }
        public IRowBuffer CreateRowBuffer() { return NeedTable().CreateRowBuffer(); }
        public void UpdateSearchedRows(IQueryFilter QueryFilter, IRowBuffer buffer) { NeedTable().UpdateSearchedRows(QueryFilter, buffer); }
        public void DeleteSearchedRows(IQueryFilter QueryFilter) { NeedTable().DeleteSearchedRows(QueryFilter); }
        public int RowCount(IQueryFilter QueryFilter) { return NeedTable().RowCount(QueryFilter); }
        public ICursor Search(IQueryFilter QueryFilter, bool Recycling) { return NeedTable().Search(QueryFilter, Recycling); }
        public ICursor Update(IQueryFilter QueryFilter, bool Recycling) { return NeedTable().Update(QueryFilter, Recycling); }
        public ICursor Insert(bool useBuffering) { return NeedTable().Insert(useBuffering); }
        public ISelectionSet Select(IQueryFilter QueryFilter, esriSelectionType selType, esriSelectionOption selOption, IWorkspace selectionContainer) { return NeedTable().Select(QueryFilter, selType, selOption, selectionContainer); }
        public int ObjectClassID { get { return Def.ID; } }
        public string AliasName { get { return Def.Name; } }
        public IEnumRelationshipClass get_RelationshipClasses(esriRelRole role) { return new GdbEnum(new object[0]); }

        public bool HasSubtype { get { return RelTable != null && RelTable.HasSubtype; } }
        public int DefaultSubtypeCode { get { return NeedTable().DefaultSubtypeCode; } set { NeedTable().DefaultSubtypeCode = value; } }
        public object get_DefaultValue(int SubtypeCode, string FieldName) { return NeedTable().get_DefaultValue(SubtypeCode, FieldName); }
        public void set_DefaultValue(int SubtypeCode, string FieldName, object Value) { NeedTable().set_DefaultValue(SubtypeCode, FieldName, Value); }
        public IDomain get_Domain(int SubtypeCode, string FieldName) { return NeedTable().get_Domain(SubtypeCode, FieldName); }
        public void set_Domain(int SubtypeCode, string FieldName, IDomain Domain) { NeedTable().set_Domain(SubtypeCode, FieldName, Domain); }
        public string SubtypeFieldName { get { return RelTable != null ? RelTable.SubtypeFieldName : ""; } set { NeedTable().SubtypeFieldName = value; } }
        public int SubtypeFieldIndex { get { return RelTable != null ? RelTable.SubtypeFieldIndex : -1; } }
        public string get_SubtypeName(int SubtypeCode) { return NeedTable().get_SubtypeName(SubtypeCode); }
        public IEnumSubtype Subtypes { get { return RelTable != null ? RelTable.Subtypes : new GdbSubtypeEnum(new KeyValuePair<int, string>[0]); } }
        public void AddSubtype(int SubtypeCode, string SubtypeName) { NeedTable().AddSubtype(SubtypeCode, SubtypeName); }
        public void DeleteSubtype(int SubtypeCode) { NeedTable().DeleteSubtype(SubtypeCode); }

        /// <summary>
        /// In this stub, changing the schema lock does nothing: no lock is taken, released or
        /// checked. In the host, this call takes or drops a shared or exclusive schema lock on the
        /// relationship class, and it fails when an exclusive lock cannot be obtained.
        /// </summary>
        public void ChangeSchemaLock(esriSchemaLock schemaLock)
        {
        }

        #endregion
    }
}
