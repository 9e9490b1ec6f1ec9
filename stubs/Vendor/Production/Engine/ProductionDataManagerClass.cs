// Stand-in for the vendor framework's production data manager: the production databases registered with the
// application, one a workspace.
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class ProductionDataManagerClass : IProductionDataManager, IProductionDataManagerAdmin
    {
        private readonly List<IProductionDatabase> m_databases = new List<IProductionDatabase>();

        public IProductionDatabase GetProductionDatabaseByWorkspace(IWorkspace ipWorkspace)
        {
            return m_databases.Find(d => ReferenceEquals(d.Workspace, ipWorkspace));
        }

        public void Add(IWorkspace ipWorkspace, string sOwner)
        {
            if (GetProductionDatabaseByWorkspace(ipWorkspace) == null)
                m_databases.Add(new ProductionDatabaseClass(ipWorkspace, sOwner));
        }

        public void Remove(IWorkspace ipWorkspace)
        {
            m_databases.RemoveAll(d => ReferenceEquals(d.Workspace, ipWorkspace));
        }
    }
}
