// Stand-in for the host's topology objects (geodatabase): a topology of a feature dataset of a GdbStore, kept in
// memory with its dataset (not written to the store file): its name, cluster tolerance and the feature classes
// added to it. Its cache is a GdbTopologyGraph built from the features of those classes.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbTopology : GdbDatasetBase, ITopology
    {
        private readonly GdbDatasetDef m_dataset;
        private string m_name;
        private GdbTopologyGraph m_cache;

        public GdbTopology(GdbWorkspace workspace, GdbDatasetDef dataset, string name, double clusterTolerance) : base(workspace)
        {
            m_dataset = dataset;
            m_name = name;
            ClusterTolerance = clusterTolerance;
            Classes = new List<IFeatureClass>();
        }

        public double ClusterTolerance { get; private set; }

        /// <summary>The feature classes taking part, in the order added.</summary>
        public List<IFeatureClass> Classes { get; private set; }

        public override string Name { get { return m_name; } }
        public override esriDatasetType Type { get { return esriDatasetType.esriDTTopology; } }

        public override void Delete()
        {
            m_dataset.Topologies.Remove(m_name);
        }

        public override void Rename(string Name)
        {
            if (m_dataset.Topologies.ContainsKey(Name)) throw new COMException("The name is taken: " + Name, unchecked((int)0x80040352));
            m_dataset.Topologies.Remove(m_name);
            m_name = Name;
            m_dataset.Topologies[Name] = this;
        }

        /// <summary>The graph of the topology's features (one a topology; Build fills it).</summary>
        public ITopologyGraph Cache
        {
            get { return m_cache ?? (m_cache = new GdbTopologyGraph(this)); }
        }

        public void AddClass(IClass classToAdd, double Weight, int XYRank, int ZRank, bool EventNotificationOnValidate)
        {
            IFeatureClass fc = classToAdd as IFeatureClass;
            if (fc == null) throw new COMException("Only feature classes take part in a topology.", unchecked((int)0x80050F04));
            if (!Classes.Any(c => ((IDataset)c).Name == ((IDataset)fc).Name)) Classes.Add(fc);
        }

        /// <summary>No rules are kept, so validating finds no errors: the area given is the area validated.</summary>
        public IEnvelope ValidateTopology(IEnvelope areaToValidate)
        {
            return areaToValidate;
        }
    }
}
