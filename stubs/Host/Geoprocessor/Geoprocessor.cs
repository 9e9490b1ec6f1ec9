// Stand-in for the host's managed Geoprocessor (geoprocessor): runs tool objects (IGPProcess) or tools by
// name through GdbTools; returns the IGeoProcessorResult of the run.
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geoprocessing;

namespace ESRI.ArcGIS.Geoprocessor
{
    public class Geoprocessor
    {
        private readonly List<string> m_toolboxes = new List<string>();

        public bool AddOutputsToMap { get; set; }
        public bool OverwriteOutput { get; set; }

        public void AddToolbox(string toolbox)
        {
            m_toolboxes.Add(toolbox);
        }

        public object Execute(IGPProcess process, ITrackCancel trackCancel)
        {
            return GeoProcessorResultClass.Run(process.ToolName + "_" + process.Alias, process.ParameterInfo);
        }

        public object Execute(string name, IVariantArray parameters, ITrackCancel trackCancel)
        {
            return GeoProcessorResultClass.Run(name, parameters);
        }
    }
}
