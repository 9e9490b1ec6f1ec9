/*
 * Builds the Profile view data for a terminal procedure: the constructor describes nine tables and
 * the relationships that link them, passes both lists to ElementDataUtilities.PopulateData, and
 * then calls SelectData. SelectData marks chosen procedure legs with aeroEDSFull selection. The
 * legs are the first one whose reference point class reads as an ADHP threshold, and every leg
 * whose SourceLegType names a missed approach leg. AeroUIElementRelationShipPV does not have a
 * fixed destination table. It reads one leg's REFERENCEPOINTCLASS_CODE and picks the table that
 * REFERENCEPOINT_ID points into.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// Class used to query data for Profile view
    /// </summary>
    public class AeroElementDataPV : IAeroElementDataConverter
    {
        /// <summary>
        /// The list of data built by this class
        /// </summary>
        public List<AeroElementData> ElementData { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AeroElementDataPV"/> class.
        /// </summary>
        /// <param name="ipWorkspace">The ip workspace.</param>
        /// <param name="sQuery">The s query.</param>
        public AeroElementDataPV(IWorkspace ipWorkspace, string sQuery)
        {

            #region TerminalProcedure

            // TerminalProcedure is the root record. Its ADHP_ID and NAVAIDSYSTEM_ID are joined to
            // ADHP and NavaidSystem below. Its GFID is the key that procedure legs and missed
            // approach rows point back to.
            IAeroUIElementTable oTerminalProcedureTable = new AeroUIElementTable();
            oTerminalProcedureTable.Name = "TerminalProcedure";
            oTerminalProcedureTable.TableType = aeroUIElementTableType.aeroUIETTTable;
            oTerminalProcedureTable.AddField(new AeroUIElementField("GFID", true, false));
            oTerminalProcedureTable.AddField(new AeroUIElementField("ADHP_ID", true, false));
            oTerminalProcedureTable.AddField(new AeroUIElementField("NAVAIDSYSTEM_ID", true, false));
            oTerminalProcedureTable.AddField(new AeroUIElementField("APPROACHCOURSE_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oTerminalProcedureTable.AddField(new AeroUIElementField("TRANSITIONLEVEL_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oTerminalProcedureTable.AddField(new AeroUIElementField("TRANSITIONALT_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oTerminalProcedureTable.AddField(new AeroUIElementField("OPRAUTHIDENT_TXT", isEditable: true));
            #endregion

            #region ProcLeg_NavSysAssoc

            // ProcLeg_NavSysAssoc links a procedure leg, through PROCEDURELEG_ID, to a navaid
            // system, through NAVAIDSYSTEM_ID. It is the middle table of a two-step chain from
            // ProcedureLeg to NavaidSystem.
            IAeroUIElementTable oProcLeg_NavSysAssocTable = new AeroUIElementTable();
            oProcLeg_NavSysAssocTable.Name = "ProcLeg_NavSysAssoc";
            oProcLeg_NavSysAssocTable.TableType = aeroUIElementTableType.aeroUIETTTable;
            oProcLeg_NavSysAssocTable.AddField(new AeroUIElementField("PRIMARYNAVAIDSYSTEM_CODE", true, false));
            oProcLeg_NavSysAssocTable.AddField(new AeroUIElementField("PROCEDURELEG_ID", true, false));
            oProcLeg_NavSysAssocTable.AddField(new AeroUIElementField("NAVAIDSYSTEM_ID", true, false));
            oProcLeg_NavSysAssocTable.AddField(new AeroUIElementField("DISTANCE_VAL", false, true, aeroUIElementFieldType.aeroUIEFTNumber));
            #endregion

            #region NavaidComponent

            // NavaidComponent, NavaidSystem, DesignatedPoint, ADHPThreshold and ADHP are the five
            // tables that AeroUIElementRelationShipPV can choose as a destination. Each one
            // declares GFID, which that relationship matches against a leg's REFERENCEPOINT_ID.
            // Their Name values must match the names in its switch, ignoring case.
            IAeroUIElementTable oNavaidComponentTable = new AeroUIElementTable();
            oNavaidComponentTable.Name = "NavaidComponent";
            oNavaidComponentTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            oNavaidComponentTable.AddField(new AeroUIElementField("GFID", true, false));
            oNavaidComponentTable.AddField(new AeroUIElementField("IDENT_TXT", isEditable: true));
            oNavaidComponentTable.AddField(new AeroUIElementField("SUBTYPE_CODE", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            #endregion

            #region NavaidSystem

            IAeroUIElementTable oNavaidSystemTable = new AeroUIElementTable();
            oNavaidSystemTable.Name = "NavaidSystem";
            oNavaidSystemTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            oNavaidSystemTable.AddField(new AeroUIElementField("GFID", true, false));
            oNavaidSystemTable.AddField(new AeroUIElementField("IDENT_TXT", isEditable: true));
            oNavaidSystemTable.AddField(new AeroUIElementField("SUBTYPE_CODE", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            #endregion

            #region DesignatedPoint

            IAeroUIElementTable oDesignatedPointTable = new AeroUIElementTable();
            oDesignatedPointTable.Name = "DesignatedPoint";
            oDesignatedPointTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            oDesignatedPointTable.AddField(new AeroUIElementField("GFID", true, false));
            oDesignatedPointTable.AddField(new AeroUIElementField("IDENT_TXT", isEditable: true));
            #endregion

            #region ADHPThreshold

            IAeroUIElementTable oADHPThresholdTable = new AeroUIElementTable();
            oADHPThresholdTable.Name = "ADHPThreshold";
            oADHPThresholdTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            oADHPThresholdTable.AddField(new AeroUIElementField("GFID", true, false));
            oADHPThresholdTable.AddField(new AeroUIElementField("DESIGNATOR_TXT", isEditable: true));
            #endregion

            #region ADHP

            IAeroUIElementTable oADHPTable = new AeroUIElementTable();
            oADHPTable.Name = "ADHP";
            oADHPTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            oADHPTable.AddField(new AeroUIElementField("GFID", true, false));
            oADHPTable.AddField(new AeroUIElementField("IDENT_TXT", isEditable: true));
            oADHPTable.AddField(new AeroUIElementField("NAME_TXT", false, true));
            oADHPTable.AddField(new AeroUIElementField("MAGNETICVARIATION_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            #endregion

            #region MissedApproachProc_C

            // Missed approach rows carry no GFID here. They are reached only through PROCEDURE_ID,
            // which is joined to the procedure's GFID.
            IAeroUIElementTable oMissedApproachTable = new AeroUIElementTable();
            oMissedApproachTable.Name = "MissedApproachProc_C";
            oMissedApproachTable.TableType = aeroUIElementTableType.aeroUIETTTable;
            oMissedApproachTable.AddField(new AeroUIElementField("PROCEDURE_ID", true, false));
            oMissedApproachTable.AddField(new AeroUIElementField("TOPLABEL_TXT", isEditable: true));
            oMissedApproachTable.AddField(new AeroUIElementField("BOTTOMLABEL_TXT", isEditable: true));
            oMissedApproachTable.AddField(new AeroUIElementField("NUMSEQ_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oMissedApproachTable.AddField(new AeroUIElementField("MAPROCEDURE_CODE", isEditable: true));
            #endregion

            #region ProcedureLegPoint

            IAeroUIElementTable oProcedureLegPointTable = new AeroUIElementTable();
            oProcedureLegPointTable.Name = "ProcedureLegPoint";
            oProcedureLegPointTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            oProcedureLegPointTable.AddField(new AeroUIElementField("GFID", true, false));
            oProcedureLegPointTable.AddField(new AeroUIElementField("TERMINALPROCEDURE_ID", true, false));
            oProcedureLegPointTable.AddField(new AeroUIElementField("NUMSEQ_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegPointTable.AddField(new AeroUIElementField("TRANSITIONIDENT_TXT", isEditable: true, principalValue: "ALL"));
            oProcedureLegPointTable.AddField(new AeroUIElementField("TYPE_CODE", isEditable: true));
            oProcedureLegPointTable.AddField(new AeroUIElementField("COURSE_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegPointTable.AddField(new AeroUIElementField("DIRTURN_CODE", isEditable: true));
            oProcedureLegPointTable.AddField(new AeroUIElementField("DESCRDISTVERT_CODE", isEditable: true));
            oProcedureLegPointTable.AddField(new AeroUIElementField("ROLEFIX_CODE", isEditable: true));
            oProcedureLegPointTable.AddField(new AeroUIElementField("REFERENCEPOINT_ID", isEditable: true));
            oProcedureLegPointTable.AddField(new AeroUIElementField("REFERENCEPOINTCLASS_CODE", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegPointTable.AddField(new AeroUIElementField("DISTVERTLOWER_UOM", isEditable: true));
            oProcedureLegPointTable.AddField(new AeroUIElementField("DISTVERTLOWER_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegPointTable.AddField(new AeroUIElementField("DISTVERTUPPER_UOM", isEditable: true));
            oProcedureLegPointTable.AddField(new AeroUIElementField("DISTVERTUPPER_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegPointTable.AddField(new AeroUIElementField("DISTVERTMIN_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            #endregion

            #region ProcedureLeg

            // ProcedureLeg holds the fields that the later code reads. REFERENCEPOINT_ID and
            // REFERENCEPOINTCLASS_CODE drive AeroUIElementRelationShipPV, and
            // REFERENCEPOINTCLASS_CODE and SourceLegType are tested in SelectData. Renaming any of
            // them here breaks those lookups.
            IAeroUIElementTable oProcedureLegTable = new AeroUIElementTable();
            oProcedureLegTable.Name = "ProcedureLeg";
            oProcedureLegTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            oProcedureLegTable.AddField(new AeroUIElementField("GFID", true, false));
            oProcedureLegTable.AddField(new AeroUIElementField("TERMINALPROCEDURE_ID", true, false));
            oProcedureLegTable.AddField(new AeroUIElementField("NUMSEQ_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegTable.AddField(new AeroUIElementField("TRANSITIONIDENT_TXT", isEditable: true, principalValue: "ALL"));
            oProcedureLegTable.AddField(new AeroUIElementField("TYPE_CODE", isEditable: true, isRequired: true));
            oProcedureLegTable.AddField(new AeroUIElementField("ROLEFIX_CODE", isEditable: true));
            oProcedureLegTable.AddField(new AeroUIElementField("REFERENCEPOINT_ID", isEditable: true));
            oProcedureLegTable.AddField(new AeroUIElementField("REFERENCEPOINTCLASS_CODE", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegTable.AddField(new AeroUIElementField("DIST_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegTable.AddField(new AeroUIElementField("COURSE_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegTable.AddField(new AeroUIElementField("THRESHOLDCROSSINGHEIGHT_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegTable.AddField(new AeroUIElementField("VERTICALANGLE_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegTable.AddField(new AeroUIElementField("DIRTURN_CODE", isEditable: true));
            oProcedureLegTable.AddField(new AeroUIElementField("DESCRDISTVERT_CODE", isEditable: true));
            oProcedureLegTable.AddField(new AeroUIElementField("DISTVERTLOWER_UOM", isEditable: true));
            oProcedureLegTable.AddField(new AeroUIElementField("DISTVERTLOWER_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegTable.AddField(new AeroUIElementField("DISTVERTUPPER_UOM", isEditable: true));
            oProcedureLegTable.AddField(new AeroUIElementField("DISTVERTUPPER_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegTable.AddField(new AeroUIElementField("DISTVERTMIN_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            oProcedureLegTable.AddField(new AeroUIElementField("ARINCSEQUENCE_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber, isRequired : true));
            oProcedureLegTable.AddField(new AeroUIElementField("SourceLegType", isEditable: true));
            #endregion

            #region Relationships

            // Each relationship names the source table, the destination table, the field on the
            // source side and the field on the destination side. For example,
            // TerminalProcedure.ADHP_ID is matched to ADHP.GFID.
            IAeroUIElementRelationShip oTerminalProcedureADHPRelationship = new AeroUIElementRelationShip(oTerminalProcedureTable, oADHPTable, "ADHP_ID", "GFID");
            IAeroUIElementRelationShip oTerminalProcedureNavSystemRelationship = new AeroUIElementRelationShip(oTerminalProcedureTable, oNavaidSystemTable, "NAVAIDSYSTEM_ID", "GFID");
            // This one runs the other way: the procedure's own GFID is matched to
            // TERMINALPROCEDURE_ID on each leg, so one procedure relates to many legs.
            IAeroUIElementRelationShip oTerminalProcedureProcLegRelationship = new AeroUIElementRelationShip(oTerminalProcedureTable, oProcedureLegTable, "GFID", "TERMINALPROCEDURE_ID");
            // The ORDER BY clause groups legs by transition ident and then by sequence number. For
            // example, two legs of transition "A" come out with NUMSEQ_VAL 1 before 2, and both
            // come before any leg of transition "B".
            oTerminalProcedureProcLegRelationship.PostFixClause = "ORDER BY TRANSITIONIDENT_TXT,NUMSEQ_VAL";
            IAeroUIElementRelationShip oTerminalProcedureMPRelationship = new AeroUIElementRelationShip(oTerminalProcedureTable, oMissedApproachTable, "GFID", "PROCEDURE_ID");
            oTerminalProcedureMPRelationship.PostFixClause = "ORDER BY NUMSEQ_VAL";
            // Only the source table is given here. The destination table and both join fields are
            // set later, in Initialize, from each leg's REFERENCEPOINTCLASS_CODE.
            IAeroUIElementRelationShip oProcedureMPLegPointRelationship = new AeroUIElementRelationShipPV(oProcedureLegTable);
            // The fifth argument restricts the association rows to those whose
            // PrimaryNavaidSystem_Code equals 1, so a leg only reaches its primary navaid system
            // through this path.
            IAeroUIElementRelationShip oProcLegNavSysAssocRelationship = new AeroUIElementRelationShip(oProcedureLegTable, oProcLeg_NavSysAssocTable, "GFID", "PROCEDURELEG_ID", "PrimaryNavaidSystem_Code = 1");

            // This second step of the chain joins the association row's NAVAIDSYSTEM_ID to
            // NavaidSystem.GFID. Together with the previous relationship, it links ProcedureLeg to
            // NavaidSystem.
            IAeroUIElementRelationShip oProcLedNavSysAssocNavSysRelationship = new AeroUIElementRelationShip(oProcLeg_NavSysAssocTable, oNavaidSystemTable, "NAVAIDSYSTEM_ID", "GFID");

            #endregion

            #region Build

            // Every destination name that AeroUIElementRelationShipPV can pick (ADHP,
            // ADHPThreshold, DesignatedPoint, NavaidComponent, NavaidSystem) is in this list. A
            // table named by a relationship but left out of this list would not be among the
            // tables passed on.
            List<IAeroUIElementTable> oTables = new List<IAeroUIElementTable>();
            oTables.Add(oTerminalProcedureTable);
            oTables.Add(oNavaidComponentTable);
            oTables.Add(oDesignatedPointTable);
            oTables.Add(oADHPThresholdTable);
            oTables.Add(oADHPTable);
            oTables.Add(oNavaidSystemTable);
            oTables.Add(oProcedureLegTable);
            oTables.Add(oMissedApproachTable);
            oTables.Add(oProcLeg_NavSysAssocTable);

            List<IAeroUIElementRelationShip> oRelationships = new List<IAeroUIElementRelationShip>();
            oRelationships.Add(oTerminalProcedureADHPRelationship);
            oRelationships.Add(oTerminalProcedureNavSystemRelationship);
            oRelationships.Add(oTerminalProcedureProcLegRelationship);
            oRelationships.Add(oTerminalProcedureMPRelationship);
            oRelationships.Add(oProcedureMPLegPointRelationship);
            oRelationships.Add(oProcLegNavSysAssocRelationship);
            oRelationships.Add(oProcLedNavSysAssocNavSysRelationship);

            // PopulateData receives "TerminalProcedure" as the root table name and sQuery as the
            // filter for it. Its result replaces ElementData, which SelectData then reads.
            ElementData = ElementDataUtilities.PopulateData(ipWorkspace, "TerminalProcedure", sQuery, oTables, oRelationships, null);

            // SelectData has to run after PopulateData, because it reads the related records that
            // PopulateData produced.
            SelectData();
            #endregion
        }

        /// <summary>
        /// Selects the data based on certain conditions. For example if it is a runway, we want to display the geometry for it
        /// </summary>
        private void SelectData()
        {

            // Only the first root record is examined. If the query returned no procedure,
            // ElementData is empty, FirstOrDefault gives null, and nothing is selected.
            var oTerminaProcData = ElementData.FirstOrDefault();
            if (oTerminaProcData != null)
            {

                // Both sides are lower-cased, so the comparison ignores case. Only records
                // directly in the first procedure's RelatedData are searched.
                var oProcLegData = oTerminaProcData.RelatedData.Where(o => o.FeatureClassName.ToLower() == "ProcedureLeg".ToLower()).ToList();
                if (oProcLegData.Count > 0)
                {
                    //ADHPThreshold ID for Runway type leg
                    AeroElementData oADHPThresholdData = oProcLegData.FirstOrDefault(o => string.IsNullOrEmpty(o.GetFieldData("REFERENCEPOINTCLASS_CODE").Error) && o.GetFieldData("REFERENCEPOINTCLASS_CODE").ToString().ToLower().Contains("ADHPThreshold".ToLower()));
                    // FirstOrDefault stops at the first match, so if several legs refer to a
                    // threshold, only the earliest in RelatedData order is selected. A field whose
                    // Error is set is skipped rather than read.
                    if (oADHPThresholdData != null)
                    {
                        // A selection of aeroEDSFull is how this method marks a record. Records
                        // that are not matched keep whatever Selection PopulateData gave them.
                        oADHPThresholdData.Selection = aeroElementDataSelection.aeroEDSFull;
                    }

                    //For all the procedure legs, we need to also grab the missed approach leg data.
                    foreach (AeroElementData oProcLeg in oProcLegData.Where(o => string.IsNullOrEmpty(o.GetFieldData("SourceLegType").Error) && o.GetFieldData("SourceLegType").ToString().ToLower().Contains("missedapproachleg")))
                    {
                        // Unlike the threshold case, every leg that matches is marked. The test is
                        // a substring check on the lower-cased SourceLegType text, and a field
                        // whose Error is set is skipped.
                        oProcLeg.Selection = aeroElementDataSelection.aeroEDSFull;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Overriding this class to do additional checking for some feature classes
    /// </summary>
    public class AeroUIElementRelationShipPV : AeroUIElementRelationShip
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AeroUIElementRelationShip"/> class.
        /// </summary>
        /// <param name="ipSourceTable">The ip source table.</param>
        public AeroUIElementRelationShipPV(IAeroUIElementTable ipSourceTable)
            : base()
        {
            // Only SourceTable is set here. DestinationTable, SourceField and DestinationField
            // stay unset until Initialize has seen a source record.
            SourceTable = ipSourceTable;
        }

        /// <summary>
        /// Query a value in one field and relates to another feature class. 
        /// This is essentially means the field is managed by a domain.
        /// </summary>
        /// <param name="oSourceData">The o source data.</param>
        /// <param name="ipTables">The ip tables.</param>
        /// <param name="ipWorkspace">The ip workspace.</param>
        public override void Initialize(AeroElementData oSourceData, List<IAeroUIElementTable> ipTables, IWorkspace ipWorkspace)
        {
            // Initialize receives a single source record, so the destination is worked out from
            // that record's own REFERENCEPOINTCLASS_CODE. This is why the same relationship can
            // reach a different table for each leg.
            AeroFieldData oReferencePointClass = oSourceData.GetFieldData("REFERENCEPOINTCLASS_CODE");

            //If reference point class is null, then ignore it, not enough data.
            if (oReferencePointClass.FieldValue == null || oReferencePointClass.FieldValue == System.DBNull.Value)
            {
                // DestinationTable is cleared before returning, so a value set for an earlier
                // record does not carry over to one that has no code.
                DestinationTable = null;
                return;
            }
            // The value is converted to an integer. Codes 0 through 4 map to a table; any other
            // number leaves the name empty, and the relationship then has no destination, as for
            // a null code.
            int iReferencePointClass = Convert.ToInt32(oReferencePointClass.FieldValue);

            // The empty string is the "no match" marker that the check after the switch tests for.
            string sDestinationTableName = "";
            //set the destination table name if it matches one that can be related back to.
            switch (iReferencePointClass)
            {
                // For example, a leg with code 2 gets "DesignatedPoint", and its REFERENCEPOINT_ID
                // is then matched against DesignatedPoint.GFID. A code of 7 leaves the name empty.
                case 0://AirportHeliport
                    sDestinationTableName = "ADHP";
                    break;
                case 1://ADHPThreshold
                    sDestinationTableName = "ADHPThreshold";
                    break;
                case 2://DesignatedPoint
                    sDestinationTableName = "DesignatedPoint";
                    break;
                case 3://NavaidComponent
                    sDestinationTableName = "NavaidComponent";
                    break;
                case 4://NavaidSystem
                    sDestinationTableName = "NavaidSystem";
                    break;
            }


            if (!string.IsNullOrEmpty(sDestinationTableName))
            {
                // The table is found by a name comparison that ignores case. This relies on
                // ipTables holding a table with that name, because the next lines call GetField on
                // the result.
                DestinationTable = ipTables.FirstOrDefault(o => o.Name.ToLower() == sDestinationTableName.ToLower());
                // The join always runs from the leg's REFERENCEPOINT_ID to GFID, whichever table
                // was chosen, so all five destination tables must declare GFID.
                SourceField = SourceTable.GetField("REFERENCEPOINT_ID");
                DestinationField = DestinationTable.GetField("GFID");

                // SetupQuery is called only once both tables and both fields are set for this
                // record.
                SetupQuery(oSourceData);
            }
            else
            {
                // As in the null-code case, DestinationTable is cleared, so a leg with an
                // unrecognised code gets no destination.
                DestinationTable = null;
            }
        }
    }
}
