// Stand-in for the host's workspace factories (geodatabase): what every factory shares. Each opens and
// creates the one store file kind of GdbStore at the path it is given; only the kind, the workspace type
// and the description differ (the concrete *WorkspaceFactoryClass types).
using System;
using System.IO;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    public abstract class GdbWorkspaceFactory : IWorkspaceFactory, IWorkspaceFactory2
    {
        /// <summary>"FileGDB", "PersonalGDB", "SDE", "Shapefile", "InMemory", "Scratch"...</summary>
        protected abstract string Kind { get; }
        protected abstract string Description { get; }
        public abstract esriWorkspaceType WorkspaceType { get; }

        public static IWorkspaceFactory ForKind(string kind)
        {
            switch (kind)
            {
                case "PersonalGDB": return new DataSourcesGDB.AccessWorkspaceFactoryClass();
                case "SDE": return new DataSourcesGDB.SdeWorkspaceFactoryClass();
                case "InMemory": return new DataSourcesGDB.InMemoryWorkspaceFactoryClass();
                case "Shapefile": return new DataSourcesFile.ShapefileWorkspaceFactoryClass();
                default: return new DataSourcesGDB.FileGDBWorkspaceFactoryClass();
            }
        }

        public static string ProgIDOf(string kind)
        {
            switch (kind)
            {
                case "PersonalGDB": return "esriDataSourcesGDB.AccessWorkspaceFactory";
                case "SDE": return "esriDataSourcesGDB.SdeWorkspaceFactory";
                case "InMemory": return "esriDataSourcesGDB.InMemoryWorkspaceFactory";
                case "Shapefile": return "esriDataSourcesFile.ShapefileWorkspaceFactory";
                default: return "esriDataSourcesGDB.FileGDBWorkspaceFactory";
            }
        }

        public static IWorkspaceFactory ForProgID(string progID, string path)
        {
            string p = (progID ?? "").ToLowerInvariant();
            if (p.Contains("access")) return ForKind("PersonalGDB");
            if (p.Contains("sde")) return ForKind("SDE");
            if (p.Contains("inmemory")) return ForKind("InMemory");
            if (p.Contains("shapefile")) return ForKind("Shapefile");
            if (p.Length == 0) return ForKind(GdbStore.KindFromPath(path));
            return ForKind("FileGDB");
        }

        /// <summary>The store file of a path given to this factory.</summary>
        protected virtual string StorePath(string path)
        {
            return path;
        }

        /// <summary>
        /// The hWnd argument is ignored here and in Open. The host's factories can use it as the
        /// parent window for any dialog they show while connecting; this stub never shows one.
        /// </summary>
        public virtual IWorkspace OpenFromFile(string fileName, int hWnd)
        {
            if (string.IsNullOrEmpty(fileName)) throw new COMException("No workspace path given.", unchecked((int)0x80040228));
            return GdbStore.Get(StorePath(fileName), Kind, false).GetWorkspace(null);
        }

        public virtual IWorkspace Open(IPropertySet ConnectionProperties, int hWnd)
        {
            string path = null;
            string version = null;
            foreach (string key in new[] { "DATABASE", "FILEPATH", "PATH", "INSTANCE" })
            {
                object v = GetProperty(ConnectionProperties, key);
                if (v != null && v.ToString() != "") { path = v.ToString(); break; }
            }
            object ver = GetProperty(ConnectionProperties, "VERSION");
            if (ver != null) version = ver.ToString();
            if (path == null) throw new COMException("The connection properties name no database.", unchecked((int)0x80040228));
            return GdbStore.Get(StorePath(path), Kind, false).GetWorkspace(version);
        }

        private static object GetProperty(IPropertySet ps, string name)
        {
            if (ps == null) return null;
            try { return ps.GetProperty(name); } catch (Exception) { return null; }
        }

        public IWorkspace OpenFromString(string connectStr, int hWnd)
        {
            PropertySetClass ps = new PropertySetClass();
            foreach (string part in (connectStr ?? "").Split(';'))
            {
                int i = part.IndexOf('=');
                if (i > 0) ps.SetProperty(part.Substring(0, i).Trim(), part.Substring(i + 1).Trim());
            }
            return Open(ps, hWnd);
        }

        public virtual IWorkspaceName Create(string parentDirectory, string Name, IPropertySet ConnectionProperties, int hWnd)
        {
            string path = Path.Combine(parentDirectory ?? "", Name);
            string store = StorePath(path);
            if (File.Exists(store)) throw new COMException("The workspace already exists: " + path, unchecked((int)0x80040356));
            GdbStore.Create(store, Kind);
            return new GdbName(path, ProgIDOf(Kind));
        }

        public bool IsWorkspace(string fileName)
        {
            return !string.IsNullOrEmpty(fileName) && File.Exists(StorePath(fileName));
        }

        public UID GetClassID()
        {
            UID uid = new UIDClass();
            uid.Value = GetType().GUID.ToString("B").ToUpperInvariant();
            return uid;
        }

        public string get_WorkspaceDescription(bool plural)
        {
            return plural ? Description + "s" : Description;
        }

        /// <summary>
        /// This stub does not open or read the file. It only returns a property set whose DATABASE
        /// is the given name. The host's factory instead reads the connection properties stored in
        /// that file.
        /// </summary>
        public IPropertySet ReadConnectionPropertiesFromFile(string fileName)
        {
            PropertySetClass ps = new PropertySetClass();
            ps.SetProperty("DATABASE", fileName);
            return ps;
        }
    }
}
