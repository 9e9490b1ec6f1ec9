// Stand-in for the host's folder objects (catalog): a folder on disk; its children are its folders and files.
using System.IO;
using System.Linq;

namespace ESRI.ArcGIS.Catalog
{
    public class GxFolderItem : GxItem, IGxFolder, IGxObjectContainer
    {
        public GxFolderItem(string path, IGxObject parent) : base(path, parent)
        {
        }

        public override string Category { get { return "Folder"; } }
        public override string BaseName { get { return Name; } }

        public bool HasChildren
        {
            get
            {
                try { return Directory.EnumerateFileSystemEntries(FullName).Any(); } catch (IOException) { return false; }
            }
        }

        public IEnumGxObject Children
        {
            get
            {
                try
                {
                    return new GxEnum(Directory.GetDirectories(FullName).OrderBy(p => p).Concat(Directory.GetFiles(FullName).OrderBy(p => p))
                        .Select(p => (IGxObject)For(p, this)));
                }
                catch (System.UnauthorizedAccessException)
                {
                    return new GxEnum(new IGxObject[0]);
                }
            }
        }
    }
}
