// Stand-in for the vendor's aeronautical PD environment component of a production database: its element catalog.
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Engine
{
    public class AeronauticalPDEnvironmentClass : IAeronauticalPDEnvironment, IProductComponent
    {
        private readonly IElementCatalogManager m_ipElementCatalogManager;

        public AeronauticalPDEnvironmentClass(IWorkspace ipWorkspace)
        {
            m_ipElementCatalogManager = new ElementCatalogManagerClass(ipWorkspace);
        }

        public IElementCatalogManager ElementCatalogManager { get { return m_ipElementCatalogManager; } }
    }
}
