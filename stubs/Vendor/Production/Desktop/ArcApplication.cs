// Stand-in for the vendor framework's ArcApplication helper: the desktop application of the process.
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Desktop
{
    public static class ArcApplication
    {
        /// <summary>The host's current application.</summary>
        public static IApplication Application
        {
            get { return ApplicationClass.Current; }
        }
    }
}
