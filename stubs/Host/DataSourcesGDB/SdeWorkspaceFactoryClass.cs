// Stand-in for the host's enterprise (SDE) geodatabase workspace factory: the connection file ("x.sde")
// is the GdbStore file itself; connection properties name it by DATABASE (or INSTANCE) and a VERSION.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesGDB
{
    [Guid("3C2E8A71-0B5D-4F7A-A1E6-9D4C2B8F7E03"), ComVisible(true)]
    public class SdeWorkspaceFactoryClass : GdbWorkspaceFactory
    {
        protected override string Kind { get { return "SDE"; } }
        protected override string Description { get { return "Spatial Database Connection"; } }
        public override esriWorkspaceType WorkspaceType { get { return esriWorkspaceType.esriRemoteDatabaseWorkspace; } }
    }
}
