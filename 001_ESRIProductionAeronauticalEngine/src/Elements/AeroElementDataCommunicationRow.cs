/*
 * Loads the communication-row data for terminal procedures as a tree of AeroElementData records
 * and marks which records start out selected. The constructor describes five tables and the joins
 * from TerminalProcedure to ADHP, to ServiceAtADHP, to Service, to Frequency. It then fills
 * ElementData from the workspace with the given query. A first pass selects every Service record
 * whose type code appears in the comm-row settings' ServiceOrder, together with everything below
 * it. A second pass rolls those selections up, so each parent becomes full, none or partial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Interfaces;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    public class AeroElementDataCommunicationRow : IAeroElementDataConverter
    {
        #region Private Fields
        /// <summary>
        /// Comm-row settings taken from the preference passed to the constructor; their
        /// ServiceOrder decides which services start out selected.
        /// </summary>
        private IAeroCommRowSettings m_ipAeroCommRowSettings;
        #endregion

        #region Constructor
        public AeroElementDataCommunicationRow(IWorkspace ipWorkspace, string sQuery, IAeroPreference ipAeroPreference)
        {
            m_ipAeroCommRowSettings = ipAeroPreference as IAeroCommRowSettings;

            IAeroUIElementTable ipTerminalProcedure = new AeroUIElementTable
            {
                Name = "TerminalProcedure", 
                TableType = aeroUIElementTableType.aeroUIETTTable
            };
            ipTerminalProcedure.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            ipTerminalProcedure.AddField(new AeroUIElementField("ADHP_ID", true, false, aeroUIElementFieldType.aeroUIEFTString));

            IAeroUIElementTable ipADHP = new AeroUIElementTable
            {
                Name = "ADHP",
                TableType = aeroUIElementTableType.aeroUIETTFeatureClass
            };
            ipADHP.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString));

            IAeroUIElementTable ipServiceAtADHP = new AeroUIElementTable
            {
                Name = "ServiceAtADHP",
                TableType = aeroUIElementTableType.aeroUIETTTable
            };
            ipServiceAtADHP.AddField(new AeroUIElementField("ADHP_ID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            ipServiceAtADHP.AddField(new AeroUIElementField("SERVICE_ID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            
            IAeroUIElementTable ipService = new AeroUIElementTable
            {
                Name = "Service",
                TableType = aeroUIElementTableType.aeroUIETTFeatureClass
            };
            ipService.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            ipService.AddField(new AeroUIElementField("TYPE_CODE", true, true, aeroUIElementFieldType.aeroUIEFTString));
            ipService.AddField(new AeroUIElementField("NAME_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString));

            IAeroUIElementTable ipFrequency = new AeroUIElementTable
            {
                Name = "Frequency",
                TableType = aeroUIElementTableType.aeroUIETTTable
            };
            ipFrequency.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            ipFrequency.AddField(new AeroUIElementField("SERVICE_ID", true, false, aeroUIElementFieldType.aeroUIEFTString));
            // These three Frequency fields are the ones CommRowFrequencyData reads back from a
            // frequency record.
            ipFrequency.AddField(new AeroUIElementField("FREQTRANS_VAL", true, true, aeroUIElementFieldType.aeroUIEFTNumber));
            ipFrequency.AddField(new AeroUIElementField("FreqDescPrefix_Txt", false, true, aeroUIElementFieldType.aeroUIEFTString));
            ipFrequency.AddField(new AeroUIElementField("FreqDescSuffix_Txt", false, true, aeroUIElementFieldType.aeroUIEFTString));

            // Terminal Procedure - ADHP relationship
            IAeroUIElementRelationShip ipTermProcedureADHP = new
                AeroUIElementRelationShip(ipTerminalProcedure, ipADHP, "ADHP_ID", "GFID");
            // ADHP - ServiceAtADHP relationship
            IAeroUIElementRelationShip ipADHPServiceAtADHP = new 
                AeroUIElementRelationShip(ipADHP, ipServiceAtADHP, "GFID", "ADHP_ID");
            // ServiceAtADHP - Service relationship
            IAeroUIElementRelationShip ipServiceAtADHPService = new 
                AeroUIElementRelationShip(ipServiceAtADHP, ipService, "SERVICE_ID", "GFID");
            // Service - Frequency relationship
            IAeroUIElementRelationShip ipServiceFrequency = new 
                AeroUIElementRelationShip(ipService, ipFrequency, "GFID", "SERVICE_ID");

            // The join chain runs from TerminalProcedure ADHP_ID to ADHP GFID, from ADHP GFID to
            // ServiceAtADHP ADHP_ID, from ServiceAtADHP SERVICE_ID to Service GFID, then from
            // Service GFID to Frequency SERVICE_ID.
            List<IAeroUIElementTable> ipAeroUITableCollections = new List<IAeroUIElementTable>
            {
                ipTerminalProcedure,
                ipADHP,
                ipServiceAtADHP,
                ipService,
                ipFrequency
            };
            List<IAeroUIElementRelationShip> ipAeroElementRelations= new List<IAeroUIElementRelationShip>
            {
                ipTermProcedureADHP,
                ipADHPServiceAtADHP,
                ipServiceAtADHPService,
                ipServiceFrequency
            };

            ElementData = ElementDataUtilities.PopulateData(ipWorkspace, "TerminalProcedure", sQuery, ipAeroUITableCollections, 
                ipAeroElementRelations, null);
            // UpdateElementData must run before the selection roll-up below, because GetSelection
            // derives each parent's state from the selections this pass sets on Service records
            // and their descendants.
            UpdateElementData(ElementData);
            foreach (AeroElementData oAllData in ElementData)
            {
                // Only top-level records are assigned here; GetSelection assigns the nested ones
                // itself while recursing.
                oAllData.Selection = GetSelection(oAllData);
            }
        }
        #endregion

        #region Properties
        public List<AeroElementData> ElementData { get; private set; }
        #endregion

        #region Private Methods
        /// <summary>
        /// Walks down RelatedData until it reaches Service records, comparing the table name
        /// case-insensitively. A Service whose TYPE_CODE matches the Value of any ServiceOrder
        /// entry, ignoring case, is set to full together with all its descendants. Non-matching
        /// services and their subtrees are left untouched, and the walk never goes below a Service
        /// record.
        /// </summary>
        private void UpdateElementData(List<AeroElementData> oAllData)
        {
            foreach (AeroElementData oData in oAllData)
            {
                if (oData.FeatureClassName.ToLower() == "Service".ToLower())
                {
                    string sTypeValue = oData.GetFieldData("TYPE_CODE").UpdatedValue.ToString();
                    if (m_ipAeroCommRowSettings.ServiceOrder.Count(
                        item => item.Value.ToLower() == sTypeValue.ToLower()) > 0)
                    {
                        oData.Selection = aeroElementDataSelection.aeroEDSFull;
                        SetSelectionForRelatedData(oData, aeroElementDataSelection.aeroEDSFull);
                    }
                }
                else
                {
                    UpdateElementData(oData.RelatedData);
                }
            }
        }

        /// <summary>
        /// Returns the selection a record should show, based on its children. It is full when every
        /// child is full, none when every child is none, and otherwise partial, so a mix or any
        /// partial child gives partial. For example, children full, full, none give partial.
        /// Children that have children of their own are updated first by recursion. A record with
        /// no children returns its own current selection unchanged.
        /// </summary>
        private aeroElementDataSelection GetSelection(AeroElementData oAllData)
        {
            int iNone, iFull;
            aeroElementDataSelection eReturn;
            if (oAllData.RelatedData.Count > 0)
            {
                foreach(AeroElementData oData in oAllData.RelatedData)
                {
                    if(oData.RelatedData.Count > 0)
                    {
                        oData.Selection = GetSelection(oData);
                    }
                }
                iNone = oAllData.RelatedData.Count(
                    item => item.Selection == aeroElementDataSelection.aeroEDSNone);
                iFull = oAllData.RelatedData.Count(
                    item => item.Selection == aeroElementDataSelection.aeroEDSFull);
                if(iFull == oAllData.RelatedData.Count)
                {
                    eReturn = aeroElementDataSelection.aeroEDSFull;
                }
                else if(iNone == oAllData.RelatedData.Count)
                {
                    eReturn = aeroElementDataSelection.aeroEDSNone;
                }
                else
                {
                    eReturn = aeroElementDataSelection.aeroEDSPartial;
                }
            }
            else
            {
                eReturn = oAllData.Selection;
            }

            return eReturn;
        }

        /// <summary>
        /// Sets the given state on every descendant, depth first, but not on oData itself.
        /// </summary>
        private void SetSelectionForRelatedData(AeroElementData oData, aeroElementDataSelection eSelection)
        {
            foreach (AeroElementData oRelatedData in oData.RelatedData)
            {
                oRelatedData.Selection = eSelection;
                SetSelectionForRelatedData(oRelatedData, eSelection);
            }
        }
        #endregion
    }
}
