// Stand-in for the host's AggregatePolygons geoprocessing tool (Cartography Tools): its parameters; Geoprocessor runs it through GdbTools.
using ESRI.ArcGIS.Geoprocessor;

namespace ESRI.ArcGIS.CartographyTools
{
    public class AggregatePolygons : IGPProcess
    {
        public AggregatePolygons()
        {
        }

        public AggregatePolygons(object in_features, object out_feature_class, object aggregation_distance)
        {
            this.in_features = in_features;
            this.out_feature_class = out_feature_class;
            this.aggregation_distance = aggregation_distance;
        }

        public object in_features { get; set; }
        public object out_feature_class { get; set; }
        public object aggregation_distance { get; set; }
        public object minimum_area { get; set; }
        public object minimum_hole_size { get; set; }
        public object orthogonality_option { get; set; }
        public object barrier_features { get; set; }
        public object out_table { get; set; }

        public string ToolName { get { return "AggregatePolygons"; } }
        public string Alias { get { return "cartography"; } }
        public string ToolboxName { get { return "Cartography Tools.tbx"; } }
        public string ToolboxDirectory { get { return ""; } }

        /// <summary>The parameter values in the tool's order.</summary>
        public object ParameterInfo
        {
            get { return new object[] { in_features, out_feature_class, aggregation_distance, minimum_area, minimum_hole_size, orthogonality_option, barrier_features, out_table }; }
        }
    }
}
