// Stand-in for the host's file geodatabase workspace factory: opens and creates a GdbStore file ("x.gdb").
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesGDB
{
    [Guid("71FE75F0-EA0C-4406-873E-B7D53748AE7E"), ComVisible(true)]
    public class FileGDBWorkspaceFactoryClass : GdbWorkspaceFactory
    {
        protected override string Kind { get { return "FileGDB"; } }
        protected override string Description { get { return "File Geodatabase"; } }
        public override esriWorkspaceType WorkspaceType { get { return esriWorkspaceType.esriLocalDatabaseWorkspace; } }
    }
}
