// Stand-in for the host's enterprise (versioned) workspace objects (geodatabase): a GdbWorkspace of an
// SDE store, one a version, with the version tree: create, find, reconcile with and post to a parent.
// Reconcile takes the target's rows that this version did not change since it was made or last
// reconciled; post writes this version's rows to the target.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>
    /// Works on one version of the store: renaming, deleting, and setting description or access
    /// change the store's version data and mark its schema changed. Reconcile merges three ways by
    /// object ID, comparing base, this version's and the target's rows: rows only the target
    /// changed are taken over, rows both changed keep this version's and are conflicts if they
    /// differ. It then makes the target's current rows the new base and remembers the target, which
    /// Post requires before copying this version's tables to the target and saving.
    /// </summary>
    public class GdbVersionedWorkspace : GdbWorkspace, IVersion, IVersion2, IVersionEdit, IVersionedWorkspace, IVersionedWorkspace3
    {
        private IVersion m_reconcileVersion;

        public GdbVersionedWorkspace(GdbStore store, GdbVersionData version) : base(store, version)
        {
        }

        public string VersionName
        {
            get { return Version.Name; }
            set
            {
                if (Store.FindVersion(value) != null) throw new COMException("Version already exists: " + value, unchecked((int)0x80040217));
                Store.Versions.Remove(Version.Name);
                foreach (GdbVersionData v in Store.Versions.Values) if (v.Parent == Version.Name) v.Parent = value;
                Version.Name = value;
                Store.Versions[value] = Version;
                Store.SchemaChanged();
            }
        }

        public string Description
        {
            get { return Version.Description; }
            set { Version.Description = value; Store.SchemaChanged(); }
        }

        public esriVersionAccess Access
        {
            get { return (esriVersionAccess)Version.Access; }
            set { Version.Access = (int)value; Store.SchemaChanged(); }
        }

        public IVersionInfo VersionInfo { get { return new GdbVersionInfo(Store, Version); } }

        public IVersion CreateVersion(string newName)
        {
            GdbVersionData v = Store.CreateVersion(Version, newName);
            v.Base = v.Tables.ToDictionary(kv => kv.Key, kv => kv.Value.Copy(), StringComparer.OrdinalIgnoreCase);
            return (IVersion)Store.GetWorkspace(v.Name);
        }

        public bool HasParent() { return Version.Parent != null; }

        void IVersion.Delete()
        {
            if (Version.Parent == null) throw new COMException("The default version cannot be deleted.", unchecked((int)0x80040218));
            if (Store.Versions.Values.Any(v => v.Parent == Version.Name)) throw new COMException("The version has children.", unchecked((int)0x80040219));
            Store.Versions.Remove(Version.Name);
            Store.SchemaChanged();
        }

        /// <summary>
        /// Does nothing here, unlike the host, which rereads the version's current state.
        /// </summary>
        public void RefreshVersion()
        {
        }

        public IVersion DefaultVersion { get { return (IVersion)Store.GetWorkspace(null); } }

        public IEnumVersionInfo Versions
        {
            get { return new GdbVersionEnum(Store.Versions.Values.Select(v => (IVersionInfo)new GdbVersionInfo(Store, v))); }
        }

        public IVersion FindVersion(string Name)
        {
            GdbVersionData v = Store.FindVersion(Name);
            if (v == null) throw new COMException("Version not found: " + Name, unchecked((int)0x80040206));
            return (IVersion)Store.GetWorkspace(v.Name);
        }

        public IVersion ReconcileVersion { get { return m_reconcileVersion; } }

        /// <summary>Takes the target's rows, except those this version changed since its base; true on conflicts
        /// (a row both changed), which keep this version's row.</summary>
        public bool Reconcile(string VersionName)
        {
            GdbVersionData target = Store.FindVersion(VersionName);
            if (target == null) throw new COMException("Version not found: " + VersionName, unchecked((int)0x80040206));
            bool conflicts = false;
            foreach (GdbClassDef def in Store.Classes.Values)
            {
                int oi = def.OIDIndex;
                if (oi < 0) continue;
                DataTable mine = TableOf(def);
                DataTable theirs;
                if (!target.Tables.TryGetValue(def.Name, out theirs)) continue;
                DataTable baseT = null;
                if (Version.Base != null) Version.Base.TryGetValue(def.Name, out baseT);
                Dictionary<int, object[]> b = baseT != null ? baseT.Rows.Cast<DataRow>().ToDictionary(r => (int)r[oi], r => r.ItemArray) : new Dictionary<int, object[]>();
                Dictionary<int, DataRow> m = mine.Rows.Cast<DataRow>().ToDictionary(r => (int)r[oi]);
                Dictionary<int, DataRow> t = theirs.Rows.Cast<DataRow>().ToDictionary(r => (int)r[oi]);
                foreach (int id in b.Keys.Union(m.Keys).Union(t.Keys).ToList())
                {
                    object[] bv; DataRow mr, tr;
                    b.TryGetValue(id, out bv); m.TryGetValue(id, out mr); t.TryGetValue(id, out tr);
                    bool iChanged = !SameRow(bv, mr);
                    bool theyChanged = !SameRow(bv, tr);
                    if (!theyChanged) continue;
                    if (iChanged) { conflicts |= !SameRow(mr != null ? mr.ItemArray : null, tr); continue; }
                    if (tr == null) { if (mr != null) mine.Rows.Remove(mr); }
                    else if (mr == null) mine.Rows.Add(tr.ItemArray);
                    else mr.ItemArray = tr.ItemArray;
                }
            }
            Version.Base = target.Tables.ToDictionary(kv => kv.Key, kv => kv.Value.Copy(), StringComparer.OrdinalIgnoreCase);
            m_reconcileVersion = (IVersion)Store.GetWorkspace(target.Name);
            Store.Touch();
            return conflicts;
        }

        private static bool SameRow(object[] a, DataRow r)
        {
            if (a == null || r == null) return a == null && r == null;
            object[] b = r.ItemArray;
            for (int i = 0; i < a.Length && i < b.Length; i++)
                if (!Equals(a[i], b[i])) return false;
            return true;
        }

        public bool CanPost()
        {
            return m_reconcileVersion != null;
        }

        public void Post(string VersionName)
        {
            GdbVersionData target = Store.FindVersion(VersionName);
            if (target == null) throw new COMException("Version not found: " + VersionName, unchecked((int)0x80040206));
            if (!CanPost()) throw new COMException("The version must be reconciled before it is posted.", unchecked((int)0x8004021A));
            foreach (KeyValuePair<string, DataTable> kv in Version.Tables) target.Tables[kv.Key] = kv.Value.Copy();
            target.Modified = DateTime.Now;
            Version.Base = target.Tables.ToDictionary(x => x.Key, x => x.Value.Copy(), StringComparer.OrdinalIgnoreCase);
            Store.Save();
        }
    }
}
