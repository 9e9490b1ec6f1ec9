// Stand-in for the vendor framework's DotNetArcApplicationProperties: the running desktop application's document,
// focus map, page layout and extensions (the host's current application).
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Engine
{
    public static class DotNetArcApplicationProperties
    {
        private static IMxDocument Document
        {
            get { return ApplicationClass.Current == null ? null : ApplicationClass.Current.Document as IMxDocument; }
        }

        public static IMap FocusMap
        {
            get { return Document == null ? null : Document.FocusMap; }
        }

        public static IPageLayout PageLayout
        {
            get { return Document == null ? null : Document.PageLayout; }
        }

        public static IExtensionManager ExtensionManager
        {
            get { return ApplicationClass.Current as IExtensionManager; }
        }
    }
}
