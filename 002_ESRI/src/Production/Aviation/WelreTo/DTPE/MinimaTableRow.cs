/*
 * Represents one minima-table row: an approach label plus up to five category cells, A to E. A row
 * is built from a geodatabase row, as a category header, or as a bare text row. Cells are walked
 * through a shared cursor, m_iIndex: NextCell advances it, Reset rewinds it, MergeCells saves and
 * restores it, and IsEqual leaves it rewound. The row-reading constructor also derives the
 * Secondary, Copter, EmptyCells and NACells values; the element creator uses Secondary to decide
 * where to insert secondary header rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
    public class MinimaTableRow
    {
        private int m_iIndex = 0;
        private List<MinimaTableCell> m_oCells = new List<MinimaTableCell>();
        /// <summary>
        /// Matched against upper-cased cell text, so the marker is found in any letter case.
        /// </summary>
        private const string m_c_sNACellSearchString = ">NA<";

        #region Constructors
        public MinimaTableRow(IRow ipRow)
        {
            this.m_oCells = new List<MinimaTableCell>();

            try
            {
                IFields ipFields = ipRow.Fields;
                // All six fields are checked before any value is read. A missing field throws a
                // schema exception naming it, and the catch below hands it to the handler, leaving
                // the row with no approach text and no cells.
                int iIndex = ipFields.FindField("approach_txt");
                if (iIndex < 0)
                { throw new InvalidMinimaSchemaException(DTPEResources.MTMissingField + "approach_txt"); }
                int iOfferedA = ipFields.FindField("categorya_lbl");
                if (iOfferedA < 0)
                { throw new InvalidMinimaSchemaException(DTPEResources.MTMissingField + "categorya_lbl"); }
                int iOfferedB = ipFields.FindField("categoryb_lbl");
                if (iOfferedB < 0)
                { throw new InvalidMinimaSchemaException(DTPEResources.MTMissingField + "categoryb_lbl"); }
                int iOfferedC = ipFields.FindField("categoryc_lbl");
                if (iOfferedC < 0)
                { throw new InvalidMinimaSchemaException(DTPEResources.MTMissingField + "categoryc_lbl"); }
                int iOfferedD = ipFields.FindField("categoryd_lbl");
                if (iOfferedD < 0)
                { throw new InvalidMinimaSchemaException(DTPEResources.MTMissingField + "categoryd_lbl"); }
                int iOfferedE = ipFields.FindField("categorye_lbl");
                if (iOfferedE < 0)
                { throw new InvalidMinimaSchemaException(DTPEResources.MTMissingField + "categorye_lbl"); }

                object ipVariant = ipRow.get_Value(iIndex);
                string sApporachText = (string)ipVariant;
                // Null or empty approach text raises InvalidMinimaFieldException, which the catch
                // hands to the handler, so such a row ends up with no cells.
                if (string.IsNullOrEmpty(sApporachText))
                {
                    throw new InvalidMinimaFieldException(DTPEResources.MTEmptyField + "approach_txt");
                }
                this.ApproachText = sApporachText;
                // A trailing '+' marks a secondary-minimums row: "S-ILS 27+" is Secondary and
                // "S-ILS 27" is not.
                if (sApporachText.EndsWith("+"))
                {
                    this.Secondary = true;
                }
                else
                {
                    this.Secondary = false;
                }

                // The prefix test is case-insensitive, so "h-RNAV" and "H-RNAV" both mark the row
                // as Copter.
                if (sApporachText.ToUpper().StartsWith("H-"))
                {
                    this.Copter = true;
                }
                else
                {
                    this.Copter = false;
                }

                string sEmptyCells = "";
                string sNACells = "";

                // Each category field follows the same pattern. DBNull or empty text adds the
                // letter to EmptyCells and creates no cell. Otherwise a cell is added in A-to-E
                // order, and text containing ">NA<" in any case also adds the letter to NACells.
                ipVariant = ipRow.get_Value(iOfferedA);
                sApporachText = ipVariant == System.DBNull.Value ? "" : (string)ipVariant;
                if (!string.IsNullOrEmpty(sApporachText))
                {
                    this.m_oCells.Add(new MinimaTableCell('A', sApporachText));

                    if (sApporachText.ToUpper().Contains(m_c_sNACellSearchString))
                    {
                        sNACells += 'A';
                    }
                }
                else
                {
                    sEmptyCells += 'A';
                }

                ipVariant = ipRow.get_Value(iOfferedB);
                sApporachText = ipVariant == System.DBNull.Value ? "" : (string)ipVariant;
                if (!string.IsNullOrEmpty(sApporachText))
                {
                    this.m_oCells.Add(new MinimaTableCell('B', sApporachText));

                    if (sApporachText.ToUpper().Contains(m_c_sNACellSearchString))
                    {
                        sNACells += 'B';
                    }
                }
                else
                {
                    sEmptyCells += 'B';
                }

                ipVariant = ipRow.get_Value(iOfferedC);
                sApporachText = ipVariant == System.DBNull.Value ? "" : (string)ipVariant;
                if (!string.IsNullOrEmpty(sApporachText))
                {
                    this.m_oCells.Add(new MinimaTableCell('C', sApporachText));

                    if (sApporachText.ToUpper().Contains(m_c_sNACellSearchString))
                    {
                        sNACells += 'C';
                    }
                }
                else
                {
                    sEmptyCells += 'C';
                }

                ipVariant = ipRow.get_Value(iOfferedD);
                sApporachText = ipVariant == System.DBNull.Value ? "" : (string)ipVariant;
                if (!string.IsNullOrEmpty(sApporachText))
                {
                    this.m_oCells.Add(new MinimaTableCell('D', sApporachText));

                    if (sApporachText.ToUpper().Contains(m_c_sNACellSearchString))
                    {
                        sNACells += 'D';
                    }
                }
                else
                {
                    sEmptyCells += 'D';
                }

                ipVariant = ipRow.get_Value(iOfferedE);
                sApporachText = ipVariant == System.DBNull.Value ? "" : (string)ipVariant;
                if (!string.IsNullOrEmpty(sApporachText))
                {
                    this.m_oCells.Add(new MinimaTableCell('E', sApporachText));

                    if (sApporachText.ToUpper().Contains(m_c_sNACellSearchString))
                    {
                        sNACells += 'E';
                    }
                }
                else
                {
                    sEmptyCells += 'E';
                }

                // Example: A has text, B has text containing ">NA<", and C to E are null, giving
                // EmptyCells "CDE" and NACells "B".
                this.EmptyCells = sEmptyCells;
                this.NACells = sNACells;

                // Only category A offered (B through E empty or NA) marks the row as a copter row.
                bool bCat = true;

                // The sorted union of empty and NA letters forms one pattern string; continuing
                // the example, "CDE" and "B" give "BCDE".
                List<char> oCells = new List<char>(NACells.ToCharArray().Union(EmptyCells.ToCharArray()));
                oCells.Sort();
                string sPattern = new string(oCells.ToArray());

                // bCat stays true only when B to E are all empty or NA and A is neither. "BCDE"
                // passes. "CDE" fails the first test, an empty A fails the second, and an NA A
                // yields "ABCDE" and fails the third.
                if (sPattern.Contains("BCDE") == false || EmptyCells.Contains('A') || sPattern.Contains("ABCDE"))
                {
                    bCat = false;
                }

                // Set the row as Copter if appropriate.
                if (this.Copter == false && bCat == true)
                {
                    // This can only raise Copter; a row already marked by its "H-" prefix stays
                    // Copter.
                    this.Copter = bCat;
                }
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
        }

        /// <summary>
        /// Builds the category header row. With the copter flag set and no override, it has a
        /// single A cell holding the copter header text. Otherwise it has one cell per configured
        /// category, labelled with its own letter, so {'A','B','C'} gives cells "A", "B" and "C".
        /// </summary>
        public MinimaTableRow(MinimaTableProperties oProperties, bool bCopter)
        {
            try
            {
                this.ApproachText = DTPEResources.MTCategoryHeader;
                if (bCopter && !oProperties.CopterOverride)
                {
                    this.m_oCells.Add(new MinimaTableCell('A', DTPEResources.MTCopterHeader));
                }
                else
                {
                    foreach (char c in oProperties.Categories)
                    {
                        this.m_oCells.Add(new MinimaTableCell(c, (c as object).ToString()));
                    }
                }
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
        }

        /// <summary>
        /// Text-only row with no cells. The element creator uses it as the secondary-minimum
        /// header, inserted when a non-secondary row follows a secondary one in stacking order.
        /// </summary>
        public MinimaTableRow(string sMinimumsText)
        {
            this.ApproachText = sMinimumsText;
        }
        #endregion

        #region Public Methods
        public void Reset()
        {
            this.m_iIndex = 0;
        }

        /// <summary>
        /// Returns the next cell at or after the cursor that is Visible and whose category is in
        /// oVisibleCategories, and moves the cursor past it. Skipped cells are passed over. Null
        /// means the end was reached or an exception was handled.
        /// </summary>
        public MinimaTableCell NextCell(char[] oVisibleCategories)
        {
            try
            {
                while (m_iIndex < this.m_oCells.Count)
                {
                    if (this.m_oCells[m_iIndex].Visible && oVisibleCategories.Contains<char>(this.m_oCells[m_iIndex].Category))
                    {
                        return m_oCells[m_iIndex++];
                    }

                    m_iIndex++;
                }
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
            return null;
        }

        /// <summary>
        /// Walks the visible cells in order, keeping an anchor cell. Each following cell is offered
        /// to the anchor's MergeWithCell; when that returns false, the following cell becomes the
        /// new anchor. With no visible cells the loop never runs. The cursor is saved and restored,
        /// so a caller's position is kept.
        /// </summary>
        public void MergeCells(char[] visibleCategories)
        {
            try
            {
                int iCurrentPos = this.m_iIndex;
                this.Reset();
                MinimaTableCell ipCellA = NextCell(visibleCategories);
                for (MinimaTableCell ipCellB = NextCell(visibleCategories); ipCellB != null; ipCellB = NextCell(visibleCategories))
                {
                    bool bMerged = ipCellA.MergeWithCell(ipCellB);
                    if (!bMerged)
                    {
                        ipCellA = ipCellB;
                    }
                }
                this.m_iIndex = iCurrentPos;
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
        }

        /// <summary>
        /// Rows count as equal when their approach texts match and each pair of visible cells,
        /// taken in step from both rows, has the same label. The pairwise walk stops as soon as
        /// either row runs out. Both cursors are rewound on every return path except the exception
        /// path.
        /// </summary>
        public Boolean IsEqual(MinimaTableRow oRhs, char[] oVisibleCategories)
        {
            try
            {
                if (this.ApproachText != oRhs.ApproachText)
                {
                    return false;
                }
                oRhs.Reset();
                this.Reset();
                for (MinimaTableCell ipLHSvalue = this.NextCell(oVisibleCategories), ipRHSvalue = oRhs.NextCell(oVisibleCategories); (ipRHSvalue != null) && (ipLHSvalue != null); ipLHSvalue = this.NextCell(oVisibleCategories), ipRHSvalue = oRhs.NextCell(oVisibleCategories))
                {
                    if (ipLHSvalue.Label != ipRHSvalue.Label)
                    {
                        oRhs.Reset();
                        this.Reset();
                        return false;
                    }
                }
                this.Reset();
                oRhs.Reset();
                return true;
            }
            catch (Exception ex)
            { ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex); }
            return false;
        }
        #endregion

        #region Properties
        public string ApproachText
        {
            get;
            private set;
        }
        public string EmptyCells
        {
            get;
            private set;
        }
        public string NACells
        {
            get;
            private set;
        }
        public Boolean Copter
        {
            get;
            set;
        }
        public Boolean Secondary
        {
            get;
            private set;
        }
        #endregion
    }
}
