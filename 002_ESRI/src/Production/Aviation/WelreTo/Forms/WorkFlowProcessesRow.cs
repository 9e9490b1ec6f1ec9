namespace ESRI.Production.Aviation.WelreTo.Forms
{
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Aeronautical.Desktop.Aeronautical;
    using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Class to store information for a row in the WorkFlowProcesses table
    /// </summary>
    public class WorkFlowProcessesRow : System.IComparable<WorkFlowProcessesRow>
    {
        /// <summary>
        /// Gets the work flow ID.
        /// </summary>
        public int WorkFlowID { get; private set; }

        /// <summary>
        /// Gets the process ID.
        /// </summary>
        public int ProcessID { get; private set; }

        /// <summary>
        /// Gets or sets the index of the process.
        /// </summary>
        public int ProcessIndex { get; set; }

        /// <summary>
        /// Gets the name of the process.
        /// </summary>
        public string ProcessName { get; private set; }

        /// <summary>
        /// Gets the index of the process original.
        /// </summary>
        public int ProcessOriginalIndex { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkFlowProcessesRow" /> class.
        /// </summary>
        /// <param name="ipRow">The ip row.</param>
        /// <param name="oDicWorkFlowProcessesFields">The o dic work flow processes fields.</param>
        /// <param name="oProcessInfoDictionary">The o process info dictionary.</param>
        public WorkFlowProcessesRow(ESRI.ArcGIS.Geodatabase.IRow ipRow, Dictionary<string, int> oDicWorkFlowProcessesFields, Dictionary<int, ProcessInfoRow> oProcessInfoDictionary)
        {
            // The field dictionary must contain ProcID, ProcIndex and WorkFlowID keys.
            ProcessID = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["ProcID"]);
            ProcessIndex = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["ProcIndex"]);
            WorkFlowID = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["WorkFlowID"]);
            // The name comes from the process's ToString, which returns its Name; a process ID not
            // in the dictionary yields an empty name.
            ProcessName = (oProcessInfoDictionary.ContainsKey(ProcessID)) ? oProcessInfoDictionary[ProcessID].ToString() : "";
            // The loaded index is kept so a later change to ProcessIndex can be compared against
            // the value read from the table.
            ProcessOriginalIndex = ProcessIndex;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkFlowProcessesRow"/> class.
        /// </summary>
        /// <param name="iProcessID">The i process ID.</param>
        /// <param name="iWorkFlowID">The i work flow ID.</param>
        /// <param name="iProcessIndex">Index of the i process.</param>
        /// <param name="sProcessName">Name of the s process.</param>
        public WorkFlowProcessesRow(int iProcessID, int iWorkFlowID, int iProcessIndex, string sProcessName)
        {
            ProcessName = sProcessName;
            ProcessID = iProcessID;
            ProcessIndex = iProcessIndex;
            WorkFlowID = iWorkFlowID;
            // For new rows the original index equals the starting index, so a row counts as moved
            // only after ProcessIndex is changed.
            ProcessOriginalIndex = iProcessIndex;
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public int CompareTo(WorkFlowProcessesRow other)
        {
            // Ordering uses the current ProcessIndex, not the original, so sorting reflects
            // reordering done in memory; equal indexes compare as equal.
            return ProcessIndex.CompareTo(other.ProcessIndex);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return ProcessName;
        }
    }
}
