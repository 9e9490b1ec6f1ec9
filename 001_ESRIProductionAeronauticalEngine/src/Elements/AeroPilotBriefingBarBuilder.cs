/*
 * Builds a one-row graphic table for the pilot briefing bar from the element data held by the
 * preference object. BuildGraphicTable makes sure the table has a data content definition and a
 * builder, then hands off to UpdateTableBuilder. UpdateTableBuilder uses GetSelectedData to gather
 * the selected terminal procedure, minima, approach lighting and note records, turns each kind
 * into one cell of text, and sizes the columns to fill the configured width. PopulateCell writes
 * into the shared template field, so UpdateTableBuilder must assign that template before any cell
 * is filled. Columns appear only for values that have text, always in the order point type,
 * altitude, lighting, note.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Display;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using System.Linq;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
  /* Purpose: 
   * Used to create elements for Pilot Briefing Bar
   * */

  class AeroPilotBriefingBarBuilder : ITerminalElementsCreator
  {
    #region Private members

    /// <summary>
    /// Template being filled. UpdateTableBuilder sets it from the builder or creates it fresh, and
    /// PopulateCell then writes into it.
    /// </summary>
    private ESRI.Production.Engine.IGteGenericTableTemplate m_ipGteGenericTableTemplate = null;
    /// <summary>
    /// Converts between the settings' size units and points, the unit used for the template's row
    /// heights and column widths.
    /// </summary>
    private IUnitConverter m_ipUnitsConverter;
    private ILineSymbol m_ipBorderSymbol;
    private double m_dRowHeight = 0.315;
    // Data
    private List<AeroElementData> m_oPBBData;
    /// <summary>
    /// Same object as the preference passed to the constructor, seen through its settings
    /// interface; BuildGraphicTable also returns it.
    /// </summary>
    private IAeroPilotBriefingBarSettings m_ipAeroPilotBriefingBarSettings;
    /// <summary>
    /// Target width of the whole bar, in the settings' size units; any width left after sizing the
    /// columns goes to the altitude and note columns.
    /// </summary>
    private double m_dElementWidth;
    private ITextSymbol m_ipCenterAlignedCellTextSymbol;
    #endregion


    /// <summary>
    /// Initializes a new instance of the <see cref="AeroPilotBriefingBarBuilder"/> class.
    /// </summary>
    /// <param name="ipAeroPreference">The ip aero preference.</param>
    public AeroPilotBriefingBarBuilder(IAeroPreference ipAeroPreference)
    {
      // The preference must also implement IAeroPilotBriefingBarSettings; otherwise this cast
      // yields null and reading Width below throws.
      m_ipAeroPilotBriefingBarSettings = ipAeroPreference as IAeroPilotBriefingBarSettings;
      m_oPBBData = ipAeroPreference.ElementDataList;
      m_dElementWidth = m_ipAeroPilotBriefingBarSettings.Width;
      m_ipUnitsConverter = new UnitConverterClass();
      m_ipBorderSymbol = m_ipAeroPilotBriefingBarSettings.DefaultBorderSymbol;
      m_ipCenterAlignedCellTextSymbol = m_ipAeroPilotBriefingBarSettings.DefaultTextSymbol;
    }


    #region Private methods

    /// <summary>
    /// Gets the selected aero element data based on the specified feature class name.
    /// </summary>
    /// <param name="oAllData">All data.</param>
    /// <param name="sFeatureClassName">Name of the s feature class.</param>
    /// <returns></returns>
    private List<AeroElementData> GetSelectedData(List<AeroElementData> oAllData, string sFeatureClassName)
    {
      // Walks the tree depth first. A record whose Selection is aeroEDSNone is skipped together
      // with all its related records. A selected record whose feature class name matches (compared
      // case-insensitively through ToLower) is added, and its children are not searched. A
      // selected record that does not match is searched through its RelatedData. Results keep tree
      // order, so FirstOrDefault in UpdateTableBuilder takes the first match found.
      List<AeroElementData> oData = new List<AeroElementData>();
      foreach (AeroElementData oChildData in oAllData)
      {
        // If the data is selected, return it
        if (oChildData.Selection != aeroElementDataSelection.aeroEDSNone)
        {
          // Check if the data is the proper feature class
          if (oChildData.FeatureClassName.ToLower() == sFeatureClassName.ToLower())
            oData.Add(oChildData);
          // If not make a recursive call to the children
          else
            oData.AddRange(GetSelectedData(oChildData.RelatedData, sFeatureClassName));
        }
      }

      return oData;
    }

    #endregion

    #region ITerminalElementsCreator Members

    /// <summary>
    /// Creates the graphic table for the Pilot Briefing Bar.
    /// </summary>
    /// <param name="ipGraphicTable">The graphic table.</param>
    /// <returns>Terminal Preference</returns>
    public IAeroPreference BuildGraphicTable(IGraphicTable ipGraphicTable)
    {
      // Any exception goes to ExceptionHandler and the settings are still returned, so callers get
      // the same object whether or not the table was built.
      try
      {
        // With no table there is nothing to build, and the settings are returned unchanged.
        if (ipGraphicTable == null)
          return m_ipAeroPilotBriefingBarSettings as IAeroPreference;

        if (((IGraphicTableContent)ipGraphicTable).DataContentDefinition == null)
        {
          // A table without a content definition gets an empty composite one, with an empty field
          // set and AutoSynchronize turned off.
          GteCompositeDataContentDefinitionClass dataContent = new GteCompositeDataContentDefinitionClass();
          dataContent.fields = new GteTableFieldsClass() as IGteTableFields;
          dataContent.AutoSynchronize = false;
          ((IGraphicTableContent)ipGraphicTable).DataContentDefinition = (IGteDataContentDefinition)dataContent;
        }

        // An existing builder is reused so that UpdateTableBuilder refills its template.
        // UpdateTableBuilder casts the builder to IGteInteractiveTableBuilder, so a builder of
        // another kind ends in that method's exception handler.
        IGteTableBuilder ipTableBuilder = ipGraphicTable.TableBuilder;
        if (ipTableBuilder == null)
          ipTableBuilder = new GteInteractiveTableBuilderClass();

        UpdateTableBuilder(ipTableBuilder);
        ipGraphicTable.TableBuilder = ipTableBuilder;
        ((IGraphicTableContent)ipGraphicTable).InvalidateDataContent();
      }
      catch (Exception ex)
      {
        ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }

      return m_ipAeroPilotBriefingBarSettings as IAeroPreference;
    }

    /// <summary>
    /// Updates the interactive table content based on the ipTableBuilder 
    /// </summary>
    /// <param name="ipTableBuilder">The ip table builder.</param>
    public void UpdateTableBuilder(IGteTableBuilder ipTableBuilder)
    {
      try
      {
        // Reuses the builder's template when it is a generic table template. Empty is called on it
        // before rows and columns are added again, so earlier cells do not remain.
        m_ipGteGenericTableTemplate = ((IGteInteractiveTableBuilder)ipTableBuilder).Template as ESRI.Production.Engine.IGteGenericTableTemplate;
        if (m_ipGteGenericTableTemplate == null)
          m_ipGteGenericTableTemplate = new ESRI.Production.Engine.GteGenericTableTemplate();
        // Maps the settings' linear unit onto the matching esriUnits value; any unit not listed
        // keeps the inches default.
        esriUnits eSizeUnits = esriUnits.esriInches;
        switch (m_ipAeroPilotBriefingBarSettings.SizeUnits)
        {
          case aeroElementLinearUnits.aeroELUCentimeters:
            eSizeUnits = esriUnits.esriCentimeters;
            break;
          case aeroElementLinearUnits.aeroELUInches:
            eSizeUnits = esriUnits.esriInches;
            break;
          case aeroElementLinearUnits.aeroELUMillimeters:
            eSizeUnits = esriUnits.esriMillimeters;
            break;
          case aeroElementLinearUnits.aeroELUPoints:
            eSizeUnits = esriUnits.esriPoints;
            break;
        }

        // Only the first selected terminal procedure, lighting system and note are used, while
        // every selected minima record adds a line to the altitude cell. Each value stays null or
        // empty when no record matches.
        AeroElementData oTPData = GetSelectedData(m_oPBBData, "TerminalProcedure").FirstOrDefault();
        List<AeroElementData> oMinimaData = GetSelectedData(m_oPBBData, "MinimaApproach");
        AeroElementData oALSData = GetSelectedData(m_oPBBData, "ApproachLightSys").FirstOrDefault();
        AeroElementData oNoteData = GetSelectedData(m_oPBBData, "Notes").FirstOrDefault();

        bool isPointTypePresent = false;
        bool isAltCodePresent = false;
        bool isFlashCodePresent = false;
        bool isNotePresent = false;

        int iPointTypeIndex = -1;
        int iAltCodeIndex = -1;
        int iFlashCodeIndex = -1;
        int iNoteIndex = -1;
        // Cell texts in column order. Each index variable records where its cell landed, or stays
        // -1 when the value is absent; later steps use these indexes to fix or widen particular
        // columns.
        List<string> listCells = new List<string>();

        // Point Type
        string sPTText = "";
        if (oTPData != null)
          sPTText = ElementDataUtilities.GetFieldValue<string>(oTPData, "AltMin_Code", "");
        // Put each character of the point type code on its own line
        string sPointTypeText = "";
        // Puts each character on its own line, so a code of length n gives n lines in a narrow
        // column.
        if (!string.IsNullOrEmpty(sPTText))
        {
          List<string> charList = new List<string>();
          foreach (char chr in sPTText.ToCharArray())
            charList.Add(chr.ToString());

          sPointTypeText = string.Join(Environment.NewLine, charList.ToArray());
          // The replacements run in this order so that an A produced from a T is not then turned
          // into @. Traced: TA becomes T and A on two lines, then T and @, then A and @, and the
          // result is wrapped in the DTPE_01 font tag.
          sPointTypeText = sPointTypeText.Replace("A", "@");
          sPointTypeText = sPointTypeText.Replace("T", "A");
          sPointTypeText = string.Format(@"<FNT name='DTPE_01'>{0}</FNT>", sPointTypeText);
        }

        if (!string.IsNullOrEmpty(sPointTypeText))
        {
          // Have data
          isPointTypePresent = true;
          listCells.Add(sPointTypeText);
          iPointTypeIndex = listCells.Count - 1;
        }

        // Altitude & Type
        List<string> altTextList = new List<string>();
        foreach (AeroElementData oMinima in oMinimaData)
        {
          // Minima records with empty AltMin_Txt add no line; the remaining texts are joined one
          // per line into a single cell.
          string sAltText = ElementDataUtilities.GetFieldValue<string>(oMinima, "AltMin_Txt", "");
          if (!string.IsNullOrEmpty(sAltText))
            altTextList.Add(sAltText);
        }
        string sAltCodeText = string.Join(Environment.NewLine, altTextList.ToArray());

        int index = sAltCodeText.IndexOf(Environment.NewLine);
        int lineNum = 0;
        while (index >= 0)
        {
          lineNum++;
          index = sAltCodeText.IndexOf(Environment.NewLine, index + Environment.NewLine.Length);
        }
        if (!string.IsNullOrEmpty(sAltCodeText))
        {
          isAltCodePresent = true;
          listCells.Add(sAltCodeText);
          iAltCodeIndex = listCells.Count - 1;
        }

        // Lighting & Flash
        string sFlashCodeText = "";
        // When a lighting record exists this text is never empty, because the format always adds a
        // second line in the DTPE_Lighting01 font. So the flash column appears whenever a lighting
        // record is selected, even if TYPE_CODE is empty.
        if (oALSData != null)
        {
          sFlashCodeText = ElementDataUtilities.GetFieldValue<string>(oALSData, "TYPE_CODE", "");
          sFlashCodeText = string.Format(@"{0}{1}<FNT name='DTPE_Lighting01' size = '10.83'>C {2}</FNT>", sFlashCodeText, Environment.NewLine, "F");
        }
        if (!string.IsNullOrEmpty(sFlashCodeText))
        {
          isFlashCodePresent = true;
          listCells.Add(sFlashCodeText);
          iFlashCodeIndex = listCells.Count - 1;
        }

        // Note
        string sNote = "";
        if (oNoteData != null)
        {
          sNote = ElementDataUtilities.GetFieldValue<string>(oNoteData, "NOTE_TXT", "");
        }
        if (!string.IsNullOrEmpty(sNote))
        {
          isNotePresent = true;
          listCells.Add(sNote);
          iNoteIndex = listCells.Count - 1;
        }

        // With no cell text at all, the template is reset to a single empty cell with the default
        // border and assigned to the builder.
        int iRowNumber = 1;
        int iColumnNumber = listCells.Count;
        if (iColumnNumber == 0)
        {
          m_ipGteGenericTableTemplate.DefaultBorderSymbol = m_ipBorderSymbol;
          m_ipGteGenericTableTemplate.Empty();
          m_ipGteGenericTableTemplate.AddRows(1);
          m_ipGteGenericTableTemplate.AddColumns(1);
          ((IGteInteractiveTableBuilder)ipTableBuilder).Template = m_ipGteGenericTableTemplate;
          return;
        }

        // One row, with one column per collected text.
        m_ipGteGenericTableTemplate.DefaultBorderSymbol = m_ipBorderSymbol;
        m_ipGteGenericTableTemplate.Empty();
        m_ipGteGenericTableTemplate.AddRows(iRowNumber);
        m_ipGteGenericTableTemplate.AddColumns(iColumnNumber);

        // Row height
        Dictionary<int, double> colWidthList = new Dictionary<int, double>();
        // Height is stored in the settings' units and converted to points for the template; row
        // index 0 is the only row.
        m_ipGteGenericTableTemplate.RowHeight[0] = m_ipUnitsConverter.ConvertUnits(m_ipAeroPilotBriefingBarSettings.Height, eSizeUnits, esriUnits.esriPoints);
        // Populate cells
        for (int iTemp = 0; iTemp < iColumnNumber; ++iTemp)
        {
          // Each cell is filled before its optimal width is measured. That width comes back in
          // points and is stored in the settings' units so it can be compared with the element
          // width.
          PopulateCell(0, iTemp, listCells[iTemp], m_ipCenterAlignedCellTextSymbol, gteCEVertAlignmentType.gteCEVACenter);
          double dWidth = m_ipGteGenericTableTemplate.CalcColumnOptimalWidth(iTemp, 0, 0, true);
          dWidth = m_ipUnitsConverter.ConvertUnits(dWidth, esriUnits.esriPoints, eSizeUnits);
          colWidthList.Add(iTemp, dWidth);
        }

        // Flash code column width should be fixed
        if (iFlashCodeIndex >= 0)
          colWidthList[iFlashCodeIndex] = m_ipUnitsConverter.ConvertUnits(0.35d, esriUnits.esriInches, eSizeUnits);

        // Fills out the element width by splitting the gap between it and the column total: half
        // goes to the altitude column and half to the note column. For example, width 3 with
        // columns 0.5, 1.0, 0.35 and 0.8 totals 2.65, so each of the two columns gets 0.175 more.
        // If the columns already exceed the width, nothing is added. If only one of the two
        // columns exists, it receives only its half.
        double totalWidth = 0d;
        foreach (KeyValuePair<int, double> col in colWidthList)
          totalWidth += col.Value;

        double additionalWidth = m_dElementWidth > totalWidth ? m_dElementWidth - totalWidth : 0d;
        if (iAltCodeIndex >= 0)
          colWidthList[iAltCodeIndex] = colWidthList[iAltCodeIndex] + additionalWidth / 2;
        if (iNoteIndex >= 0)
          colWidthList[iNoteIndex] = colWidthList[iNoteIndex] + additionalWidth / 2;

        // Widths go back to points for the template.
        for (int iTemp = 0; iTemp < iColumnNumber; ++iTemp)
          m_ipGteGenericTableTemplate.ColumnWidth[iTemp] = m_ipUnitsConverter.ConvertUnits(colWidthList[iTemp], eSizeUnits, esriUnits.esriPoints);

        // Border
        ILineSymbol pLineSymbol = DisplayUtilities.Symbol_BuildLineSymbol(0.2, ESRI.ArcGIS.Display.esriSimpleLineStyle.esriSLSSolid, 0, 0, 0);
        // The first cell's right border is a 0.2-wide solid line given a null color.
        pLineSymbol.Color = DisplayUtilities.Color_BuildNullColor();
        m_ipGteGenericTableTemplate.SetCellBorder(0, 0, gteBorderType.gteBTRight, pLineSymbol);

        ((IGteInteractiveTableBuilder)ipTableBuilder).Template = m_ipGteGenericTableTemplate;

      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }
    }


    /// <summary>
    /// Populates the cell details.
    /// </summary>
    /// <param name="iRowIndex">Index of the row.</param>
    /// <param name="iColumnIndex">Index of the column.</param>
    /// <param name="strText">The text.</param>
    /// <param name="ipTextSymbol">The ESRI symbol to use for the text.</param>
    private void PopulateCell(int iRowIndex, int iColumnIndex, string strText, ITextSymbol ipTextSymbol, gteCEVertAlignmentType eVAlignType)
    {
      // Adds a text element to the template field, so UpdateTableBuilder must set that field
      // first. The literal two-character sequence backslash-n in the text becomes a real line
      // break.
      IGteCellContentElements ipElements = m_ipGteGenericTableTemplate.GetCellContent(iRowIndex, iColumnIndex);
      strText = strText.Replace("\\n", Environment.NewLine);
      IGteCellTextElement ipTextElem = new GteCellTextElement() as IGteCellTextElement;
      ipTextElem.Text = strText;
      ipTextElem.TextSymbol = ipTextSymbol;
      // Maps the text symbol's alignment onto cell alignment. Full justification is shown
      // centered, and any other value keeps the centered default.
      gteCEHorzAlignmentType eHAlignType = gteCEHorzAlignmentType.gteCEHACenter;
      switch (ipTextSymbol.HorizontalAlignment)
      {
        case esriTextHorizontalAlignment.esriTHACenter:
          eHAlignType = gteCEHorzAlignmentType.gteCEHACenter;
          break;
        case esriTextHorizontalAlignment.esriTHAFull:
          eHAlignType = gteCEHorzAlignmentType.gteCEHACenter;
          break;
        case esriTextHorizontalAlignment.esriTHALeft:
          eHAlignType = gteCEHorzAlignmentType.gteCEHALeft;
          break;
        case esriTextHorizontalAlignment.esriTHARight:
          eHAlignType = gteCEHorzAlignmentType.gteCEHARight;
          break;
      }


      IGteCellElementAlignment ipCellElementAlignment = (IGteCellElementAlignment)ipTextElem;
      // This setting is overwritten by eVAlignType below, so the parameter decides the final
      // vertical alignment.
      ipCellElementAlignment.VerticalAlignment = gteCEVertAlignmentType.gteCEVACenter;
      IGteCellElementMargins ipTextMargins = (IGteCellElementMargins)ipTextElem;
      // Sets a margin of 1 on every side of the text element.
      ipTextMargins.Bottom = 1;
      ipTextMargins.Top = 1;
      ipTextMargins.Left = 1;
      ipTextMargins.Right = 1;
      ipTextElem.TextSymbol = ipTextSymbol;
      ipCellElementAlignment.HorizontalAlignment = eHAlignType;
      ipCellElementAlignment.VerticalAlignment = eVAlignType;

      ipElements.AddElement((IGteCellContentElement)ipTextElem);
    }

    #endregion
  }
}
