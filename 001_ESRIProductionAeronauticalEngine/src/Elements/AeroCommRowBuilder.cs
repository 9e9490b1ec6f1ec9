/*
 * Builds a communication-row graphic table from aeronautical element data. Selected "Service"
 * records are collected from a nested data tree, sorted by a configured service order, and turned
 * into a display name plus frequency text each. They are then laid out as cells of a generic table
 * template: one row of N columns when horizontal, one column of N rows when vertical.
 * BuildGraphicTable is the entry point: it makes sure the graphic table has a content definition
 * and a builder, calls UpdateTableBuilder to rebuild the template, then invalidates the content.
 * The template field is shared state that PopulateCell and the leading helpers write into, so
 * UpdateTableBuilder must set it before they run.
 */
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// Settings, data and symbols are captured once in the constructor. The template, column count
    /// and element width are overwritten by each UpdateTableBuilder call.
    /// </summary>
    class AeroCommRowBuilder : ITerminalElementsCreator
    {
        /// <summary>
        /// Set by UpdateTableBuilder to the number of selected services, with a minimum of 1; the
        /// layout itself uses local row and column counts.
        /// </summary>
        int m_iColumnCount = 1;
        IGteGenericTableTemplate m_ipGteGenericTableTemplate = null;
        int m_iRowCount = 0;
        /// <summary>
        /// Target cell height in inches for the fitting loop in SplitFrequency; heights measured
        /// there are converted to inches before they are compared with it.
        /// </summary>
        double m_dRowHeight = 0.315;
        ITextSymbol m_ipCenterAlignedCellTextSymbol = null;
        /// <summary>
        /// Red, size 15 copy of the frequency symbol, used only for the no-data cell.
        /// </summary>
        ITextSymbol m_ipErrorSymbol = null;
        IUnitConverter m_ipUnitsConverter = null;
        ILineSymbol m_ipBorderSymbol = null;
        ILineSymbol m_ipThickBorderSymbol = null;

        /// <summary>
        /// Root list of the element data tree that GetSelectedData searches recursively.
        /// </summary>
        List<AeroElementData> m_oAeroCommRowData = null;
        /// <summary>
        /// Starts as the settings width. UpdateTableBuilder converts it in place from inches to the
        /// selected size units before comparing it with measured widths.
        /// </summary>
        double m_dElementWidth;
        IAeroCommRowSettings m_ipAeroCommRowSettings = null;

        /// <summary>
        /// AeroCommRowBuilder constructor
        /// </summary>
        /// <param name="ipAeroPreference"></param>
        public AeroCommRowBuilder(IAeroPreference ipAeroPreference)
        {
            // The preference must also implement IAeroCommRowSettings; otherwise the cast yields
            // null and the next settings read throws NullReferenceException.
            m_ipAeroCommRowSettings = ipAeroPreference as IAeroCommRowSettings;
            m_oAeroCommRowData = ipAeroPreference.ElementDataList;
            m_dElementWidth = m_ipAeroCommRowSettings.Width;
            m_ipCenterAlignedCellTextSymbol = m_ipAeroCommRowSettings.FrequencyTextSymbol;
            // Cloning keeps the red colour and size 15 off the shared frequency symbol, which is
            // still used for normal cells.
            m_ipErrorSymbol = ((IClone)m_ipCenterAlignedCellTextSymbol).Clone() as ITextSymbol;
            m_ipErrorSymbol.Color = DisplayUtilities.Color_BuildRGB(255, 0, 0) as IColor;
            m_ipErrorSymbol.Size = 15;
            m_ipUnitsConverter = new UnitConverterClass();
            m_ipBorderSymbol = m_ipAeroCommRowSettings.DefaultBorderSymbol;
            m_ipThickBorderSymbol = m_ipAeroCommRowSettings.BoldBorderSymbol;
        }

        /// <summary>
        /// Depth-first search. An item whose Selection is none is skipped together with its
        /// subtree. A selected item whose class name matches (case-insensitive) is added and not
        /// descended into, and any other selected item is searched through its RelatedData.
        /// Example: selected Airport with children Service A (selected) and Service B (none) yields
        /// [A]. Result order follows the tree order.
        /// </summary>
        private List<AeroElementData> GetSelectedData(List<AeroElementData> oAllData, string sFeatureClassName)
        {
            List<AeroElementData> oSelectedData = new List<AeroElementData>();

            foreach (var oData in oAllData)
            {
                if (oData.Selection != aeroElementDataSelection.aeroEDSNone)
                {
                    if (oData.FeatureClassName.ToLower() == sFeatureClassName.ToLower())
                    {
                        oSelectedData.Add(oData);
                    }
                    else
                    {
                        oSelectedData.AddRange(GetSelectedData(oData.RelatedData, sFeatureClassName));
                    }
                }
            }

            return oSelectedData;
        }

        /// <summary>
        /// Build graphic elements for group of selected services in the comm row and return updated aeronautical preference 
        /// </summary>
        /// <param name="ipGraphicTable"></param>
        /// <returns></returns>
        public IAeroPreference BuildGraphicTable(IGraphicTable ipGraphicTable)
        {
            // Any exception is handed to ExceptionHandler and the settings are still returned, so
            // callers always get a preference back.
            try
            {
                // With no table to draw into, the settings are returned unchanged and nothing is
                // built.
                if (ipGraphicTable == null)
                {
                    return m_ipAeroCommRowSettings as IAeroPreference;
                }
                // Step 1: Get the GTE table that needs to be updated
                IGteTableBuilder ipTableBuilder;
                // A table without a content definition gets an empty composite definition with
                // AutoSynchronize off before the builder is used.
                if (((IGraphicTableContent)ipGraphicTable).DataContentDefinition == null)
                {
                    GteCompositeDataContentDefinitionClass ipCompositeDefinitionClass = new GteCompositeDataContentDefinitionClass();
                    ipCompositeDefinitionClass.fields = new GteTableFieldsClass();
                    ipCompositeDefinitionClass.AutoSynchronize = false;
                    ((IGraphicTableContent)ipGraphicTable).DataContentDefinition = ipCompositeDefinitionClass;
                }
                // An existing builder is reused. UpdateTableBuilder casts it to
                // IGteInteractiveTableBuilder, so a builder of another kind throws
                // InvalidCastException, which the catch below handles.
                ipTableBuilder = ipGraphicTable.TableBuilder ?? new GteInteractiveTableBuilderClass();

                // Step 2: Do the pre processing
                UpdateTableBuilder(ipTableBuilder);

                // Step 3: Set the updated GTE table builder back in the GTE table object
                ipGraphicTable.TableBuilder = ipTableBuilder;

                // Step 4 : Do the Post processing
                ((IGraphicTableContent)ipGraphicTable).InvalidateDataContent();
            }
            catch (Exception exp)
            {
                ExceptionHandler.HandleException(GetType().Namespace, exp);
            }

            return m_ipAeroCommRowSettings as IAeroPreference;
        }

        /// <summary>
        /// Update the graphic table template based on the feature data, width, height, border settings and
        /// orientation of the communication row.
        /// For horizontal orientation, each service is placed in its own column of a single row;
        /// for vertical orientation, each service is placed in its own row of a single column.
        /// If there is no matching data, the no data item is displayed with specific symbology.
        /// </summary>
        /// <param name="ipTableBuilder"></param>
        public void UpdateTableBuilder(IGteTableBuilder ipTableBuilder)
        {
            // An existing template is reused, but both branches below call Empty on it, so
            // previous rows, columns and cells do not survive.
            m_ipGteGenericTableTemplate = ((IGteInteractiveTableBuilder)ipTableBuilder).Template ?? new GteGenericTableTemplateClass();

            // Get the services UI_ROW_COMM record from the data.
            List<AeroElementData> oServiceDataList = GetSelectedData(m_oAeroCommRowData, "Service");

            // Set the number of columns. However, if there is no serivce found in the data for the UI_ROW_COMM record, display 1 column
            m_iColumnCount = oServiceDataList.Count > 0 ? oServiceDataList.Count : 1;
            // Sorts services by their Order in the configured service list; services not in the
            // list fall after listed ones (see ServiceDataComparer).
            ServiceDataComparer oServiceDataComparer = new ServiceDataComparer(m_ipAeroCommRowSettings.ServiceOrder);
            oServiceDataList.Sort(oServiceDataComparer);

            // Determine the selected comm row units
            esriUnits esriElementUnits = esriUnits.esriInches;
            // Any unit value not listed here leaves the default of inches.
            switch (m_ipAeroCommRowSettings.SizeUnits)
            {
                case aeroElementLinearUnits.Centimeter:
                    esriElementUnits = esriUnits.esriCentimeters;
                    break;
                case aeroElementLinearUnits.Inches:
                    esriElementUnits = esriUnits.esriInches;
                    break;
                case aeroElementLinearUnits.Millimeter:
                    esriElementUnits = esriUnits.esriMillimeters;
                    break;
                case aeroElementLinearUnits.Points:
                    esriElementUnits = esriUnits.esriPoints;
                    break;
                default:
                    break;
            }

            //Convert to the selected comm row units
            m_dElementWidth = m_ipUnitsConverter.ConvertUnits(m_dElementWidth, esriUnits.esriInches, esriElementUnits);

            // Initialize the variables for the column and row optimal width and height.
            double dRowAccumulatedWidth = 0;
            // Keyed by position in oCommRowServiceDataList after CTAF removal; values are in the
            // selected element units, not points.
            Dictionary<int, double> dicOptimumWidth = new Dictionary<int, double>();
            Dictionary<int, double> dicOptimumHeight = new Dictionary<int, double>();
            List<CommRowServiceData> oCommRowServiceDataList = new List<CommRowServiceData>();
            double dHeaderServiceOptimalHeight = 0;

            // Get the list of CTAF frequencies
            List<string> sCTAFFrequencyList = GetCTAFFrequency(oServiceDataList);

            // For each service build the frequency text 
            for (int Index = 0; Index < oServiceDataList.Count; Index++)
            {
                // The CTAF frequency list is passed in so that a service frequency equal to a CTAF
                // frequency is shown with a "(CTAF)" suffix.
                CommRowServiceData oCommRowServiceData = new CommRowServiceData(oServiceDataList[Index], m_ipAeroCommRowSettings.ServiceOrder, sCTAFFrequencyList);
                oCommRowServiceDataList.Add(oCommRowServiceData);
            }

            // Remove CTAFs from the the comm row service data list
            oCommRowServiceDataList.RemoveAll(o => o.Type_Code.ToLower() == "ctaf");

            // Counts are taken after CTAF services are removed. Example: three remaining services
            // give 1 row × 3 columns when horizontal, and 3 rows × 1 column when vertical.
            int iRowCount = m_ipAeroCommRowSettings.Orientation == AeroCommRowOrientation.aeroCROHorizontal ? 1 : oCommRowServiceDataList.Count;
            int iColumnCount = m_ipAeroCommRowSettings.Orientation == AeroCommRowOrientation.aeroCROHorizontal ? oCommRowServiceDataList.Count : 1;

            // Both counts are zero only when no non-CTAF service is selected. The table then
            // becomes a single cell showing the no-data message.
            if (iRowCount == 0 || iColumnCount == 0)
            {
                m_ipGteGenericTableTemplate.DefaultBorderSymbol = m_ipBorderSymbol;
                m_ipGteGenericTableTemplate.Empty();
                m_ipGteGenericTableTemplate.AddRows(1);
                m_ipGteGenericTableTemplate.AddColumns(1);
                // The no-data message uses the red error symbol. The single column is set to the
                // full element width, converted back to points for the template.
                PopulateCell(0, 0, AeronauticalEngine.Elements_NoDataSelected,
                    m_ipErrorSymbol, gteCEVertAlignmentType.gteCEVAlignmentMiddle);
                double dblOptimalWidth = m_ipGteGenericTableTemplate.CalcColumnOptimalWidth(0, 0, 0, true);
                m_ipGteGenericTableTemplate.set_ColumnWidth(0,
                    m_ipUnitsConverter.ConvertUnits(m_dElementWidth, esriElementUnits, esriUnits.esriPoints));
                ((IGteInteractiveTableBuilder)ipTableBuilder).Template = m_ipGteGenericTableTemplate;
            }
            // Build the comm rows contents
            else
            {
                m_ipGteGenericTableTemplate.DefaultBorderSymbol = m_ipBorderSymbol;
                m_ipGteGenericTableTemplate.Empty();
                m_ipGteGenericTableTemplate.AddRows(iRowCount);
                m_ipGteGenericTableTemplate.AddColumns(iColumnCount);

                // build the cell document
                for (int Index = 0; Index < oCommRowServiceDataList.Count; Index++)
                {
                    // ColIndex1 is passed as the row index and ColIndex2 as the column index.
                    // Horizontal places service Index at (0, Index); vertical places it at (Index,
                    // 0).
                    int ColIndex1 = m_ipAeroCommRowSettings.Orientation == AeroCommRowOrientation.aeroCROHorizontal ? 0 : Index;
                    int ColIndex2 = m_ipAeroCommRowSettings.Orientation == AeroCommRowOrientation.aeroCROHorizontal ? Index : 0;

                    CommRowServiceData oCommRowServiceData = oCommRowServiceDataList[Index];

                    // Determine the height of the header service comm row
                    if (dHeaderServiceOptimalHeight == 0)
                    {
                        // Runs only for the first service: cell (0,0) is filled with that
                        // service's display name alone, its row height is measured in points, and
                        // the cell is cleared again before real content is added.
                        IGteCellContentElements ipCellContentElements;
                        ipCellContentElements = m_ipGteGenericTableTemplate.GetCellContent(0, 0);
                        ipCellContentElements.DeleteAllElements();

                        PopulateCell(0, 0, oCommRowServiceData.ServiceDisplayName, m_ipCenterAlignedCellTextSymbol,
                            gteCEVertAlignmentType.gteCEVAlignmentMiddle);

                        dHeaderServiceOptimalHeight = m_ipGteGenericTableTemplate.CalcRowOptimalHeight(0, 0, 0, true);
                        ipCellContentElements.DeleteAllElements();
                    }

                    // Skip CTAF
                    if (oCommRowServiceData.Type_Code.ToLower() == "ctaf")
                        continue;

                    // Get the frequency text based on the orientation of the comm row group
                    string sFrequencyText = GetFrequencyText(oCommRowServiceData);
                    // Each cell holds the display name on its first line and the frequency text
                    // lines under it.
                    string sCellText = string.Format("{0}{1}{2}", oCommRowServiceData.ServiceDisplayName, Environment.NewLine, sFrequencyText);

                    PopulateCell(ColIndex1, ColIndex2, sCellText,
                        m_ipCenterAlignedCellTextSymbol, gteCEVertAlignmentType.gteCEVAlignmentMiddle);

                    // Determine the row and cell border symbol, and apply TWR border rule
                    if (oCommRowServiceData.Type_Code.ToLower() == "twr")
                    {
                        // Tower (TWR) services get the bold border symbol on all four sides; other
                        // cells keep the template's default border symbol.
                        m_ipGteGenericTableTemplate.SetCellBorder(ColIndex1, ColIndex2, gteBorderType.gteBorderTop, m_ipThickBorderSymbol);
                        m_ipGteGenericTableTemplate.SetCellBorder(ColIndex1, ColIndex2, gteBorderType.gteBorderBottom, m_ipThickBorderSymbol);
                        m_ipGteGenericTableTemplate.SetCellBorder(ColIndex1, ColIndex2, gteBorderType.gteBorderLeft, m_ipThickBorderSymbol);
                        m_ipGteGenericTableTemplate.SetCellBorder(ColIndex1, ColIndex2, gteBorderType.gteBorderRight, m_ipThickBorderSymbol);
                    }

                    // get the max optimum width for each column.  Width is constrained to the 
                    // max width in the column including comm row feature label width
                    double dOptimumWidth;
                    // The width is measured for this column over this cell's row only, then
                    // converted from points to element units so it can be compared with
                    // m_dElementWidth.
                    dOptimumWidth = m_ipGteGenericTableTemplate.CalcColumnOptimalWidth(ColIndex2, ColIndex1, ColIndex1, true);
                    dOptimumWidth = m_ipUnitsConverter.ConvertUnits(dOptimumWidth, esriUnits.esriPoints, esriElementUnits);
                    dicOptimumWidth[Index] = dOptimumWidth;

                    // get the optimum height of the cell - height is constrained to the current cell.
                    double dOptimumHeight = m_ipGteGenericTableTemplate.CalcRowOptimalHeight(ColIndex1, ColIndex2, ColIndex2, true);
                    dOptimumHeight = m_ipUnitsConverter.ConvertUnits(dOptimumHeight, esriUnits.esriPoints, esriElementUnits);
                    dicOptimumHeight[Index] = dOptimumHeight;

                    // merge the cell sizes into a dictionary for latter use.
                    dicOptimumWidth[Index] = dOptimumWidth;

                    // save the optimal width
                    dRowAccumulatedWidth += dOptimumWidth;
                }

                // update the cell width and height depending on the comm row orientation
                if (m_ipAeroCommRowSettings.Orientation == AeroCommRowOrientation.aeroCROHorizontal)
                {
                    // Horizontal: any shortfall against the element width is shared equally.
                    // Example: width 3.0 with cell widths 0.8, 1.0 and 0.6 (sum 2.4) adds 0.2 to
                    // each, giving 1.0, 1.2 and 0.8. If the sum already exceeds the width, columns
                    // keep their optimal widths.
                    double dWidhtAdder = 0d;
                    if (dRowAccumulatedWidth < m_dElementWidth)
                    {
                        dWidhtAdder = (m_dElementWidth - dRowAccumulatedWidth) / oCommRowServiceDataList.Count;
                    }

                    for (int ColumnIndex = 0; ColumnIndex < iColumnCount; ColumnIndex++)
                    {
                        m_ipGteGenericTableTemplate.set_ColumnWidth(ColumnIndex, m_ipUnitsConverter.ConvertUnits(dicOptimumWidth[ColumnIndex] + dWidhtAdder, esriElementUnits, esriUnits.esriPoints));
                    }
                    // Horizontal row height comes from the settings Height in element units,
                    // converted to points; measured heights are not used here.
                    m_ipGteGenericTableTemplate.set_RowHeight(0, m_ipUnitsConverter.ConvertUnits(m_ipAeroCommRowSettings.Height, esriElementUnits, esriUnits.esriPoints));
                }
                else
                {
                    // get the column optimal width
                    double dColWidth = m_ipGteGenericTableTemplate.CalcColumnOptimalWidth(0, 0, iRowCount - 1, true);
                    // Vertical: the single column takes the optimal width over all rows. This
                    // value is already in points, so it is set without conversion.
                    m_ipGteGenericTableTemplate.set_ColumnWidth(0, dColWidth);

                    for (int RowIndex = 0; RowIndex < iRowCount; RowIndex++)
                    {
                        // Each vertical row gets its own measured height, converted from element
                        // units back to points.
                        double RowHeight = m_ipUnitsConverter.ConvertUnits(dicOptimumHeight[RowIndex], esriElementUnits, esriUnits.esriPoints);
                        m_ipGteGenericTableTemplate.set_RowHeight(RowIndex, RowHeight);
                    }
                }

                ((IGteInteractiveTableBuilder)ipTableBuilder).Template = m_ipGteGenericTableTemplate;
            }
        }

        /// <summary>
        /// Returns the transmit frequencies of the first service whose TYPE_CODE is "ctaf"
        /// (case-insensitive), taken from its fully selected related records. The list is empty
        /// when there is no such service. Empty values are skipped.
        /// </summary>
        private List<string> GetCTAFFrequency(List<AeroElementData> oServiceDataList)
        {
            var numberFormatInfo = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            var strDecimalSeparator = numberFormatInfo.NumberDecimalSeparator;

            List<string> oFrequencyList = new List<string>();

            string sCTAFFrequency = "";
            AeroElementData ipCTAFData = oServiceDataList.FirstOrDefault(o => o.GetFieldData("TYPE_CODE").UpdatedValue.ToString().ToLower() == "ctaf");
            if (ipCTAFData != null)
            {
                foreach (var oAncillaryData in ipCTAFData.RelatedData)
                {
                    if (oAncillaryData.Selection == aeroElementDataSelection.aeroEDSFull)
                    {
                        sCTAFFrequency = oAncillaryData.GetFieldData("FREQTRANS_VAL").UpdatedValue.ToString();
                        if (!string.IsNullOrEmpty(sCTAFFrequency))
                        {
                            // A value without the current culture's decimal separator gets the
                            // separator and a zero appended: "122" becomes "122.0" under a "."
                            // culture. This matches the formatting in CommRowServiceData, so the
                            // later string comparison lines up.
                            sCTAFFrequency = sCTAFFrequency.IndexOf(strDecimalSeparator) >= 0 ? sCTAFFrequency : string.Format("{0}{1}0", sCTAFFrequency, strDecimalSeparator);
                            oFrequencyList.Add(sCTAFFrequency);
                        }
                    }
                }
            }

            return oFrequencyList;
        }

        /// <summary>
        /// Prepends a line break to the first element of the cell and sets that element's top
        /// margin to minus dSingleLineHeight. The cell must already contain at least one element.
        /// </summary>
        private void updateCellTextAndMargin(int iRowIndex, int iColumnIndex, double dSingleLineHeight)
        {
            IGteCellContentElements ipCellContentElements = m_ipGteGenericTableTemplate.GetCellContent(iRowIndex, iColumnIndex);
            IGteCellContentElement ipCellContentElement = (IGteCellContentElement)ipCellContentElements.get_element(0);
            ((IGteCellTextElement)ipCellContentElement).Text = Environment.NewLine + ((IGteCellTextElement)ipCellContentElement).Text;
            IGteCellElementMargins ipMargins = ipCellContentElement as IGteCellElementMargins;
            ipMargins.Top = -1 * dSingleLineHeight;
        }

        /// <summary>
        /// One line is returned as is; several lines are joined one per line. An empty list gives
        /// an empty string.
        /// </summary>
        private static string GetFrequencyText(CommRowServiceData oServiceData)
        {
            string sFrequencyText = "";
            if (oServiceData.FrequencyTextList.Count == 1)
            {
                sFrequencyText = String.Join(" ", oServiceData.FrequencyTextList.ToArray());
            }
            else
            {
                sFrequencyText = String.Join(Environment.NewLine, oServiceData.FrequencyTextList.ToArray());
            }

            return sFrequencyText;
        }

        /// <summary>
        /// Fits frequency text under the service name in row 0 of one column. The name alone and
        /// the frequencies alone are each measured in inches. Leading is then tightened in 0.25
        /// steps until the frequencies fit in m_dRowHeight minus the name height, or until
        /// UpdateCellLeading refuses. Finally the cell is rebuilt from scratch.
        /// </summary>
        private void SplitFrequency(int iColumnIndex, CommRowServiceData oServiceData)
        {
            //Calculated the row height of the header service text
            IGteCellContentElements ipCellContentElements = m_ipGteGenericTableTemplate.GetCellContent(0, iColumnIndex);
            ipCellContentElements.DeleteAllElements();

            PopulateCell(0, iColumnIndex, oServiceData.ServiceDisplayName, m_ipCenterAlignedCellTextSymbol,
                gteCEVertAlignmentType.gteCEVAlignmentMiddle);

            double dHeaderServiceHeight = m_ipGteGenericTableTemplate.CalcRowOptimalHeight(0, iColumnIndex, iColumnIndex, true);
            dHeaderServiceHeight = m_ipUnitsConverter.ConvertUnits(dHeaderServiceHeight, esriUnits.esriPoints, esriUnits.esriInches);

            // Calculate the cell optimal height

            ipCellContentElements = m_ipGteGenericTableTemplate.GetCellContent(0, iColumnIndex);
            ipCellContentElements.DeleteAllElements();

            // Get the frequency text based on the orientation of the comm row group
            string sFrequencyText = GetFrequencyText(oServiceData);
            PopulateCell(0, iColumnIndex, sFrequencyText, m_ipCenterAlignedCellTextSymbol,
                gteCEVertAlignmentType.gteCEVAlignmentMiddle);

            double dRowOptimalHeight = m_ipGteGenericTableTemplate.CalcRowOptimalHeight(0, iColumnIndex, iColumnIndex, true);
            dRowOptimalHeight = m_ipUnitsConverter.ConvertUnits(dRowOptimalHeight, esriUnits.esriPoints, esriUnits.esriInches);

            int iLeadingReductionCount = 0;
            // Example: a 0.12-inch name leaves 0.195 inches for the frequencies. Each pass lowers
            // the leading of every element in the cell by 0.25 and measures again.
            while (dRowOptimalHeight > (m_dRowHeight - dHeaderServiceHeight))
            {
                iLeadingReductionCount++;
                if (!UpdateCellLeading(0, iColumnIndex, 0.25, -5))
                {
                    break;
                }
                dRowOptimalHeight = m_ipGteGenericTableTemplate.CalcRowOptimalHeight(0, iColumnIndex, iColumnIndex, true);
                dRowOptimalHeight = m_ipUnitsConverter.ConvertUnits(dRowOptimalHeight, esriUnits.esriPoints, esriUnits.esriInches);
            }

            // Align the frequency text to the bottom of the cell, reduce the leading based on the number 
            // of reductions needed to fit the cell height, and add the service name at the top of the cell.
            ipCellContentElements = m_ipGteGenericTableTemplate.GetCellContent(0, iColumnIndex);
            ipCellContentElements.DeleteAllElements();

            // Get the frequency text based on the orientation of the comm row group
            sFrequencyText = GetFrequencyText(oServiceData);
            PopulateCell(0, iColumnIndex, sFrequencyText, m_ipCenterAlignedCellTextSymbol,
                gteCEVertAlignmentType.gteCEVAlignmentBottom);
            // The rebuilt element starts from the unmodified shared symbol, so the whole
            // accumulated reduction is applied in one call.
            UpdateCellLeading(0, iColumnIndex, 0.25 * iLeadingReductionCount, -5);

            // The name is added after the leading change, so it keeps the original leading. It is
            // top-aligned as a second element above the bottom-aligned frequencies.
            PopulateCell(0, iColumnIndex, oServiceData.ServiceDisplayName, m_ipCenterAlignedCellTextSymbol,
                gteCEVertAlignmentType.gteCEVAlignmentTop);
        }

        /// <summary>
        /// Draws the top border of row 0 and the bottom border of the last row, a top border at
        /// each row group start (from iHeaderRowCount, stepping by iRowGroupings), and left and
        /// right borders on rows 0 and 1. This needs iRowCount of at least 2 and a positive
        /// iRowGroupings.
        /// </summary>
        private void SetCellBorders(ILineSymbol ipOrigBorderSymbol, int iColumnCount, int iColumnRepetition, int iRowCount, int iHeaderRowCount, int iRowGroupings, IGteGenericTableTemplate ipGteGenericTableTemplate)
        {
            // Set the header row borders 
            for (int ColIndex = 0; ColIndex < iColumnCount; ColIndex++)
            {
                ipGteGenericTableTemplate.SetCellBorder(0, ColIndex, gteBorderType.gteBorderTop, ipOrigBorderSymbol);
                ipGteGenericTableTemplate.SetCellBorder(iRowCount - 1, ColIndex, gteBorderType.gteBorderBottom, ipOrigBorderSymbol);
            }

            for (int RowIndex = iHeaderRowCount; RowIndex < iRowCount; RowIndex += iRowGroupings)
            {
                for (int ColIndex = 0; ColIndex < iColumnCount; ColIndex++)
                {
                    ipGteGenericTableTemplate.SetCellBorder(RowIndex, ColIndex, gteBorderType.gteBorderTop, ipOrigBorderSymbol);
                }
            }

            for (int ColIndex = 0; ColIndex < iColumnCount; ColIndex++)
            {
                ipGteGenericTableTemplate.SetCellBorder(0, ColIndex, gteBorderType.gteBorderLeft, ipOrigBorderSymbol);
                ipGteGenericTableTemplate.SetCellBorder(0, ColIndex, gteBorderType.gteBorderRight, ipOrigBorderSymbol);
                ipGteGenericTableTemplate.SetCellBorder(1, ColIndex, gteBorderType.gteBorderLeft, ipOrigBorderSymbol);
                ipGteGenericTableTemplate.SetCellBorder(1, ColIndex, gteBorderType.gteBorderRight, ipOrigBorderSymbol);
            }
        }

        /// <summary>
        /// Appends a new text element rather than replacing existing content; callers clear the
        /// cell first when they need a single element.
        /// </summary>
        private void PopulateCell(int iRowIndex, int iColumnIndex, string strText, ITextSymbol ipTextSymbol, gteCEVertAlignmentType eVAlignType)
        {
            IGteCellContentElements ipCellContentElements = m_ipGteGenericTableTemplate.GetCellContent(iRowIndex, iColumnIndex);
            IGteCellTextElement ipCellTextElement = new GteCellTextElementClass();
            ipCellTextElement.Text = strText;
            ipCellTextElement.TextSymbol = ipTextSymbol;

            // Set the textelement alignment
            gteCEHorzAlignmentType eHAlignType = gteCEHorzAlignmentType.gteCEHAlignmentCenter;
            // Horizontal rows always centre text. Vertical rows follow the symbol's alignment,
            // with Full mapped to centre; any other value keeps centre.
            if (m_ipAeroCommRowSettings.Orientation == AeroCommRowOrientation.aeroCROVertical)
            {
                switch (ipTextSymbol.HorizontalAlignment)
                {
                    case esriTextHorizontalAlignment.esriTHACenter:
                        eHAlignType = gteCEHorzAlignmentType.gteCEHAlignmentCenter;
                        break;
                    case esriTextHorizontalAlignment.esriTHAFull:
                        eHAlignType = gteCEHorzAlignmentType.gteCEHAlignmentCenter;
                        break;
                    case esriTextHorizontalAlignment.esriTHALeft:
                        eHAlignType = gteCEHorzAlignmentType.gteCEHAlignmentLeft;
                        break;
                    case esriTextHorizontalAlignment.esriTHARight:
                        eHAlignType = gteCEHorzAlignmentType.gteCEHAlignmentRight;
                        break;
                }
            }

            // Assign the vertical alignment
            IGteCellElementAlignment ipCellElementAlignment = (IGteCellElementAlignment)ipCellTextElement;
            ipCellElementAlignment.VerticalAlignment = gteCEVertAlignmentType.gteCEVAlignmentTop;

            IGteCellElementMargins ipCellElementMargins = (IGteCellElementMargins)ipCellTextElement;
            ipCellTextElement.TextSymbol = ipTextSymbol;
            ipCellElementAlignment.HorizontalAlignment = eHAlignType;

            // The caller's vertical alignment is the one that stays on the element.
            ipCellElementAlignment.VerticalAlignment = eVAlignType;

            ipCellContentElements.AddElement((IGteCellContentElement)ipCellTextElement);
        }

        /// <summary>
        /// Lowers the leading of every element in the cell by dblLeadingIncrement. It returns
        /// false, leaving earlier elements already changed, as soon as one element's leading
        /// magnitude exceeds that of dblMaxLeading. Example: from leading 0 with steps of 0.25 and
        /// a maximum of -5, 21 calls succeed (reaching -5.25) and the 22nd returns false.
        /// </summary>
        private bool UpdateCellLeading(int iRowIndex, int iColumnIndex, double dblLeadingIncrement, double dblMaxLeading)
        {
            IGteCellContentElements ipCellContentElements = m_ipGteGenericTableTemplate.GetCellContent(iRowIndex, iColumnIndex);
            for (int Index = 0; Index < ipCellContentElements.ElementsCount; Index++)
            {
                IGteCellContentElement ipCellContentElement = (IGteCellContentElement)ipCellContentElements.get_element(Index);
                // Changing a clone keeps the shared frequency symbol, which other cells also use,
                // untouched.
                ITextSymbol ipTextSymbol = ((ipCellContentElement as IGteCellTextElement).TextSymbol as IClone).Clone() as ITextSymbol;
                double dblCurrentLeading = (ipTextSymbol as IFormattedTextSymbol).Leading;
                if (Math.Abs(dblCurrentLeading) > Math.Abs(dblMaxLeading))
                {
                    return false;
                }
                (ipTextSymbol as IFormattedTextSymbol).Leading = dblCurrentLeading - dblLeadingIncrement;
                (ipCellContentElement as IGteCellTextElement).TextSymbol = ipTextSymbol;
            }

            return true;
        }
    }

    // service Comparer
    public class ServiceDataComparer : IComparer<AeroElementData>
    {
        /// <summary>
        /// Each entry pairs a type code Value with a numeric Order; the list is shared with the
        /// caller, not copied here.
        /// </summary>
        private List<IAeroCommRowServiceDomain> m_ipServiceOrderList = null;

        /// <summary>
        /// Constructor initializing the service order list
        /// </summary>
        public ServiceDataComparer(List<IAeroCommRowServiceDomain> ipServiceOrderList)
        {
            m_ipServiceOrderList = ipServiceOrderList;
        }

        /// <summary>
        /// implenetation of the icomparer compare to sort two AeroElementData based on their type_code and the
        /// ServiceOrder list.
        /// </summary>
        /// <param name="Current">the current AeroElementData</param>
        /// <param name="Other">the other AeroElementData</param>
        /// <returns></returns>
        public int Compare(AeroElementData Current, AeroElementData Other)
        {

            // Returns 0 (equal) when either item is null, when the list is null, or when either
            // item is not a Service. The TYPE_CODE FieldValue is matched case-insensitively
            // against the list.
            if (Current != null && Other != null && m_ipServiceOrderList != null)
            {
                if (Current.FeatureClassName.ToLower() == "Service".ToLower() &&
                    Other.FeatureClassName.ToLower() == "Service".ToLower())
                {
                    string sCurrentTypeCode = Current.GetFieldData("TYPE_CODE").FieldValue.ToString();
                    string sOtherTypeCode = Other.GetFieldData("TYPE_CODE").FieldValue.ToString();

                    int orderdefault = 999;
                    IAeroCommRowServiceDomain uk = m_ipServiceOrderList.FirstOrDefault(o => o.Value.ToLower() == sCurrentTypeCode.ToLower());
                    IAeroCommRowServiceDomain uv = m_ipServiceOrderList.FirstOrDefault(o => o.Value.ToLower() == sOtherTypeCode.ToLower());

                    if (uk == null && uv == null)
                    {
                        // When neither type code is listed, the codes are compared as strings, so
                        // unlisted services sort alphabetically among themselves.
                        return sCurrentTypeCode.CompareTo(sOtherTypeCode);
                    }
                    else if (uk == null || uv == null)
                    {
                        // An unlisted code counts as Order 999. Example: with TWR=1 and GND=2, an
                        // unlisted ATIS sorts after both.
                        return uk == null ? orderdefault.CompareTo(uv.Order) : uk.Order.CompareTo(orderdefault);
                    }
                    else
                    {
                        return uk.Order.CompareTo(uv.Order);
                    }
                }
            }
            return 0;
        }
    }

    // comm row service data class
    class CommRowServiceData
    {
        public string ServiceName { get; private set; }
        public string Type_Code { get; private set; }
        public List<CommRowFrequencyData> FrequencyList { get; private set; }
        public List<string> FrequencyTextList { get; private set; }
        public string ServiceDisplayName { get; private set; }
        /// <summary>
        /// Builds the display name and frequency lines for one service record. Only fully selected
        /// related records become frequencies. ipServiceOrderList must not be null.
        /// </summary>
        public CommRowServiceData(AeroElementData oServiceData, List<IAeroCommRowServiceDomain> ipServiceOrderList, List<string> sCTAFFrequencyList = null)
        {

            // Both values are read through UpdatedValue.ToString(), so each field must be present
            // with a non-null value.
            ServiceName = oServiceData.GetFieldData("NAME_TXT").UpdatedValue.ToString();
            Type_Code = oServiceData.GetFieldData("TYPE_CODE").UpdatedValue.ToString();

            FrequencyList = new List<CommRowFrequencyData>();
            foreach (var oAncillaryData in oServiceData.RelatedData)
            {
                if (oAncillaryData.Selection == aeroElementDataSelection.aeroEDSFull)
                {
                    FrequencyList.Add(new CommRowFrequencyData(oAncillaryData));
                }
            }
            // The display text comes from the matching order entry only when it is an
            // AeroCommRowServiceDomain; otherwise the raw type code is shown.
            var uv = ipServiceOrderList.FirstOrDefault(o => o.Value.ToLower() == Type_Code.ToLower());
            var oCommRow = uv as AeroCommRowServiceDomain;
            if (oCommRow != null)
            {
                ServiceDisplayName = oCommRow.GetDisplayText(ServiceName);
            }
            else
            {
                ServiceDisplayName = Type_Code;
            }

            // Frequencies are grouped by their (prefix, suffix) pair, and each group becomes one
            // line of FrequencyTextList. Groups keep the order in which each pair first appears.
            var FrequencyTextData = FrequencyList.GroupBy(freq => new { freq.PrefixText, freq.SuffixText }).Select(frequencygroup => frequencygroup);

            FrequencyTextList = new List<string>();
            var numberFormatInfo = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            var strDecimalSeparator = numberFormatInfo.NumberDecimalSeparator;

            foreach (var item in FrequencyTextData)
            {
                var sPrefixtext = item.Key.PrefixText;
                var sSuffixText = item.Key.SuffixText;
                // Within a group, frequencies are sorted by value and formatted in the current
                // culture, with the separator plus a zero appended when missing. Example: 118.3
                // stays "118.3"; 121 becomes "121.0".
                var frequencies = item.OrderBy(x => x.FrequencyValue).Select(x => x.FrequencyValue.ToString().IndexOf(strDecimalSeparator) >= 0 ? x.FrequencyValue.ToString() : string.Format("{0}{1}0", x.FrequencyValue.ToString(), strDecimalSeparator)).ToList();
                if (sCTAFFrequencyList != null)
                {
                    // A frequency whose text matches a CTAF frequency (case-insensitive) gets a
                    // suffix. Example: CTAF list ["122.8"] turns "122.8" into "122.8 (CTAF)".
                    frequencies = frequencies.Select(x => sCTAFFrequencyList.Count(o => o.ToLower() == x.ToLower()) > 0 ? string.Format("{0} (CTAF)", x) : x).ToList();
                }

                // The frequencies are space-separated inside a <BOL> bold text-formatting tag.
                // Example: "<BOL>118.3 121.0</BOL>".
                var sFrequencyText = string.Format("<BOL>{0}</BOL>", string.Join(" ", frequencies.Select(o => o + ("")).ToArray()));

                if (!string.IsNullOrEmpty(sPrefixtext))
                {
                    // A prefix goes before the bold block and a suffix after it, each separated by
                    // one space. Example: prefix "P" gives "P <BOL>118.3</BOL>".
                    sFrequencyText = string.Format("{0} {1}", sPrefixtext, sFrequencyText);

                }

                if (!string.IsNullOrEmpty(sSuffixText))
                {
                    sFrequencyText = string.Format("{0} {1}", sFrequencyText, sSuffixText);

                }
                FrequencyTextList.Add(sFrequencyText);

            }
        }
    }
}
