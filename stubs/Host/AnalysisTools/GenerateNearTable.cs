// Stand-in for the host's GenerateNearTable geoprocessing tool (Analysis Tools): its parameters; Geoprocessor runs it through GdbTools.
using ESRI.ArcGIS.Geoprocessor;

namespace ESRI.ArcGIS.AnalysisTools
{
    public class GenerateNearTable : IGPProcess
    {
        public GenerateNearTable()
        {
        }

        public GenerateNearTable(object in_features, object near_features, object out_table)
        {
            this.in_features = in_features;
            this.near_features = near_features;
            this.out_table = out_table;
        }

        public object in_features { get; set; }
        public object near_features { get; set; }
        public object out_table { get; set; }
        public object search_radius { get; set; }
        public object location { get; set; }
        public object angle { get; set; }
        public object closest { get; set; }
        public object closest_count { get; set; }
        public object method { get; set; }

        public string ToolName { get { return "GenerateNearTable"; } }
        public string Alias { get { return "analysis"; } }
        public string ToolboxName { get { return "Analysis Tools.tbx"; } }
        public string ToolboxDirectory { get { return ""; } }

        /// <summary>The parameter values in the tool's order.</summary>
        public object ParameterInfo
        {
            get { return new object[] { in_features, near_features, out_table, search_radius, location, angle, closest, closest_count, method }; }
        }
    }
}
