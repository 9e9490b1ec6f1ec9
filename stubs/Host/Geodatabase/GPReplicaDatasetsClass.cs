// Stand-in for the host's GPReplicaDatasets coclass (geodatabase): the datasets of a replica description.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("D01B9FA8-C1EC-4717-B378-A571DC2A575B")]
    public class GPReplicaDatasetsClass : IGPReplicaDatasets
    {
        private readonly List<IGPReplicaDataset> m_items = new List<IGPReplicaDataset>();

        public int Count { get { return m_items.Count; } }
        public IGPReplicaDataset get_Element(int Index) { return m_items[Index]; }
        public void Add(IGPReplicaDataset ReplicaDataset) { m_items.Add(ReplicaDataset); }
    }
}
