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
    }
}
