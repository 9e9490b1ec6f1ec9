// Stand-in for the host's FeatureToPolygon geoprocessing tool (Data Management Tools): its parameters; Geoprocessor runs it through GdbTools.
using ESRI.ArcGIS.Geoprocessor;

namespace ESRI.ArcGIS.DataManagementTools
{
    public class FeatureToPolygon : IGPProcess
    {
        public FeatureToPolygon()
        {
        }

        public FeatureToPolygon(object in_features, object out_feature_class)
        {
            this.in_features = in_features;
            this.out_feature_class = out_feature_class;
        }

        public object in_features { get; set; }
        public object out_feature_class { get; set; }
        public object cluster_tolerance { get; set; }
        public object attributes { get; set; }
        public object label_features { get; set; }

        public string ToolName { get { return "FeatureToPolygon"; } }
        public string Alias { get { return "management"; } }
        public string ToolboxName { get { return "Data Management Tools.tbx"; } }
        public string ToolboxDirectory { get { return ""; } }

        /// <summary>The parameter values in the tool's order.</summary>
        public object ParameterInfo
        {
            get { return new object[] { in_features, out_feature_class, cluster_tolerance, attributes, label_features }; }
        }
    }
}
