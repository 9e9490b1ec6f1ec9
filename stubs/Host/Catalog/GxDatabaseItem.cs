// Stand-in for the host's geodatabase objects (catalog): a GdbStore file; connecting opens its
// workspace, and its children are its top-level datasets.
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Catalog
{
    public class GxDatabaseItem : GxItem, IGxDatabase, IGxDatabase2, IGxObjectContainer, IGxObjectEdit
    {
        private IWorkspace m_workspace;

        public GxDatabaseItem(string path, IGxObject parent) : base(path, parent)
        {
        }

        public override string Category
        {
            get { return GdbWorkspaceFactory.ForKind(GdbStore.KindFromPath(FullName)).get_WorkspaceDescription(false); }
        }

        public override string BaseName { get { return Name; } }

        public IWorkspace Workspace
        {
            get
            {
                if (m_workspace == null) Connect();
                return m_workspace;
            }
        }

        public bool IsRemoteDatabase { get { return GdbStore.KindFromPath(FullName) == "SDE"; } }
        public bool IsConnected { get { return m_workspace != null; } }

        public void Connect()
        {
            m_workspace = GdbWorkspaceFactory.ForKind(GdbStore.KindFromPath(FullName)).OpenFromFile(FullName, 0);
        }

        public void Disconnect()
        {
            m_workspace = null;
        }

        public override IName InternalObjectName { get { return new GdbName(FullName, GdbWorkspaceFactory.ProgIDOf(GdbStore.KindFromPath(FullName))); } }

        public bool HasChildren { get { return Children.Next() != null; } }

        public IEnumGxObject Children
        {
            get
            {
                IEnumDataset e = Workspace.get_Datasets(esriDatasetType.esriDTAny);
                System.Collections.Generic.List<IGxObject> items = new System.Collections.Generic.List<IGxObject>();
                for (IDataset d = e.Next(); d != null; d = e.Next()) items.Add(new GxDatasetItem(this, d));
                return new GxEnum(items);
            }
        }

        public bool CanDelete() { return true; }

        public void Delete()
        {
            Disconnect();
            GdbStore.Forget(FullName);
            System.IO.File.Delete(FullName);
        }
    }
}
