/*
 * Builds the minima remarks block in two forms: GetElement lays out the remarks that are neither
 * hidden nor moved to the plan view, and GetPlanViewElement lays out the overflow remarks. In
 * both, asterisk runs are lifted out of the rendered text, drawn in a bold right-aligned symbol
 * cell at the top-left corner, and grouped ahead of the text cell. One shared star regex drives
 * ParseStars and AdjustStars, and placement uses the base class helpers for bounds and moves. A
 * PBBException raised inside either method is rethrown with a resource message prefix.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using System.Text.RegularExpressions;
using System;
using System.Linq;
using ESRI.Production.Aviation.WelreTo.DTPE;

namespace PBB.Engine
{
    public class PBBMinimaRemarkLayout : PBBOverflowLayout
    {
        /// <summary>
        /// Matches one or more consecutive asterisks.
        /// </summary>
        private const String m_c_starPattern = "\\*+";
        /// <summary>
        /// The regex is built once in the constructor and reused by every call.
        /// </summary>
        private Regex m_starRegex;

        public PBBMinimaRemarkLayout(PBBData data, PBBPersistedProperties properties,IDisplay display)
            : base(data, properties,display)
        {
            m_starRegex = new Regex(m_c_starPattern, RegexOptions.Multiline);
        }

        public override IElement GetPlanViewElement(double top, double left, double width)
        {
            // Empty or null Remarks returns null even when OverflowRemarks has entries; past this
            // check the method reads only OverflowRemarks.
            if (m_data.Remarks == null || m_data.Remarks.Length == 0)
            {
                return null;
            }

            try
            {
                string overflowString = "";
                // Each overflow remark becomes one line; with no remarks the string stays empty
                // and the method returns null.
                foreach (string remark in m_data.OverflowRemarks)
                {
                    overflowString += remark + Environment.NewLine;
                }
                if (String.IsNullOrEmpty(overflowString))
                {
                    return null;
                }
                // TrimEnd with the characters of NewLine strips every trailing CR and LF, so blank
                // trailing remarks vanish too.
                overflowString = overflowString.TrimEnd(Environment.NewLine.ToCharArray());

                // Size 7 text with character spacing -8 and leading -2, left-aligned;
                // PBBPlanViewCell wraps it to the width less twice the 0.04166 buffer.
                PBBStyle columnStyle = new PBBStyle("Tw Cen MT", 7, -8, -2, esriTextHorizontalAlignment.esriTHALeft);

                // Create cell for textual data
                PBBPlanViewCell minimaRemarkCell = new PBBPlanViewCell(overflowString, columnStyle, false, m_display, top, left, width, 0.04166);
                IElement minimaElement = minimaRemarkCell.GetElement();
                IEnvelope envelope = GetEnvelope(minimaElement);

                // Shifts the element so its bounding box's top-left corner lands on (left, top):
                // an envelope XMin of 1.2 with left 1.0 gives dx -0.2.
                double dx = left - envelope.XMin;
                double dy = top - envelope.YMax;
                MoveElement(minimaElement, dx, dy);

                // Measured again after the move; this height sizes the star cell so both columns
                // match.
                envelope = GetEnvelope(minimaElement);
                double height = envelope.Height;

                PBBStyle starStyle = new PBBStyle("MS Mincho", 7, -8, -2, esriTextHorizontalAlignment.esriTHARight, true);

                double nextLeft = left;
                // Pull stars out of string and draw them if they exist. Stars are at the beginning of remark with no line break in between.
                ITextElement minimaTextElement = GetMinimaTextElement(minimaElement as IGroupElement);
                // PBBPlanViewCell returns a group of frame and text, so this is the text inside
                // it; setting its Text later changes the drawn cell in place.
                String minimaText = minimaTextElement.Text;
                // AdjustStars removes every asterisk run from minimaText and returns the stars
                // line by line.
                String starString = AdjustStars(ref minimaText);
                
                IElement starElement = null;
                if (!String.IsNullOrEmpty(starString))
                {
                    minimaTextElement.Text = minimaText;
                    PBBSymbolCell starRemarkCell = new PBBSymbolCell(starString, starStyle, false, m_display, top, left, height, 0.00001);
                    starElement = starRemarkCell.GetElement();
                    envelope = GetEnvelope(starElement);

                    double dsx = left - envelope.XMin;
                    double dsy = top - envelope.YMax;
                    MoveElement(starElement, dsx, dsy);

                    envelope = GetEnvelope(starElement);
                    // The star cell's right edge becomes the left edge for the text.
                    nextLeft = envelope.XMax;
                }

                // The text moves right by the star column's width: star XMax 1.15 with left 1.0
                // moves it 0.15.
                double deltaLeft = nextLeft - left;
                MoveElement(minimaElement, deltaLeft, 0);

                // The star element is added before the text element.
                IGroupElement newElement = new GroupElementClass();
                if (starElement != null)
                {
                    newElement.AddElement(starElement);
                }
                newElement.AddElement(minimaElement);

                return newElement as IElement;
            }
            catch (PBBException e)
            {
                // Only PBBException is caught; other exception types propagate unchanged, and the
                // new exception carries only the inner message.
                throw new PBBException(DTPEResources.PBBMinimaRemarkPlanViewError + e.Message);
            }
        }

        public override IElement GetElement(double top, double left, double width, double height)
        {
            if (m_data.Remarks == null || m_data.Remarks.Length == 0)
            {
                return null;
            }

            try
            {
                string fullRemarkString = "";
                // A remark is kept only if its index is in neither HiddenRowIndices nor
                // PlanViewRowIndices, and a null array excludes nothing. With four remarks, hidden
                // {1} and plan view {3}, remarks 0 and 2 are joined.
                for (int i = 0; i < m_data.Remarks.Length; i++)
                {
                    if ((m_properties.HiddenRowIndices == null || !m_properties.HiddenRowIndices.Contains(i))
                        && (m_properties.PlanViewRowIndices == null || !m_properties.PlanViewRowIndices.Contains(i)))
                    {
                        fullRemarkString += m_data.Remarks[i] + Environment.NewLine;
                    }
                }
                if (String.IsNullOrEmpty(fullRemarkString))
                {
                    return null;
                }
                // Strips every trailing CR and LF so the text ends on its last remark.
                fullRemarkString = fullRemarkString.TrimEnd(Environment.NewLine.ToCharArray());

                // Star runs are collected from the unwrapped text; this column is drawn first so
                // its width is known before the text cell is sized.
                string overflowString = ParseStars(fullRemarkString);

                PBBStyle starStyle = new PBBStyle("MS Mincho", 7, -8, -2, esriTextHorizontalAlignment.esriTHARight, true);
                double nextLeft;
                double nextWidth;

                // If overflow exists, draw it first so we know its width.
                if (!String.IsNullOrEmpty(overflowString))
                {
                    // The symbol cell gets the full layout height and a buffer of 0.00001.
                    PBBSymbolCell overflowRemarkCell = new PBBSymbolCell(overflowString, starStyle, false, m_display, top, left, height, 0.00001);
                    IElement overflowElement = overflowRemarkCell.GetElement();
                    IEnvelope envelope = GetEnvelope(overflowElement);

                    double dx = left - envelope.XMin;
                    double dy = top - envelope.YMax;
                    MoveElement(overflowElement, dx, dy);

                    envelope = GetEnvelope(overflowElement);
                    // The text starts at the overflow column's right edge and gets the remaining
                    // width: width 3.0 with a 0.2 wide column leaves 2.8.
                    nextLeft = envelope.XMax;
                    nextWidth = width - envelope.Width;
                }
                else // otherwise just proceed normally.
                {
                    nextLeft = left;
                    nextWidth = width;
                }
                
                PBBStyle columnStyle = new PBBStyle("Tw Cen MT", 7, -8, -2, esriTextHorizontalAlignment.esriTHALeft);
                
                // Create cell for textual data
                PBBVariableCell minimaRemarkCell = new PBBVariableCell(fullRemarkString, columnStyle, false, m_display, top, nextLeft, height, nextWidth, true, 0);
                IElement minimaElement = minimaRemarkCell.GetElement();

                // Without a text element, stars can't be stripped, so a PBBGeometryException is
                // thrown and then wrapped by the catch below.
                ITextElement minimaTextElement = GetMinimaTextElement(minimaElement as IGroupElement);
                if (minimaTextElement == null)
                {
                    throw new PBBGeometryException(DTPEResources.InvalidVariableCell);
                }
                String minimaText = minimaTextElement.Text;
                // Runs on the text as the variable cell laid it out, so star lines follow that
                // cell's line breaks.
                String starString = AdjustStars(ref minimaText);
                IElement starElement = null;
                
                // If the stars exist, draw them, otherwise proceed normally.
                if (!String.IsNullOrEmpty(starString))
                {
                    minimaTextElement.Text = minimaText;
                    // The star cell is anchored to the same top-left corner as the overflow
                    // column.
                    PBBSymbolCell starRemarkCell = new PBBSymbolCell(starString, starStyle, false, m_display, top, left, height, 0.00001);
                    starElement = starRemarkCell.GetElement();
                    IEnvelope envelope = GetEnvelope(starElement);

                    double dsx = left - envelope.XMin;
                    double dsy = top - envelope.YMax;
                    MoveElement(starElement, dsx, dsy);
                }

                IGroupElement newElement = new GroupElementClass();
                if (starElement != null)
                {
                    newElement.AddElement(starElement);
                }
                newElement.AddElement(minimaElement);

                // The group is named "Minima Remarks"; GetPlanViewElement does not name its group.
                NameElement(newElement as IElement, "Minima Remarks");
                
                return newElement as IElement;
            }
            catch (PBBException e)
            {
                throw new PBBException(DTPEResources.PBBMinimaRemarkError + e.Message);
            }
        }

        // Collects the star runs found in the remarks, one per line.
        private string ParseStars(string minimaRemarksString)
        {
            // Each asterisk run becomes its own line, so "*A" then "**B" on the next line yields
            // "*" and "**" on two lines.
            MatchCollection minimaStarMatches = m_starRegex.Matches(minimaRemarksString);
            string stars = "";
            foreach (Match mch in minimaStarMatches)
            {
                stars += mch.Value + Environment.NewLine;
            }

            // Trim removes CR and LF at both ends, so no blank line comes before the first run or
            // after the last.
            return stars.Trim(Environment.NewLine.ToCharArray());
        }

        // Removes the stars from the text and returns them line by line.
        private string AdjustStars(ref string minimaText)
        {
            // StringSplitOptions.None keeps empty lines, so each text line keeps its position in
            // the star string.
            string[] remarkLines = minimaText.Split(new string[]{Environment.NewLine}, StringSplitOptions.None);
            string starString = "";
            // Pull the stars out of the long list of remarks
            foreach (string l in remarkLines)
            {
                // Match takes only the first run on a line, while the Replace below removes every
                // run. For "**A" then "B", the star string is "**", a newline, an empty line and a
                // newline, and the text becomes "A" then "B".
                if (m_starRegex.IsMatch(l))
                {
                    starString += m_starRegex.Match(l).Value;
                }
                starString += Environment.NewLine;
            }
            minimaText = m_starRegex.Replace(minimaText, "");

            return starString;
        }

        // Returns the first text element in the group.
        private ITextElement GetMinimaTextElement(IGroupElement minimaElement)
        {
            // Walks the group's members in order and returns the first ITextElement, or null when
            // none is found.
            IEnumElement enumElement = minimaElement.Elements;
            IElement element = null;
            element = enumElement.Next();
            while (element != null)
            {
                if (element is ITextElement)
                {
                    return element as ITextElement;
                }
                element = enumElement.Next();
            }
            return null;
        }
    }
}
