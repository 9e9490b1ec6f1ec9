/*
 * Loads minimum sector altitude data for terminal procedures into a tree of AeroElementData
 * records. The constructor describes eight tables and the fields to read from each, links them
 * with four relationships, and passes everything to ElementDataUtilities.PopulateData, starting at
 * TerminalProcedure with the caller's query. Three of the relationships join on fixed key fields.
 * AeroUIElementRelationShipMSA picks its destination for each MSAGroup row from that row's
 * TYPEMSAPRED_CODE, and for code 0 it follows a geodatabase relationship class from
 * NavaidComponent to NavaidSystem. PopulateData calls Initialize on each relationship before it
 * reads DestinationTable and SQLQuery, so a relationship's state is always set for the row being
 * processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;


using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine.Utilities;

using ESRI.Production.Aeronautical.Engine.Elements;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// Converter whose only output is the ElementData list, built once in the constructor from the
    /// workspace and query it is given.
    /// </summary>
    public class AeroElementDataMSA:IAeroElementDataConverter
    {
        /// <summary>
        /// All database reads happen here, so building an instance runs the whole query tree at
        /// once.
        /// </summary>
        public AeroElementDataMSA(IWorkspace ipWorkspace, string sQuery)
        {
            //IAeroUIElementTable defination
            IAeroUIElementTable ipUITable_MSA_TerminalProecedure = new AeroUIElementTable();
            // Table names are used both to open the geodatabase dataset and to match tables to
            // relationships and lookups; those matches ignore case, so the names only need to
            // agree with the other strings in spelling.
            ipUITable_MSA_TerminalProecedure.Name = "TerminalProcedure";
            // TerminalProcedure is the only entry opened as a plain table; every other entry is
            // opened as a feature class by GetTable.
            ipUITable_MSA_TerminalProecedure.TableType = aeroUIElementTableType.aeroUIETTTable;
            ipUITable_MSA_TerminalProecedure.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipUITable_MSA_TerminalProecedure.AddField(new AeroUIElementField("ADHP_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipUITable_MSA_TerminalProecedure.AddField(new AeroUIElementField("MSAGROUP_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

            IAeroUIElementTable ipUITable_MSA_MSAGroup = new AeroUIElementTable();
            ipUITable_MSA_MSAGroup.Name = "MSAGroup";
            ipUITable_MSA_MSAGroup.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            ipUITable_MSA_MSAGroup.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            // AeroUIElementRelationShipMSA reads TYPEMSAPRED_CODE and PREDICATED_ID from each
            // MSAGroup row, so both fields must stay in this table's definition.
            ipUITable_MSA_MSAGroup.AddField(new AeroUIElementField("TYPEMSAPRED_CODE", true, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipUITable_MSA_MSAGroup.AddField(new AeroUIElementField("PREDICATED_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

            IAeroUIElementTable ipUITable_MSA_MSA = new AeroUIElementTable();
            ipUITable_MSA_MSA.Name = "MSA";
            ipUITable_MSA_MSA.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            ipUITable_MSA_MSA.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipUITable_MSA_MSA.AddField(new AeroUIElementField("ANGLEFM_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipUITable_MSA_MSA.AddField(new AeroUIElementField("ANGLETO_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipUITable_MSA_MSA.AddField(new AeroUIElementField("DISTVERT_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipUITable_MSA_MSA.AddField(new AeroUIElementField("DISTVERT_UOM", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipUITable_MSA_MSA.AddField(new AeroUIElementField("DISTOUTER_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipUITable_MSA_MSA.AddField(new AeroUIElementField("DISTHORZ_UOM", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipUITable_MSA_MSA.AddField(new AeroUIElementField("MSAGROUP_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

            IAeroUIElementTable ipUITable_MSA_NavaidComponent = new AeroUIElementTable();
            ipUITable_MSA_NavaidComponent.Name = "NavaidComponent";
            ipUITable_MSA_NavaidComponent.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            ipUITable_MSA_NavaidComponent.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipUITable_MSA_NavaidComponent.AddField(new AeroUIElementField("IDENT_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            // PopulateRelationship compares SUBTYPE_CODE between a component and its system, but
            // it reads the value straight from the geodatabase row rather than from this field
            // list.
            ipUITable_MSA_NavaidComponent.AddField(new AeroUIElementField("SUBTYPE_CODE", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));

            IAeroUIElementTable ipUITable_MSA_NavaidSystem = new AeroUIElementTable();
            ipUITable_MSA_NavaidSystem.Name = "NavaidSystem";
            ipUITable_MSA_NavaidSystem.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            ipUITable_MSA_NavaidSystem.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipUITable_MSA_NavaidSystem.AddField(new AeroUIElementField("IDENT_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipUITable_MSA_NavaidSystem.AddField(new AeroUIElementField("SUBTYPE_CODE", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));

            IAeroUIElementTable ipUITable_MSA_DesignatedPoint = new AeroUIElementTable();
            ipUITable_MSA_DesignatedPoint.Name = "DesignatedPoint";
            ipUITable_MSA_DesignatedPoint.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            ipUITable_MSA_DesignatedPoint.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipUITable_MSA_DesignatedPoint.AddField(new AeroUIElementField("IDENT_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

            IAeroUIElementTable ipUITable_MSA_ADHPThreshold = new AeroUIElementTable();
            ipUITable_MSA_ADHPThreshold.Name = "ADHPThreshold";
            ipUITable_MSA_ADHPThreshold.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            ipUITable_MSA_ADHPThreshold.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipUITable_MSA_ADHPThreshold.AddField(new AeroUIElementField("DESIGNATOR_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

            IAeroUIElementTable ipUITable_MSA_ADHP = new AeroUIElementTable();
            ipUITable_MSA_ADHP.Name = "ADHP";
            ipUITable_MSA_ADHP.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            ipUITable_MSA_ADHP.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipUITable_MSA_ADHP.AddField(new AeroUIElementField("ICAO_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipUITable_MSA_ADHP.AddField(new AeroUIElementField("MAGNETICVARIATION_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));

            //Create relationship
            IAeroUIElementRelationShip ipRelationShip_MSA_TerminalProcedure_MSAGroup = new AeroUIElementRelationShip(ipUITable_MSA_TerminalProecedure, ipUITable_MSA_MSAGroup, "MSAGROUP_ID", "GFID", null);
            // Arguments are source table, destination table, source key field, destination key
            // field; for example, a procedure row with ADHP_ID X is joined to ADHP rows whose GFID
            // is X.
            IAeroUIElementRelationShip ipRelationShip_MSA_TerminalProcedure_ADHP = new AeroUIElementRelationShip(ipUITable_MSA_TerminalProecedure, ipUITable_MSA_ADHP, "ADHP_ID", "GFID", null);
            IAeroUIElementRelationShip ipRelationShip_MSA_MSAGroup_MSA = new AeroUIElementRelationShip(ipUITable_MSA_MSAGroup, ipUITable_MSA_MSA, "GFID", "MSAGROUP_ID", null);
            // Only the source table is given here, because the destination table, fields and query
            // depend on each MSAGroup row and are filled in by Initialize.
            IAeroUIElementRelationShip ipRelationShip_MSA_MSAGroup_PredicatedID = new AeroUIElementRelationShipMSA(ipUITable_MSA_MSAGroup);


            // Tables are looked up by name, not by position, so their order in this list does not
            // change the result.
            List<IAeroUIElementTable> ipTables = new List<IAeroUIElementTable>();
            ipTables.Add(ipUITable_MSA_TerminalProecedure);
            ipTables.Add(ipUITable_MSA_MSAGroup);
            ipTables.Add(ipUITable_MSA_MSA);
            ipTables.Add(ipUITable_MSA_NavaidComponent);
            ipTables.Add(ipUITable_MSA_DesignatedPoint);
            ipTables.Add(ipUITable_MSA_ADHPThreshold);
            ipTables.Add(ipUITable_MSA_ADHP);
            ipTables.Add(ipUITable_MSA_NavaidSystem);


            // PopulateData selects relationships whose source table matches the table it is
            // reading. A TerminalProcedure row therefore gets MSAGroup and ADHP children, and each
            // MSAGroup row gets MSA children plus its predicated record.
            List<IAeroUIElementRelationShip> ipRelationShipList = new List<IAeroUIElementRelationShip>();
            ipRelationShipList.Add(ipRelationShip_MSA_TerminalProcedure_MSAGroup);
            ipRelationShipList.Add(ipRelationShip_MSA_TerminalProcedure_ADHP);
            ipRelationShipList.Add(ipRelationShip_MSA_MSAGroup_MSA);
            // This single instance serves every MSAGroup row, and each Initialize call overwrites
            // the destination and query fields it sets.
            ipRelationShipList.Add(ipRelationShip_MSA_MSAGroup_PredicatedID);
            

            // PopulateData handles its own exceptions, so a failure leaves ElementData holding
            // whatever rows were read before it, possibly an empty list.
            ElementData = ElementDataUtilities.PopulateData(ipWorkspace, "TerminalProcedure", sQuery, ipTables, ipRelationShipList); 
        }

        public List<AeroElementData> ElementData { get; private set; }
    }

    /// <summary>
    /// Relationship that resolves its target one row at a time instead of through fixed key fields.
    /// </summary>
    public class AeroUIElementRelationShipMSA : AeroUIElementRelationShip
    {
        /// <summary>
        /// Only SourceTable is known at construction; DestinationTable, SourceField,
        /// DestinationField and SQLQuery stay unset until Initialize runs for a row.
        /// </summary>
        public AeroUIElementRelationShipMSA(IAeroUIElementTable ipSourceTable)
        {
            this.SourceTable = ipSourceTable;
        }

        /// <summary>
        /// Chooses the destination for one MSAGroup row, either directly by code or through
        /// PopulateRelationship for code 0.
        /// </summary>
        public override void Initialize(AeroElementData oSourceData, List<IAeroUIElementTable> ipTables, IWorkspace ipWorkspace)
        {
            //Set the Table based on TYPEMSAPRED Value
            AeroFieldData fieldData = oSourceData.GetFieldData("TYPEMSAPRED_CODE");
            // Convert.ToInt32 throws on DBNull or non-numeric text, and the exception ends the row
            // loop of the PopulateData call reading MSAGroup.
            int iPredicatedCode = Convert.ToInt32(fieldData.FieldValue);
            string sDestinationTableName = "";
            
            // Codes 1 to 4 name a table joined on GFID = PREDICATED_ID; code 0 sets its own
            // destination and query; any other code sets nothing in this switch.
            switch (iPredicatedCode)
            {
                case 0:
                    IAeroUIElementTable ipUITableNavaidComponent = ipTables.FirstOrDefault(o => o.Name.ToLower() == "NavaidComponent".ToLower());
                    IAeroUIElementTable ipUITableNavaidSystem = ipTables.FirstOrDefault(o => o.Name.ToLower() == "NavaidSystem".ToLower());
                    PopulateRelationship(ipWorkspace, ipUITableNavaidComponent, ipUITableNavaidSystem, oSourceData.GetFieldData("PREDICATED_ID"));
                    // The empty name skips the generic setup below, so the destination and query
                    // chosen by PopulateRelationship are kept.
                    sDestinationTableName = "";
                    break;
                case 1:
                    sDestinationTableName = "DesignatedPoint";
                    break;
                case 2:
                    sDestinationTableName = "ADHPThreshold";
                    break;
                case 3:
                    sDestinationTableName = "ADHP";
                    break;
                case 4:
                    sDestinationTableName = "NavaidSystem";
                    break;

            }

            if (!String.IsNullOrEmpty(sDestinationTableName))
            {
                // Each of the four names in the switch is registered by the AeroElementDataMSA
                // constructor; a name that was not registered would leave DestinationTable null,
                // and the next line would then throw.
                this.DestinationTable = ipTables.FirstOrDefault(o => o.Name.ToLower() == sDestinationTableName.ToLower());
                this.SourceField = this.SourceTable.GetField("PREDICATED_ID");
                this.DestinationField = this.DestinationTable.GetField("GFID");

                //Set relationship query to fetch the related destination record
                SetupQuery(oSourceData);
            }
        }


        /// <summary>
        /// Sets DestinationTable and SQLQuery for a navaid component id, pointing either at the
        /// component itself or at its related navaid system.
        /// </summary>
        private void PopulateRelationship(IWorkspace ipWorkspace,IAeroUIElementTable ipUINavaidComponentTable, IAeroUIElementTable ipUINavaidSystemTable, AeroFieldData aeroFieldData)
        {
            // GetTable returns null if the dataset cannot be opened, in which case the FindField
            // calls below throw.
            ITable ipTable_NavaidComponent = ElementDataUtilities.GetTable(ipWorkspace, ipUINavaidComponentTable);
            ITable ipTable_NavaidSystem = ElementDataUtilities.GetTable(ipWorkspace, ipUINavaidSystemTable);

            //Get the SubType Code Index in the table and set the initial values
            int iSubTypeNavaidComponentTable = ipTable_NavaidComponent.FindField("SUBTYPE_CODE");
            int iSubTypeNavaidSystemTable = ipTable_NavaidSystem.FindField("SUBTYPE_CODE");

            //Get the NavaidComponent record by its GFID
            IQueryFilter ipQueryFilter = new QueryFilter();
            // Single quotes in the id are doubled so the value stays one SQL literal; for example,
            // ab'c becomes GFID = 'ab''c'.
            ipQueryFilter.WhereClause = string.Format("{0} = '{1}'", "GFID", aeroFieldData.FieldValue.ToString().Replace("'", "''"));
            // These defaults remain if no component or no related system is found, so the child
            // query falls back to the component's GFID lookup.
            this.DestinationTable = ipUINavaidComponentTable;
            this.SQLQuery = ipQueryFilter.WhereClause;
            // Only one NextRow call is made, so the row from this recycling cursor is not
            // overwritten while it is in use.
            ICursor ipCursor = ipTable_NavaidComponent.Search(ipQueryFilter, true);

            //Get the  relationship classes on Source table and check for NavaidSystem in destination. This has to be done this way as GetRelatedTable does not work on gdb file workspace
            int iNavaidSystemClassID = (ipTable_NavaidSystem as IObjectClass).ObjectClassID;
            // Only the first component with this GFID is used.
            IRow ipRow = ipCursor.NextRow();
            IRow ipRowNavaidSystem = null;

            // When no component or no related system is found, destination and query stay on the
            // NavaidComponent GFID lookup for this group.
            if (ipRow != null)
            {
                // The cast to IFeatureClass relies on NavaidComponent being declared as a feature
                // class in the constructor.
                IEnumRelationshipClass ipEnumRelationshipClass = (ipTable_NavaidComponent as IFeatureClass).get_RelationshipClasses(esriRelRole.esriRelRoleAny);
                IRelationshipClass ipRelationshipClass = ipEnumRelationshipClass.Next();
                // The loop stops at the first relationship class whose destination is
                // NavaidSystem; if none matches, ipRelationshipClass ends as null and no system
                // row is read.
                while (ipRelationshipClass != null)
                {
                    if (ipRelationshipClass.DestinationClass.ObjectClassID == iNavaidSystemClassID)
                    {
                        break;
                    }

                    ipRelationshipClass = ipEnumRelationshipClass.Next();
                }

                if (ipRelationshipClass != null)
                {
                    //Get the related NavaidSystem Row
                    ESRI.ArcGIS.esriSystem.ISet ipRelatedSet = ipRelationshipClass.GetObjectsRelatedToObject(ipRow as IObject);
                    if (ipRelatedSet.Count > 0)
                    {
                        // If several systems are related, only the first returned by the set is
                        // used.
                        ipRowNavaidSystem = ipRelatedSet.Next() as IRow;
                    }
                }

                //Set destination table and query based on value of subtype code for the related record
                if (ipRowNavaidSystem != null)
                {
                    int iSubTypeCodeNavaidSystem = (int)ipRowNavaidSystem.get_Value(iSubTypeNavaidSystemTable);
                    int iSubTypeCodeNavaidComponent = (int)ipRow.get_Value(iSubTypeNavaidComponentTable);
                    // Matching subtype codes target the component and differing ones target the
                    // system. For example, if the component's OID field is OBJECTID and its row is
                    // 57, the query becomes OBJECTID = 57.
                    if (iSubTypeCodeNavaidSystem == iSubTypeCodeNavaidComponent)
                    {
                        this.DestinationTable = ipUINavaidComponentTable;
                        // Selecting by OID makes the child PopulateData call return exactly this
                        // one record.
                        this.SQLQuery = String.Format("{0} = {1}", ipTable_NavaidComponent.OIDFieldName, ipRow.OID);
                    }
                    else
                    {
                        this.DestinationTable = ipUINavaidSystemTable;
                        this.SQLQuery = String.Format("{0} = {1}", ipTable_NavaidSystem.OIDFieldName, ipRowNavaidSystem.OID);
                    }
                }
            }
        }

    }
}
