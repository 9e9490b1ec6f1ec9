namespace ESRI.Production.Aviation.WelreTo.Forms
{
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Aeronautical.Desktop.Aeronautical;
    using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
    using System.Collections.Generic;

    /// <summary>
    /// Class to store information for a row in the WorkFlow table
    /// </summary>
    public class WorkFlowRow
    {
        /// <summary>
        /// Gets the ID.
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkFlowRow" /> class.
        /// </summary>
        /// <param name="ipRow">The ip row.</param>
        /// <param name="oDicWorkFlowFields">The o dic work flow fields.</param>
        public WorkFlowRow(ESRI.ArcGIS.Geodatabase.IRow ipRow, Dictionary<string, int> oDicWorkFlowFields)
        {
            // ID is taken from the geodatabase object ID, so it matches the WorkFlowID stored in
            // workflow process rows only if those rows reference the same table.
            ID = ipRow.OID;
            // The field dictionary must contain a Name key or the lookup throws.
            Name = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowFields["Name"]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkFlowRow" /> class. Used to create new rows.
        /// </summary>
        /// <param name="iID">The workflow id.</param>
        /// <param name="strName">The name of the workflow.</param>
        public WorkFlowRow(int iID, string strName)
        {
            // Rows built here are not read from the table; the caller supplies the ID.
            ID = iID;
            Name = strName;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
