// Stand-in for the host's ReplicationAgent coclass (distributed geodatabase): registers a replica in the parent
// store (from a version of it) and in the child store, and saves both. Only registration is done here: the
// data of a replica is copied beforehand (DataExtraction), which is how the code uses it.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.GeoDatabaseDistributed
{
    [ComVisible(true), Guid("8D693FEB-FEAF-46CE-9B28-3423FBA2853A")]
    public class ReplicationAgentClass : IReplicationAgent
    {
        public void CreateReplica(string ParentVersion, IGeoDataServer ParentGDS, IGeoDataServer ChildGDS, string ReplicaName, IGPReplicaDescription Description, IGPReplicaOptions Options)
        {
            // Unlike the host's agent, which also copies the data when RegisterReplicaOnly is
            // false, this stub only registers and throws in that case.
            if (!Options.RegisterReplicaOnly)
                throw new COMException("Only the registration of a replica whose data is already extracted is done here.", unchecked((int)0x80004001));
            // This stub accepts only GeoDataServerClass servers: any other IGeoDataServer fails
            // this cast, unlike the host.
            GdbStore parent = GdbStore.Of(((GeoDataServerClass)ParentGDS).Workspace);
            GdbStore child = GdbStore.Of(((GeoDataServerClass)ChildGDS).Workspace);
            if (parent.FindVersion(ParentVersion) == null)
                throw new COMException("Version not found: " + ParentVersion, unchecked((int)0x80040206));
            if (string.IsNullOrEmpty(ReplicaName) || parent.Replicas.Concat(child.Replicas).Any(r => string.Equals(r.Name, ReplicaName, StringComparison.OrdinalIgnoreCase)))
                throw new COMException("The replica name is empty or already used: " + ReplicaName, unchecked((int)0x80041056));
            foreach (GdbStore store in new[] { parent, child })
            {
                GdbReplicaDef r = new GdbReplicaDef
                {
                    Name = ReplicaName,
                    Role = store == parent ? "Parent" : "Child",
                    Version = ParentVersion,
                    Partner = (store == parent ? child : parent).Path,
                    ModelType = (int)Description.ModelType,
                    AccessType = (int)Options.AccessType,
                    SingleGeneration = Description.SingleGeneration,
                    QueryGeometry = Description.QueryGeometry == null ? null : GdbGeometryText.Write(Description.QueryGeometry)
                };
                IGPReplicaDatasets datasets = Description.ReplicaDatasets;
                for (int i = 0; datasets != null && i < datasets.Count; i++)
                    r.Datasets.Add(new System.Collections.Generic.KeyValuePair<string, string>(datasets.get_Element(i).Name, datasets.get_Element(i).DefQuery));
                store.Replicas.Add(r);
                store.SchemaChanged();
            }
        }
    }
}
