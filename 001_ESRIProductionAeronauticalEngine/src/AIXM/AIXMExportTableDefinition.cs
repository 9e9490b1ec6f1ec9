using System;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// One table to export: its name, the where clause of its rows, the editor tracking date
    /// (rows edited since then; DateTime.MinValue for all) and the count of features written.
    /// </summary>
    internal class AIXMExportTableDefinition
    {
        public string Name { get; private set; }
        public string WhereClause { get; private set; }
        public DateTime EditorTrackingDate { get; private set; }
        public int WrittenRowCount { get; private set; }

        public AIXMExportTableDefinition(string name, string whereClause, DateTime editorTrackingDate)
        {
            Name = name;
            WhereClause = whereClause;
            EditorTrackingDate = editorTrackingDate;
        }

        public void IncrementWrittenCount()
        {
            WrittenRowCount++;
        }
    }
}
