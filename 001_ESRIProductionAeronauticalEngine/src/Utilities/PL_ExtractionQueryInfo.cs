namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// One extraction query row, keyed by class version dataset and entry path.
    /// </summary>
    public class PL_ExtractionQueryInfo
    {
        #region Properties

        /// <summary>Gets the GFID of the query</summary>
        public string GFID { get; private set; }

        /// <summary>Gets the ID of the class version dataset</summary>
        public string ClassVersionDatasetID { get; private set; }

        /// <summary>Gets the entry path</summary>
        public string EntryPath { get; private set; }

        /// <summary>Gets the extraction query statement</summary>
        public IPLTSSQLStatement Query { get; private set; }

        #endregion

        #region Constructors

        /// <summary>Constructs a new instance of PL_ExtractionQueryInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the Production Framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_ExtractionQueryInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            // Errors are handled and not rethrown, so properties after a failing line stay null.
            try
            {
                this.GFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["GFID"], "").ToUpper();
                this.ClassVersionDatasetID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["CLASSVERSIONDATASETID"], "").ToUpper();
                // The entry path is upper-cased, so compare it only with upper-cased paths such as
                // those built from the upper-cased entry names.
                this.EntryPath = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["ENTRYPATH"], "").ToUpper();
                // The query column is parsed into a statement object, not kept as text.
                this.Query = WorkspaceUtilities.GetPLTSSqlStatement(ipRow, ipFieldIndexDictionary["QUERY"]);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        #endregion

        #region Public Functions

        /// <summary>Method to Create a new instance of this class and returns it to the caller</summary>
        /// <param name="row">Reference to an IRow interface - the result of a query of the Production Framework tables</param>
        /// <param name="fields">Reference to a dictionary of field indices</param>
        public static PL_ExtractionQueryInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_ExtractionQueryInfo(row, fields);
        }

        #endregion
    }
}
