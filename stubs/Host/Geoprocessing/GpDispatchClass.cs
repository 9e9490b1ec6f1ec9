// Stand-in for the host's GpDispatch coclass (geoprocessing): the scripting geoprocessor; runs system
// tools by name through GdbTools.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("4C6E8A0D-2F5B-4D3D-9F0B-6E8A0D2F4B3F")]
    public class GpDispatchClass
    {
        private readonly List<string> m_toolboxes = new List<string>();
        private readonly GPMessagesClass m_messages = new GPMessagesClass();

        /// <summary>The toolboxes added (their tools are the system tools GdbTools runs).</summary>
        public void AddToolbox(string toolbox)
        {
            m_toolboxes.Add(toolbox);
        }

        public object Execute(string name, object parameters, object trackCancel)
        {
            return GdbTools.Run(name, parameters, m_messages);
        }

        public IGPMessages Messages { get { return m_messages; } }
    }
}
