namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// Instance entry with a rotation angle, a series ID and a spatial reference ID.
    /// </summary>
    public class PL_InstanceInfo : PL_EntryInfo
    {
        #region Properties

        /// <summary>Gets the rotation angle of the instance</summary>
        public double RotationAngle { get; private set; }

        /// <summary>Gets the ID of the series</summary>
        public string SeriesID { get; private set; }

        /// <summary>Gets the ID of the spatial reference</summary>
        public string SpatialReferenceID { get; private set; }

        #endregion

        #region Constructors

        /// <summary>Constructs a new instance of PL_InstanceInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_InstanceInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
            : base(ipRow, ipFieldIndexDictionary)
        {
            // Failures are handled and not rethrown. RotationAngle then stays 0 and the IDs stay
            // null.
            try
            {
                this.RotationAngle = WorkspaceUtilities.GetValue<double>(ipRow, ipFieldIndexDictionary["ROTATIONANGLE"], "");
                this.SeriesID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["SERIESID"], "").ToUpper();
                // Upper-cased to match the GFIDs of the spatial reference records.
                this.SpatialReferenceID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["SPATIALREFERENCEID"], "").ToUpper();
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
        public static PL_InstanceInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_InstanceInfo(row, fields);
        }

        #endregion
    }
}
