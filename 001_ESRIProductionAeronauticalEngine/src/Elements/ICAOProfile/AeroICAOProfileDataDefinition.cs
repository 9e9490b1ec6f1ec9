/*
 * Builds a fixed in-memory schema of ten named table definitions when it is constructed, and
 * returns one definition by name on request. The ten tables are TerminalProcedure,
 * ProcLeg_NavSysAssoc, NavaidComponent, NavaidSystem, DesignatedPoint, ADHPThreshold, ADHP,
 * ProcedureLegPoint, ProcedureLeg and NavaidIndication. The constructor is the only place the
 * schema is set up: it gives each IAeroUIElementTable a name, a table type and its
 * AeroUIElementField columns, then stores all of them in one private list. GetTableDefinition only
 * reads that list, so the set of tables never changes after construction and callers receive the
 * stored objects themselves.
 */
using System.Collections.Generic;
using System.Linq;

using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    /// <summary>
    /// Each instance holds its own schema and nothing is static, so two instances return distinct
    /// table objects for the same name. Edits a caller makes to a returned table show up only in
    /// later lookups on the same instance.
    /// </summary>
    public class AeroICAOProfileDataDefinition
    {
        /// <summary>
        /// Owns every table definition built by the constructor, in the order they are added at its
        /// end. GetTableDefinition scans it front to back, and nothing else in the class adds to it
        /// or clears it.
        /// </summary>
        private List<IAeroUIElementTable> m_ipUITableList = new List<IAeroUIElementTable>();

        /// <summary>
        /// Each table is first built in a local variable with its name, table type and fields, and
        /// only at the end are all ten appended to the list. A table created here but left out of
        /// those Add calls could never be found by name.
        /// </summary>
        public AeroICAOProfileDataDefinition()
        {
            IAeroUIElementTable ipTerminalProcedureTable = new AeroUIElementTable();
            ipTerminalProcedureTable.Name = "TerminalProcedure";
            // TerminalProcedure, ProcLeg_NavSysAssoc and NavaidIndication are the three
            // definitions typed as plain tables; the other seven are typed as feature classes.
            ipTerminalProcedureTable.TableType = aeroUIElementTableType.aeroUIETTTable;

            // Every field call passes the same eight positional arguments: column name, two flags,
            // a string or number type, -1, null, a third flag and an optional list. GFID is the
            // only TerminalProcedure field whose first two flags are true; the rest of this table
            // passes false throughout.
            ipTerminalProcedureTable.AddField(new AeroUIElementField("GFID", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("CLIENTKEY_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("TRANSID_TXT", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("DESCRIPTION_TXT", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("DESIGNATOR_TXT", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("REMARKS_TXT", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("TRANSITIONLEVEL_UOM", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("TRANSITIONALT_UOM", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("ADHP_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("NAVAIDSYSTEM_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            // APPROACHCOURSE_VAL and the two transition *_VAL columns are this table's only
            // numeric fields, while the transition unit columns above are stored as strings.
            ipTerminalProcedureTable.AddField(new AeroUIElementField("APPROACHCOURSE_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("TRANSITIONLEVEL_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("TRANSITIONALT_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("OPRAUTHIDENT_TXT", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));


            // The variable name differs from the stored Name, and only the Name string
            // ProcLeg_NavSysAssoc is matched by GetTableDefinition. This is the one table of the
            // ten with no GFID column.
            IAeroUIElementTable ipProLeg_NavSysAssoc = new AeroUIElementTable();
            ipProLeg_NavSysAssoc.Name = "ProcLeg_NavSysAssoc";
            ipProLeg_NavSysAssoc.TableType = aeroUIElementTableType.aeroUIETTTable;

            ipProLeg_NavSysAssoc.AddField(new AeroUIElementField("PRIMARYNAVAIDSYSTEM_CODE", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProLeg_NavSysAssoc.AddField(new AeroUIElementField("PROCEDURELEG_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProLeg_NavSysAssoc.AddField(new AeroUIElementField("NAVAIDSYSTEM_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProLeg_NavSysAssoc.AddField(new AeroUIElementField("DISTANCE_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));

            // NavaidComponent and NavaidSystem get the same three columns with the same types:
            // SUBTYPE_CODE is numeric and the other two are strings. They differ only in table
            // name.
            IAeroUIElementTable ipNavaidComponentTable = new AeroUIElementTable();
            ipNavaidComponentTable.Name = "NavaidComponent";
            ipNavaidComponentTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;

            ipNavaidComponentTable.AddField(new AeroUIElementField("GFID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipNavaidComponentTable.AddField(new AeroUIElementField("IDENT_TXT", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipNavaidComponentTable.AddField(new AeroUIElementField("SUBTYPE_CODE", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));

            IAeroUIElementTable ipNavaidSystemTable = new AeroUIElementTable();
            ipNavaidSystemTable.Name = "NavaidSystem";
            ipNavaidSystemTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;

            ipNavaidSystemTable.AddField(new AeroUIElementField("GFID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipNavaidSystemTable.AddField(new AeroUIElementField("IDENT_TXT", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipNavaidSystemTable.AddField(new AeroUIElementField("SUBTYPE_CODE", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));

            // DesignatedPoint and ADHPThreshold each carry just a GFID plus one string identifier
            // column, IDENT_TXT and DESIGNATOR_TXT respectively.
            IAeroUIElementTable ipDesPtTable = new AeroUIElementTable();
            ipDesPtTable.Name = "DesignatedPoint";
            ipDesPtTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;

            ipDesPtTable.AddField(new AeroUIElementField("GFID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipDesPtTable.AddField(new AeroUIElementField("IDENT_TXT", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

            IAeroUIElementTable ipADHPThresholdTable = new AeroUIElementTable();
            ipADHPThresholdTable.Name = "ADHPThreshold";
            ipADHPThresholdTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;

            ipADHPThresholdTable.AddField(new AeroUIElementField("GFID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipADHPThresholdTable.AddField(new AeroUIElementField("DESIGNATOR_TXT", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

            // ADHP adds NAME_TXT and a numeric MAGNETICVARIATION_VAL to the GFID and IDENT_TXT
            // columns shared with the navaid tables.
            IAeroUIElementTable ipADHPTable = new AeroUIElementTable();
            ipADHPTable.Name = "ADHP";
            ipADHPTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;

            ipADHPTable.AddField(new AeroUIElementField("GFID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipADHPTable.AddField(new AeroUIElementField("IDENT_TXT", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipADHPTable.AddField(new AeroUIElementField("NAME_TXT", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipADHPTable.AddField(new AeroUIElementField("MAGNETICVARIATION_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));

            // No ProcedureLegPoint field sets any flag or passes a value list.
            // REFERENCEPOINTCLASS_CODE is its only numeric column, while ROLEFIX_CODE and
            // POSITION_CODE are kept as strings.
            IAeroUIElementTable ipProcedureLegPointTable = new AeroUIElementTable();
            ipProcedureLegPointTable.Name = "ProcedureLegPoint";
            ipProcedureLegPointTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;

            ipProcedureLegPointTable.AddField(new AeroUIElementField("GFID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegPointTable.AddField(new AeroUIElementField("TERMINALPROCEDURE_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegPointTable.AddField(new AeroUIElementField("PROCEDURELEG_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegPointTable.AddField(new AeroUIElementField("ROLEFIX_CODE", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegPointTable.AddField(new AeroUIElementField("REFERENCEPOINT_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegPointTable.AddField(new AeroUIElementField("REFERENCEPOINT_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegPointTable.AddField(new AeroUIElementField("ANGLEINDICATION_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegPointTable.AddField(new AeroUIElementField("DISTANCEINDICATION_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegPointTable.AddField(new AeroUIElementField("REFERENCEPOINTCLASS_CODE", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipProcedureLegPointTable.AddField(new AeroUIElementField("POSITION_CODE", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

            // NavaidIndication is built before ProcedureLeg but appended after it. Every table
            // name is distinct, so this order does not change what a lookup returns.
            IAeroUIElementTable ipNavaidIndicationTable = new AeroUIElementTable();
            ipNavaidIndicationTable.Name = "NavaidIndication";
            ipNavaidIndicationTable.TableType = aeroUIElementTableType.aeroUIETTTable;
            // DISTANCE_VAL and BEARING_VAL are numeric, while their unit, angle-type and direction
            // companions are separate string columns.
            ipNavaidIndicationTable.AddField(new AeroUIElementField("GFID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipNavaidIndicationTable.AddField(new AeroUIElementField("SUBTYPE_CODE", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipNavaidIndicationTable.AddField(new AeroUIElementField("DISTANCE_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipNavaidIndicationTable.AddField(new AeroUIElementField("DISTANCE_UOM", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipNavaidIndicationTable.AddField(new AeroUIElementField("BEARING_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipNavaidIndicationTable.AddField(new AeroUIElementField("BEARINGANGLE_TYPE", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipNavaidIndicationTable.AddField(new AeroUIElementField("INDICATIONDIRECTION_TYPE", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipNavaidIndicationTable.AddField(new AeroUIElementField("NAVAIDSYSTEM_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

            // ProcedureLeg has the most columns (24) and is the only table whose fields set the
            // third flag or pass a value list.
            IAeroUIElementTable ipProcedureLegTable = new AeroUIElementTable();
            ipProcedureLegTable.Name = "ProcedureLeg";
            ipProcedureLegTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;

            // GFID, TERMINALPROCEDURE_ID, TRANSITIONIDENT_TXT, TYPE_CODE and DESCRDISTVERT_CODE
            // pass true for all three flags.
            ipProcedureLegTable.AddField(new AeroUIElementField("GFID", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, true, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("TERMINALPROCEDURE_ID", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, true, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("NUMSEQ_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("TRANSITIONIDENT_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, true, null));
            // TYPE_CODE is the only field given a two-item list, "HF" and "TF". DESCRDISTVERT_CODE
            // below gets the one-item list "GI", and every other field in this class passes null
            // in that position.
            ipProcedureLegTable.AddField(new AeroUIElementField("TYPE_CODE", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, true, new List<string>() { "HF", "TF" }));
            ipProcedureLegTable.AddField(new AeroUIElementField("ROLEFIX_CODE", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("REFERENCEPOINT_ID", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("REFERENCEPOINTCLASS_CODE", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("DIST_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("COURSE_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("THRESHOLDCROSSINGHEIGHT_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("VERTICALANGLE_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("DIRTURN_CODE", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("DESCRDISTVERT_CODE", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, true, new List<string>() { "GI" }));
            // DISTVERTLOWER_UOM and DISTVERTLOWER_VAL set the first two flags but leave the third
            // false, the reverse of ARINCSEQUENCE_VAL further down.
            ipProcedureLegTable.AddField(new AeroUIElementField("DISTVERTLOWER_UOM", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("DISTVERTLOWER_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("DISTVERTUPPER_UOM", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("DISTVERTUPPER_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("ALTDISTVERTLOWER_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("ALTDISTLOWER_UOM", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("DISTVERTMIN_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("DISTVERTMIN_UOM", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
            // ARINCSEQUENCE_VAL is the one field with the first two flags false and the third flag
            // true.
            ipProcedureLegTable.AddField(new AeroUIElementField("ARINCSEQUENCE_VAL", false, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, true, null));
            ipProcedureLegTable.AddField(new AeroUIElementField("IDENT_TXT", false, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

            // This fixes the order GetTableDefinition scans. With ten distinct names the scan
            // matches at most one entry, so reordering these calls changes only how far a lookup
            // walks.
            m_ipUITableList.Add(ipTerminalProcedureTable);
            m_ipUITableList.Add(ipProLeg_NavSysAssoc);
            m_ipUITableList.Add(ipNavaidComponentTable);
            m_ipUITableList.Add(ipNavaidSystemTable);
            m_ipUITableList.Add(ipDesPtTable);
            m_ipUITableList.Add(ipADHPThresholdTable);
            m_ipUITableList.Add(ipADHPTable);
            m_ipUITableList.Add(ipProcedureLegPointTable);
            m_ipUITableList.Add(ipProcedureLegTable);
            m_ipUITableList.Add(ipNavaidIndicationTable);            
        }

        /// <summary>
        /// Scans the list linearly and returns the first table whose Name equals sTableName under
        /// ordinal, case-sensitive string equality, or null when none matches. For example,
        /// "ProcedureLeg" returns the 24-field feature class, while "procedureleg" or a null name
        /// returns null, so callers must check the result. The returned object is the one held in
        /// the list.
        /// </summary>
        public IAeroUIElementTable GetTableDefinition(string sTableName)
        {
            return m_ipUITableList.FirstOrDefault(o => o.Name == sTableName);
        }
    }
}
