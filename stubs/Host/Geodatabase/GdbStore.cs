// Stand-in for the host's geodatabase storage: one store behind every workspace factory (file, personal,
// enterprise, scratch, in-memory, shapefile folder). Not a host type; the machinery the geodatabase
// stand-ins share.
//
// What it keeps: feature datasets, tables and feature classes (fields, subtypes, OIDs), coded and range
// domains, relationship classes and their rules, and versions; each version holds its rows in
// System.Data.DataTables (one column a field, geometry and blob fields as objects). Where clauses go
// through GdbWhere to DataTable.Select; spatial filters through the geometry's own IRelationalOperator.
//
// One file a workspace: the whole store is loaded from and saved to ONE XML file at the workspace's
// path (e.g. "C:\data\x.gdb", "x.mdb" or "x.sde" is a file here, not a folder; a folder x.gdb keeps it in
// its file x.gdb/gdb, as the host's file geodatabase folders do). Schema changes and
// StopEditing(true) save at once; row edits made outside an edit session are saved by a cursor's
// Flush, by GdbStore.Save, and at process exit. A workspace of an in-memory factory has no file.
//
// How to make, open and save one (host example, tests):
//     IWorkspace ws = GdbStore.Open(@"/tmp/x.gdb");       // opens the file, or an empty store if absent
//     ... ((IFeatureWorkspace)ws).CreateFeatureClass(...), rows through the usual calls ...
//     GdbStore.Save(ws);                                     // writes /tmp/x.gdb
//     GdbStore.Forget(@"/tmp/x.gdb");                        // drop the cached copy: next open reads the file
// The workspace factories (FileGDBWorkspaceFactoryClass, AccessWorkspaceFactoryClass, ...) open the
// same files with OpenFromFile, and create them with Create(parentDirectory, name, ...).
//
// File format (<GdbStore kind=".."> root): <Domains>, <FeatureDatasets>, <Classes> (<Field>, <Subtype>),
// <RelationshipClasses> (<Rule>), <Versions> (<Version name=..><Rows class=..><R OBJECTID="1" NAME=".."
// SHAPE="(GeometryText)"/>), <Replicas> (<Replica>, GdbReplicaDef). A missing attribute is a null value. Numbers and dates are written invariant
// ("R" / round-trip); geometries and spatial references through ESRI.ArcGIS.Geometry.GeometryText.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbStore
    {
        private static readonly Dictionary<string, GdbStore> s_stores = new Dictionary<string, GdbStore>(StringComparer.OrdinalIgnoreCase);
        private static bool s_exitHooked;

        /// <summary>Full path of the store file; null for an in-memory store.</summary>
        public string Path { get; private set; }
        /// <summary>"FileGDB", "PersonalGDB", "SDE", "Shapefile", "InMemory"... (the factory that made it).</summary>
        public string Kind { get; set; }
        public readonly Dictionary<string, GdbClassDef> Classes = new Dictionary<string, GdbClassDef>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, GdbDatasetDef> FeatureDatasets = new Dictionary<string, GdbDatasetDef>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, IDomain> Domains = new Dictionary<string, IDomain>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, GdbRelDef> Relationships = new Dictionary<string, GdbRelDef>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, GdbVersionData> Versions = new Dictionary<string, GdbVersionData>(StringComparer.OrdinalIgnoreCase);
        public readonly List<GdbReplicaDef> Replicas = new List<GdbReplicaDef>();
        public int NextClassID = 1;
        public bool Dirty;
        private DateTime m_fileTime;
        private readonly Dictionary<string, GdbWorkspace> m_workspaces = new Dictionary<string, GdbWorkspace>(StringComparer.OrdinalIgnoreCase);

        public GdbStore(string path, string kind)
        {
            Path = path;
            Kind = kind;
            Versions[DefaultVersionName] = new GdbVersionData(DefaultVersionName, null);
        }

        /// <summary>Text comparisons of where clauses: a personal (Access) store ignores case, the others not.</summary>
        public bool CaseSensitive { get { return Kind != "PersonalGDB"; } }
        public bool IsEnterprise { get { return Kind == "SDE"; } }
        public string DefaultVersionName { get { return Kind == "SDE" ? "SDE.DEFAULT" : "DEFAULT"; } }

        #region Open, save, forget

        /// <summary>Opens the store file at <paramref name="path"/> (empty store if the file is absent) and returns
        /// its workspace on the default version.</summary>
        public static IWorkspace Open(string path)
        {
            return Get(path, KindFromPath(path), true).GetWorkspace(null);
        }

        /// <summary>Saves the store behind a workspace (or any dataset of it) to its file.</summary>
        public static void Save(object workspaceOrDataset)
        {
            GdbStore store = Of(workspaceOrDataset);
            if (store != null) store.Save();
        }

        /// <summary>Drops the cached store of a path, so the next open reads the file again.</summary>
        public static void Forget(string path)
        {
            lock (s_stores) s_stores.Remove(System.IO.Path.GetFullPath(path));
        }

        /// <summary>The store behind a workspace, dataset, row or cursor of the stand-in; null otherwise.</summary>
        public static GdbStore Of(object o)
        {
            if (o is GdbWorkspace) return ((GdbWorkspace)o).Store;
            if (o is GdbDatasetBase) return ((GdbDatasetBase)o).Workspace.Store;
            if (o is GdbRow) return ((GdbRow)o).Owner.Workspace.Store;
            return null;
        }

        /// <summary>The file a store is kept in: its path, or the "gdb" file in it when the path is a folder (a file
        /// geodatabase laid out as the host lays it out: a folder x.gdb holding a file named gdb).</summary>
        public static string StoreFile(string path)
        {
            return Directory.Exists(path) ? System.IO.Path.Combine(path, "gdb") : path;
        }

        internal static string KindFromPath(string path)
        {
            string ext = System.IO.Path.GetExtension(path ?? "").ToLowerInvariant();
            switch (ext)
            {
                case ".mdb":
                case ".accdb": return "PersonalGDB";
                case ".sde": return "SDE";
                case ".gdb": return "FileGDB";
                default: return "FileGDB";
            }
        }

        /// <summary>The cached store of a file; loaded from it when present (and reloaded when the file changed
        /// on disk), else a new empty store when <paramref name="createIfMissing"/>, else a COMException.</summary>
        internal static GdbStore Get(string path, string kind, bool createIfMissing)
        {
            string full = System.IO.Path.GetFullPath(path);
            lock (s_stores)
            {
                HookExit();
                GdbStore store;
                bool exists = File.Exists(StoreFile(full));
                if (s_stores.TryGetValue(full, out store))
                {
                    if (!exists || store.Dirty || File.GetLastWriteTimeUtc(StoreFile(full)) == store.m_fileTime) return store;
                }
                if (exists)
                {
                    store = Load(full);
                }
                else if (createIfMissing)
                {
                    store = new GdbStore(full, kind);
                }
                else
                {
                    throw new COMException("Workspace or data source not found: " + path, unchecked((int)0x80040228));
                }
                s_stores[full] = store;
                return store;
            }
        }

        /// <summary>Creates a new empty store file (a factory's Create).</summary>
        internal static GdbStore Create(string path, string kind)
        {
            string full = System.IO.Path.GetFullPath(path);
            lock (s_stores)
            {
                HookExit();
                GdbStore store = new GdbStore(full, kind);
                s_stores[full] = store;
                store.Save();
                return store;
            }
        }

        private static void HookExit()
        {
            if (s_exitHooked) return;
            s_exitHooked = true;
            AppDomain.CurrentDomain.ProcessExit += (s, e) => SaveAllDirty();
            AppDomain.CurrentDomain.DomainUnload += (s, e) => SaveAllDirty();
        }

        private static void SaveAllDirty()
        {
            List<GdbStore> stores;
            lock (s_stores) stores = s_stores.Values.ToList();
            foreach (GdbStore s in stores)
            {
                try { if (s.Dirty) s.Save(); } catch (Exception) { }
            }
        }

        /// <summary>The workspace of a version (null: the default version); one object a version.</summary>
        public GdbWorkspace GetWorkspace(string versionName)
        {
            if (string.IsNullOrEmpty(versionName)) versionName = DefaultVersionName;
            GdbVersionData v = FindVersion(versionName);
            if (v == null) throw new COMException("Version not found: " + versionName, unchecked((int)0x80040206));
            GdbWorkspace ws;
            if (!m_workspaces.TryGetValue(v.Name, out ws))
            {
                ws = IsEnterprise ? new GdbVersionedWorkspace(this, v) : new GdbWorkspace(this, v);
                m_workspaces[v.Name] = ws;
            }
            return ws;
        }

        public GdbVersionData FindVersion(string name)
        {
            GdbVersionData v;
            if (Versions.TryGetValue(name, out v)) return v;
            // "DEFAULT" and "SDE.DEFAULT" name the same version; an unqualified name matches a qualified one.
            string bare = name.Contains(".") ? name.Substring(name.LastIndexOf('.') + 1) : name;
            return Versions.Values.FirstOrDefault(x => string.Equals(x.Name.Substring(x.Name.LastIndexOf('.') + 1), bare, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Marks row changes; schema changes call <see cref="SchemaChanged"/>.</summary>
        public void Touch()
        {
            Dirty = true;
        }

        public void SchemaChanged()
        {
            Dirty = true;
            Save();
        }

        public void Save()
        {
            if (Path == null) { Dirty = false; return; }
            string dir = System.IO.Path.GetDirectoryName(Path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir)) Directory.CreateDirectory(dir);
            ToXml().Save(StoreFile(Path));
            m_fileTime = File.GetLastWriteTimeUtc(StoreFile(Path));
            Dirty = false;
        }

        #endregion

        #region Names

        /// <summary>A dataset name without its owner/database qualification ("sde.OWNER.ROADS" gives "ROADS").</summary>
        public static string Unqualified(string name)
        {
            if (name == null) return null;
            int i = name.LastIndexOf('.');
            return i >= 0 ? name.Substring(i + 1) : name;
        }

        public GdbClassDef FindClass(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            GdbClassDef c;
            if (Classes.TryGetValue(name, out c) || Classes.TryGetValue(Unqualified(name), out c)) return c;
            return null;
        }

        public GdbClassDef FindClass(int id)
        {
            return Classes.Values.FirstOrDefault(c => c.ID == id);
        }

        public GdbRelDef FindRelationship(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            GdbRelDef r;
            if (Relationships.TryGetValue(name, out r) || Relationships.TryGetValue(Unqualified(name), out r)) return r;
            return null;
        }

        public GdbDatasetDef FindFeatureDataset(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            GdbDatasetDef d;
            if (FeatureDatasets.TryGetValue(name, out d) || FeatureDatasets.TryGetValue(Unqualified(name), out d)) return d;
            return null;
        }

        /// <summary>True when a class, dataset or relationship class already holds the name.</summary>
        public bool NameTaken(string name)
        {
            return FindClass(name) != null || FindRelationship(name) != null || FindFeatureDataset(name) != null;
        }

        #endregion

        #region Schema changes (one place, so every version gets its table)

        public GdbClassDef AddClass(GdbClassDef def)
        {
            if (NameTaken(def.Name))
                throw new COMException("The table already exists: " + def.Name, unchecked((int)0x80040352));
            def.ID = NextClassID++;
            Classes[def.Name] = def;
            foreach (GdbVersionData v in Versions.Values) v.Tables[def.Name] = def.NewDataTable(CaseSensitive);
            SchemaChanged();
            return def;
        }

        public void DeleteClass(GdbClassDef def)
        {
            Classes.Remove(def.Name);
            foreach (GdbVersionData v in Versions.Values) v.Tables.Remove(def.Name);
            foreach (GdbRelDef r in Relationships.Values.Where(r => r.OriginClassName == def.Name || r.DestinationClassName == def.Name).ToList())
                DeleteRelationship(r);
            foreach (GdbWorkspace ws in m_workspaces.Values) ws.ForgetHandle(def.Name);
            SchemaChanged();
        }

        public void DeleteRelationship(GdbRelDef r)
        {
            Relationships.Remove(r.Name);
            if (r.TableClass != null) DeleteClass(r.TableClass);
            foreach (GdbWorkspace ws in m_workspaces.Values) ws.ForgetHandle(r.Name);
            SchemaChanged();
        }

        public void AddField(GdbClassDef def, IField field)
        {
            if (def.FindField(field.Name) >= 0)
                throw new COMException("Field already exists: " + field.Name, unchecked((int)0x80040655));
            FieldClass f = FieldClass.CopyOf(field);
            def.Fields.Add(f);
            foreach (GdbVersionData v in Versions.Values)
            {
                DataTable t;
                if (v.Tables.TryGetValue(def.Name, out t))
                {
                    DataColumn c = t.Columns.Add(f.Name, GdbClassDef.ColumnType(f.Type));
                    if (f.DefaultValue != null && !(f.DefaultValue is DBNull))
                    {
                        object dv = GdbClassDef.ToColumnValue(f, f.DefaultValue);
                        foreach (DataRow r in t.Rows) r[c] = dv;
                    }
                }
            }
            SchemaChanged();
        }

        public void DeleteField(GdbClassDef def, string name)
        {
            int i = def.FindField(name);
            if (i < 0) throw new COMException("Field not found: " + name, unchecked((int)0x80040653));
            if (def.Fields[i].Type == esriFieldType.esriFieldTypeOID || def.Fields[i].Required)
                throw new COMException("Cannot delete a required field: " + name, unchecked((int)0x80040654));
            string colName = def.Fields[i].Name;
            def.Fields.RemoveAt(i);
            foreach (GdbVersionData v in Versions.Values)
            {
                DataTable t;
                if (v.Tables.TryGetValue(def.Name, out t)) t.Columns.Remove(colName);
            }
            SchemaChanged();
        }

        public GdbVersionData CreateVersion(GdbVersionData parent, string name)
        {
            string qualified = name;
            if (IsEnterprise && !name.Contains(".")) qualified = "SDE." + name;
            if (FindVersion(qualified) != null && FindVersion(qualified).Name.Equals(qualified, StringComparison.OrdinalIgnoreCase))
                throw new COMException("Version already exists: " + name, unchecked((int)0x80040217));
            GdbVersionData v = new GdbVersionData(qualified, parent.Name);
            foreach (KeyValuePair<string, DataTable> kv in parent.Tables) v.Tables[kv.Key] = kv.Value.Copy();
            Versions[qualified] = v;
            SchemaChanged();
            return v;
        }

        #endregion

        #region Persistence

        private static string Text(object v)
        {
            if (v == null || v is DBNull) return null;
            if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
            if (v is float) return ((float)v).ToString("R", CultureInfo.InvariantCulture);
            if (v is DateTime) return ((DateTime)v).ToString("o", CultureInfo.InvariantCulture);
            if (v is byte[]) return Convert.ToBase64String((byte[])v);
            if (v is MemoryBlobStreamClass) return Convert.ToBase64String(((MemoryBlobStreamClass)v).Stream.ToArray());
            if (v is bool) return (bool)v ? "true" : "false";
            if (v is IGeometry) return GdbGeometryText.Write((IGeometry)v);
            if (v is IConvertible) return Convert.ToString(v, CultureInfo.InvariantCulture);
            return null;
        }

        private static object Typed(string s, esriFieldType t)
        {
            if (s == null) return DBNull.Value;
            switch (t)
            {
                case esriFieldType.esriFieldTypeOID:
                case esriFieldType.esriFieldTypeInteger: return int.Parse(s, CultureInfo.InvariantCulture);
                case esriFieldType.esriFieldTypeSmallInteger: return short.Parse(s, CultureInfo.InvariantCulture);
                case esriFieldType.esriFieldTypeSingle: return float.Parse(s, CultureInfo.InvariantCulture);
                case esriFieldType.esriFieldTypeDouble: return double.Parse(s, CultureInfo.InvariantCulture);
                case esriFieldType.esriFieldTypeDate: return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                case esriFieldType.esriFieldTypeGeometry: return (object)GdbGeometryText.Read(s) ?? DBNull.Value;
                case esriFieldType.esriFieldTypeBlob:
                    // A blob is read back as the stream it was stored as.
                    MemoryBlobStreamClass blob = new MemoryBlobStreamClass();
                    blob.ImportFromVariant(Convert.FromBase64String(s));
                    return blob;
                case esriFieldType.esriFieldTypeRaster: return Convert.FromBase64String(s);
                default: return s;
            }
        }

        private static object TypedLoose(string s)
        {
            if (s == null) return null;
            string[] p = s.Split(new[] { ':' }, 2);
            if (p.Length < 2) return s;
            switch (p[0])
            {
                case "i": return int.Parse(p[1], CultureInfo.InvariantCulture);
                case "s": return short.Parse(p[1], CultureInfo.InvariantCulture);
                case "f": return float.Parse(p[1], CultureInfo.InvariantCulture);
                case "d": return double.Parse(p[1], CultureInfo.InvariantCulture);
                case "t": return DateTime.Parse(p[1], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                case "b": return p[1] == "true";
                default: return p[1];
            }
        }

        private static string TextLoose(object v)
        {
            if (v == null || v is DBNull) return null;
            string tag = v is int ? "i" : v is short ? "s" : v is float ? "f" : v is double ? "d" : v is DateTime ? "t" : v is bool ? "b" : "x";
            return tag + ":" + Text(v);
        }

        private static XAttribute Attr(string name, object v)
        {
            string s = v is string ? (string)v : Text(v);
            return s == null ? null : new XAttribute(name, s);
        }

        private XElement ToXml()
        {
            XElement root = new XElement("GdbStore", new XAttribute("kind", Kind ?? ""), new XAttribute("nextClassId", NextClassID));

            XElement domains = new XElement("Domains");
            foreach (IDomain d in Domains.Values)
            {
                XElement de = new XElement("Domain", Attr("name", d.Name), Attr("description", d.Description), Attr("owner", d.Owner),
                    new XAttribute("fieldType", d.FieldType.ToString()), new XAttribute("type", d.Type.ToString()));
                ICodedValueDomain cv = d as ICodedValueDomain;
                if (cv != null)
                {
                    for (int i = 0; i < cv.CodeCount; i++)
                        de.Add(new XElement("Code", Attr("value", TextLoose(cv.get_Value(i))), Attr("name", cv.get_Name(i))));
                }
                IRangeDomain rd = d as IRangeDomain;
                if (rd != null) de.Add(new XElement("Range", Attr("min", TextLoose(rd.MinValue)), Attr("max", TextLoose(rd.MaxValue))));
                domains.Add(de);
            }
            root.Add(domains);

            XElement datasets = new XElement("FeatureDatasets");
            foreach (GdbDatasetDef d in FeatureDatasets.Values)
                datasets.Add(new XElement("FeatureDataset", new XAttribute("name", d.Name), new XAttribute("id", d.ID),
                    Attr("spatialReference", GdbGeometryText.WriteSpatialReference(d.SpatialReference))));
            root.Add(datasets);

            XElement classes = new XElement("Classes");
            foreach (GdbClassDef c in Classes.Values) classes.Add(c.ToXml());
            root.Add(classes);

            XElement rels = new XElement("RelationshipClasses");
            foreach (GdbRelDef r in Relationships.Values) rels.Add(r.ToXml());
            root.Add(rels);

            XElement versions = new XElement("Versions");
            foreach (GdbVersionData v in Versions.Values)
            {
                XElement ve = new XElement("Version", new XAttribute("name", v.Name), Attr("parent", v.Parent), Attr("description", v.Description),
                    new XAttribute("access", v.Access), new XAttribute("created", Text(v.Created)), new XAttribute("modified", Text(v.Modified)));
                foreach (KeyValuePair<string, DataTable> kv in v.Tables)
                {
                    GdbClassDef def = FindClass(kv.Key);
                    if (def == null) continue;
                    XElement rows = new XElement("Rows", new XAttribute("class", def.Name));
                    foreach (DataRow dr in kv.Value.Rows)
                    {
                        if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached) continue;
                        XElement re = new XElement("R");
                        for (int i = 0; i < def.Fields.Count; i++)
                        {
                            string s = Text(dr[i]);
                            if (s != null) re.Add(new XAttribute(XmlConvert.EncodeLocalName(def.Fields[i].Name), s));
                        }
                        rows.Add(re);
                    }
                    ve.Add(rows);
                }
                versions.Add(ve);
            }
            root.Add(versions);
            if (Replicas.Count > 0) root.Add(new XElement("Replicas", Replicas.Select(r => r.ToXml())));
            return root;
        }

        private static GdbStore Load(string full)
        {
            XElement root = XElement.Load(StoreFile(full));
            GdbStore store = new GdbStore(full, (string)root.Attribute("kind") ?? KindFromPath(full));
            store.Versions.Clear();
            store.NextClassID = (int?)root.Attribute("nextClassId") ?? 1;

            foreach (XElement de in root.Elements("Domains").Elements("Domain"))
            {
                IDomain d;
                esriFieldType fieldType = (esriFieldType)Enum.Parse(typeof(esriFieldType), (string)de.Attribute("fieldType"));
                if ((string)de.Attribute("type") == esriDomainType.esriDTRange.ToString())
                {
                    RangeDomainClass rd = new RangeDomainClass();
                    rd.FieldType = fieldType;
                    XElement r = de.Element("Range");
                    if (r != null)
                    {
                        rd.MinValue = TypedLoose((string)r.Attribute("min"));
                        rd.MaxValue = TypedLoose((string)r.Attribute("max"));
                    }
                    d = rd;
                }
                else
                {
                    CodedValueDomainClass cd = new CodedValueDomainClass();
                    cd.FieldType = fieldType;
                    foreach (XElement c in de.Elements("Code")) cd.AddCode(TypedLoose((string)c.Attribute("value")), (string)c.Attribute("name"));
                    d = cd;
                }
                d.Name = (string)de.Attribute("name");
                d.Description = (string)de.Attribute("description");
                d.Owner = (string)de.Attribute("owner");
                store.Domains[d.Name] = d;
            }

            foreach (XElement fe in root.Elements("FeatureDatasets").Elements("FeatureDataset"))
            {
                GdbDatasetDef d = new GdbDatasetDef((string)fe.Attribute("name"), GdbGeometryText.ReadSpatialReference((string)fe.Attribute("spatialReference")));
                d.ID = (int?)fe.Attribute("id") ?? 0;
                store.FeatureDatasets[d.Name] = d;
            }

            foreach (XElement ce in root.Elements("Classes").Elements("Class"))
            {
                GdbClassDef c = GdbClassDef.FromXml(ce, store);
                store.Classes[c.Name] = c;
            }

            foreach (XElement re in root.Elements("RelationshipClasses").Elements("RelationshipClass"))
            {
                GdbRelDef r = GdbRelDef.FromXml(re, store);
                store.Relationships[r.Name] = r;
            }

            foreach (XElement ve in root.Elements("Versions").Elements("Version"))
            {
                GdbVersionData v = new GdbVersionData((string)ve.Attribute("name"), (string)ve.Attribute("parent"));
                v.Description = (string)ve.Attribute("description");
                v.Access = (int?)ve.Attribute("access") ?? 0;
                if (ve.Attribute("created") != null) v.Created = DateTime.Parse((string)ve.Attribute("created"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                if (ve.Attribute("modified") != null) v.Modified = DateTime.Parse((string)ve.Attribute("modified"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                foreach (GdbClassDef def in store.Classes.Values) v.Tables[def.Name] = def.NewDataTable(store.CaseSensitive);
                foreach (XElement rows in ve.Elements("Rows"))
                {
                    GdbClassDef def = store.FindClass((string)rows.Attribute("class"));
                    if (def == null) continue;
                    DataTable t = v.Tables[def.Name];
                    t.BeginLoadData();
                    foreach (XElement r in rows.Elements("R"))
                    {
                        object[] vals = new object[def.Fields.Count];
                        for (int i = 0; i < vals.Length; i++)
                            vals[i] = Typed((string)r.Attribute(XmlConvert.EncodeLocalName(def.Fields[i].Name)), def.Fields[i].Type);
                        t.Rows.Add(vals);
                    }
                    t.EndLoadData();
                    t.AcceptChanges();
                }
                store.Versions[v.Name] = v;
            }
            foreach (XElement re in root.Elements("Replicas").Elements("Replica")) store.Replicas.Add(GdbReplicaDef.FromXml(re));
            if (store.Versions.Count == 0)
            {
                GdbVersionData v = new GdbVersionData(store.DefaultVersionName, null);
                foreach (GdbClassDef def in store.Classes.Values) v.Tables[def.Name] = def.NewDataTable(store.CaseSensitive);
                store.Versions[v.Name] = v;
            }
            store.m_fileTime = File.GetLastWriteTimeUtc(StoreFile(full));
            return store;
        }

        #endregion
    }
}
