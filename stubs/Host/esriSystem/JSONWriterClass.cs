// Stand-in for the host's JSONWriter coclass (system library): writes JSON text into a UTF-8 buffer.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("5B1D7E3A-2C4F-4A8B-9D60-7E3A2C4F8B91")]
    public class JSONWriterClass : IJSONWriter
    {
        private readonly StringBuilder m_text = new StringBuilder();
        private readonly Stack<bool> m_first = new Stack<bool>();

        public void WriteToString() { m_text.Clear(); m_first.Clear(); }

        private void Separator(string name)
        {
            if (m_first.Count > 0)
            {
                if (!m_first.Pop()) m_text.Append(',');
                m_first.Push(false);
            }
            if (!string.IsNullOrEmpty(name)) m_text.Append(JSONObjectClass.Quote(name)).Append(':');
        }

        public void StartObject() { Separator(null); m_text.Append('{'); m_first.Push(true); }
        public void EndObject() { m_first.Pop(); m_text.Append('}'); }
        public void StartArray(string Name) { Separator(Name); m_text.Append('['); m_first.Push(true); }
        public void EndArray() { m_first.Pop(); m_text.Append(']'); }
        public void WriteString(string Name, string Value) { Separator(Name); m_text.Append(JSONObjectClass.Value(Value)); }
        public void WriteDouble(string Name, double Value) { Separator(Name); m_text.Append(JSONObjectClass.Value(Value)); }
        public void WriteBoolean(string Name, bool Value) { Separator(Name); m_text.Append(JSONObjectClass.Value(Value)); }
        public byte[] GetStringBuffer() { return Encoding.UTF8.GetBytes(m_text.ToString()); }
    }
}
