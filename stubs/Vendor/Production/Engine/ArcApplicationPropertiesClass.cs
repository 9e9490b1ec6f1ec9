// Stand-in for the vendor framework's ArcApplicationProperties coclass: the running desktop application's extensions.
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Engine
{
    public class ArcApplicationPropertiesClass : IArcApplicationProperties
    {
        /// <summary>The extensions of the application of this process (the host's current application).</summary>
        public IExtensionManager ExtensionManager
        {
            get { return ApplicationClass.Current as IExtensionManager; }
        }

        /// <summary>The product whose chart the focus map shows (the product library's focus map instance's product), or null.</summary>
        public IPCatID CurrentProductID
        {
            get
            {
                IExtensionManager ipExtensions = ExtensionManager;
                IFrameworkExtension ipFramework = ipExtensions == null ? null : ipExtensions.FindExtension("Production Framework") as IFrameworkExtension;
                IPCatEnvironment ipPCat = ipFramework == null || ipFramework.ProductLibrary == null ? null : ipFramework.ProductLibrary.FindComponentByName("PCatEnvironment") as IPCatEnvironment;
                IPCatInstance ipInstance = ipPCat == null ? null : ipPCat.FocusMapPCatInstance;
                return ipInstance == null || ipInstance.ParentProduct == null ? null : ipInstance.ParentProduct.PCatID;
            }
        }
    }
}
