// Stand-in for the vendor framework's TraceDebugger coclass: appends indented lines to its debug file while turned on.
using System;
using System.IO;
using ESRI.Production.Engine;

namespace ESRI.Production.Engine
{
    /// <summary>
    /// Appends messages to the debug file, indented by level times indent size; nothing is written
    /// while off or before SetDebugFile.
    /// </summary>
    public class TraceDebuggerClass : ITraceDebugger
    {
        private string m_filePath;
        private bool m_on = true;
        private int m_indentSize = 2;
        private int m_indent;

        public void SetDebugFile(string sFilePath)
        {
            m_filePath = sFilePath;
        }

        public void ClearDebugFile()
        {
            if (!string.IsNullOrEmpty(m_filePath) && File.Exists(m_filePath))
                File.WriteAllText(m_filePath, string.Empty);
        }

        public void PrintDebug(string sMessage)
        {
            if (!m_on || string.IsNullOrEmpty(m_filePath))
                return;
            string dir = Path.GetDirectoryName(m_filePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            File.AppendAllText(m_filePath, new string(' ', m_indent * m_indentSize) + sMessage + Environment.NewLine);
        }

        public void TurnOn() { m_on = true; }

        public void TurnOff() { m_on = false; }

        public void SetIndentSize(int lSize) { m_indentSize = lSize; }

        public void AddIndent() { m_indent++; }

        public void RemoveIndent() { if (m_indent > 0) m_indent--; }
    }
}
