/*
 * Wraps plain text into a fixed-width cell: tags are stripped, words are added greedily while the
 * width measured on the display stays under the limit, and the text is grouped with a frame
 * widened by a buffer on each side. Measuring works by briefly putting candidate text into the
 * element and reading its bounds.
 */
using System;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

namespace PBB.Engine
{
    public class PBBPlanViewCell : PBBCell
    {
        private double m_buffer;
        private Regex m_tagRegex;
        /// <summary>
        /// The lazy pattern removes each tag separately, so "&lt;B&gt;12&lt;/B&gt;" becomes "12"
        /// rather than losing everything between the first &lt; and the last &gt;.
        /// </summary>
        private const String m_c_tagRegexString = "<.*?>";

        public PBBPlanViewCell(string data, PBBStyle style, bool isFrameVisible, IDisplay display, double top, double left, double width, double buffer)
            : base(data, style, isFrameVisible, display, top, left)
        {
            // Text width is the cell width minus the buffer on both sides: 2.0 with 0.04166 gives
            // 1.91668.
            m_width = width - buffer * 2;
            m_tagRegex = new Regex(m_c_tagRegexString);
            m_buffer = buffer;
        }

        public override IElement GetElement()
        {
            IElement element = GetTextElement();
            
            IEnvelope env = GetEnvelope(element);

            ITextElement textElement = element as ITextElement;
            string text = TrimTags(textElement.Text);
            // Splits only on spaces and drops empty entries, so runs of spaces collapse while line
            // breaks already in the text stay inside words.
            string[] vals = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            textElement.Text = "";
            
            // For each word, check if it fits on the current line. Add a line break if not.
            foreach (string p in vals)
            {
                string newText = textElement.Text + " " + p;
                // If the line plus the word fits, TrimStart with an empty array trims leading
                // whitespace, dropping the space before the first word; otherwise the word starts
                // a new line. A word wider than the limit still goes on its own line.
                if (Fits(element, newText, m_width))
                {
                    textElement.Text = newText.TrimStart(new char[0]);
                }
                else
                {
                    textElement.Text = textElement.Text + Environment.NewLine + p;
                }
            }
            return FillSpace(element);
        }

        private string TrimTags(string text)
        {
            return m_tagRegex.Replace(text, "");
        }
        
        // Given if newText added to the element, will it fit into width or not?
        private bool Fits(IElement element, string newText, double value)
        {
            ITextElement textElement = element as ITextElement;
            string temp = textElement.Text;
            // The candidate text is set only for measuring and restored afterwards. The check is
            // strict, so a line exactly as wide as the limit does not fit.
            textElement.Text = newText;
            IEnvelope env = GetEnvelope(element);
            bool isValid = env.Width < value;
            textElement.Text = temp;

            return isValid;
        }

        // Adds padding around the data
        private IElement FillSpace(IElement element)
        {
            IEnvelope envelope = GetEnvelope(element);
            // The frame is widened by the buffer on each side; its outline uses m_noColor.
            envelope.XMin -= m_buffer;
            envelope.XMax += m_buffer;

            IElement overallFrame = new RectangleElementClass();
            overallFrame.Geometry = envelope;
            IFillShapeElement fill = overallFrame as IFillShapeElement;
            ISimpleFillSymbol fillSymbol = new SimpleFillSymbolClass();
            fillSymbol.Style = esriSimpleFillStyle.esriSFSHollow;
            ILineSymbol line = new SimpleLineSymbolClass();
            line.Width = 0.72;
            line.Color = m_noColor;
            fillSymbol.Outline = line;
            fill.Symbol = fillSymbol;


            envelope = GetEnvelope(element);
            // The text shifts left by half the buffer.
            double dx = -(m_buffer / 2);
            MoveElement(element, dx, 0);

            // The frame is added before the text.
            IElement newElement = new GroupElementClass();
            IGroupElement newGroupElement = newElement as IGroupElement;
            newGroupElement.AddElement(overallFrame);
            newGroupElement.AddElement(element);

            return newElement;
        }
    }
}
