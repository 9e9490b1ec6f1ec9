// Stand-in for the vendor framework's production database: a workspace and its owner. It has no data model
// version and no components of its own; saving it saves its store.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class ProductionDatabaseClass : IProductionDatabase
    {
        public ProductionDatabaseClass(IWorkspace ipWorkspace, string sOwner)
        {
            Workspace = ipWorkspace;
            Owner = sOwner ?? string.Empty;
        }

        public IWorkspace Workspace { get; private set; }
        public string Owner { get; private set; }
        public ICDRModelVersion ActiveModelVersion { get { return null; } }

        public object FindComponentByName(string sName)
        {
            return null;
        }

        public void Save(object pTrackCancel, object pStepProgressor)
        {
            GdbStore.Save(Workspace);
        }

        public ITable OpenTable(string sName)
        {
            return ((IFeatureWorkspace)Workspace).OpenTable(sName);
        }

        public bool TableExists(string sTableName)
        {
            return GeodatabaseUtilities.Workspace_DatasetExists(Workspace, sTableName);
        }

        public void Save(ESRI.ArcGIS.esriSystem.ITrackCancel ipTrackCancel, IGPMessages ipMessages)
        {
            GdbStore.Save(Workspace);
        }

        IProductComponent IProductEnvironment.FindComponentByName(string sName)
        {
            return FindComponentByName(sName) as IProductComponent;
        }
    }
}
