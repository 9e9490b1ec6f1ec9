namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// Entry below the class level. It adds the parent ID and entry type ID used to build the entry
    /// path chain.
    /// </summary>
    public class PL_EntryInfo : PL_BasicEntryInfo
    {
        #region Properties

        /// <summary>Gets the ID of the parent entry</summary>
        public string ParentID { get; private set; }

        /// <summary>Gets the ID of the entry type</summary>
        public string EntryTypeID { get; private set; }

        #endregion

        #region Constructors

        /// <summary>Constructs a new instance of PL_EntryInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_EntryInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
            : base(ipRow, ipFieldIndexDictionary)
        {
            // Errors are handled and not rethrown, so ParentID may stay null.
            try
            {
                this.ParentID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["PARENTID"], "").ToUpper();
                this.EntryTypeID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["ENTRYTYPEID"], "").ToUpper();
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
        public static PL_EntryInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_EntryInfo(row, fields);
        }

        /// <summary>Method to set the entry path of this Entry</summary>
        /// <param name="oEntryInfo">The parent Entry containing it</param>
        public void SetEntryPath(PL_BasicEntryInfo oEntryInfo)
        {
            // Appends this name to the parent's path, for example "AERO::CHARTS" plus "ENR" gives
            // "AERO::CHARTS::ENR".
            this.EntryPath = oEntryInfo.EntryPath + "::" + this.Name;
        }

        /// <summary>Method to set the entry path of this Entry by searching the list of Entries in the production line</summary>
        /// <param name="oParentList">List of all Entries in the production line. Search for the entry based upon the parentid, set by other methods</param>
        public void SetEntryPath(List<PL_EntryInfo> oParentList)
        {
            // Takes the first entry whose GFID equals this ParentID. The parent's path must
            // already be set, so parents must be processed before children.
            PL_EntryInfo oParent = oParentList.FirstOrDefault(o => o.GFID == this.ParentID);
            // If no parent is found, EntryPath keeps its previous value, which is "" after
            // construction.
            if (oParent != null)
                this.EntryPath = string.Format("{0}::{1}", oParent.EntryPath, this.Name);
        }

        #endregion
    }
}
