// Stand-in for the vendor framework's desktop helpers: the running application and its document, and whether an
// extension of the application is enabled.
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Desktop
{
    public static class FrameworkUtilities
    {
        public static IApplication GetCurrentApplication()
        {
            return ApplicationClass.Current;
        }

        public static IDocument GetCurrentDocument()
        {
            IApplication ipApplication = GetCurrentApplication();
            return ipApplication == null ? null : ipApplication.Document;
        }

        /// <summary>True when the application has the extension and its state is enabled.</summary>
        public static bool Extension_IsEnabled(string sExtensionName, IApplication ipApplication)
        {
            if (ipApplication == null)
                return false;
            IExtensionConfig ipConfig = ipApplication.FindExtensionByName(sExtensionName) as IExtensionConfig;
            return ipConfig != null && ipConfig.State == esriExtensionState.esriESEnabled;
        }
    }
}
