// Stand-in for the host's shapefile workspace factory: a folder of shapefiles is one GdbStore file,
// "shapefiles.gdbstore" in that folder.
using System.IO;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesFile
{
    [Guid("5B9E2F4C-7A1D-4C3B-8F6E-0D2A9C1B7E48"), ComVisible(true)]
    public class ShapefileWorkspaceFactoryClass : GdbWorkspaceFactory
    {
        protected override string Kind { get { return "Shapefile"; } }
        protected override string Description { get { return "Shapefile"; } }
        public override esriWorkspaceType WorkspaceType { get { return esriWorkspaceType.esriFileSystemWorkspace; } }

        protected override string StorePath(string path)
        {
            return Path.Combine(path, "shapefiles.gdbstore");
        }

        /// <summary>Any existing folder is a shapefile workspace (an empty one when it has no store file yet).</summary>
        public override IWorkspace OpenFromFile(string fileName, int hWnd)
        {
            if (Directory.Exists(fileName)) return GdbStore.Get(StorePath(fileName), Kind, true).GetWorkspace(null);
            return base.OpenFromFile(fileName, hWnd);
        }
    }
}
