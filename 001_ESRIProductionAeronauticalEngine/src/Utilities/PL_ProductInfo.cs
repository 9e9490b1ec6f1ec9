namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// Product entry whose path is built from the class that contains it.
    /// </summary>
    public class PL_ProductInfo : PL_EntryInfo
    {
        #region Constructors

        /// <summary>Constructs a new instance of PL_ProductInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_ProductInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
            : base(ipRow, ipFieldIndexDictionary)
        {
            // Nothing product-specific is read here. All fields come from the base constructors.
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
        public static PL_ProductInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_ProductInfo(row, fields);
        }

        /// <summary>Method to set the entry path of this Product</summary>
        /// <param name="oClassInfo">The class containing this Product</param>
        public void SetEntryPath(PL_ClassInfo oClassInfo)
        {
            // The class path must already be set, otherwise the result starts with "::" or is
            // based on a null path.
            this.EntryPath = oClassInfo.EntryPath + "::" + this.Name;
        }

        #endregion
    }
}
