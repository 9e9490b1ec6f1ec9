// Stand-in for the host's Dissolve geoprocessing tool (Data Management Tools): its parameters; Geoprocessor runs it through GdbTools.
using ESRI.ArcGIS.Geoprocessor;

namespace ESRI.ArcGIS.DataManagementTools
{
    public class Dissolve : IGPProcess
    {
        public Dissolve()
        {
        }

        public Dissolve(object in_features, object out_feature_class)
        {
            this.in_features = in_features;
            this.out_feature_class = out_feature_class;
        }

        public object in_features { get; set; }
        public object out_feature_class { get; set; }
        public object dissolve_field { get; set; }
        public object statistics_fields { get; set; }
        public object multi_part { get; set; }
        public object unsplit_lines { get; set; }

        public string ToolName { get { return "Dissolve"; } }
        public string Alias { get { return "management"; } }
        public string ToolboxName { get { return "Data Management Tools.tbx"; } }
        /// <summary>
        /// Empty in this stub, while the real tool class gives the folder of the installed system
        /// toolboxes.
        /// </summary>
        public string ToolboxDirectory { get { return ""; } }

        /// <summary>The parameter values in the tool's order.</summary>
        public object ParameterInfo
        {
            get { return new object[] { in_features, out_feature_class, dissolve_field, statistics_fields, multi_part, unsplit_lines }; }
        }
    }
}
