// Stand-in for the vendor framework's PD environment component of a production database: its CDR instance manager
// (the charts the database maintains). Its workspace-changed event is never raised here.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class PDEnvironmentClass : IPDEnvironment, IPDEvents_Event, IProductComponent
    {
        private readonly ICDRInstanceManager m_ipCDRInstanceManager;

        public PDEnvironmentClass(IWorkspace ipWorkspace)
        {
            m_ipCDRInstanceManager = new CDRInstanceManagerClass(ipWorkspace);
        }

        public ICDRInstanceManager CDRInstanceManager { get { return m_ipCDRInstanceManager; } }

        public event IPDEvents_OnPDWorkspaceChangedEventHandler OnPDWorkspaceChanged;
    }
}
