// Stand-in for the vendor framework's ProductLibraryBrowser coclass, plain: the real dialog picks one of the product
// library connections registered on the machine; none are registered here, so it closes as cancelled, with no workspace.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Desktop
{
    public class ProductLibraryBrowserClass : IProductLibraryBrowser
    {
        public bool UpgradeModeSupported { get; set; }

        public void DoModal(int hWndParent)
        {
            WasCancelled = true;
        }

        public bool WasCancelled { get; private set; }

        public IWorkspace Workspace { get { return null; } }

        public string OwnerName { get { return string.Empty; } }
    }
}
