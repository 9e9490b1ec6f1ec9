namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.ArcGIS.Geometry;
    using ESRI.Production.Engine;

    /// <summary>
    /// AOI entry read from a feature. It adds the reference scale, series and product IDs, and the
    /// shape.
    /// </summary>
    public class PL_AOIInfo : PL_EntryInfo
    {
        #region Properties

        /// <summary>Gets the reference scale of the AOI</summary>
        public double MapScale { get; private set; }

        /// <summary>Gets the ID of the series</summary>
        public string SeriesID { get; private set; }

        /// <summary>Gets the ID of the product</summary>
        public string ProductID { get; private set; }

        /// <summary>
        /// Gets the AOI shape, copied from the feature.
        /// </summary>
        public IGeometry AOIGeometry { get; private set; }

        #endregion
        #region Constructors

        /// <summary>Constructs a new instance of PL_AOIInfo</summary>
        /// <param name="ipFeature">Reference to an IFeature interface - the row of the AOI Layer containing this feature</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_AOIInfo(IFeature ipFeature, Dictionary<string, int> ipFieldIndexDictionary)
            : base(ipFeature, ipFieldIndexDictionary)
        {
            // Failures are handled and not rethrown, so AOIGeometry may be null.
            try
            {
                this.MapScale = WorkspaceUtilities.GetValue<double>(ipFeature, ipFieldIndexDictionary["REFERENCESCALE"], "");
                this.SeriesID = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["SERIESID"], "").ToUpper();
                this.ProductID = WorkspaceUtilities.GetValue<string>(ipFeature, ipFieldIndexDictionary["PRODUCTID"], "").ToUpper();
                // ShapeCopy returns a separate geometry, so changes to it do not alter the
                // feature's shape.
                this.AOIGeometry = ipFeature.ShapeCopy;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        #endregion

        #region Public Functions

        /// <summary>Creates a new instance of the class and returns it to the caller</summary>
        /// <param name="row">Reference to an IFeature interface - the result of a query of an AOI Layer referencing a Feature Class</param>
        /// <param name="fields">Reference to a dictionary of field indices</param>
        public static PL_AOIInfo Create(IFeature row, Dictionary<string, int> fields)
        {
            return new PL_AOIInfo(row, fields);
        }

        #endregion
    }
}
