// Stand-in for the host's Buffer geoprocessing tool (Analysis Tools): its parameters; Geoprocessor runs it through GdbTools.
using ESRI.ArcGIS.Geoprocessor;

namespace ESRI.ArcGIS.AnalysisTools
{
    public class Buffer : IGPProcess
    {
        public Buffer()
        {
        }

        public Buffer(object in_features, object out_feature_class, object buffer_distance_or_field)
        {
            this.in_features = in_features;
            this.out_feature_class = out_feature_class;
            this.buffer_distance_or_field = buffer_distance_or_field;
        }

        public object in_features { get; set; }
        public object out_feature_class { get; set; }
        public object buffer_distance_or_field { get; set; }
        public object line_side { get; set; }
        public object line_end_type { get; set; }
        public object dissolve_option { get; set; }
        public object dissolve_field { get; set; }
        public object method { get; set; }

        public string ToolName { get { return "Buffer"; } }
        public string Alias { get { return "analysis"; } }
        public string ToolboxName { get { return "Analysis Tools.tbx"; } }
        public string ToolboxDirectory { get { return ""; } }

        /// <summary>The parameter values in the tool's order.</summary>
        public object ParameterInfo
        {
            get { return new object[] { in_features, out_feature_class, buffer_distance_or_field, line_side, line_end_type, dissolve_option, dissolve_field, method }; }
        }
    }
}
