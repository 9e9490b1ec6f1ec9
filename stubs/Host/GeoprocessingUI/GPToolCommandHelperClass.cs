// Stand-in for the host's GPToolCommandHelper coclass (GeoprocessingUI): opens a geoprocessing tool's dialog
// for the user to fill; the dialog is not there, so invoking holds the tool and runs nothing.
using ESRI.ArcGIS.Geoprocessing;

namespace ESRI.ArcGIS.GeoprocessingUI
{
    [System.Runtime.InteropServices.Guid("9A8DDEB9-C768-40A2-ACD7-6F34B8A06BD6")]
    public class GPToolCommandHelperClass : IGPToolCommandHelper
    {
        public IGPTool Tool { get; private set; }
        public void SetTool(IGPTool tool) { Tool = tool; }
        public void Invoke(object parameters) { }
    }
}
