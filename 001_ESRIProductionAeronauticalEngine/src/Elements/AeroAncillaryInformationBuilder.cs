/*
 * Builds a three-row, six-column graphic table for the aeronautical ancillary information block
 * from element data records the preference marks as selected. BuildGraphicTable makes sure the
 * graphic table has a content definition and a table builder, then hands the builder to
 * UpdateTableBuilder. UpdateTableBuilder takes the first selected terminal procedure, airport,
 * navaid component, threshold and surface area records and formats their field values into text.
 * It writes that text through PopulateCell into the template held in m_ipGteGenericTableTemplate.
 * Column widths are measured from the filled cells, and an empty spacer column takes whatever is
 * left of the configured width. PopulateCell reads the template field, so it only works after
 * UpdateTableBuilder has assigned it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// The preference passed to the constructor must also implement
    /// IAeroAncillaryInformationSettings, because the constructor dereferences the result of the
    /// `as` cast straight away.
    /// </summary>
    internal class AeroAncillaryInformationBuilder : ITerminalElementsCreator
    {
        #region Private Members
        /// <summary>
        /// Appended after the approach course value in the middle cell of the data row.
        /// </summary>
        private const string m_c_strDegreeCharacter = "°";

        private IUnitConverter m_ipUnitsConverter;
        private ILineSymbol m_ipBorderSymbol;
        private List<AeroElementData> m_oPBBData;
        /// <summary>
        /// The source of the layout width, size units, border and text symbols and navaid component
        /// orders; UpdateTableBuilder rereads these on every build.
        /// </summary>
        private IAeroAncillaryInformationSettings m_ipAeroAncillaryInformationSettings;
        private double m_dElementWidth;
        /// <summary>
        /// Clones of the settings' default text symbol that differ only in horizontal alignment;
        /// PopulateCell turns that alignment into the cell element's alignment.
        /// </summary>
        private ITextSymbol m_ipCenterAlignedCellTextSymbol;
        private ITextSymbol m_ipLeftAlignedCellTextSymbol;
        private ITextSymbol m_ipRightAlignedCellTextSymbol;

        private ITextSymbol m_ipLargeRightAlignedCellTextSymbol;
        private ITextSymbol m_ipMediumRightAlignedCellTextSymbol;
        #endregion

        #region Constructors
        public AeroAncillaryInformationBuilder(IAeroPreference ipAeroPreference)
        {
            m_ipAeroAncillaryInformationSettings = ipAeroPreference as IAeroAncillaryInformationSettings;
            m_oPBBData = ipAeroPreference.ElementDataList;
            m_dElementWidth = m_ipAeroAncillaryInformationSettings.Width;
            m_ipUnitsConverter = new UnitConverterClass();
            m_ipBorderSymbol = m_ipAeroAncillaryInformationSettings.DefaultBorderSymbol;
            // Each symbol is a separate clone, so setting its alignment or size leaves the
            // settings' DefaultTextSymbol and the other symbols unchanged.
            m_ipCenterAlignedCellTextSymbol = GetTextSymbol(m_ipAeroAncillaryInformationSettings.DefaultTextSymbol, esriTextHorizontalAlignment.esriTHACenter, esriTextVerticalAlignment.esriTVATop);
            m_ipLeftAlignedCellTextSymbol = GetTextSymbol(m_ipAeroAncillaryInformationSettings.DefaultTextSymbol, esriTextHorizontalAlignment.esriTHALeft, esriTextVerticalAlignment.esriTVATop);
            m_ipRightAlignedCellTextSymbol = GetTextSymbol(m_ipAeroAncillaryInformationSettings.DefaultTextSymbol, esriTextHorizontalAlignment.esriTHARight, esriTextVerticalAlignment.esriTVATop);
            m_ipLargeRightAlignedCellTextSymbol = GetTextSymbol(m_ipAeroAncillaryInformationSettings.DefaultTextSymbol, esriTextHorizontalAlignment.esriTHARight, esriTextVerticalAlignment.esriTVATop);
            m_ipLargeRightAlignedCellTextSymbol.Size = 14;
            m_ipMediumRightAlignedCellTextSymbol = GetTextSymbol(m_ipAeroAncillaryInformationSettings.DefaultTextSymbol, esriTextHorizontalAlignment.esriTHARight, esriTextVerticalAlignment.esriTVATop);
            m_ipMediumRightAlignedCellTextSymbol.Size = 9;
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Set by UpdateTableBuilder and written to by PopulateCell; it stays null until the first
        /// build.
        /// </summary>
        private IGteGenericTableTemplate m_ipGteGenericTableTemplate = null;
        private double m_dRowHeight = 0.315;
        #endregion

        # region Private Methods
        /// <summary>
        /// Returns a clone of the given symbol with the requested alignments. If setting an
        /// alignment throws, the error is reported and the clone is still returned with whatever
        /// was already set.
        /// </summary>
        public ITextSymbol GetTextSymbol(ITextSymbol ipTextSymbol, esriTextHorizontalAlignment eTextHorizontalAlignment, esriTextVerticalAlignment eTextVerticalAlignment)
        {
            ITextSymbol ipTextSymbolTemplate = ((IClone)ipTextSymbol).Clone() as ITextSymbol;
            try
            {
                ipTextSymbolTemplate.HorizontalAlignment = eTextHorizontalAlignment;
                ipTextSymbolTemplate.VerticalAlignment = eTextVerticalAlignment;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("SummaryTableUtilities", ex);
            }
            return ipTextSymbolTemplate;
        }
        /// <summary>
        /// Depth-first search of the element data tree. It collects selected records whose feature
        /// class name matches, and it descends into RelatedData only through selected records that
        /// do not match. A matching record's own related data is not searched. For example, a
        /// selected ADHP record with a selected ADHPThreshold child yields the child when searching
        /// for "ADHPThreshold".
        /// </summary>
        private List<AeroElementData> GetSelectedData(List<AeroElementData> oAllData, string sFeatureClassName)
        {
            List<AeroElementData> lstSelectedData = new List<AeroElementData>();
            foreach (var oAeroData in oAllData)
            {
                // A record whose Selection is zero is skipped together with its entire related
                // subtree.
                if ((int)oAeroData.Selection != 0)
                {
                    // Both names are lower-cased, so "adhp" and "ADHP" match.
                    if (oAeroData.FeatureClassName.ToLower() == sFeatureClassName.ToLower())
                    {
                        lstSelectedData.Add(oAeroData);
                    }
                    else
                    {
                        lstSelectedData.AddRange(GetSelectedData(oAeroData.RelatedData, sFeatureClassName));
                    }
                }
            }
            return lstSelectedData;
        }
        /// <summary>
        /// Prepares the graphic table and rebuilds its template from the current selection. It
        /// returns the settings as an IAeroPreference on every path, including null input and
        /// caught exceptions.
        /// </summary>
        public IAeroPreference BuildGraphicTable(IGraphicTable ipGraphicTable)
        {
            try
            {
                // With no table there is nothing to build, so the settings are returned unchanged.
                if (ipGraphicTable == null)
                    return m_ipAeroAncillaryInformationSettings as IAeroPreference;
                // A table with no content definition gets an empty composite definition before the
                // builder is attached.
                if (((IGraphicTableContent)ipGraphicTable).DataContentDefinition == null)
                {
                    GteCompositeDataContentDefinition ipGteCompositeDataContentDefinition = new GteCompositeDataContentDefinition();
                    ipGteCompositeDataContentDefinition.fields = new GteTableFields();
                    ipGteCompositeDataContentDefinition.AutoSynchronize = false;
                    ((IGraphicTableContent)ipGraphicTable).DataContentDefinition = ipGteCompositeDataContentDefinition;

                }
                // An existing builder is reused. UpdateTableBuilder casts it to
                // IGteInteractiveTableBuilder, so a builder of another kind fails inside that
                // method's catch.
                IGteTableBuilder ipGteTableBuilder = ipGraphicTable.TableBuilder;
                if (ipGteTableBuilder == null)
                    ipGteTableBuilder = new GteInteractiveTableBuilder() as IGteTableBuilder;

                UpdateTableBuilder(ipGteTableBuilder);

                // The builder is assigned back so a newly created builder is attached. The content
                // is then invalidated so the table picks up the rebuilt template.
                ipGraphicTable.TableBuilder = ipGteTableBuilder;
                ((IGraphicTableContent)ipGraphicTable).InvalidateDataContent();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return m_ipAeroAncillaryInformationSettings as IAeroPreference;
        }
        /// <summary>
        /// Clears and refills the builder's template: row 0 holds the servicing city across all six
        /// columns. Row 1 holds the navaid, approach course, runway label and value cells in
        /// columns 0–3, each merged down into row 2. Column 5 holds the procedure designator in row
        /// 1 and the airport name in row 2. The template is stored back on the builder at the end.
        /// </summary>
        public void UpdateTableBuilder(IGteTableBuilder ipTableBuilder)
        {
            try
            {
                // An existing template is emptied and reused; only a builder with no template gets
                // a new one.
                m_ipGteGenericTableTemplate = ((IGteInteractiveTableBuilder)ipTableBuilder).Template ?? new GteGenericTableTemplate();
                
                // Any size unit not listed below leaves the conversion in inches.
                esriUnits eUnits = esriUnits.esriInches;
                switch (m_ipAeroAncillaryInformationSettings.SizeUnits)
                {
                    case aeroElementLinearUnits.aeroElementLinearUnitCentimeters:
                        eUnits = esriUnits.esriCentimeters;
                        break;
                    case aeroElementLinearUnits.aeroElementLinearUnitInches:
                        eUnits = esriUnits.esriInches;
                        break;
                    case aeroElementLinearUnits.aeroElementLinearUnitMillimeters:
                        eUnits = esriUnits.esriMillimeters;
                        break;
                    case aeroElementLinearUnits.aeroElementLinearUnitPoints:
                        eUnits = esriUnits.esriPoints;
                        break;
                }
                // The element data list is reread here, so the selection in effect at build time
                // is used rather than the one captured by the constructor.
                m_oPBBData = (m_ipAeroAncillaryInformationSettings as IAeroPreference).ElementDataList;
                // Each record is the first match in depth-first order, or null when nothing of
                // that class is selected.
                AeroElementData ipTerminalProceduresData = GetSelectedData(m_oPBBData, "TerminalProcedure").FirstOrDefault();
                AeroElementData ipADHPData = GetSelectedData(m_oPBBData, "ADHP").FirstOrDefault();
                AeroElementData ipNavaidComponentData = GetSelectedData(m_oPBBData, "NavaidComponent").FirstOrDefault();
                AeroElementData ipADHPThresholdData = GetSelectedData(m_oPBBData, "ADHPThreshold").FirstOrDefault();
                AeroElementData ipADHPSurfaceAreaData = GetSelectedData(m_oPBBData, "ADHPSurfaceArea").FirstOrDefault();

                // Every border left at the default is drawn with a null colour, so only the
                // borders set explicitly at the end show.
                ILineSymbol transparentBorder = DisplayUtilities.Symbol_BuildLineSymbol(0.2, esriSimpleLineStyle.esriSLSSolid, 0, 0, 0);
                transparentBorder.Color = DisplayUtilities.Color_BuildNullColor();

                m_ipGteGenericTableTemplate.DefaultBorderSymbol = transparentBorder;
                // Empty runs before the rows and columns are added, so repeated builds start from
                // a blank grid instead of growing the old one.
                m_ipGteGenericTableTemplate.Empty();
                m_ipGteGenericTableTemplate.AddRows(3);
                m_ipGteGenericTableTemplate.AddColumns(6);
                //merge the first row for heading
                IGteCellsRange ipGteCellsRange = m_ipGteGenericTableTemplate.GetMergedRange(0, 0);
                // The range object from GetMergedRange is reused as a reusable holder: it is
                // rewritten before every merge call.
                ipGteCellsRange.StartColumnIndex = 0;
                ipGteCellsRange.StartRowIndex = 0;
                ipGteCellsRange.ColumnsCount = 6;
                ipGteCellsRange.RowsCount = 1;
                m_ipGteGenericTableTemplate.MergeCellsRange(ipGteCellsRange);

                // Merge the two lower rows of each of the first four columns
                for (int k = 0; k < (6 - 2); k++)
                {
                    // Columns 0 to 3 are merged over rows 1–2. Columns 4 and 5 stay split, because
                    // column 5 needs separate cells for the designator and the airport name.
                    ipGteCellsRange.StartColumnIndex = k;
                    ipGteCellsRange.StartRowIndex = 1;
                    ipGteCellsRange.ColumnsCount = 1;
                    ipGteCellsRange.RowsCount = 2;
                    m_ipGteGenericTableTemplate.MergeCellsRange(ipGteCellsRange);
                }

                // Keyed by column index and holding widths in points. Every key from 0 to 5 must
                // be filled before the loop that applies the widths.
                Dictionary<int, double> dctColumnWidth = new Dictionary<int, double>();

                //collecting data from aero data
                object objSubtypeCode = ElementDataUtilities.GetFieldValueAsObject(ipNavaidComponentData, "SUBTYPE_CODE", 0);
                // The navaid subtype code selects the configured label order. When the code has no
                // entry, a default order with an empty display name is used, so the label starts
                // with the ident.
                int iSubtypeCode = Convert.ToInt32(objSubtypeCode);
                IAeroAncillaryNavaidComponentOrder ipAeroAncillaryNavaidComponentOrder = m_ipAeroAncillaryInformationSettings.NavaidComponentOrder.FirstOrDefault(o => o.SubTypeCode == iSubtypeCode);

                if (ipAeroAncillaryNavaidComponentOrder == null)
                    ipAeroAncillaryNavaidComponentOrder = new AeroAncillaryNavaidComponentOrder(iSubtypeCode, "");

                string strIdent = ElementDataUtilities.GetFieldValue<string>(ipNavaidComponentData, "IDENT_TXT", "");
                string strChannel = ElementDataUtilities.GetFieldValue<string>(ipNavaidComponentData, "CHANNEL_TXT", "");
                object objVoice = ElementDataUtilities.GetFieldValueAsObject(ipNavaidComponentData, "VOICE_CODE", 0);
                int iVoice = Convert.ToInt32(objVoice);
                object objFreq = ElementDataUtilities.GetFieldValueAsObject(ipNavaidComponentData, "FREQUENCY_VAL", 0);
                string strFrequency = Convert.ToString(objFreq);
                if (string.IsNullOrEmpty(strFrequency))
                    strFrequency = "0";
                object objApproachCourse = ElementDataUtilities.GetFieldValueAsObject(ipTerminalProceduresData, "APPROACHCOURSE_VAL", 0);
                // Pads to three digits after rounding, for example 5 gives "005" and 87.6 gives
                // "088".
                string strApproachCourse = string.Format("{0:000}", Convert.ToDouble(objApproachCourse));
                string strTerminalProceduresDesignator = ElementDataUtilities.GetFieldValue<string>(ipTerminalProceduresData, "DESIGNATOR_TXT", "");
                object objADHPSurfaceAreaLength = ElementDataUtilities.GetFieldValueAsObject(ipADHPSurfaceAreaData, "LENGTH_VAL", 0);
                object objADHPThresholdTDZELEV_VAL = ElementDataUtilities.GetFieldValueAsObject(ipADHPThresholdData, "TDZELEV_VAL", 0);
                // Rounded to whole numbers, for example 1234.7 gives "1235".
                string strADHPSurfaceAreaLength = string.Format("{0:0}", Convert.ToDouble(objADHPSurfaceAreaLength));
                string strADHPThresholdTDZELEV_VAL = string.Format("{0:0}", Convert.ToDouble(objADHPThresholdTDZELEV_VAL));
                object objADHPElev_VAL = ElementDataUtilities.GetFieldValueAsObject(ipADHPData, "ELEV_VAL", 0);
                string strADHPElev_VAL = string.Format("{0:0}", Convert.ToDouble(objADHPElev_VAL));
                string strADHPIdent_TXT = ElementDataUtilities.GetFieldValue<string>(ipADHPData, "IDENT_TXT", "");
                string strADHPName_TXT = ElementDataUtilities.GetFieldValue<string>(ipADHPData, "NAME_TXT", "");
                string strADHPServicingCity_TXT = ElementDataUtilities.GetFieldValue<string>(ipADHPData, "SERVICINGCITY_TXT", "");
                // No selected navaid component means an empty label rather than one built from
                // default values.
                string strNavaidCompontText = ipNavaidComponentData == null ? "" :
                    ipAeroAncillaryNavaidComponentOrder.GetLabel(strIdent, Convert.ToDouble(strFrequency), strChannel, iVoice);

                // The caption and value go on two lines, with the value and degree sign in bold.
                string strAppCource = string.Format("APP CRS{0}<BOL>{1}{2}</BOL>", Environment.NewLine, strApproachCourse, m_c_strDegreeCharacter);
                // These three caption lines line up with the three value lines in strValues in the
                // next column: landing length, touchdown zone elevation and airport elevation.
                string strRWY = string.Format("Rwy ldg{0}TDZE{0}Apt Elev", Environment.NewLine);
                string strValues = string.Format("<BOL>{1}{0}{2}{0}{3}</BOL>", Environment.NewLine, strADHPSurfaceAreaLength, strADHPThresholdTDZELEV_VAL, strADHPElev_VAL);
                string strADHPNameAndIdent = string.Format("{0} ({1})", strADHPName_TXT, strADHPIdent_TXT);

                int iHeadingRowIndex = 0;
                int iDataRowIndex = 1;
                int iAirportNameRowIndex = 2;
                double dTotalWidth = 0.0;

                // The servicing city goes in the merged heading cell and uses the settings' own
                // servicing city symbol.
                this.PopulateCell(0, 0, strADHPServicingCity_TXT, m_ipAeroAncillaryInformationSettings.ServicingCityTextSymbol, gteCEVertAlignmentType.gteCEVertAbove);

                this.PopulateCell(iDataRowIndex, 0, strNavaidCompontText, m_ipCenterAlignedCellTextSymbol, gteCEVertAlignmentType.gteCEVertBelow);
                // Only the data row is measured, since columns 0–3 hold a single merged cell. The
                // optimal width is kept in points for set_ColumnWidth and also converted into size
                // units for the running total.
                double dColumnWidth = m_ipGteGenericTableTemplate.CalcColumnOptimalWidth(0, iDataRowIndex, iDataRowIndex, true);
                dTotalWidth += m_ipUnitsConverter.ConvertUnits(dColumnWidth, esriUnits.esriPoints, eUnits);
                dctColumnWidth[0] = dColumnWidth;

                this.PopulateCell(iDataRowIndex, 1, strAppCource, m_ipCenterAlignedCellTextSymbol, gteCEVertAlignmentType.gteCEVertBelow);
                dColumnWidth = m_ipGteGenericTableTemplate.CalcColumnOptimalWidth(1, iDataRowIndex, iDataRowIndex, true);
                dTotalWidth += m_ipUnitsConverter.ConvertUnits(dColumnWidth, esriUnits.esriPoints, eUnits);
                dctColumnWidth[1] = dColumnWidth;

                this.PopulateCell(iDataRowIndex, 2, strRWY, m_ipLeftAlignedCellTextSymbol, gteCEVertAlignmentType.gteCEVertBelow);
                dColumnWidth = m_ipGteGenericTableTemplate.CalcColumnOptimalWidth(2, iDataRowIndex, iDataRowIndex, true);
                dTotalWidth += m_ipUnitsConverter.ConvertUnits(dColumnWidth, esriUnits.esriPoints, eUnits);
                dctColumnWidth[2] = dColumnWidth;

                this.PopulateCell(iDataRowIndex, 3, strValues, m_ipRightAlignedCellTextSymbol, gteCEVertAlignmentType.gteCEVertBelow);
                dColumnWidth = m_ipGteGenericTableTemplate.CalcColumnOptimalWidth(3, iDataRowIndex, iDataRowIndex, true);
                dTotalWidth += m_ipUnitsConverter.ConvertUnits(dColumnWidth, esriUnits.esriPoints, eUnits);
                dctColumnWidth[3] = dColumnWidth;

                // Column 5 is the only column with separate content in rows 1 and 2, so its width
                // is measured over both rows.
                this.PopulateCell(iDataRowIndex, 5, strTerminalProceduresDesignator, m_ipAeroAncillaryInformationSettings.RunwayTextSymbol, gteCEVertAlignmentType.gteCEVertAbove);
                this.PopulateCell(iAirportNameRowIndex, 5, strADHPNameAndIdent, m_ipAeroAncillaryInformationSettings.AirportTextSymbol, gteCEVertAlignmentType.gteCEVertAbove);
                dColumnWidth = m_ipGteGenericTableTemplate.CalcColumnOptimalWidth(5, iDataRowIndex, iAirportNameRowIndex, true);
                dTotalWidth += m_ipUnitsConverter.ConvertUnits(dColumnWidth, esriUnits.esriPoints, eUnits);
                dctColumnWidth[5] = dColumnWidth;

                // The heading height is measured from column 0 only. The data and airport name row
                // heights are measured from column 5 only, because the merged cells in columns 0–3
                // span both rows.
                double dRowHeight = m_ipGteGenericTableTemplate.CalcRowOptimalHeight(iHeadingRowIndex, 0, 0, true);
                double dDataRowHeight = m_ipGteGenericTableTemplate.CalcRowOptimalHeight(iDataRowIndex, 5, 5, true);
                double dAirportNameRowHeight = m_ipGteGenericTableTemplate.CalcRowOptimalHeight(iAirportNameRowIndex, 5, 5, true);

                // Column 4 takes the configured width minus the measured columns. For example, a 6
                // inch width with 4.5 inches measured leaves 1.5 inches, which is 108 points. When
                // the measured columns already fill or exceed the width, column 4 gets zero and
                // the table ends up wider than configured.
                double dMidColumnWidth = this.m_ipAeroAncillaryInformationSettings.Width - dTotalWidth;
                if (dMidColumnWidth > 0)
                    dMidColumnWidth = m_ipUnitsConverter.ConvertUnits(dMidColumnWidth, eUnits, esriUnits.esriPoints);
                else
                    dMidColumnWidth = 0;

                dctColumnWidth[4] = dMidColumnWidth;

                // Reads keys 0 to 5, so all six entries must be set above or a
                // KeyNotFoundException is caught below.
                for (int iColumnIndex = 0; iColumnIndex < 6; iColumnIndex++)
                {
                    m_ipGteGenericTableTemplate.set_ColumnWidth(iColumnIndex, dctColumnWidth[iColumnIndex]);
                }

                m_ipGteGenericTableTemplate.set_RowHeight(iHeadingRowIndex, dRowHeight);
                m_ipGteGenericTableTemplate.set_RowHeight(iDataRowIndex, dDataRowHeight);
                m_ipGteGenericTableTemplate.set_RowHeight(iAirportNameRowIndex, dAirportNameRowHeight);

                // Columns 0–3 get the TRB border in row 1 and the BRB border in row 2. Columns 0
                // and 1 also get top and right borders in both rows, and column 3 a right border.
                // Every other edge keeps the transparent default.
                for (int i = 0; i < 4; i++)
                {
                    m_ipGteGenericTableTemplate.SetCellBorder(iDataRowIndex, i, gteBorderType.gteBorderTRB, m_ipBorderSymbol);
                    m_ipGteGenericTableTemplate.SetCellBorder(iAirportNameRowIndex, i, gteBorderType.gteBorderBRB, m_ipBorderSymbol);
                }
                for (int i = 0; i < 2; i++)
                {
                    m_ipGteGenericTableTemplate.SetCellBorder(iDataRowIndex, i, gteBorderType.gteBorderTopBorder, m_ipBorderSymbol);
                    m_ipGteGenericTableTemplate.SetCellBorder(iAirportNameRowIndex, i, gteBorderType.gteBorderTopBorder, m_ipBorderSymbol);
                    m_ipGteGenericTableTemplate.SetCellBorder(iDataRowIndex, i, gteBorderType.gteBorderRightBorder, m_ipBorderSymbol);
                    m_ipGteGenericTableTemplate.SetCellBorder(iAirportNameRowIndex, i, gteBorderType.gteBorderRightBorder, m_ipBorderSymbol);
                }
                m_ipGteGenericTableTemplate.SetCellBorder(iDataRowIndex, 3, gteBorderType.gteBorderRightBorder, m_ipBorderSymbol);
                m_ipGteGenericTableTemplate.SetCellBorder(iAirportNameRowIndex, 3, gteBorderType.gteBorderRightBorder, m_ipBorderSymbol);

                ((IGteInteractiveTableBuilder)ipTableBuilder).Template = m_ipGteGenericTableTemplate;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
        /// <summary>
        /// Appends one text element to the given cell of the current template, with 1-unit left and
        /// right margins. Its horizontal placement follows the symbol's alignment and its vertical
        /// placement follows eVAlignType.
        /// </summary>
        private void PopulateCell(int iRowIndex, int iColumnIndex, string strText, ITextSymbol ipTextSymbol, gteCEVertAlignmentType eVAlignType)
        {
            IGteCellContentElements ipGteCellContentElements = m_ipGteGenericTableTemplate.GetCellContent(iRowIndex, iColumnIndex);

            // A literal backslash-n sequence in the text becomes a real line break, so text taken
            // from data can carry line breaks.
            strText = strText.Replace("\\n", Environment.NewLine);
            IGteCellTextElement ipGteCellTextElement = new GteCellTextElementClass();
            ipGteCellTextElement.Text = strText;
            ipGteCellTextElement.TextSymbol = ipTextSymbol;

            // Center is also the result for any alignment not listed below.
            gteCEHorzAlignmentType eHAlginType = gteCEHorzAlignmentType.gteCEHorzCenter;
            switch (ipTextSymbol.HorizontalAlignment)
            {
                case esriTextHorizontalAlignment.esriTHACenter:
                    eHAlginType = gteCEHorzAlignmentType.gteCEHorzCenter;
                    break;
                // Full justification has no cell counterpart, so it is placed as centered.
                case esriTextHorizontalAlignment.esriTHAFull:
                    eHAlginType = gteCEHorzAlignmentType.gteCEHorzCenter;
                    break;
                case esriTextHorizontalAlignment.esriTHALeft:
                    eHAlginType = gteCEHorzAlignmentType.gteCEHorzLeft;
                    break;
                case esriTextHorizontalAlignment.esriTHARight:
                    eHAlginType = gteCEHorzAlignmentType.gteCEHorzRight;
                    break;
            }
            IGteCellElementAlignment ipCellElementAlignment = (IGteCellElementAlignment)ipGteCellTextElement;
            ipCellElementAlignment.VerticalAlignment = gteCEVertAlignmentType.gteCEVertCenter;
            IGteCellElementMargins ipCellElementMargins = (IGteCellElementMargins)ipGteCellTextElement;
            ipCellElementMargins.Left = 1;
            ipCellElementMargins.Right = 1;

            ipGteCellTextElement.TextSymbol = ipTextSymbol;
            ipCellElementAlignment.HorizontalAlignment = eHAlginType;
            // The caller's vertical alignment is the one that takes effect.
            ipCellElementAlignment.VerticalAlignment = eVAlignType;

            ipGteCellContentElements.AddElement((IGteCellContentElement)ipGteCellTextElement);
        }
        #endregion
    }
}
