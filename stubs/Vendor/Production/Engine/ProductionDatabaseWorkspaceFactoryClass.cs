// Stand-in for the vendor framework's production database workspace factory: opens a workspace as a production
// database. The stand-in's production schema has one version, so every workspace is up to date.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class ProductionDatabaseWorkspaceFactoryClass : IProductionDatabaseWorkspaceFactory
    {
        public bool IsUpToDate(IWorkspace ipWorkspace)
        {
            return true;
        }

        public productionWorkspaceVersionStatus IsUpToDate(IWorkspace ipWorkspace, string sTableName)
        {
            return productionWorkspaceVersionStatus.productionDBVersionUpToDate;
        }

        /// <summary>The workspace as a production database (no owner).</summary>
        public IProductionDatabase OpenFromWorkspace(IWorkspace ipWorkspace, string sTableName)
        {
            return new ProductionDatabaseClass(ipWorkspace, string.Empty);
        }
    }
}
