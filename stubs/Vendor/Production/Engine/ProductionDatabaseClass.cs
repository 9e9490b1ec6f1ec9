// Stand-in for the vendor framework's production database: a workspace and its owner. Its data model version is the
// one its PD_DataModelVersion table names (CDRModelVersionClass); it has no components of its own; saving it saves
// its store.
using System;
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
        /// <summary>The version named by the first row of the database's PD_DataModelVersion table; null without one.</summary>
        public ICDRModelVersion ActiveModelVersion
        {
            get
            {
                ITable ipTable = Workspace == null ? null : GeodatabaseUtilities.Workspace_OpenTable(Workspace, CDRModelVersionClass.TableName);
                int iField = ipTable == null ? -1 : ipTable.FindField("MODELVERSIONID");
                if (iField < 0)
                    return null;
                ICursor ipCursor = ipTable.Search(null, false);
                IRow ipRow = ipCursor.NextRow();
                return ipRow == null || ipRow.get_Value(iField) is DBNull ? null : new CDRModelVersionClass(Convert.ToInt32(ipRow.get_Value(iField)));
            }
        }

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
