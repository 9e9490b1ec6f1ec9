/*
 * Builds the record tree for the pilot briefing bar and marks every record in it as fully
 * selected. The tree starts from the TerminalProcedure records matched by the query and follows
 * related minima, threshold procedure, runway threshold, approach lighting and note tables. The
 * constructor defines the tables with their fields and the relationships linking them, passes both
 * to ElementDataUtilities.PopulateData, then runs UpdateElementData on the result. Because every
 * record ends with aeroEDSFull, a search such as GetSelectedData in the builder prunes no branch.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Interfaces;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
  /// <summary>
  /// Exposes the loaded tree through ElementData, which is filled once in the constructor and set
  /// only by this class.
  /// </summary>
  public class AeroPilotBriefingBarData : IAeroElementDataConverter
  {
    #region Properties

    /// <summary>
    /// Gets or sets the element data.
    /// </summary>
    /// <value>
    /// The element data.
    /// </value>
    public List<AeroElementData> ElementData { get; private set; }

    #endregion

    /// <summary>
    /// The table and field names below are the same strings the builder passes to GetSelectedData
    /// and GetFieldValue: TerminalProcedure, MinimaApproach, ApproachLightSys, Notes, AltMin_Code,
    /// AltMin_Txt, TYPE_CODE and NOTE_TXT.
    /// </summary>
    public AeroPilotBriefingBarData(IWorkspace ipWorkspace, string sQuery, IAeroPreference ipAeroPreference)
    {
      // Build the UI ElementData model
      IAeroUIElementTable oTerminalProcedureTable = new AeroUIElementTable() { Name = "TerminalProcedure", TableType = aeroUIElementTableType.aeroUIETTTable };
      // Every table declares GFID; the relationships below join tables through it or through the
      // *_ID fields.
      oTerminalProcedureTable.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oTerminalProcedureTable.AddField(new AeroUIElementField("AltMin_Code", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

      IAeroUIElementTable oMinimaApporachTable = new AeroUIElementTable() { Name = "MinimaApproach", TableType = aeroUIElementTableType.aeroUIETTTable };
      oMinimaApporachTable.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oMinimaApporachTable.AddField(new AeroUIElementField("TERMINALPROCEDURE_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oMinimaApporachTable.AddField(new AeroUIElementField("APPROACH_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oMinimaApporachTable.AddField(new AeroUIElementField("AltMin_Txt", false, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

      // A procedure reaches its approach lighting only through this table and ADHPThreshold:
      // procedure, then threshold procedure, then threshold, then lighting system.
      IAeroUIElementTable oADHPTPTable = new AeroUIElementTable() { Name = "ADHPThresholdProcedure", TableType = aeroUIElementTableType.aeroUIETTTable };
      oADHPTPTable.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oADHPTPTable.AddField(new AeroUIElementField("TERMINALPROCEDURE_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oADHPTPTable.AddField(new AeroUIElementField("ADHPTHRESHOLD_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

      // ADHPThreshold and Notes are declared as feature classes; the other tables are plain
      // tables.
      IAeroUIElementTable oRunwayThresholdTable = new AeroUIElementTable() { Name = "ADHPThreshold", TableType = aeroUIElementTableType.aeroUIETTFeatureClass };
      oRunwayThresholdTable.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));

      IAeroUIElementTable oALSTable = new AeroUIElementTable() { Name = "ApproachLightSys", TableType = aeroUIElementTableType.aeroUIETTTable };
      oALSTable.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oALSTable.AddField(new AeroUIElementField("ADHPTHRESHOLD_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oALSTable.AddField(new AeroUIElementField("TYPE_CODE", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oALSTable.AddField(new AeroUIElementField("LIGHTINGACTIVATION_CODE", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
      oALSTable.AddField(new AeroUIElementField("SEQUENCEDFLASH_CODE", true, true, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));

      IAeroUIElementTable oNotesTable = new AeroUIElementTable() { Name = "Notes", TableType = aeroUIElementTableType.aeroUIETTFeatureClass };
      oNotesTable.AddField(new AeroUIElementField("GFID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oNotesTable.AddField(new AeroUIElementField("REFERENCE_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oNotesTable.AddField(new AeroUIElementField("REFERENCE_ID", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oNotesTable.AddField(new AeroUIElementField("REFERENCECLASS_CODE", true, false, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));
      oNotesTable.AddField(new AeroUIElementField("TYPE_CODE", true, false, aeroUIElementFieldType.aeroUIEFTNumber, -1, null, false, null));
      oNotesTable.AddField(new AeroUIElementField("NOTE_TXT", true, true, aeroUIElementFieldType.aeroUIEFTString, -1, null, false, null));


      // Each relationship joins a parent field to a child field. For example, a MinimaApproach
      // record is a child of the procedure whose GFID equals its TERMINALPROCEDURE_ID.
      IAeroUIElementRelationShip oRShipTP_MAA = new AeroUIElementRelationShip(oTerminalProcedureTable, oMinimaApporachTable, "GFID", "TERMINALPROCEDURE_ID", null);
      IAeroUIElementRelationShip oRShipTP_ADHPTP = new AeroUIElementRelationShip(oTerminalProcedureTable, oADHPTPTable, "GFID", "TERMINALPROCEDURE_ID", null);
      // This link matches the threshold procedure's ADHPTHRESHOLD_ID to the threshold's GFID, the
      // reverse of the other joins.
      IAeroUIElementRelationShip oRShipADHPTP_RunwayThreshold = new AeroUIElementRelationShip(oADHPTPTable, oRunwayThresholdTable, "ADHPTHRESHOLD_ID", "GFID", null);
      IAeroUIElementRelationShip oRShipRunwayThreshold_ALS = new AeroUIElementRelationShip(oRunwayThresholdTable, oALSTable, "GFID", "ADHPTHRESHOLD_ID", null);
      // Notes carry an extra condition that formats to REFERENCECLASS_CODE = 'TP' AND TYPE_CODE =
      // 6, so only notes with those codes are attached to a procedure.
      IAeroUIElementRelationShip oRShipTP_Notes = new AeroUIElementRelationShip(oTerminalProcedureTable, oNotesTable, "GFID", "REFERENCE_ID", 
        string.Format("{0} = '{1}' AND {2} = {3}", "REFERENCECLASS_CODE", "TP", "TYPE_CODE", 6));

      // Both lists are passed to PopulateData as built; the root table is named separately there
      // as TerminalProcedure.
      List<IAeroUIElementTable> aeroUITables = new List<IAeroUIElementTable>();
      aeroUITables.Add(oTerminalProcedureTable);
      aeroUITables.Add(oMinimaApporachTable);
      aeroUITables.Add(oADHPTPTable);
      aeroUITables.Add(oRunwayThresholdTable);
      aeroUITables.Add(oALSTable);
      aeroUITables.Add(oNotesTable);

      List<IAeroUIElementRelationShip> aeroUIRelationships = new List<IAeroUIElementRelationShip>();
      aeroUIRelationships.Add(oRShipTP_MAA);
      aeroUIRelationships.Add(oRShipTP_ADHPTP);
      aeroUIRelationships.Add(oRShipADHPTP_RunwayThreshold);
      aeroUIRelationships.Add(oRShipRunwayThreshold_ALS);
      aeroUIRelationships.Add(oRShipTP_Notes);

      //Query the database to populate the data
      ElementData = ElementDataUtilities.PopulateData(ipWorkspace, "TerminalProcedure", sQuery, aeroUITables, aeroUIRelationships, null);
      // Marks every loaded record as selected right after loading.
      UpdateElementData(ElementData);
    }

    /// <summary>
    /// Updates the element data to mark all the related data as selected.
    /// </summary>
    /// <param name="oAllData">All data.</param>
    private void UpdateElementData(List<AeroElementData> oAllData)
    {
      // Marks each root, and through SetSelectionForRelatedData every descendant, as aeroEDSFull;
      // an empty list leaves nothing to do.
      foreach (AeroElementData oElementData in oAllData)
      {
        oElementData.Selection = aeroElementDataSelection.aeroEDSFull;
        SetSelectionForRelatedData(oElementData, aeroElementDataSelection.aeroEDSFull);
      }
    }

    /// <summary>
    /// Sets the selection of all the related data of an AeroElementData
    /// </summary>
    /// <param name="oData">The data.</param>
    /// <param name="eSelection">The selection.</param>
    private void SetSelectionForRelatedData(AeroElementData oData, aeroElementDataSelection eSelection)
    {
      // Recurses depth first into RelatedData, giving every descendant the same selection value.
      foreach (AeroElementData oRelatedData in oData.RelatedData)
      {
        oRelatedData.Selection = eSelection;
        //Do the same(recursive) for all the children relateddata
        SetSelectionForRelatedData(oRelatedData, eSelection);
      }
    }
  }
}
