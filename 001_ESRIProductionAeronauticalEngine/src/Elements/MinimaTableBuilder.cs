/*
 * Builds an approach-minima graphic table: one header row of aircraft category letters, then one
 * row per distinct approach label, each cell giving altitude/visibility and height details for
 * that category. BuildGraphicTable makes sure the graphic table has a content definition and an
 * interactive builder, then calls UpdateTableBuilder. UpdateTableBuilder pulls the selected rows
 * out of the preference's element-data tree, turns them into a grid of strings, and hands that
 * grid to PopulateGteTable, which fills, sizes, line-breaks and merges cells on the shared
 * template field. AeroElementDataMinima loads the TerminalProcedure → MinimaApproach →
 * MinimaAssociation → Minima tree that the builder reads, and marks every node selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.Production.Engine;
using System.Runtime.CompilerServices;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    class MinimaTableBuilder : ESRI.Production.Aeronautical.Engine.Interfaces.ITerminalElementsCreator
    {
        private readonly IUnitConverter m_ipUnitConverter;
        /// <summary>
        /// Template currently being filled; UpdateTableBuilder assigns it and PopulateGteTable,
        /// MergeCells and AddLineBreaks all write into it, so UpdateTableBuilder must run before
        /// them.
        /// </summary>
        private IGteGenericTableTemplate m_ipGteGenericTableTemplate;
        private ILineSymbol m_ipBorderSymbol;
        private ITextSymbol m_ipTextSymbol;
        /// <summary>
        /// Root rows of the element-data tree taken from the preference; every selection lookup
        /// walks down from here.
        /// </summary>
        private List<AeroElementData> m_oData;
        private ESRI.Production.Aeronautical.Engine.Interfaces.IMinimaTableSettings m_ipSettings;
        /// <summary>
        /// Target table width in points, converted once in the constructor; column widths are
        /// stretched towards it and line breaks are added when content exceeds it.
        /// </summary>
        private double m_dElementWidth;
        /// <summary>
        /// Red, size-15 copy of the default text symbol, used only for the single "no data" cell.
        /// </summary>
        private ITextSymbol m_ipErrorSymbol;

        /// <summary>
        /// Reads settings and symbols from the preference; the preference must also implement
        /// IMinimaTableSettings, or the cast yields null and the first settings access throws.
        /// </summary>
        public MinimaTableBuilder(ESRI.Production.Aeronautical.Engine.Interfaces.IAeroPreference ipAeroPreference)
        {
            m_ipUnitConverter = new UnitConverterClass();
            m_ipSettings = ipAeroPreference as ESRI.Production.Aeronautical.Engine.Interfaces.IMinimaTableSettings;

            // The default symbol is cloned so that recolouring and resizing the error symbol
            // leaves the shared default text symbol unchanged.
            m_ipErrorSymbol = (m_ipSettings.DefaultTextSymbol as IClone).Clone() as ITextSymbol;
            m_ipErrorSymbol.Color = DisplayUtilities.Color_BuildRGB(255, 0, 0);
            m_ipErrorSymbol.Size = 15;

            m_oData = ipAeroPreference.ElementDataList;
            // Width is stored in points whatever unit the settings use; for example 2 inches
            // becomes 144 points.
            m_dElementWidth = m_ipUnitConverter.ConvertUnits(m_ipSettings.Width, GetUnits(m_ipSettings.SizeUnits), esriUnits.esriPoints);
            m_ipBorderSymbol = m_ipSettings.DefaultBorderSymbol;
            m_ipTextSymbol = m_ipSettings.DefaultTextSymbol;
        }

        /// <summary>
        /// Rebuilds the table contents from the current selection and always hands back the
        /// settings object as the preference, including when the table is null or an exception was
        /// handled.
        /// </summary>
        public ESRI.Production.Aeronautical.Engine.Interfaces.IAeroPreference BuildGraphicTable(ESRI.Production.Engine.IGraphicTable ipGraphicTable)
        {
            try
            {
                if(ipGraphicTable == null)
                {
                    return m_ipSettings as ESRI.Production.Aeronautical.Engine.Interfaces.IAeroPreference;
                }

                ESRI.Production.Engine.IGteTableBuilder pGteTableBuilder;

                // A table without a data content definition gets an empty composite one with
                // automatic synchronization off, so the cells written by the builder are not
                // replaced from a data source.
                if (((ESRI.Production.Engine.IGraphicTableContent)ipGraphicTable).DataContentDefinition == null)
                {
                    var oContentDef = new ESRI.Production.Engine.GteCompositeDataContentDefinitionClass();
                    oContentDef.fields = new ESRI.Production.Engine.GteTableFieldsClass();
                    oContentDef.AutoSynchronize = false;
                    ((ESRI.Production.Engine.IGraphicTableContent)ipGraphicTable).DataContentDefinition = oContentDef as ESRI.Production.Engine.IGteDataContentDefinition;
                }

                // An existing builder is reused; otherwise a new interactive builder is created.
                // UpdateTableBuilder casts it to IGteInteractiveTableBuilder, so any other builder
                // type ends in the catch below.
                pGteTableBuilder = ipGraphicTable.TableBuilder ?? new ESRI.Production.Engine.GteInteractiveTableBuilderClass();
                UpdateTableBuilder(pGteTableBuilder);
                ipGraphicTable.TableBuilder = pGteTableBuilder;

                //invalidates table data
                ((ESRI.Production.Engine.IGraphicTableContent)ipGraphicTable).InvalidateDataContent();
            }

            catch (Exception ex)
            {
                // Errors from parsing, missing fields or empty related lists inside
                // UpdateTableBuilder arrive here and are passed to the shared handler instead of
                // propagating to the caller.
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return m_ipSettings as ESRI.Production.Aeronautical.Engine.Interfaces.IAeroPreference; 
        }

        /// <summary>
        /// Fills the builder's template (reusing it if present) from the selected minima data.
        /// Approaches are sorted by altitude, grouped by case-insensitive approach text, and each
        /// group becomes one grid row after the category header row.
        /// </summary>
        public void UpdateTableBuilder(ESRI.Production.Engine.IGteTableBuilder ipTableBuilder)
        {
            m_ipGteGenericTableTemplate = ((IGteInteractiveTableBuilder)ipTableBuilder).Template ?? new ESRI.Production.Engine.GteGenericTableTemplateClass();
            esriUnits esriUnits = GetUnits(m_ipSettings.SizeUnits);
            AeroElementData oSelectedTerminalProcedure = GetSelectedData(m_oData, "TerminalProcedure").FirstOrDefault();
            List<AeroElementData> oSelectedMinimaAssocations = GetSelectedData(m_oData, "MinimaAssociation");
            // Approaches are sorted in place by ascending highest minima altitude, which fixes
            // both the row order and which casing of a label is shown.
            List<AeroElementData> oSelectedApproaches = SortByAltitude(GetSelectedData(m_oData, "MinimaApproach"));
            List<List<string>> oMinimaGridData;

            //there are not selected feature classes, the grid will be created empty with a error message
            if (oSelectedMinimaAssocations.Count == 0 || oSelectedApproaches.Count == 0)
            {
                m_ipGteGenericTableTemplate.DefaultBorderSymbol = m_ipBorderSymbol;
                m_ipGteGenericTableTemplate.Empty();
                m_ipGteGenericTableTemplate.AddRows(1);
                m_ipGteGenericTableTemplate.AddColumns(1);
                KeyValuePair<double, double> oRowColSize = PopulateCell(m_ipGteGenericTableTemplate, 0, 0, AeronauticalEngine.Elements_NoDataSelected, m_ipErrorSymbol, ESRI.Production.Engine.gteCEVertAlignmentType.gteCEVAlignMiddle);
                double dColOptWidth = m_ipGteGenericTableTemplate.CalcColumnOptimalWidth(0, 0, 0, true);
                m_ipGteGenericTableTemplate.set_ColumnWidth(0, m_dElementWidth);
                // Key of the returned pair is the optimal row height; Value is the column width.
                m_ipGteGenericTableTemplate.set_RowHeight(0, oRowColSize.Key);
                ((IGteInteractiveTableBuilder)ipTableBuilder).Template = m_ipGteGenericTableTemplate;
                return;
            }

            //set the table labels and format the rest of the data
            oMinimaGridData = new List<List<string>>();
            // Row 0 is the header: a category label followed by the sorted category letters of
            // every selected association.
            oMinimaGridData.Add(CreateCategoryText(oSelectedMinimaAssocations));
            // Distinct lower-cased labels keep the order of first appearance in the sorted list,
            // so "ILS" and "ils" share one row, placed where the lower-altitude of the two first
            // appears.
            List<string> aoHeaders = oSelectedApproaches.Select(oRowData => oRowData.FieldDataDictionary["APPROACH_TXT"].UpdatedValue.ToString().ToLower()).Distinct().ToList();
            foreach (string strHeader in aoHeaders)
            {
                List<AeroElementData> oRowDataList = oSelectedApproaches.Where<AeroElementData>(oRowData => oRowData.FieldDataDictionary["APPROACH_TXT"].UpdatedValue.ToString().ToLower() == strHeader).ToList();
                oMinimaGridData.Add(CreateMinimaRowText2(oRowDataList));
            }

            //populate the table builder
            PopulateGteTable(ipTableBuilder, oMinimaGridData);
            ((IGteInteractiveTableBuilder)ipTableBuilder).Template = m_ipGteGenericTableTemplate;
        }

        /// <summary>
        /// Sorts the given list in place and returns the same instance.
        /// </summary>
        private List<AeroElementData> SortByAltitude(List<AeroElementData> list)
        {
            list.Sort(CompareMinimas);
            return list;
        }

        /// <summary>
        /// Orders approaches by the highest ALTITUDE_VAL found under them; List.Sort is not stable,
        /// so equal altitudes may come out in any order.
        /// </summary>
        private static int CompareMinimas(AeroElementData lhs, AeroElementData rhs)
        {
            double lhs_alt = GetHighestAltitude(lhs);
            double rhs_alt = GetHighestAltitude(rhs);
            return lhs_alt.CompareTo(rhs_alt);
        }

        /// <summary>
        /// Walks approach → associations → minima and keeps the largest parsed altitude. An
        /// approach with no minima, or only negative altitudes, yields 0; a non-numeric value makes
        /// Double.Parse throw.
        /// </summary>
        private static double GetHighestAltitude(AeroElementData lhs)
        {
            double high = 0;
            foreach (var mininaAssoc in lhs.RelatedData)
            {
                foreach (var minima in mininaAssoc.RelatedData)
                {
                    double altval = Double.Parse(minima.FieldDataDictionary["ALTITUDE_VAL"].UpdatedValue.ToString());
                    high = high < altval ? altval : high;
                }
            }

            return high;
        }

        /// <summary>
        /// Writes the string grid into the template, then sizes it: each row takes its tallest cell
        /// and each column its widest cell. If the columns together are wider than the element
        /// width, line breaks are added and widths re-measured. Equal neighbouring cells are
        /// merged, and any width left over is spread evenly across columns.
        /// </summary>
        private void PopulateGteTable(IGteTableBuilder ipTableBuilder, List<List<string>> oMinimaGridData)
        {
            int iRowCount = oMinimaGridData.Count;
            // The column count comes from the header row; every minima row has the same count
            // because CreateMinimaRowText2 builds one cell per header category.
            int iColumnCount = oMinimaGridData.First().Count;

            //create the table and populate the cells
            m_ipGteGenericTableTemplate.DefaultBorderSymbol = m_ipBorderSymbol;
            // Empty clears the reused template so cells from an earlier build are not kept.
            m_ipGteGenericTableTemplate.Empty();
            m_ipGteGenericTableTemplate.AddRows( iRowCount);
            m_ipGteGenericTableTemplate.AddColumns(iColumnCount);
            ((IGteInteractiveTableBuilder)ipTableBuilder).Template = m_ipGteGenericTableTemplate;

            double[] adOptimalColWidth = new double[iColumnCount];
            for (int i = 0; i < oMinimaGridData.Count; i++)
            {
                double dOptimalRowHeight = 0;
                for (int j = 0; j < iColumnCount; j++)
                {
                    string sCellValue = oMinimaGridData[i][j];
                    KeyValuePair<double, double> oRowColSize = PopulateCell(m_ipGteGenericTableTemplate, i, j, sCellValue, m_ipTextSymbol, gteCEVertAlignmentType.gteCEVAlignMiddle);
                    dOptimalRowHeight = dOptimalRowHeight < oRowColSize.Key ? oRowColSize.Key : dOptimalRowHeight;
                    adOptimalColWidth[j] = adOptimalColWidth[j] < oRowColSize.Value ? oRowColSize.Value : adOptimalColWidth[j];
                }
                m_ipGteGenericTableTemplate.set_RowHeight(i, dOptimalRowHeight);
            }

            double dTotalOptimalColWidth = adOptimalColWidth.Sum();
            if(dTotalOptimalColWidth > m_dElementWidth)
            {
                // The widths returned after breaking replace the first measurements; the
                // template's row heights are also updated inside that call.
                adOptimalColWidth = AddLineBreaks(m_ipGteGenericTableTemplate, iRowCount, iColumnCount);
            }

            MergeCells(m_ipGteGenericTableTemplate, oMinimaGridData, iRowCount, iColumnCount);
            double dNewTotalOptimalColWidth = adOptimalColWidth.Sum();

            //each col is going to adjust to max witdh. 
            double dMissingWidth = (dNewTotalOptimalColWidth < m_dElementWidth) ? (m_dElementWidth - dNewTotalOptimalColWidth) / iColumnCount : 0;
            for(int j = 0; j < iColumnCount; j++)
            {
                m_ipGteGenericTableTemplate.set_ColumnWidth(j, adOptimalColWidth[j] + dMissingWidth);
            }
        }

        /// <summary>
        /// Merges runs of identical text across each minima row, starting at column 1 so the
        /// approach label is never part of a run. The header row is skipped.
        /// </summary>
        private void MergeCells(ESRI.Production.Engine.IGteGenericTableTemplate ipTableTemplate, List<List<string>> cells, int iRowCount, int iColumnCount)
        {
            //skip the headers there is not going to be marge
            for (int i = 1; i < iRowCount; i++)
            {
                int second = 1;
                int first = 1;
                string value = cells[i][1];
                // Trace for cells ["X","a","a","b"]: j=1 matches and merges column 1 alone; j=2
                // matches and merges columns 1–2 (first=3, second=1); j=3 differs, so a new run
                // starts at column 3 with value "b". Each match re-merges the growing run from its
                // start, and empty cells also form runs.
                for (int j = 1; j < iColumnCount; j++)
                {
                    if (value == cells[i][j])
                    {
                        first++;
                        // The range object returned for cell (0,0) is reused and overwritten with
                        // this run's start row, start column and size before being merged.
                        IGteCellsRange oMergeRange = ipTableTemplate.GetMergedRange(0, 0);
                        oMergeRange.StartColumnIndex = second;
                        oMergeRange.StartRowIndex = i;
                        oMergeRange.ColumnsCount = first - second;
                        oMergeRange.RowsCount = 1;
                        bool bResult = ipTableTemplate.MergeCellsRange(oMergeRange);
                    }
                    else
                    {
                        second = j;
                        first = j + 1;
                        value = cells[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Used when content is too wide. It splits each minima cell at the space between its two
        /// font blocks, so the height text moves under the altitude/visibility text. It then
        /// re-measures every cell and returns the widest width per column, also setting each row to
        /// its tallest cell.
        /// </summary>
        private double[] AddLineBreaks(ESRI.Production.Engine.IGteGenericTableTemplate ipGteTemplate, int iRowCount, int iColumnCount)
        {
            double[] optColumn = new double[iColumnCount];
            for (int i = 0; i < iRowCount; i++)
            {
                double dOptimalRowHeight = 0;
                for (int j = 0; j < iColumnCount; j++)
                {
                    ESRI.Production.Engine.IGteCellContentElements oRowColCont = ipGteTemplate.GetCellContent(i, j);
                    // Only the first content element of each cell is read; PopulateCell adds
                    // exactly one element per cell after Empty.
                    ESRI.Production.Engine.IGteCellTextElement oTextElement = oRowColCont.get_element(0) as ESRI.Production.Engine.IGteCellTextElement;
                    // Only text containing "> <" changes; header cells and plain labels keep their
                    // text unchanged.
                    oTextElement.Text = oTextElement.Text.Replace("> <", ">" + System.Environment.NewLine + "<");
                    double optimalColWidht = ipGteTemplate.CalcColumnOptimalWidth(j, 0, i, true);
                    optColumn[j] = optColumn[j] < optimalColWidht ? optimalColWidht : optColumn[j];
                    double optimalRowHeight = ipGteTemplate.CalcRowOptimalHeight(i, 0, j, true);
                    dOptimalRowHeight = dOptimalRowHeight < optimalRowHeight ? optimalRowHeight : dOptimalRowHeight;
                }
                ipGteTemplate.set_RowHeight(i, dOptimalRowHeight);
            }

            return optColumn;
        }

        /// <summary>
        /// Appends one text element with the given symbol, vertical alignment and 1-unit margins to
        /// the cell. It returns the cell's optimal row height as Key and its optimal column width
        /// as Value.
        /// </summary>
        private KeyValuePair<double, double> PopulateCell(ESRI.Production.Engine.IGteGenericTableTemplate ipGteTemplate, int iRow, int iColumn, string sCellText, ESRI.ArcGIS.Display.ITextSymbol ipTextSymbol, gteCEVertAlignmentType eVerticalAlignment)
        {
            ESRI.Production.Engine.IGteCellContentElements oCellContentElements = ipGteTemplate.GetCellContent(iRow, iColumn);
            ESRI.Production.Engine.IGteCellTextElement textElements = new GteCellTextElementClass();
            textElements.Text = sCellText; ;
            textElements.TextSymbol = ipTextSymbol;
            ESRI.Production.Engine.IGteCellElementAlignment oCellAlignment = (ESRI.Production.Engine.IGteCellElementAlignment)textElements;
            oCellAlignment.VerticalAlignment = eVerticalAlignment;
            // Horizontal alignment follows the text symbol's own alignment.
            oCellAlignment.HorizontalAlignment = GetHorizontalAlignment(ipTextSymbol.HorizontalAlignment);
            ESRI.Production.Engine.IGteCellElementMargins oCellMargins = (ESRI.Production.Engine.IGteCellElementMargins)textElements;
            oCellMargins.Top = oCellMargins.Bottom = oCellMargins.Left = oCellMargins.Right = 1;
            oCellContentElements.AddElement(textElements as ESRI.Production.Engine.IGteCellContentElement);
            double optimalRowHeight = ipGteTemplate.CalcRowOptimalHeight(iRow, 0, iColumn, true);
            double optimalColWidht = ipGteTemplate.CalcColumnOptimalWidth(iColumn, 0, iRow, true);
            return new KeyValuePair<double, double>(optimalRowHeight, optimalColWidht);
        }

        /// <summary>
        /// Full-justified text and any unlisted alignment are centred; left and right map directly.
        /// </summary>
        private ESRI.Production.Engine.gteCEHorzAlignmentType GetHorizontalAlignment(esriTextHorizontalAlignment eHorizontalAlignment)
        {
            switch (eHorizontalAlignment)
            {
                case esriTextHorizontalAlignment.esriTHACenter:
                case esriTextHorizontalAlignment.esriTHAFull:
                    return ESRI.Production.Engine.gteCEHorzAlignmentType.gteCEHAlignCenter;
                case esriTextHorizontalAlignment.esriTHALeft:
                    return ESRI.Production.Engine.gteCEHorzAlignmentType.gteCEHAlignLeft;
                case esriTextHorizontalAlignment.esriTHARight:
                    return ESRI.Production.Engine.gteCEHorzAlignmentType.gteCEHAlignRight;
                default:
                    return ESRI.Production.Engine.gteCEHorzAlignmentType.gteCEHAlignCenter;
            }
        }

        private List<string> CreateMinimaRowText(AeroElementData oRowData)
        {
            List<string> asMinimaTableText = new List<string>();
            string sApproachValue = oRowData.FieldDataDictionary["APPROACH_TXT"].UpdatedValue.ToString();

            asMinimaTableText.Add(sApproachValue);

            Dictionary<char, string> oCategoryText = new Dictionary<char, string>();
            foreach (AeroElementData oRelatedData in oRowData.RelatedData)
            {
                string sCategoryTypeCode = oRelatedData.FieldDataDictionary["CATEGORYTYPE_CODE"].UpdatedValue.ToString();
                HashSet<char> aoCategories = GetCategories(sCategoryTypeCode);
                string sMinimaCellValue = GetMinimaCellValue(oRelatedData.RelatedData.First());

                foreach (var oCategory in aoCategories)
                {
                    oCategoryText[oCategory] = sMinimaCellValue;
                }
            }

            List<char> aoUniqueCategories = oCategoryText.Keys.ToList();
            aoUniqueCategories.Sort();
            foreach (var oUnique in aoUniqueCategories)
            {
                asMinimaTableText.Add(oCategoryText[oUnique]);
            }

            return asMinimaTableText;
        }

        /// <summary>
        /// Builds one grid row for a group of approaches sharing a label. The first cell is the
        /// first approach's original-case text. Each category letter then maps to the minima text
        /// of the association that lists it, and later associations in the group overwrite earlier
        /// ones for the same letter.
        /// </summary>
        private List<string> CreateMinimaRowText2(List<AeroElementData> oRowDataList)
        {
            List<string> asMinimaTableText = new List<string>();
            AeroElementData oFirstRowData = oRowDataList.First();

            string sApproachValue = oFirstRowData.FieldDataDictionary["APPROACH_TXT"].UpdatedValue.ToString();
            asMinimaTableText.Add(sApproachValue);
            Dictionary<char, string> oCategoryText = new Dictionary<char, string>();
            
            foreach(var oRowData in oRowDataList)
            {
                foreach (AeroElementData oRelatedData in oRowData.RelatedData)
                {
                    string sCategoryTypeCode = oRelatedData.FieldDataDictionary["CATEGORYTYPE_CODE"].UpdatedValue.ToString();
                    HashSet<char> aoCategories = GetCategories(sCategoryTypeCode);
                    // Only the first minima under each association is shown; an association with
                    // no minima makes First throw.
                    string sMinimaCellValue = GetMinimaCellValue(oRelatedData.RelatedData.First());

                    foreach (var oCategory in aoCategories)
                    {
                        oCategoryText[oCategory] = sMinimaCellValue;
                    }
                }
            }

            // One cell per header category, in header order, left empty when the group has no minima for it.
            List<string> asHeaderCategories = CreateCategoryText(GetSelectedData(m_oData, "MinimaAssociation"));
            foreach (string sCategory in asHeaderCategories.Skip(1))
            {
                string sCellText;
                asMinimaTableText.Add(oCategoryText.TryGetValue(sCategory[0], out sCellText) ? sCellText : "");
            }

            return asMinimaTableText;
        }

        /// <summary>
        /// Formats one minima as rich text. A larger font block holds altitude/visibility, then a
        /// space, then a smaller, tightly spaced block holding height, with military height and
        /// military visibility in brackets. The format string never uses index 2.
        /// </summary>
        private string GetMinimaCellValue(AeroElementData data)
        {
            string dAlt = data.FieldDataDictionary["ALTITUDE_VAL"].UpdatedValue.ToString();
            string dRvr = data.FieldDataDictionary["VISIBILITY_VAL"].UpdatedValue.ToString();
            string dHeight = data.FieldDataDictionary["HEIGHT_VAL"].UpdatedValue.ToString();
            string dMilitaryHeight = data.FieldDataDictionary["MILITARYHEIGHT_VAL"].UpdatedValue.ToString();
            string dMilitaryRvr = data.FieldDataDictionary["MILITARYVISIBILITY_VAL"].UpdatedValue.ToString();
            // Visibility must parse as a number, so an empty value throws. An empty military
            // visibility is allowed and shows as nothing inside the brackets.
            string sRvrFraction = CreateFractionalString(double.Parse(dRvr));
            string sMilitaryRvrFraction = string.IsNullOrEmpty(dMilitaryRvr) ? "" : CreateFractionalString(double.Parse(dMilitaryRvr));
            string sFormattedText = string.Format("<fnt name='Tw Cen MT' size='8'>{0}/{1}</fnt> <fnt name='Tw Cen MT' size='7'><CHR spacing='-8'>{3}({4}-{5})</CHR></fnt>", dAlt, sRvrFraction, System.Environment.NewLine, dHeight, dMilitaryHeight, sMilitaryRvrFraction);
            return sFormattedText;
        }

        /// <summary>
        /// True only when the difference is below double.Epsilon, the smallest positive double,
        /// which in practice means the values are equal.
        /// </summary>
        private bool CloseTo(double dTestVal, double dComparisonVal)
        {
            return Math.Abs(dTestVal - dComparisonVal) < double.Epsilon;
        }

        /// <summary>
        /// Writes a number as its whole part plus a half, quarter or three-quarter sign. Examples:
        /// 0.5 → "½" (a zero whole part is omitted), 1.25 → "1¼", 2 → "2", 2.3 → "2" because other
        /// fractions are dropped. Negative values keep their sign on the whole part only.
        /// </summary>
        private string CreateFractionalString(double dValue)
        {
            int iFullValue = (int)dValue;
            double dDecimalValue = dValue - iFullValue;
            string sFullValue = (iFullValue == 0) ? "" : iFullValue.ToString();
            if (CloseTo(dDecimalValue, 0.50))
            {
                return sFullValue + "½";
            }
            else if (CloseTo(dDecimalValue, 0.25))
            {
                return sFullValue + "¼";
            }
            else if (CloseTo(dDecimalValue, 0.75))
            {
                return sFullValue + "¾";
            }

            return sFullValue;
        }

        /// <summary>
        /// Every letter or digit counts as its own category, so "A, B" gives {A, B}, "ABC" gives
        /// {A, B, C}, and "10" gives {1, 0}.
        /// </summary>
        private HashSet<char> GetCategories(string sCatText)
        {
            HashSet<char> aoResults = new HashSet<char>();
            foreach (var c in sCatText)
            {
                if (char.IsLetterOrDigit(c))
                    aoResults.Add(c);
            }

            return aoResults;
        }

        /// <summary>
        /// Returns the header row: the resource label, then the union of all category characters
        /// sorted by character code, so digits come before upper-case letters and upper-case before
        /// lower-case.
        /// </summary>
        private List<string> CreateCategoryText(List<AeroElementData> oCategoryData)
        {
            HashSet<char> aoResults = new HashSet<char>();
            foreach(AeroElementData oRelatedData in oCategoryData)
            {
                string sCatText = oRelatedData.FieldDataDictionary["CATEGORYTYPE_CODE"].UpdatedValue.ToString();
                HashSet<char> aoCategories = GetCategories(sCatText); ;
                aoResults.UnionWith(aoCategories);
            }

            List<char> aoSortedCategories = aoResults.ToList();
            aoSortedCategories.Sort();

            List<string> asResults = new List<string>();
            asResults.Add(AeronauticalEngine.MinimaTableCategory);
            foreach(char value in aoSortedCategories)
            {
                asResults.Add(value.ToString());
            }

            return asResults;
        }

        /// <summary>
        /// Maps element units to ArcGIS units; any unlisted value is treated as inches.
        /// </summary>
        private esriUnits GetUnits(aeroElementLinearUnits eUnits)
        {
            switch(eUnits)
            {
                case aeroElementLinearUnits.aeroLinearCentimeters:
                    return esriUnits.esriCentimeters;
                case aeroElementLinearUnits.aeroLinearInches:
                    return esriUnits.esriInches;
                case aeroElementLinearUnits.aeroLinearMillimeters:
                    return esriUnits.esriMillimeters;
                case aeroElementLinearUnits.aeroLinearPoints:
                    return esriUnits.esriPoints;
            }

            return esriUnits.esriInches;
        }

        /// <summary>
        /// Depth-first search for nodes of the given class, compared case-insensitively. A node
        /// with selection None is skipped with its whole subtree. A matching node is returned
        /// without searching below it, and a non-matching selected node is searched through its
        /// related rows.
        /// </summary>
        private List<AeroElementData> GetSelectedData(List<AeroElementData> oAllData, string sFeatureClassName)
        {
            List<AeroElementData> oSelected = new List<AeroElementData>();
            foreach (AeroElementData oData in oAllData)
            {
                if (oData.Selection != Interfaces.aeroElementDataSelection.aeroEDSNone)
                {
                    if (oData.FeatureClassName.ToLower() == sFeatureClassName.ToLower())
                    {
                        oSelected.Add(oData);
                    }
                    else
                    {
                        oSelected.AddRange(GetSelectedData(oData.RelatedData, sFeatureClassName));
                    }
                }
            }

            return oSelected;
        }
    }

    /// <summary>
    /// Loads the minima data tree for the terminal procedures matching a query and marks every
    /// loaded row fully selected, so that MinimaTableBuilder's selection search sees all of it.
    /// </summary>
    public class AeroElementDataMinima : Interfaces.IAeroElementDataConverter
    {
        public List<AeroElementData> ElementData { get; private set; }
        public AeroElementDataMinima(ESRI.ArcGIS.Geodatabase.IWorkspace ipWorkspace, string sQuery)
        {
            //DATA STRUCTURE
            Interfaces.IAeroUIElementTable oAirspaceFeature = new AeroUIElementTable();
            oAirspaceFeature.Name = "TerminalProcedure";
            oAirspaceFeature.TableType = ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementTableType.aeroUIETTTable;
            oAirspaceFeature.AddField(new AeroUIElementField("GFID", true, false, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));

            Interfaces.IAeroUIElementTable oMinimaAssociation = new AeroUIElementTable("MinimaAssociation", ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementTableType.aeroUIETTTable);
            oMinimaAssociation.AddField(new AeroUIElementField("CATEGORYTYPE_CODE", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));
            oMinimaAssociation.AddField(new AeroUIElementField("MINIMA_ID", true, false, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));
            oMinimaAssociation.AddField(new AeroUIElementField("MINIMAAPPROACH_ID", true, false, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));

            Interfaces.IAeroUIElementTable oMinima = new AeroUIElementTable("Minima", ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementTableType.aeroUIETTTable);
            oMinima.AddField(new AeroUIElementField("ALTITUDE_VAL", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTNumber));
            oMinima.AddField(new AeroUIElementField("ALTITUDE_UOM", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));
            oMinima.AddField(new AeroUIElementField("VISIBILITY_VAL", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTNumber));
            oMinima.AddField(new AeroUIElementField("VISIBILITY_UOM", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));
            oMinima.AddField(new AeroUIElementField("HEIGHT_VAL", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTNumber));
            oMinima.AddField(new AeroUIElementField("HEIGHT_UOM", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));
            oMinima.AddField(new AeroUIElementField("MILITARYHEIGHT_VAL", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTNumber));
            oMinima.AddField(new AeroUIElementField("MILITARYHEIGHT_UOM", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));
            oMinima.AddField(new AeroUIElementField("MILITARYVISIBILITY_VAL", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTNumber));
            oMinima.AddField(new AeroUIElementField("MILITARYVISIBILITY_UOM", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));
            oMinima.AddField(new AeroUIElementField("MANDATORYRVR_CODE", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTNumber));
            oMinima.AddField(new AeroUIElementField("GFID", true, false, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));

            Interfaces.IAeroUIElementTable oMinimaApproach = new AeroUIElementTable("MinimaApproach", ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementTableType.aeroUIETTTable);
            oMinimaApproach.AddField(new AeroUIElementField("APPROACH_TXT", true, true, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));
            oMinimaApproach.AddField(new AeroUIElementField("GFID", true, false, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));
            oMinimaApproach.AddField(new AeroUIElementField("TERMINALPROCEDURE_ID", true, false, ESRI.Production.Aeronautical.Engine.Interfaces.aeroUIElementFieldType.aeroUIEFTString));

            List<Interfaces.IAeroUIElementTable> aoFeatures = new List<Interfaces.IAeroUIElementTable>() { oAirspaceFeature, oMinimaAssociation, oMinima, oMinimaApproach };
            // Links are parent key to child key: procedure GFID to approach TERMINALPROCEDURE_ID,
            // approach GFID to association MINIMAAPPROACH_ID, and association MINIMA_ID to minima
            // GFID. This gives the approach → association → minima nesting that the builder walks.
            Interfaces.IAeroUIElementRelationShip oAirspaceToMinimaApproachRel = new AeroUIElementRelationShip(oAirspaceFeature, oMinimaApproach, "GFID", "TERMINALPROCEDURE_ID", null);
            Interfaces.IAeroUIElementRelationShip oMinimaApproachToMinimaAssocRel = new AeroUIElementRelationShip(oMinimaApproach, oMinimaAssociation, "GFID", "MINIMAAPPROACH_ID", null);
            Interfaces.IAeroUIElementRelationShip oMinimaAssocToMinimaRel = new AeroUIElementRelationShip(oMinimaAssociation, oMinima, "MINIMA_ID", "GFID", null);
            List<Interfaces.IAeroUIElementRelationShip> aoRelationships = new List<Interfaces.IAeroUIElementRelationShip>() { oAirspaceToMinimaApproachRel, oMinimaApproachToMinimaAssocRel, oMinimaAssocToMinimaRel };

            // Rows are loaded starting from TerminalProcedure, filtered by the given query, with
            // related rows attached through the relationships above.
            this.ElementData = ElementDataUtilities.PopulateData(ipWorkspace, "TerminalProcedure", sQuery, aoFeatures, aoRelationships, null);
            UpdateElementData(this.ElementData);
        }

        /// <summary>
        /// Marks each root and, recursively, everything below it as fully selected.
        /// </summary>
        private void UpdateElementData(List<AeroElementData> oAllData)
        {
            foreach (var oRow in oAllData)
            {
                oRow.Selection = Interfaces.aeroElementDataSelection.aeroEDSFull;
                SetSelectionForRelatedData(oRow, Interfaces.aeroElementDataSelection.aeroEDSFull);
            }
        }

        /// <summary>
        /// Recursively gives every descendant the same selection, depth first.
        /// </summary>
        private void SetSelectionForRelatedData(AeroElementData oData, Interfaces.aeroElementDataSelection eSelection)
        {
            foreach(AeroElementData oRelatedData in oData.RelatedData)
            {
                oRelatedData.Selection = eSelection;
                SetSelectionForRelatedData(oRelatedData, eSelection);
            }
        }
    }
}
