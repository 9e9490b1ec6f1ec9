/*
 * Describes the tables and joins needed to read terminal arrival area data, starting from
 * TerminalProcedure, and passes them to ElementDataUtilities.PopulateData. A fixed relationship
 * joins TerminalProcedure.GFID to TAA.TERMINALPROCEDURE_ID. A second relationship,
 * AeroUIElementRelationShipTAA, starts from TAA with no destination. When Initialize is called
 * with a TAA record, it reads that record's PREDICATEDCLASS_CODE and joins PREDICATED_ID to the
 * GFID of one of four point tables. Those four tables are built here and put in the tables list.
 * This is needed because Initialize finds its destination by name in the list it receives.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    public class AeroElementDataTAA : IAeroElementDataConverter
    {
        /// <summary>
        /// Only the constructor sets this, from PopulateData's return value.
        /// </summary>
        public List<AeroElementData> ElementData
        {
            get;
            private set;
        }

        public AeroElementDataTAA(IWorkspace ipWorkspace, string sQuery)
        {
            //Define TAA AeroUIElementTable
            IAeroUIElementTable tableTerminalProcedure = new AeroUIElementTable();
            tableTerminalProcedure.Name = "TerminalProcedure";
            tableTerminalProcedure.TableType = aeroUIElementTableType.aeroUIETTTable;
            // GFID is the key that TAA.TERMINALPROCEDURE_ID points to through
            // relTerminalProcedureTAA.
            tableTerminalProcedure.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString));

            IAeroUIElementTable tableTAA = new AeroUIElementTable();
            tableTAA.Name = "TAA";
            tableTAA.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            // This is the join field matched against TerminalProcedure.GFID.
            tableTAA.AddField(new AeroUIElementField("TERMINALPROCEDURE_ID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            tableTAA.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            tableTAA.AddField(new AeroUIElementField("PROCEDURETURN_CODE", true, false, aeroUIElementFieldType.aeroUIEFTNumber));
            tableTAA.AddField(new AeroUIElementField("ANGLEFM_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            tableTAA.AddField(new AeroUIElementField("ANGLETO_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            tableTAA.AddField(new AeroUIElementField("DISTOUTER_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            tableTAA.AddField(new AeroUIElementField("DISTINNER_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            tableTAA.AddField(new AeroUIElementField("DISTVERT_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            tableTAA.AddField(new AeroUIElementField("CLIENTKEY_ID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            // AeroUIElementRelationShipTAA.Initialize reads this code from each TAA record to
            // choose which point table PREDICATED_ID refers to.
            tableTAA.AddField(new AeroUIElementField("PREDICATEDCLASS_CODE", true, false, aeroUIElementFieldType.aeroUIEFTNumber));
            tableTAA.AddField(new AeroUIElementField("DISTHORZ_UOM", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            tableTAA.AddField(new AeroUIElementField("GRIDANGLETO_VAL", false, true, aeroUIElementFieldType.aeroUIEFTNumber));
            tableTAA.AddField(new AeroUIElementField("GRIDANGLEFROM_VAL", false, true, aeroUIElementFieldType.aeroUIEFTNumber));
            tableTAA.AddField(new AeroUIElementField("TYPE_CODE", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            // Initialize uses this field as the source side of the per-record join to a point
            // table's GFID.
            tableTAA.AddField(new AeroUIElementField("PREDICATED_ID", true, false, aeroUIElementFieldType.aeroUIEFTString));

            //Other tables
            IAeroUIElementTable tableNavaidComponent = new AeroUIElementTable();
            // NavaidComponent, DesignatedPoint, ADHPThreshold and ADHP are the four tables
            // Initialize can pick as destination. Each one has a GFID field for that join.
            tableNavaidComponent.Name = "NavaidComponent";
            tableNavaidComponent.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            tableNavaidComponent.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            tableNavaidComponent.AddField(new AeroUIElementField("IDENT_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString));

            IAeroUIElementTable tableDesignatedPoint = new AeroUIElementTable();
            tableDesignatedPoint.Name = "DesignatedPoint";
            tableDesignatedPoint.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            tableDesignatedPoint.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            tableDesignatedPoint.AddField(new AeroUIElementField("IDENT_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString));

            IAeroUIElementTable tableADHPThreshold = new AeroUIElementTable();
            tableADHPThreshold.Name = "ADHPThreshold";
            tableADHPThreshold.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            tableADHPThreshold.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            tableADHPThreshold.AddField(new AeroUIElementField("DESIGNATOR_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString));

            IAeroUIElementTable tableADHP = new AeroUIElementTable();
            tableADHP.Name = "ADHP";
            tableADHP.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            tableADHP.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            tableADHP.AddField(new AeroUIElementField("IDENT_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString));

            //Table relationships
            IAeroUIElementRelationShip relTerminalProcedureTAA = new AeroUIElementRelationShip(tableTerminalProcedure, tableTAA, "GFID", "TERMINALPROCEDURE_ID");
            // Only the source table is fixed here. The destination table and both join fields are
            // filled in by Initialize from each TAA record.
            IAeroUIElementRelationShip relTAA = new AeroUIElementRelationShipTAA(tableTAA);

            //Populate tables list
            List<IAeroUIElementTable> tables = new List<IAeroUIElementTable>();
            // All six tables must be listed. Initialize looks up its destination by name in the
            // table list it is given, so the four point tables must be present.
            tables.Add(tableTerminalProcedure);
            tables.Add(tableTAA);
            tables.Add(tableNavaidComponent);
            tables.Add(tableDesignatedPoint);
            tables.Add(tableADHPThreshold);
            tables.Add(tableADHP);

            //Populate relationships list
            List<IAeroUIElementRelationShip> relationships = new List<IAeroUIElementRelationShip>();
            // The fixed TerminalProcedure-to-TAA join comes before the per-record TAA join.
            relationships.Add(relTerminalProcedureTAA);
            relationships.Add(relTAA);

            //Populate ElementData
            ElementData = ElementDataUtilities.PopulateData(ipWorkspace, "TerminalProcedure", sQuery, tables, relationships);
        }
    }

    /// <summary>
    /// A relationship whose destination depends on the source record rather than being fixed when
    /// it is built. For each TAA record, Initialize decides which point table it joins to.
    /// </summary>
    public class AeroUIElementRelationShipTAA : AeroUIElementRelationShip
    {

        /// <summary>
        /// The parameterless base constructor leaves the destination and the join fields unset.
        /// Only the source table is known at this point.
        /// </summary>
        public AeroUIElementRelationShipTAA(IAeroUIElementTable ipSourceTable)
            : base()
        {
            //initialize source table
            SourceTable = ipSourceTable;
        }

        /// <summary>
        /// Picks the destination from the record's PREDICATEDCLASS_CODE and then calls SetupQuery
        /// with that record. For example, a code of 2 selects ADHPThreshold, so PREDICATED_ID is
        /// joined to ADHPThreshold.GFID.
        /// </summary>
        public override void Initialize(AeroElementData oSourceData, List<IAeroUIElementTable> ipTables, IWorkspace ipWorkspace)
        {
            AeroFieldData oTAATypeData = oSourceData.GetFieldData("PREDICATEDCLASS_CODE");
            // Convert.ToInt32 turns a null object into 0, so a null FieldValue would choose
            // NavaidComponent.
            int iTAATypeValue = System.Convert.ToInt32(oTAATypeData.FieldValue);
            string sDestinationTableName = "";
            switch (iTAATypeValue)
            {
                case 0:	//Navaid Component
                    {
                        sDestinationTableName = "NavaidComponent";
                        break;
                    }
                case 1:	//Designated Point
                    {
                        sDestinationTableName = "DesignatedPoint";
                        break;
                    }
                case 2:	//ADHP Threshold
                    {
                        sDestinationTableName = "ADHPThreshold";
                        break;
                    }
                case 3:	//ADHP
                    {
                        sDestinationTableName = "ADHP";
                        break;
                    }
                // Any code outside 0 to 3 leaves the name empty. The check below then skips setup,
                // so the destination, the fields and the query stay as they were.
                default:
                    break;
            }
            if (sDestinationTableName.Length > 0)
            {
                // The name comparison ignores case because both sides are lowercased. For example,
                // a table named "adhp" in the list would still match "ADHP".
                DestinationTable = ipTables.FirstOrDefault(o => o.Name.ToLower() == sDestinationTableName.ToLower());
                // PREDICATED_ID is read from SourceTable, which is the TAA table passed to the
                // constructor.
                SourceField = SourceTable.GetField("PREDICATED_ID");
                DestinationField = DestinationTable.GetField("GFID");
                // SetupQuery runs only after the destination and both fields are assigned for this
                // record.
                SetupQuery(oSourceData);
            }

        }

    }
}
