namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// One dataset row, with its GFID, name, type and model version ID.
    /// </summary>
    public class PL_DatasetInfo
    {
        #region Properties

        /// <summary>Gets the GFID of the dataset</summary>
        public string GFID { get; private set; }

        /// <summary>Gets the name of the dataset</summary>
        public string Name { get; private set; }

        /// <summary>Gets the model version ID of the dataset</summary>
        public string ModelVersionID { get; private set; }

        /// <summary>Gets the type of the dataset</summary>
        public int DatasetType { get; private set; }

        #endregion

        #region Constructors

        /// <summary>Constructs a new instance of PL_DatasetInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_DatasetInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            // Failures are passed to the exception handler and not rethrown. Properties after the
            // failing line keep their defaults.
            try
            {
                // GFID and name are upper-cased so string comparisons with other upper-cased IDs
                // match.
                this.GFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["GFID"], "").ToUpper();
                this.Name = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["NAME"], "").ToUpper();
                this.DatasetType = WorkspaceUtilities.GetValue<int>(ipRow, ipFieldIndexDictionary["DATASETTYPE"], "");
                this.ModelVersionID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["MODELVERSIONID"], "").ToUpper();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        #endregion

        #region Public Functions

        /// <summary>Creates a new instance of the class and returns it to the caller</summary>
        /// <param name="row">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="fields">Reference to a dictionary of field indices</param>
        public static PL_DatasetInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_DatasetInfo(row, fields);
        }

        #endregion
    }
}
