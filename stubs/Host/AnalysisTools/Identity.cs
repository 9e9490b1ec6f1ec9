// Stand-in for the host's Identity geoprocessing tool (Analysis Tools): its parameters; Geoprocessor runs it through GdbTools.
using ESRI.ArcGIS.Geoprocessor;

namespace ESRI.ArcGIS.AnalysisTools
{
    public class Identity : IGPProcess
    {
        public Identity()
        {
        }

        public Identity(object in_features, object identity_features, object out_feature_class)
        {
            this.in_features = in_features;
            this.identity_features = identity_features;
            this.out_feature_class = out_feature_class;
        }

        public object in_features { get; set; }
        public object identity_features { get; set; }
        public object out_feature_class { get; set; }
        public object join_attributes { get; set; }
        public object cluster_tolerance { get; set; }
        public object relationship { get; set; }

        public string ToolName { get { return "Identity"; } }
        public string Alias { get { return "analysis"; } }
        public string ToolboxName { get { return "Analysis Tools.tbx"; } }
        public string ToolboxDirectory { get { return ""; } }

        /// <summary>The parameter values in the tool's order.</summary>
        public object ParameterInfo
        {
            get { return new object[] { in_features, identity_features, out_feature_class, join_attributes, cluster_tolerance, relationship }; }
        }
    }
}
