namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// Class-level entry directly under a solution. It adds the default DMVID and PCVID, the parent
    /// ID and a geographic-extent flag to the basic entry fields.
    /// </summary>
    public class PL_ClassInfo : PL_BasicEntryInfo
    {
        #region Properties

        /// <summary>Gets the default DMVID of the class</summary>
        public string DMVID { get; private set; }

        /// <summary>Gets the default PCVID of the class</summary>
        public string PCVID { get; private set; }

        /// <summary>Gets whether the class has a geographic extent</summary>
        public bool GeographicExtent { get; private set; }

        /// <summary>Gets the ID of the parent entry</summary>
        public string ParentID { get; private set; }

        #endregion

        #region Constructors

        /// <summary>Constructs a new instance of PL_ClassInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_ClassInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
            : base(ipRow, ipFieldIndexDictionary)
        {
            // Any failure, including a missing key in the field index dictionary, goes to the
            // exception handler and is not rethrown. The fields after the failing line then stay
            // unset (null or false).
            try
            {
                // All IDs are upper-cased so lookups that compare GFIDs by string equality match
                // regardless of the stored case.
                this.DMVID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["DEFAULTDMVID"], "").ToUpper();
                this.PCVID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["DEFAULTPCVID"], "").ToUpper();
                this.ParentID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["PARENTID"], "").ToUpper();
                int iGeographicExtent = WorkspaceUtilities.GetValue<int>(ipRow, ipFieldIndexDictionary["GEOGRAPHICEXTENT"], 0);
                // Both -1 and 1 count as true, so either integer form of a boolean field gives a
                // set flag. Any other value, including the default 0, gives false.
                this.GeographicExtent = (iGeographicExtent == -1 || iGeographicExtent == 1) ? true : false;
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
        public static PL_ClassInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_ClassInfo(row, fields);
        }

        /// <summary>Method to set the entry path of this Class</summary>
        /// <param name="oSolutionInfo">The solution of the production line containing this class</param>
        public void SetEntryPath(PL_SolutionInfo oSolutionInfo)
        {
            // Gives a two-level path, for example solution "AERO" and class "CHARTS" give
            // "AERO::CHARTS".
            this.EntryPath = oSolutionInfo.Name + "::" + this.Name;
        }

        #endregion
    }
}
