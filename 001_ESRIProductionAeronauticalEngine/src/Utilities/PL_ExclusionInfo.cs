namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// Exclusion row that names a class version dataset by its ID.
    /// </summary>
    public class PL_ExclusionInfo
    {
        #region Properties

        /// <summary>Gets the GFID of the exclusion</summary>
        public string GFID { get; private set; }

        /// <summary>Gets the ID of the class version dataset</summary>
        public string ClassVersionDatasetID { get; private set; }

        #endregion

        #region Constructors

        /// <summary>Constructs a new instance of PL_ExclusionInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_ExclusionInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            // Failures are handled and not rethrown. The IDs stay null if the row or the
            // dictionary lacks a field.
            try
            {
                this.GFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["GFID"], "").ToUpper();
                // Upper-cased so it matches the upper-cased dataset IDs of the query records.
                this.ClassVersionDatasetID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["CLASSVERSIONDATASETID"], "").ToUpper();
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
        public static PL_ExclusionInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_ExclusionInfo(row, fields);
        }

        #endregion
    }
}
