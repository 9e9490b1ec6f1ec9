// Stand-in for the host's catalog objects (catalog): what a folder, a file, a geodatabase (a GdbStore
// file) and a dataset in the catalog tree share. For(path) gives the right kind for a path.
using System;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Catalog
{
    public abstract class GxItem : IGxObject
    {
        protected GxItem(string fullName, IGxObject parent)
        {
            FullName = fullName;
            Parent = parent;
        }

        public string FullName { get; private set; }
        public IGxObject Parent { get; private set; }
        public virtual string Name { get { return System.IO.Path.GetFileName(FullName.TrimEnd('/', '\\')); } }
        public virtual string BaseName { get { return System.IO.Path.GetFileNameWithoutExtension(Name); } }
        public abstract string Category { get; }
        public virtual IName InternalObjectName { get { return null; } }
        public virtual bool IsValid { get { return File.Exists(FullName) || Directory.Exists(FullName); } }

        /// <summary>Re-reads the object: the items are read from disk whenever they are asked for, so nothing is cached.</summary>
        public virtual void Refresh() { }

        /// <summary>True for a file the store can open: a geodatabase extension, or an XML file whose root is a store.</summary>
        public static bool IsStoreFile(string path)
        {
            string ext = System.IO.Path.GetExtension(path).ToLowerInvariant();
            if (ext == ".gdb" || ext == ".mdb" || ext == ".accdb" || ext == ".sde") return File.Exists(GdbStore.StoreFile(path));
            if (!File.Exists(path) || ext != ".gdbstore") return false;
            return true;
        }

        /// <summary>The catalog object of a path on disk.</summary>
        public static GxItem For(string path, IGxObject parent)
        {
            if (IsStoreFile(path)) return new GxDatabaseItem(path, parent);
            if (Directory.Exists(path)) return new GxFolderItem(path, parent);
            return new GxFileItem(path, parent);
        }
    }
}
