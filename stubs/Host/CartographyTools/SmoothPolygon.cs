// Stand-in for the host's SmoothPolygon geoprocessing tool (Cartography Tools): its parameters; Geoprocessor runs it through GdbTools.
using ESRI.ArcGIS.Geoprocessor;

namespace ESRI.ArcGIS.CartographyTools
{
    public class SmoothPolygon : IGPProcess
    {
        public SmoothPolygon()
        {
        }

        public SmoothPolygon(object in_features, object out_feature_class, object algorithm, object tolerance)
        {
            this.in_features = in_features;
            this.out_feature_class = out_feature_class;
            this.algorithm = algorithm;
            this.tolerance = tolerance;
        }

        public object in_features { get; set; }
        public object out_feature_class { get; set; }
        public object algorithm { get; set; }
        public object tolerance { get; set; }
        public object endpoint_option { get; set; }
        public object error_option { get; set; }

        public string ToolName { get { return "SmoothPolygon"; } }
        public string Alias { get { return "cartography"; } }
        public string ToolboxName { get { return "Cartography Tools.tbx"; } }
        public string ToolboxDirectory { get { return ""; } }

        /// <summary>The parameter values in the tool's order.</summary>
        public object ParameterInfo
        {
            get { return new object[] { in_features, out_feature_class, algorithm, tolerance, endpoint_option, error_option }; }
        }
    }
}
