// Stand-in for the host's GeoProcessorResult coclass (geoprocessing): the status, return value and
// messages of one tool run.
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("5D7F9B1E-3A6C-4E4E-8A1C-7F9B1E3A5C40")]
    public class GeoProcessorResultClass : IGeoProcessorResult
    {
        private readonly IGPMessages m_messages;

        public GeoProcessorResultClass(esriJobStatus status, object returnValue, IGPMessages messages)
        {
            Status = status;
            ReturnValue = returnValue;
            m_messages = messages;
        }

        public esriJobStatus Status { get; private set; }
        public object ReturnValue { get; private set; }
        public int MessageCount { get { return m_messages.Count; } }
        public string GetMessage(int Index) { return m_messages.GetMessage(Index).Description; }

        /// <summary>The messages of at least a severity (0 all, 1 warnings and errors, 2 errors), one a line.</summary>
        public string GetMessages(int severity)
        {
            return string.Join("\n", Enumerable.Range(0, m_messages.Count).Select(m_messages.GetMessage)
                .Where(m => severity <= 0 || (severity == 1 && (m.IsWarning() || m.IsError())) || (severity >= 2 && m.IsError()))
                .Select(m => m.Description));
        }

        /// <summary>Runs a function tool with the values given (an array of them, in the function's parameter
        /// order) and makes its result: failed when the function reported an error.</summary>
        public static GeoProcessorResultClass Run(IGPFunction function, IVariantArray parameters, ITrackCancel trackCancel)
        {
            GPMessagesClass messages = new GPMessagesClass();
            IArray values = new ArrayClass();
            for (int i = 0; parameters != null && i < parameters.Count; i++) values.Add(parameters.get_Element(i));
            messages.AddMessage("Executing: " + function.Name);
            function.Execute(values, trackCancel, null, messages);
            bool failed = messages.MaxSeverity == esriGPMessageSeverity.esriGPMessageSeverityError;
            if (!failed) messages.AddMessage("Succeeded: " + function.Name);
            return new GeoProcessorResultClass(failed ? esriJobStatus.esriJobFailed : esriJobStatus.esriJobSucceeded, null, messages);
        }

        /// <summary>Runs a tool and makes its result; a failing tool gives a COMException carrying its messages.</summary>
        public static GeoProcessorResultClass Run(string name, object parameters)
        {
            GPMessagesClass messages = new GPMessagesClass();
            try
            {
                object value = GdbTools.Run(name, parameters, messages);
                return new GeoProcessorResultClass(esriJobStatus.esriJobSucceeded, value, messages);
            }
            catch (COMException e)
            {
                messages.AddError(e.ErrorCode, e.Message);
                throw new COMException(string.Join("\n", Enumerable.Range(0, messages.Count).Select(i => messages.GetMessage(i).Description)), e.ErrorCode);
            }
        }
    }
}
