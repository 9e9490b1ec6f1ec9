namespace ESRI.Production.Aviation.WelreTo.Forms
{
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Aeronautical.Desktop;
    using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
    using ESRI.Production.Desktop;
    using System.Collections.Generic;

    /// <summary>
    /// Class to store information for a row in the ProcessStatus table
    /// </summary>
    public class ProcessStatusRow : System.IComparable<ProcessStatusRow>
    {
        /// <summary>
        /// Gets the process ID.
        /// </summary>
        public int ProcessID { get; private set; }

        /// <summary>
        /// Gets the map ID.
        /// </summary>
        public string MapID { get; private set; }

        /// <summary>
        /// Gets the product.
        /// </summary>
        public string Product { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ProcessStatusRow" /> is ready.
        /// </summary>
        /// <value><c>true</c> if ready; otherwise, <c>false</c>.</value>
        public bool Ready { get; set; }

        /// <summary>
        /// Gets the class ID
        /// </summary>
        public string Class_ID { get; private set; }

        /// <summary>
        /// Gets the short map ID
        /// </summary>
        public string ShortMapID { get; private set; }

        /// <summary>
        /// The comparer
        /// </summary>
        public PLTSAlphanumericComparer m_oComparer = new PLTSAlphanumericComparer();

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessStatusRow" /> class.
        /// </summary>
        /// <param name="ipRow">The ip row.</param>
        /// <param name="oDicProcessStatusFields">The o dic process status fields.</param>
        /// <param name="oFullToShortMapIDDictionary">The o full to short map ID dictionary.</param>
        public ProcessStatusRow(IRow ipRow, Dictionary<string, int> oDicProcessStatusFields, Dictionary<string, string> oFullToShortMapIDDictionary)
        {
            // The field dictionary must contain MapID, Product, Status and ProcID, or the lookups
            // throw.
            MapID = SummaryTableUtilities.GetValue<string>(ipRow, oDicProcessStatusFields["MapID"]);
            Product = SummaryTableUtilities.GetValue<string>(ipRow, oDicProcessStatusFields["Product"]);
            string strStatus = SummaryTableUtilities.GetValue<string>(ipRow, oDicProcessStatusFields["Status"]);
            // Only a status of exactly "0" marks the row ready; any other value, including null,
            // means not ready.
            Ready = (string.Equals(strStatus, "0"));
            ProcessID = SummaryTableUtilities.GetValue<int>(ipRow, oDicProcessStatusFields["ProcID"]);
            // A map ID absent from the lookup gets an empty short ID, which also makes ToString
            // return an empty string and sorts by the comparer's handling of empty strings.
            ShortMapID = (oFullToShortMapIDDictionary.ContainsKey(MapID)) ? oFullToShortMapIDDictionary[MapID] : "";
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public int CompareTo(ProcessStatusRow other)
        {
            // Rows sort by short map ID using the alphanumeric comparer, so IDs with numbers order
            // naturally rather than character by character; other must not be null.
            return m_oComparer.Compare(this.ShortMapID, other.ShortMapID);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return ShortMapID;
        }
    }
}
