namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// One class version query row. It ties a class version dataset to series, product, instance
    /// and AOI type IDs and carries the parsed SQL statement and the row's object ID.
    /// </summary>
    public class PL_ClassVersionQueryInfo
    {
        #region Properties

        /// <summary>Gets the GFID of the query</summary>
        public string GFID { get; private set; }

        /// <summary>Gets the ID of the class version dataset</summary>
        public string ClassVersionDatasetID { get; private set; }

        /// <summary>Gets the ID of the series type</summary>
        public string SeriesTypeID { get; private set; }

        /// <summary>Gets the ID of the product type</summary>
        public string ProductTypeID { get; private set; }

        /// <summary>Gets the ID of the instance type</summary>
        public string InstanceTypeID { get; private set; }

        /// <summary>Gets the ID of the AOI type</summary>
        public string AOITypeID { get; private set; }

        /// <summary>Gets the query statement</summary>
        public IPLTSSQLStatement Query { get; private set; }

        /// <summary>Gets the object ID of the row</summary>
        public int ObjectID { get; private set; }

        #endregion

        #region Constructors

        /// <summary>Constructs a new instance of PL_ClassVersionQueryInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the Production Framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_ClassVersionQueryInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            // Failures are handled and not rethrown, so a bad row can yield a partly filled
            // object. Query may be null and ObjectID may be 0.
            try
            {
                // Every type ID is upper-cased so it compares directly with the upper-cased GFIDs
                // of the entry type records.
                this.GFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["GFID"], "").ToUpper();
                this.ClassVersionDatasetID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["CLASSVERSIONDATASETID"], "").ToUpper();
                this.SeriesTypeID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["SERIESTYPEID"], "").ToUpper();
                this.ProductTypeID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["PRODUCTTYPEID"], "").ToUpper();
                this.InstanceTypeID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["INSTANCETYPEID"], "").ToUpper();
                this.AOITypeID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["AOITYPEID"], "").ToUpper();
                // The query column is turned into a statement object rather than kept as text.
                this.Query = WorkspaceUtilities.GetPLTSSqlStatement(ipRow, ipFieldIndexDictionary["QUERY"]);
                // The object ID is taken from the row itself, not from the field dictionary, so it
                // needs no "OBJECTID" key.
                this.ObjectID = ipRow.OID;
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
        public static PL_ClassVersionQueryInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_ClassVersionQueryInfo(row, fields);
        }

        #endregion
    }
}
