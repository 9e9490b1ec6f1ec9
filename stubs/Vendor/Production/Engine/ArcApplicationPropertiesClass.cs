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
    }
}
