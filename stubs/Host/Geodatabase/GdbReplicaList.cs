// Stand-in for the host's replica list (geodatabase): the replicas registered in a GdbStore.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbReplicaList : IGPReplicas
    {
        private readonly List<GdbReplicaDef> m_replicas;

        public GdbReplicaList(IEnumerable<GdbReplicaDef> replicas)
        {
            m_replicas = new List<GdbReplicaDef>(replicas);
        }

        public int Count { get { return m_replicas.Count; } }
        public IGPReplica get_Element(int Index) { return m_replicas[Index]; }
    }
}
