// Stand-in for the host's managed Geoprocessor (geoprocessor): runs tool objects (IGPProcess) or tools by
// name through GdbTools, or the function a tool of an added toolbox names; returns the IGeoProcessorResult.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ESRI.ArcGIS.ADF;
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
            IGPFunction function = FunctionOf(name);
            if (function != null) return GeoProcessorResultClass.Run(function, parameters, trackCancel);
            return GeoProcessorResultClass.Run(name, parameters);
        }

        /// <summary>The function of a tool ("Name_alias") of an added toolbox, when its entry names the class that
        /// carries it out (Function="ProgID", found among the loaded assemblies); null otherwise.</summary>
        private IGPFunction FunctionOf(string name)
        {
            int us = (name ?? "").LastIndexOf('_');
            string tool = us > 0 ? name.Substring(0, us) : name;
            string alias = us > 0 ? name.Substring(us + 1) : null;
            foreach (string path in m_toolboxes)
            {
                if (!File.Exists(path)) continue;
                XmlDocument document = new XmlDocument();
                document.Load(path);
                if (alias != null && !string.Equals(document.DocumentElement.GetAttribute("Alias"), alias, StringComparison.OrdinalIgnoreCase)) continue;
                foreach (XmlElement entry in document.DocumentElement.SelectNodes("Tool"))
                {
                    if (string.Equals(entry.GetAttribute("Name"), tool, StringComparison.OrdinalIgnoreCase) && entry.GetAttribute("Function").Length > 0)
                        return ComponentRegistry.CreateInstance(entry.GetAttribute("Function")) as IGPFunction;
                }
            }
            return null;
        }
    }
}
