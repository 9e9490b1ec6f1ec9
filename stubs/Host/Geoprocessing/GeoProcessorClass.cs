// Stand-in for the host's GeoProcessor coclass (geoprocessing): runs system tools by name
// ("Tool_alias") with positional values, through GdbTools.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("6E8A0C2F-4B7D-4F5F-9B2D-8A0C2F4B6D51")]
    public class GeoProcessorClass : IGeoProcessor2
    {
        private readonly List<string> m_toolboxes = new List<string>();

        public bool OverwriteOutput { get; set; }
        public bool AddOutputsToMap { get; set; }
        public bool AddToResults { get; set; }

        public void AddToolbox(string toolbox)
        {
            m_toolboxes.Add(toolbox);
        }

        public IGeoProcessorResult Execute(string Name, IVariantArray ipValues, ITrackCancel pTrackCancel)
        {
            return GeoProcessorResultClass.Run(Name, ipValues);
        }
    }
}
