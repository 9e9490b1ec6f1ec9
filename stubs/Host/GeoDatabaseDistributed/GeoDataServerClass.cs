// Stand-in for the host's GeoDataServer coclass (distributed geodatabase): a workspace served for replication;
// its replicas are those registered in the workspace's store.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.GeoDatabaseDistributed
{
    [ComVisible(true), Guid("2CAB235D-926D-4519-918C-ACA1A4C4B8C1")]
    public class GeoDataServerClass : IGeoDataServerInit, IGeoDataServer
    {
        public IWorkspace Workspace { get; private set; }

        public void InitWithWorkspace(IWorkspace Workspace)
        {
            this.Workspace = Workspace;
        }

        public IGPReplicas Replicas
        {
            get { return new GdbReplicaList(GdbStore.Of(Workspace).Replicas); }
        }
    }
}
