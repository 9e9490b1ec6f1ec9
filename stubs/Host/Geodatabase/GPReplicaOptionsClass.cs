// Stand-in for the host's GPReplicaOptions coclass (geodatabase): how a replica is made.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("20309FAF-99FA-45DA-A5EA-3670761B9940")]
    public class GPReplicaOptionsClass : IGPReplicaOptions
    {
        public esriReplicaAccessType AccessType { get; set; }
        public bool RegisterReplicaOnly { get; set; }
    }
}
