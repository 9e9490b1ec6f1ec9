// Stand-in for the host's catalog paths (geodatabase): "...\x.gdb\Dataset\Class" (either separator) names
// a GdbStore file and a dataset in it; a folder path names a shapefile workspace. Geoprocessing opens
// its data elements through these.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ESRI.ArcGIS.Geodatabase
{
    public static class GdbCatalogPath
    {
        private static readonly Regex s_store = new Regex(@"\.(gdb|mdb|accdb|sde|gdbstore)(?=$|[\\/])", RegexOptions.IgnoreCase);

        /// <summary>The store file of a catalog path and the names after it; false when the path names no store.</summary>
        public static bool Split(string path, out string storePath, out List<string> names)
        {
            storePath = null;
            names = new List<string>();
            if (string.IsNullOrEmpty(path)) return false;
            Match m = s_store.Match(path);
            if (m.Success)
            {
                storePath = path.Substring(0, m.Index + m.Length);
                names = path.Substring(m.Index + m.Length).Split('\\', '/').Where(s => s.Length > 0).ToList();
                return true;
            }
            if (Directory.Exists(path))
            {
                storePath = path;
                return true;
            }
            string dir = Path.GetDirectoryName(path.Replace('\\', '/'));
            if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
            {
                storePath = dir;
                names.Add(Path.GetFileNameWithoutExtension(path.Replace('\\', '/')));
                return true;
            }
            return false;
        }

        public static IWorkspace OpenWorkspace(string storePath)
        {
            if (Directory.Exists(storePath)) return new DataSourcesFile.ShapefileWorkspaceFactoryClass().OpenFromFile(storePath, 0);
            return GdbWorkspaceFactory.ForKind(GdbStore.KindFromPath(storePath)).OpenFromFile(storePath, 0);
        }

        /// <summary>The workspace or dataset a catalog path names.</summary>
        public static object Open(string path)
        {
            string storePath;
            List<string> names;
            if (!Split(path, out storePath, out names)) throw new System.Runtime.InteropServices.COMException("Not a catalog path: " + path, unchecked((int)0x80040351));
            GdbWorkspace ws = (GdbWorkspace)OpenWorkspace(storePath);
            if (names.Count == 0) return ws;
            string name = names[names.Count - 1];
            if (ws.Store.FindClass(name) != null || ws.Store.FindRelationship(name) != null) return ws.OpenTable(name);
            if (ws.Store.FindFeatureDataset(name) != null) return ws.OpenFeatureDataset(name);
            throw new System.Runtime.InteropServices.COMException("The dataset was not found: " + path, unchecked((int)0x80040351));
        }

        /// <summary>The catalog path of a dataset: its workspace path, its feature dataset, its name.</summary>
        public static string Of(IDataset dataset)
        {
            string ws = dataset.Workspace.PathName;
            IFeatureClass fc = dataset as IFeatureClass;
            if (fc != null && fc.FeatureDataset != null) return ws + "\\" + fc.FeatureDataset.Name + "\\" + dataset.Name;
            return ws + "\\" + dataset.Name;
        }
    }
}
