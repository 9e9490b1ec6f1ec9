namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    using System;
    using System.Collections.Generic;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Engine;

    /// <summary>
    /// Entry type row whose integer level is mapped to a level name.
    /// </summary>
    public class PL_EntryTypeInfo
    {
        #region Properties

        /// <summary>Gets the GFID of the entry type</summary>
        public string GFID { get; private set; }

        /// <summary>Gets the name of the entry type</summary>
        public string Name { get; private set; }

        /// <summary>Gets the entry level of the entry type</summary>
        public string EntryLevel { get; private set; }

        #endregion

        #region Constructors

        /// <summary>Constructs a new instance of PL_EntryTypeInfo</summary>
        /// <param name="ipRow">Reference to an IRow interface - the result of a query of the production framework tables</param>
        /// <param name="ipFieldIndexDictionary">Reference to a dictionary of field indices</param>
        public PL_EntryTypeInfo(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            // Errors are handled and not rethrown. EntryLevel then stays null.
            try
            {
                this.GFID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["GFID"], "").ToUpper();
                this.Name = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["NAME"], "").ToUpper();
                // Levels 1 to 6 run from Solution down to AOI, the same order as the map id parts.
                int iEntryLevel = WorkspaceUtilities.GetValue<int>(ipRow, ipFieldIndexDictionary["ENTRYLEVEL"], "");
                switch (iEntryLevel)
                {
                    case 1:
                        this.EntryLevel = "Solution";
                        break;
                    case 2:
                        this.EntryLevel = "Class";
                        break;
                    case 3:
                        this.EntryLevel = "Series";
                        break;
                    case 4:
                        this.EntryLevel = "Product";
                        break;
                    case 5:
                        this.EntryLevel = "Instance";
                        break;
                    case 6:
                        this.EntryLevel = "AOI";
                        break;
                    // Any level outside 1 to 6 leaves EntryLevel null, so callers must allow for a
                    // null level.
                    default:
                        break;
                }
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
        public static PL_EntryTypeInfo Create(IRow row, Dictionary<string, int> fields)
        {
            return new PL_EntryTypeInfo(row, fields);
        }

        #endregion
    }
}
