// Stand-in for the host's dataset objects (geodatabase): what tables, feature classes, feature datasets
// and relationship classes of a GdbStore share (IDataset), bound to the workspace (version) that opened them.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    public abstract class GdbDatasetBase : IDataset
    {
        public GdbWorkspace Workspace { get; private set; }

        protected GdbDatasetBase(GdbWorkspace workspace)
        {
            Workspace = workspace;
        }

        public abstract string Name { get; }
        public abstract esriDatasetType Type { get; }

        public virtual string BrowseName { get { return Name; } }

        public virtual string Category
        {
            get
            {
                switch (Type)
                {
                    case esriDatasetType.esriDTFeatureClass: return "Feature Class";
                    case esriDatasetType.esriDTFeatureDataset: return "Feature Dataset";
                    case esriDatasetType.esriDTRelationshipClass: return "Relationship Class";
                    default: return "Table";
                }
            }
        }

        public virtual IName FullName { get { return new GdbName(Workspace, Name, Type); } }
        IWorkspace IDataset.Workspace { get { return Workspace; } }
        public virtual IEnumDataset Subsets { get { return new GdbEnum(new object[0]); } }

        public virtual IPropertySet PropertySet { get { return new PropertySetClass(); } }
        public virtual bool CanCopy() { return false; }
        public virtual bool CanDelete() { return true; }
        public virtual bool CanRename() { return true; }

        public virtual IDataset Copy(string copyName, IWorkspace copyWorkspace)
        {
            throw new COMException("Copy is not supported on this dataset.", unchecked((int)0x80004001));
        }

        public abstract void Delete();
        public abstract void Rename(string Name);
    }
}
