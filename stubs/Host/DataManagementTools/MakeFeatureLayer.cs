// Stand-in for the host's MakeFeatureLayer geoprocessing tool (Data Management Tools): its parameters; Geoprocessor runs it through GdbTools.
using ESRI.ArcGIS.Geoprocessor;

namespace ESRI.ArcGIS.DataManagementTools
{
    public class MakeFeatureLayer : IGPProcess
    {
        public MakeFeatureLayer()
        {
        }

        public MakeFeatureLayer(object in_features, object out_layer)
        {
            this.in_features = in_features;
            this.out_layer = out_layer;
        }

        public object in_features { get; set; }
        public object out_layer { get; set; }
        public object where_clause { get; set; }
        public object workspace { get; set; }
        public object field_info { get; set; }

        public string ToolName { get { return "MakeFeatureLayer"; } }
        public string Alias { get { return "management"; } }
        public string ToolboxName { get { return "Data Management Tools.tbx"; } }
        public string ToolboxDirectory { get { return ""; } }

        /// <summary>The parameter values in the tool's order.</summary>
        public object ParameterInfo
        {
            get { return new object[] { in_features, out_layer, where_clause, workspace, field_info }; }
        }
    }
}
