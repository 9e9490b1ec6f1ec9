namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// Base for all hierarchy entries: GFID, upper-cased and stored name, and an entry path that
    /// callers fill in later.
    /// </summary>
    public class PL_BasicEntryInfo
    {
        #region Properties

        /// <summary>Gets the GFID of the entry</summary>
        public string GFID { get; private set; }

        /// <summary>Gets the name of the entry in upper case</summary>
        public string Name { get; private set; }

        /// <summary>Gets the name of the entry as stored</summary>
        public string OriginalName { get; private set; }

        /// <summary>Gets/Sets the entry path</summary>
        public string EntryPath { get; set; }

        #endregion

        #region Constructors

        /// <summary>Constructs a new instance of PL_BasicEntryInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_BasicEntryInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            // EntryPath is set first so it is "" rather than null even when a later read fails.
            // Failures are handled and not rethrown.
            try
            {
                EntryPath = "";
                this.GFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["GFID"], "").ToUpper();
                // The upper-cased Name is the one used in entry paths. OriginalName keeps the
                // stored casing for display.
                this.Name = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["NAME"], "").ToUpper();
                this.OriginalName = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["NAME"], "");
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
        public static PL_BasicEntryInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_BasicEntryInfo(row, fields);
        }

        #endregion
    }
}
