// Stand-in for the vendor framework's ProductionDatabaseEngineUtilities: registering production databases with the
// production data manager. The stand-in databases carry no data model versions, so there is none to update or
// make active.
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

        public static ICKBModelVersion ProductionDatabase_GetActiveModelVersion(IProductionDatabase ipProductionDatabase, IProductLibrary ipProductLibrary)
        {
            return null;
        }
    }
}
