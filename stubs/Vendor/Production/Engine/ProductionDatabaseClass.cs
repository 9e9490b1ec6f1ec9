// Stand-in for the vendor framework's production database: a workspace and its owner. Its data model version is the
// one its PD_DataModelVersion table names (CDRModelVersionClass); its components are the PD environment (the charts it
// maintains) and the aeronautical PD environment (its element catalog), both kept in its store; saving it saves its
// store.
using System;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class ProductionDatabaseClass : IProductionDatabase
    {
        private PDEnvironmentClass m_ipPDEnvironment;
        private AeronauticalPDEnvironmentClass m_ipAeronauticalPDEnvironment;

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

        /// <summary>The PD environment and the aeronautical PD environment (asked for by their component names); no other
        /// component.</summary>
        public object FindComponentByName(string sName)
        {
            if (sName == "PDEnvironment")
                return m_ipPDEnvironment ?? (m_ipPDEnvironment = new PDEnvironmentClass(Workspace));
            if (sName == "AeronauticalPDEnvironment")
                return m_ipAeronauticalPDEnvironment ?? (m_ipAeronauticalPDEnvironment = new AeronauticalPDEnvironmentClass(Workspace));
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
