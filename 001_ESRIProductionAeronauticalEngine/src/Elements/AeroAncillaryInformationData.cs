/*
 * Loads the terminal procedures that match a query, along with their airport, runway threshold,
 * surface area and navaid records, as a tree of AeroElementData. It then marks one subtype of
 * navaid component as selected. The constructor first describes the tables and the keys that join
 * them. It passes them to ElementDataUtilities.PopulateData, then finds every NavaidComponent in
 * the result. It picks the first subtype in the configured NavaidComponentOrder that is present,
 * sets each node's selection to full or none, and rolls those flags up to the parents as full,
 * none or partial.
 */
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Interfaces;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// All work happens in the constructor, so ElementData already carries its final selection
    /// flags when construction returns.
    /// </summary>
    public class AeroAncillaryInformationData : IAeroElementDataConverter
    {
        /// <summary>
        /// Set once in the constructor, where it supplies the preferred ordering of navaid
        /// component subtypes.
        /// </summary>
        private IAeroAncillaryInformationSettings m_ipAeroAncillaryInformationSettings;
        private readonly List<string> ipSubtypeOrderList = new List<string>()
        {
            "7",
            "8",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "0",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
        };

        /// <summary>
        /// ipAeroPreference must implement IAeroAncillaryInformationSettings. If it does not, the
        /// as-cast leaves the settings field null and reading NavaidComponentOrder further down
        /// throws a NullReferenceException.
        /// </summary>
        public AeroAncillaryInformationData(IWorkspace ipWorkspace, string sQuery, IAeroPreference ipAeroPreference)
        {
            m_ipAeroAncillaryInformationSettings = ipAeroPreference as IAeroAncillaryInformationSettings;
            // Each table below lists the GFID key plus the foreign keys and values that are read
            // from that table; TableType separates plain tables from feature classes.
            IAeroUIElementTable ipTerminalProcedureTable = new AeroUIElementTable();
            ipTerminalProcedureTable.Name = "TerminalProcedure";
            ipTerminalProcedureTable.TableType = aeroUIElementTableType.aeroUIETTTable;
            ipTerminalProcedureTable.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("ADHP_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("NAVAIDSYSTEM_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("DESIGNATOR_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipTerminalProcedureTable.AddField(new AeroUIElementField("APPROACHCOURSE_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null));

            IAeroUIElementTable ipADHPThreshold = new AeroUIElementTable();
            ipADHPThreshold.Name = "ADHPThresholdProcedure";
            ipADHPThreshold.TableType = aeroUIElementTableType.aeroUIETTTable;
            ipADHPThreshold.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipADHPThreshold.AddField(new AeroUIElementField("TERMINALPROCEDURE_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipADHPThreshold.AddField(new AeroUIElementField("ADHPTHRESHOLD_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));

            IAeroUIElementTable ipADHPThresholdElement = new AeroUIElementTable();
            ipADHPThresholdElement.Name = "ADHPThreshold";
            ipADHPThresholdElement.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            ipADHPThresholdElement.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipADHPThresholdElement.AddField(new AeroUIElementField("ADHPSURFACEAREA_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipADHPThresholdElement.AddField(new AeroUIElementField("TDZELEV_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null));

            IAeroUIElementTable ipADHPSurfaceArea = new AeroUIElementTable();
            ipADHPSurfaceArea.Name = "ADHPSurfaceArea";
            ipADHPSurfaceArea.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            ipADHPSurfaceArea.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipADHPSurfaceArea.AddField(new AeroUIElementField("LENGTH_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null));

            IAeroUIElementTable ipNavaidAssociationTable = new AeroUIElementTable();
            ipNavaidAssociationTable.Name = "NavaidAssociation";
            ipNavaidAssociationTable.TableType = aeroUIElementTableType.aeroUIETTTable;
            ipNavaidAssociationTable.AddField(new AeroUIElementField("NAVAIDSYSTEM_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipNavaidAssociationTable.AddField(new AeroUIElementField("NAVAIDCOMPONENT_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));

            IAeroUIElementTable ipNavaidComponentTable = new AeroUIElementTable();
            ipNavaidComponentTable.Name = "NavaidComponent";
            ipNavaidComponentTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            ipNavaidComponentTable.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipNavaidComponentTable.AddField(new AeroUIElementField("IDENT_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipNavaidComponentTable.AddField(new AeroUIElementField("FREQUENCY_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null));
            ipNavaidComponentTable.AddField(new AeroUIElementField("SUBTYPE_CODE", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null));
            ipNavaidComponentTable.AddField(new AeroUIElementField("CHANNEL_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipNavaidComponentTable.AddField(new AeroUIElementField("VOICE_CODE", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null));

            IAeroUIElementTable ipNavaidSystemTable = new AeroUIElementTable();
            ipNavaidSystemTable.Name = "NavaidSystem";
            ipNavaidSystemTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            ipNavaidSystemTable.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipNavaidSystemTable.AddField(new AeroUIElementField("IDENT_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipNavaidSystemTable.AddField(new AeroUIElementField("SUBTYPE_CODE", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null));

            IAeroUIElementTable ipADHPTable = new AeroUIElementTable();
            ipADHPTable.Name = "ADHP";
            ipADHPTable.TableType = aeroUIElementTableType.aeroUIETTFeatureClass;
            ipADHPTable.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipADHPTable.AddField(new AeroUIElementField("IDENT_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipADHPTable.AddField(new AeroUIElementField("NAME_TXT", false, true, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipADHPTable.AddField(new AeroUIElementField("SERVICINGCITY_TXT", false, true, aeroUIElementFieldType.aeroUIEFTString, -1, null));
            ipADHPTable.AddField(new AeroUIElementField("ELEV_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null));

            // Each relationship takes the source table, the target table, the source field and the
            // target field. For example, TerminalProcedure.GFID joins
            // ADHPThresholdProcedure.TERMINALPROCEDURE_ID. Together they form three branches from
            // TerminalProcedure: threshold to surface area, ADHP, and NavaidSystem to association
            // to component.
            IAeroUIElementRelationShip ipTerminalProcedureToADHPThreshold = new AeroUIElementRelationShip(ipTerminalProcedureTable, ipADHPThreshold, "GFID", "TERMINALPROCEDURE_ID", (string)null);
            IAeroUIElementRelationShip ipADHPThresholdToADHPThresholdElement = new AeroUIElementRelationShip(ipADHPThreshold, ipADHPThresholdElement, "ADHPTHRESHOLD_ID", "GFID", (string)null);
            IAeroUIElementRelationShip ipADHPThresholdElementToADHPSurface = new AeroUIElementRelationShip(ipADHPThresholdElement, ipADHPSurfaceArea, "ADHPSURFACEAREA_ID", "GFID", (string)null);
            IAeroUIElementRelationShip ipTerminalProcedureToADHPTAble = new AeroUIElementRelationShip(ipTerminalProcedureTable, ipADHPTable, "ADHP_ID", "GFID", (string)null);
            IAeroUIElementRelationShip ipTerminalProcedureToNavaidSystem = new AeroUIElementRelationShip(ipTerminalProcedureTable, ipNavaidSystemTable, "NAVAIDSYSTEM_ID", "GFID", (string)null);
            IAeroUIElementRelationShip ipNavaidSystemToNavaidAssociation = new AeroUIElementRelationShip(ipNavaidSystemTable, ipNavaidAssociationTable, "GFID", "NAVAIDSYSTEM_ID", (string)null);
            IAeroUIElementRelationShip ipNavaidAssociationToNavaidComponent = new AeroUIElementRelationShip(ipNavaidAssociationTable, ipNavaidComponentTable, "NAVAIDCOMPONENT_ID", "GFID", (string)null);

            List<IAeroUIElementTable> ipTableList = new List<IAeroUIElementTable>();
            ipTableList.Add(ipTerminalProcedureTable);
            ipTableList.Add(ipADHPThreshold);
            ipTableList.Add(ipADHPThresholdElement);
            ipTableList.Add(ipADHPSurfaceArea);
            ipTableList.Add(ipNavaidAssociationTable);
            ipTableList.Add(ipNavaidComponentTable);
            ipTableList.Add(ipNavaidSystemTable);
            ipTableList.Add(ipADHPTable);

            List<IAeroUIElementRelationShip> ipRelationshipList = new List<IAeroUIElementRelationShip>();
            ipRelationshipList.Add(ipTerminalProcedureToADHPThreshold);
            ipRelationshipList.Add(ipADHPThresholdToADHPThresholdElement);
            ipRelationshipList.Add(ipADHPThresholdElementToADHPSurface);
            ipRelationshipList.Add(ipTerminalProcedureToADHPTAble);
            ipRelationshipList.Add(ipTerminalProcedureToNavaidSystem);
            ipRelationshipList.Add(ipNavaidSystemToNavaidAssociation);
            ipRelationshipList.Add(ipNavaidAssociationToNavaidComponent);

            // TerminalProcedure is the root class, and sQuery filters its rows; the related
            // records hang under each result through RelatedData.
            this.ElementData = ElementDataUtilities.PopulateData(ipWorkspace, "TerminalProcedure", sQuery, ipTableList, ipRelationshipList, null);
            // Collects NavaidComponent nodes at any depth of the tree, so components from every
            // procedure in the result are compared together below.
            List<AeroElementData> ipNavaidDataComponents = this.GetFeatureClassData(this.ElementData, "NavaidComponent");
            // Subtype codes are compared as strings, so both the configured codes and the field
            // values go through ToString.
            List<string> ipSubtypeList = m_ipAeroAncillaryInformationSettings.NavaidComponentOrder.Select(o => o.SubTypeCode.ToString()).ToList();

            string sSelectedSubtypeValue = "";
            // Picks the first configured subtype that any loaded component has. With an order of
            // 3, 7 and components of subtypes 7 and 9, 3 matches nothing, so "7" is chosen.
            foreach (string strSubtypeValue in ipSubtypeList)
            {
                AeroElementData item = ipNavaidDataComponents.Where(o => o.GetFieldData("SUBTYPE_CODE").UpdatedValue.ToString() == strSubtypeValue).FirstOrDefault();
                if (item != null)
                {
                    sSelectedSubtypeValue = strSubtypeValue;
                    break;
                }
            }
            // When no configured subtype is present, the first component's own subtype is used
            // instead. With no components at all, the value stays empty.
            if (string.IsNullOrEmpty(sSelectedSubtypeValue))
            {
                AeroElementData item = ipNavaidDataComponents.FirstOrDefault();
                if (item != null)
                {
                    sSelectedSubtypeValue = item.GetFieldData("SUBTYPE_CODE").UpdatedValue.ToString();
                }
            }

            // This pass sets every non-navaid branch, and every NavaidComponent under it, to full,
            // so it cannot deselect anything by itself.
            this.UpdateElementData(this.ElementData, sSelectedSubtypeValue);

            // Clears the extra full marks from the earlier pass. Components of the chosen subtype,
            // with their subtrees, become full; all others become none. In the example, subtype 7
            // is full and subtype 9 is none.
            foreach (AeroElementData item in ipNavaidDataComponents)
            {
                string val = item.GetFieldData("SUBTYPE_CODE").UpdatedValue.ToString();
                if (val == sSelectedSubtypeValue)
                {
                    item.Selection = aeroElementDataSelection.aeroEDSFull;
                    this.SetSelectionForRelatedData(item, aeroElementDataSelection.aeroEDSFull);
                }
                else
                {
                    item.Selection = aeroElementDataSelection.aeroEDSNone;
                    this.SetSelectionForRelatedData(item, aeroElementDataSelection.aeroEDSNone);
                }
            }
            // Runs last so that each top-level node and its inner nodes take their state from the
            // leaf flags set above.
            foreach (AeroElementData item in this.ElementData)
            {
                item.Selection = this.GetSelection(item);
            }
        }

        /// <summary>
        /// The populated tree with its final selection flags. It is assigned only inside the
        /// constructor.
        /// </summary>
        public List<AeroElementData> ElementData { get; private set; }

        /// <summary>
        /// Walks the tree recursively. NavaidComponent nodes are marked full only when their
        /// subtype matches. Other navaid-prefixed classes, such as NavaidSystem and
        /// NavaidAssociation, are not marked themselves; the walk descends into their children.
        /// Class names are compared without regard to case.
        /// </summary>
        private void UpdateElementData(List<AeroElementData> oAllData, string sSelectedSubtypeValue)
        {
            foreach (AeroElementData item in oAllData)
            {
                if (item.FeatureClassName.ToLower() == "NavaidComponent".ToLower())
                {
                    string val = item.GetFieldData("SUBTYPE_CODE").UpdatedValue.ToString();
                    if (val == sSelectedSubtypeValue)
                    {
                        item.Selection = aeroElementDataSelection.aeroEDSFull;
                        this.SetSelectionForRelatedData(item, aeroElementDataSelection.aeroEDSFull);
                    }
                }
                else if (!item.FeatureClassName.ToLower().StartsWith("navaid"))
                {
                    // Any class not prefixed with navaid takes its whole subtree with it,
                    // including navaid nodes below it.
                    item.Selection = aeroElementDataSelection.aeroEDSFull;
                    this.SetSelectionForRelatedData(item, aeroElementDataSelection.aeroEDSFull);
                }
                else
                {
                    // An empty sSelectedSubtypeValue matches no component here, so nothing under a
                    // navaid node is marked.
                    UpdateElementData(item.RelatedData, sSelectedSubtypeValue);
                }
            }
        }

        /// <summary>
        /// Depth-first search that compares names without regard to case. Once a node matches, its
        /// own RelatedData is not searched, so a node of the same class nested below a match is not
        /// returned.
        /// </summary>
        private List<AeroElementData> GetFeatureClassData(List<AeroElementData> oAllData, string sFeatureClassName)
        {
            List<AeroElementData> oData = new List<AeroElementData>();
            foreach (AeroElementData item in oAllData)
            {
                if (item.FeatureClassName.ToLower() == sFeatureClassName.ToLower())
                {
                    oData.Add(item);
                }
                else
                {
                    oData.AddRange(this.GetFeatureClassData(item.RelatedData, sFeatureClassName));
                }
            }
            return oData;
        }

        /// <summary>
        /// Rolls selection up the tree, leaves first. A leaf keeps its own Selection. A node with
        /// children is full when every child is full, none when every child is none, and partial
        /// otherwise; for example, one full child and one none child give partial. Inner children
        /// are updated in place, and the caller assigns the value returned for the node passed in.
        /// </summary>
        private aeroElementDataSelection GetSelection(AeroElementData oAllData)
        {
            if (oAllData.RelatedData.Count > 0)
            {
                foreach (AeroElementData o in oAllData.RelatedData)
                {
                    if (o.RelatedData.Count > 0)
                    {
                        o.Selection = GetSelection(o);
                    }
                }
                var NoneCount = oAllData.RelatedData.Where(o => o.Selection == aeroElementDataSelection.aeroEDSNone).Count();
                var AllCount = oAllData.RelatedData.Where(o => o.Selection == aeroElementDataSelection.aeroEDSFull).Count();
                if (AllCount == oAllData.RelatedData.Count())
                {
                    return aeroElementDataSelection.aeroEDSFull;
                }
                else if (NoneCount == oAllData.RelatedData.Count())
                {
                    return aeroElementDataSelection.aeroEDSNone;
                }
                return aeroElementDataSelection.aeroEDSPartial;
            }
            return oAllData.Selection;
        }

        /// <summary>
        /// Pushes eSelection down to every descendant, depth-first; oData's own Selection is left
        /// unchanged.
        /// </summary>
        private void SetSelectionForRelatedData(AeroElementData oData, aeroElementDataSelection eSelection)
        {
            foreach (AeroElementData item in oData.RelatedData)
            {
                item.Selection = eSelection;
                this.SetSelectionForRelatedData(item, eSelection);
            }
        }
    }
}
