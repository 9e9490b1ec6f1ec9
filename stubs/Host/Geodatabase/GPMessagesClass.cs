// Stand-in for the host's GPMessages coclass (geodatabase): the messages of a geoprocessing run; a
// callback set on it hears each message as it is added.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("8A0C2E4F-6B1D-4D35-A9F7-0C4E6A8B2D57")]
    public class GPMessagesClass : IGPMessages
    {
        private readonly List<IGPMessage> m_messages = new List<IGPMessage>();
        private IGPMessagesCallback m_callback;

        public int Count { get { return m_messages.Count; } }

        public esriGPMessageSeverity MaxSeverity
        {
            get
            {
                esriGPMessageSeverity max = esriGPMessageSeverity.esriGPMessageSeverityInformative;
                foreach (IGPMessage m in m_messages)
                {
                    if (m.IsError()) return esriGPMessageSeverity.esriGPMessageSeverityError;
                    if (m.IsWarning()) max = esriGPMessageSeverity.esriGPMessageSeverityWarning;
                }
                return max;
            }
        }

        public IGPMessagesCallback Callback { set { m_callback = value; } }

        public IGPMessage GetMessage(int Index) { return m_messages[Index]; }

        private void Add(esriGPMessageType type, int code, string text)
        {
            GPMessageClass m = new GPMessageClass { Type = type, ErrorCode = code, Description = text };
            m_messages.Add(m);
            if (m_callback != null) m_callback.MessageAdded(m);
        }

        public void AddMessage(string Message) { Add(esriGPMessageType.esriGPMessageTypeInformative, 0, Message); }
        public void AddWarning(string Message) { Add(esriGPMessageType.esriGPMessageTypeWarning, 0, Message); }
        public void AddError(int ErrorCode, string Message) { Add(esriGPMessageType.esriGPMessageTypeError, ErrorCode, Message); }
        public void AddAbort(string Message) { Add(esriGPMessageType.esriGPMessageTypeAbort, 0, Message); }

        public void ReplaceError(int Index, int ErrorCode, string Message)
        {
            m_messages[Index] = new GPMessageClass { Type = esriGPMessageType.esriGPMessageTypeError, ErrorCode = ErrorCode, Description = Message };
        }

        public void ReplaceWarning(int Index, string Message)
        {
            m_messages[Index] = new GPMessageClass { Type = esriGPMessageType.esriGPMessageTypeWarning, Description = Message };
        }

        public void ReplaceMessage(int Index, string Message)
        {
            m_messages[Index] = new GPMessageClass { Type = esriGPMessageType.esriGPMessageTypeInformative, Description = Message };
        }

        public void AddMessages(IGPMessages Messages)
        {
            for (int i = 0; i < Messages.Count; i++)
            {
                IGPMessage m = Messages.GetMessage(i);
                Add(m.Type, m.ErrorCode, m.Description);
            }
        }

        public void Remove(int Index) { m_messages.RemoveAt(Index); }
        public void Clear() { m_messages.Clear(); }
    }
}
