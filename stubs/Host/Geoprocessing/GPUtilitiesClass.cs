// Stand-in for the host's GPUtilities coclass (geoprocessing): opens the workspace (store file) at a catalog path.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("8E3D5B1F-4A6C-4F27-B9D0-3C5E7A1B9F62")]
    public class GPUtilitiesClass : IGPUtilities4
    {
        public object OpenFromString(string catalogPath)
        {
            IWorkspaceFactory factory = new FileGDBWorkspaceFactoryClass();
            return factory.OpenFromFile(catalogPath, 0);
        }
    }
}
