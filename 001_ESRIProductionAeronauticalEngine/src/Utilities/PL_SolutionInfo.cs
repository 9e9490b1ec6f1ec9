namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// Solution entry, the top of the hierarchy. Its entry path is not set here, and a class path
    /// uses only the solution's Name.
    /// </summary>
    public class PL_SolutionInfo : PL_BasicEntryInfo
    {
        #region Constructors

        /// <summary>Constructs a new instance of PL_SolutionInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_SolutionInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
            : base(ipRow, ipFieldIndexDictionary)
        {
            // Nothing is read here. The base constructor supplies the GFID and names.
            try
            {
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
        public static PL_SolutionInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_SolutionInfo(row, fields);
        }

        #endregion
    }
}
