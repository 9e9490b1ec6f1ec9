// Stand-in for the vendor framework's product library: a workspace whose PCAT_INSTANCE class is the product catalog.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class ProductLibraryClass : IProductLibrary
    {
        private IPCatEnvironment m_ipPCatEnvironment;

        public ProductLibraryClass(IWorkspace ipWorkspace, string sOwner)
        {
            Workspace = ipWorkspace;
            Owner = sOwner ?? string.Empty;
        }

        public IWorkspace Workspace { get; private set; }

        public string Owner { get; private set; }

        /// <summary>The product catalog environment (asked for by its component name); no other component.</summary>
        public object FindComponentByName(string sName)
        {
            if (sName == "PCatEnvironment")
            {
                if (m_ipPCatEnvironment == null)
                    m_ipPCatEnvironment = new PCatEnvironmentClass(Workspace);
                return m_ipPCatEnvironment;
            }
            return null;
        }
    }
}
