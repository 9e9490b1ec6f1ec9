namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// One relationship row linking an origin entry to a destination entry through a tool. All IDs
    /// are upper-cased.
    /// </summary>
    public class PL_RelationShipInfo
    {
        #region Properties

        /// <summary>Gets the GFID of the relationship</summary>
        public string GFID { get; private set; }

        /// <summary>Gets the ID of the origin entry</summary>
        public string OriginID { get; private set; }

        /// <summary>Gets the ID of the destination entry</summary>
        public string DestinationID { get; private set; }

        /// <summary>Gets the ID of the tool</summary>
        public string ToolID { get; private set; }
        #endregion

        #region Constructors

        /// <summary>Constructs a new instance of PL_RelationShipInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_RelationShipInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            // A missing field key or an unreadable value is handled here and not rethrown. The
            // remaining IDs stay null.
            try
            {
                // Upper-casing keeps these IDs comparable with the upper-cased GFIDs of the other
                // records.
                this.GFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["GFID"], "").ToUpper();
                this.OriginID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["ORIGINID"], "").ToUpper();
                this.DestinationID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["DESTINATIONID"], "").ToUpper();
                this.ToolID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["TOOLID"], "").ToUpper();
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
        public static PL_RelationShipInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_RelationShipInfo(row, fields);
        }

        #endregion
    }
}
