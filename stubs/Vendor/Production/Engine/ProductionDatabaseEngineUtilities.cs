// Stand-in for the vendor framework's ProductionDatabaseEngineUtilities: registering production databases with the
// production data manager, and a database's active data model version as registered in the product library. A
// database's version is the one its PD_DataModelVersion table names (see ProductionDatabaseClass), so there is none
// to update or make active here.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public static class ProductionDatabaseEngineUtilities
    {
        public static void ProductionData_AddPersistentProductionDatabase(IProductionDataManager ipManager, IWorkspace ipWorkspace, string sOwner)
        {
            ((ProductionDataManagerClass)ipManager).Add(ipWorkspace, sOwner);
        }

        public static void ProductionData_RemovePersistentProductionDatabase(IProductionDataManager ipManager, IWorkspace ipWorkspace, string sOwner)
        {
            ((ProductionDataManagerClass)ipManager).Remove(ipWorkspace);
        }

        public static void ProductionDatabase_UpdateDataModelVersions(IProductLibrary ipProductLibrary, IProductionDatabase ipProductionDatabase)
        {
        }

        public static void ProductionDatabase_InitializeActiveModelVersion(IProductLibrary ipProductLibrary, IProductionDatabase ipProductionDatabase)
        {
        }

        /// <summary>The library's registered version that the database's active version names; null when either has none.</summary>
        public static ICKBModelVersion ProductionDatabase_GetActiveModelVersion(IProductionDatabase ipProductionDatabase, IProductLibrary ipProductLibrary)
        {
            ICDRModelVersion ipActive = ipProductionDatabase == null ? null : ipProductionDatabase.ActiveModelVersion;
            ICKBModelVersionManager ipManager = ipProductLibrary == null ? null : ipProductLibrary.ComponentManager.FindComponentByName("CKBModelVersionManager") as ICKBModelVersionManager;
            return ipActive == null || ipManager == null ? null : ipManager.GetModelVersion(ipActive.ModelVersionID);
        }
    }
}
