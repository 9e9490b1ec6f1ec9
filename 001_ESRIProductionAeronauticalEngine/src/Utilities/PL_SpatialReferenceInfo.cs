namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;
    using ESRI.Production.Engine;

    /// <summary>
    /// Pairs a spatial reference row's GFID with the spatial reference stored in that row.
    /// </summary>
    public class PL_SpatialReferenceInfo
    {
        #region Properties

        /// <summary>Gets the GFID of the spatial reference</summary>
        public string GFID { get; private set; }

        /// <summary>Gets the spatial reference</summary>
        public ISpatialReference SpatialReference { get; private set; }

        #endregion

        #region Constructors

        /// <summary>Constructs a new instance of PL_SpatialReferenceInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_SpatialReferenceInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            // Failures are handled and not rethrown, so the object may exist with a null spatial
            // reference.
            try
            {
                this.GFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["GFID"], "").ToUpper();
                // The "as" cast yields null, rather than throwing, when the stored object is not
                // an ISpatialReference.
                this.SpatialReference = WorkspaceUtilities.GetPersistValue(ipRow, ipFieldIndexDictionary["SPATIALREFERENCE"]) as ISpatialReference;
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
        public static PL_SpatialReferenceInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_SpatialReferenceInfo(row, fields);
        }

        #endregion
    }
}
