namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// Series entry. It adds nothing to the entry fields.
    /// </summary>
    public class PL_SeriesInfo : PL_EntryInfo
    {
        #region Constructors

        /// <summary>Constructs a new instance of PL_SeriesInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_SeriesInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
            : base(ipRow, ipFieldIndexDictionary)
        {
            // The empty try block holds no series-specific reads. All fields come from the base
            // constructors.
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
        public static PL_SeriesInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_SeriesInfo(row, fields);
        }

        #endregion
    }
}
