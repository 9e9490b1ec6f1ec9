// Stand-in for the host's feature dataset objects (geodatabase): a feature dataset of a GdbStore; its
// feature classes and relationship classes are created in it and enumerated as its subsets; its topologies
// (GdbTopology) are created in it.
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbFeatureDataset : GdbDatasetBase, IFeatureDataset, IGeoDataset, IRelationshipClassContainer, IFeatureClassContainer,
        ITopologyContainer
    {
        public GdbDatasetDef Def { get; private set; }

        public GdbFeatureDataset(GdbWorkspace workspace, GdbDatasetDef def) : base(workspace)
        {
            Def = def;
        }

        public override string Name { get { return Def.Name; } }
        public override esriDatasetType Type { get { return esriDatasetType.esriDTFeatureDataset; } }

        public override IEnumDataset Subsets
        {
            get { return new GdbEnum(Workspace.SubsetsOf(Def.Name)); }
        }

        public override void Delete()
        {
            foreach (IDataset d in Workspace.SubsetsOf(Def.Name)) d.Delete();
            Workspace.Store.FeatureDatasets.Remove(Def.Name);
            Workspace.ForgetHandle(Def.Name);
            Workspace.Store.SchemaChanged();
        }

        public override void Rename(string Name)
        {
            GdbStore store = Workspace.Store;
            if (store.NameTaken(Name)) throw new COMException("The name is taken: " + Name, unchecked((int)0x80040352));
            string old = Def.Name;
            store.FeatureDatasets.Remove(old);
            Def.Name = Name;
            store.FeatureDatasets[Name] = Def;
            foreach (GdbClassDef c in store.Classes.Values) if (c.DatasetName == old) c.DatasetName = Name;
            foreach (GdbRelDef r in store.Relationships.Values) if (r.DatasetName == old) r.DatasetName = Name;
            Workspace.ForgetHandle(old);
            store.SchemaChanged();
        }

        public IFeatureClass CreateFeatureClass(string Name, IFields Fields, UID CLSID, UID EXTCLSID, esriFeatureType FeatureType, string ShapeFieldName, string ConfigKeyword)
        {
            return Workspace.CreateFeatureClass(Def, Name, Fields, CLSID, EXTCLSID, FeatureType, ShapeFieldName, ConfigKeyword);
        }

        public IRelationshipClass CreateRelationshipClass(string relClassName, IObjectClass OriginClass, IObjectClass DestinationClass, string forwardLabel, string backwardLabel, esriRelCardinality Cardinality, esriRelNotification Notification, bool IsComposite, bool IsAttributed, IFields relAttrFields, string OriginPrimaryKey, string destPrimaryKey, string OriginForeignKey, string destForeignKey)
        {
            return Workspace.CreateRelationshipClass(Def, relClassName, OriginClass, DestinationClass, forwardLabel, backwardLabel, Cardinality, Notification, IsComposite, IsAttributed, relAttrFields, OriginPrimaryKey, destPrimaryKey, OriginForeignKey, destForeignKey);
        }

        public ISpatialReference SpatialReference { get { return Def.SpatialReference; } }

        /// <summary>ITopologyContainer: the dataset's xy tolerance (its spatial reference's), or 0.001.</summary>
        public double DefaultClusterTolerance
        {
            get
            {
                ISpatialReferenceTolerance t = Def.SpatialReference as ISpatialReferenceTolerance;
                return t != null && t.XYTolerance > 0 ? t.XYTolerance : 0.001;
            }
        }

        public ITopology CreateTopology(string Name, double ClusterTolerance, int maxGeneratedErrorCount, string ConfigurationKeyword)
        {
            if (Def.Topologies.ContainsKey(Name) || Workspace.Store.NameTaken(Name))
                throw new COMException("The name is taken: " + Name, unchecked((int)0x80040352));
            // maxGeneratedErrorCount and ConfigurationKeyword are never used here; the host caps
            // the errors a validation generates at maxGeneratedErrorCount (-1 for no cap) and
            // stores the topology by the keyword.
            GdbTopology topology = new GdbTopology(Workspace, Def, Name, ClusterTolerance);
            Def.Topologies[Name] = topology;
            return topology;
        }

        public IEnvelope Extent
        {
            get
            {
                IEnvelope env = null;
                foreach (IGeoDataset g in Workspace.SubsetsOf(Def.Name).OfType<IGeoDataset>())
                {
                    IEnvelope e = g.Extent;
                    if (e == null || e.IsEmpty) continue;
                    if (env == null) env = e; else env.Union(e);
                }
                return env ?? GdbGeometryText.NewEnvelope();
            }
        }

        private IFeatureClass[] Classes()
        {
            return Workspace.SubsetsOf(Def.Name).OfType<IFeatureClass>().ToArray();
        }

        public int ClassCount { get { return Classes().Length; } }
        public IFeatureClass get_Class(int Index) { return Classes()[Index]; }

        public IFeatureClass get_ClassByName(string Name)
        {
            return Classes().FirstOrDefault(c => string.Equals(((IDataset)c).Name, GdbStore.Unqualified(Name), System.StringComparison.OrdinalIgnoreCase));
        }

        public IFeatureClass get_ClassByID(int ID)
        {
            return Classes().FirstOrDefault(c => c.ObjectClassID == ID);
        }

        IEnumFeatureClass IFeatureClassContainer.Classes { get { return new GdbEnum(Classes()); } }
    }
}
