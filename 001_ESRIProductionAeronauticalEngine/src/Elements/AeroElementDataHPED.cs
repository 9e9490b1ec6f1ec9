/*
 * Describes the tables and the join needed to read procedure-leg data, then passes them to
 * ElementDataUtilities.PopulateData; its result becomes ElementData. The constructor builds a
 * ProcedureLeg_C table, a ProcedureLeg table and one relationship linking ProcedureLeg_C.MASTER_ID
 * to ProcedureLeg.GFID. ProcedureLeg_C is named as the starting table.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    public class AeroElementDataHPED : IAeroElementDataConverter
    {
        /// <summary>
        /// Only the constructor sets this, from PopulateData's return value, so it holds what that
        /// call produced for the given workspace and query.
        /// </summary>
        public List<AeroElementData> ElementData
        {
            get;
            private set;
        }

        public AeroElementDataHPED(IWorkspace ipWorkspace, string sQuery)
        {
            #region Define ProcedureLeg AeroUIElementTable

            // This is the starting table of the query. Its name must match the root table name
            // passed to PopulateData below.
            IAeroUIElementTable tableProcedureLeg_C = new AeroUIElementTable();
            tableProcedureLeg_C.Name = "ProcedureLeg_C";
            tableProcedureLeg_C.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            tableProcedureLeg_C.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            tableProcedureLeg_C.AddField(new AeroUIElementField("MASTER_ID", true, false, aeroUIElementFieldType.aeroUIEFTString));

            #endregion

            #region Define Other Element Tables

            IAeroUIElementTable tableProcedureLeg = new AeroUIElementTable();
            tableProcedureLeg.Name = "ProcedureLeg";
            tableProcedureLeg.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            tableProcedureLeg.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            tableProcedureLeg.AddField(new AeroUIElementField("DIRTURN_CODE", true, false, aeroUIElementFieldType.aeroUIEFTNumber));
            tableProcedureLeg.AddField(new AeroUIElementField("COURSE_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));

            #endregion

            #region Define UI Element Relationships

            // Both field names must exist on the tables given here. MASTER_ID is added to
            // ProcedureLeg_C and GFID to ProcedureLeg above.
            IAeroUIElementRelationShip relProcedureLeg_CProcedureLeg = new AeroUIElementRelationShip(tableProcedureLeg_C, tableProcedureLeg, "MASTER_ID", "GFID");

            #endregion

            #region Populate Lists
			
			// Both tables referenced by the relationship go into this list for PopulateData.
			List<IAeroUIElementTable> tables = new List<IAeroUIElementTable>();
            tables.Add(tableProcedureLeg_C);
            tables.Add(tableProcedureLeg);
            
            List<IAeroUIElementRelationShip> lRelationshipLIST = new List<IAeroUIElementRelationShip>();
            lRelationshipLIST.Add(relProcedureLeg_CProcedureLeg);

            #endregion

            // sQuery is passed through unchanged.
            ElementData = ElementDataUtilities.PopulateData(ipWorkspace, "ProcedureLeg_C", sQuery, tables, lRelationshipLIST);
        }
    }
}
