using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using System.Text.RegularExpressions;
using ESRI.Production.Aviation.WelreTo.DTPE;

namespace PBB.Engine
{
    /// <summary>
    /// Variable cells are used for large blocks of text. They are often used
    /// in supplemental information but are not restricted to that. Variable
    /// cells fill in the space dynamically, moving the rest of the book down
    /// if necessary. When this happens it makes add a page break.
    /// </summary>
    public class PBBVariableCell : PBBCell
    {
        private double m_buffer;
        private Regex m_tagRegex;
        private const string m_c_tagRegexString = "<.*?>";
        private string[] m_newlineArray;

        public bool IsGreedy { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data"></param>
        /// <param name="style"></param>
        /// <param name="isFrameVisible"></param>
        /// <param name="display"></param>
        /// <param name="top"></param>
        /// <param name="left"></param>
        /// <param name="height"></param>
        /// <param name="width"></param>
        /// <param name="isGreedy"></param>
        /// <param name="buffer"></param>
        public PBBVariableCell(string data, PBBStyle style, bool isFrameVisible, IDisplay display, 
                               double top, double left, double height, double width,
                               bool isGreedy, double buffer) : base(data, style, isFrameVisible, display, 
                               top, left + buffer)
        {
            m_height = height;
            // The buffer comes off both sides. For example, width 10 with buffer 1 leaves 8 for
            // text.
            m_width = width - (buffer*2);
            IsGreedy = isGreedy;
            // The pattern is lazy, so each tag is removed on its own rather than everything from
            // the first "<" to the last ">".
            m_tagRegex = new Regex(m_c_tagRegexString);
            m_buffer = buffer;
            m_newlineArray = new string[] {System.Environment.NewLine};
        }

        /// <summary>
        /// Returns the element for this cell.
        /// </summary>
        public override IElement GetElement()
        {
            return GetElement(true);
        }

        /// <summary>
        /// Returns the element for this cell.
        /// </summary>
        /// <param name="centered">
        /// Book layouts apply centering to some cells but not all cells.
        /// </param>
        public IElement GetElement(bool centered)
        {
            /*Trim the tags*/
            m_data = TrimTags(m_data);
            /*Create text element*/
            IElement element = null;
            if (IsGreedy)
            {
                element = CreateGreedy(m_data);
            }
            else
            {
                element = CreateNonGreedy(m_data);
            }

            /*Move it to the correct location*/
            if (centered)
            {
                IEnvelope elementEnvelope = GetEnvelope(element);

                // Aligns the vertical middle of the text with the middle of the cell. For example,
                // with top 10 and height 4 the set point is 8.
                double currentPoint = elementEnvelope.YMax - (elementEnvelope.Height / 2.0);
                double setPoint = m_top - (m_height / 2.0);
                double yAxisMove = setPoint - currentPoint;
                MoveElement(element, 0.0, yAxisMove);
            }

            /*Create a box around it*/
            IElement returnElement = null;
            // Greedy cells are framed without the buffer, and non-greedy cells pass it.
            if (IsGreedy)
            {
                returnElement = FrameElement(element);
            }
            else
            {
                returnElement = FrameElement(element, m_buffer);
            }
            return returnElement;
        }

        private IElement CreateGreedy(string text)
        {
            IElement element = GetTextElement();

            /*Get the envelope to make sure we don't go over the 
            alowed height. (Single line)*/
            IEnvelope envelope = GetEnvelope(element);
            // A single line taller than the cell can never fit, so this fails before any wrapping
            // is tried.
            if (envelope.Height > m_height)
                throw new PBBGeometryException(DTPEResources.VariableCellDefaultHeight);

            /*Ensure the new lines are cmpatible*/
            ITextElement textElement = element as ITextElement;
            string originalText = TrimTags(textElement.Text);

            /*Split the text by spaces, remove empty entries*/
            string[] textTokens = originalText.Split(new char[] { ' ' },
                System.StringSplitOptions.RemoveEmptyEntries);
            // The text is rebuilt word by word. A word wider than the cell still gets its own
            // line; it is never split.
            textElement.Text = "";
            foreach (var token in textTokens)
            {
                string currentToken = textElement.Text + " " + token;
                if (Fits(element, currentToken, m_width, true))
                {
                    // An empty trim-character array trims whitespace, which drops the space added
                    // ahead of the first word.
                    textElement.Text = currentToken.TrimStart(new char[] { });
                }
                else
                {
                    textElement.Text = textElement.Text +
                                       System.Environment.NewLine + token;
                }
            }
            // The width wrap can add any number of lines, so the height is checked only once the
            // wrap is finished.
            if (!Fits(element, textElement.Text, m_height, false))
            {
                throw new PBBGeometryException(DTPEResources.PBBSymbolCellHeightTooGreat);
            }
            return FillSpace(element);
        }

        private IElement CreateNonGreedy(string text)
        {
            IElement element = GetTextElement();

            /*Quickly check that the very very minimum will fit. (Single Line)*/
            IEnvelope elementEnv = GetEnvelope(element);
            if (elementEnv.Height > m_height)
                throw new PBBGeometryException(DTPEResources.VariableCellDefaultHeight);

            /*Ensure the new lines are cmpatible*/
            ITextElement textElement = element as ITextElement;
            string originalText = TrimTags(textElement.Text);

            /*With a NonGreedy cell we need to determine the max characters 
            per line*/
            int linesPerGraphic = FindMaxLines(element, m_height);
            // Target line length is total characters over the number of lines that fit. For
            // example, 120 characters and 4 lines give 30.
            int charactersPerLine = originalText.Length / linesPerGraphic;


            /*Split the text by spaces, remove empty entries*/
            string[] textTokens = originalText.Split(new char[] { ' ' }, 
                System.StringSplitOptions.RemoveEmptyEntries);
            string textWithTokens = "";

            /*Add new lines based on the max chars per line*/
            int longest = FindLongest(textTokens);
            bool hasGone = false;
            foreach (var token in textTokens)
            {
                string currentToken = textWithTokens + " " + token;
                // Counts the characters since the last line break. With no break yet, LastIndexOf
                // returns -1, so this is the full length plus one.
                int newLineMax = currentToken.Length - currentToken.LastIndexOf(System.Environment.NewLine);

                if (newLineMax > charactersPerLine)
                {
                    /*If exceeds makes sure there is no new line*/
                    if (newLineMax < charactersPerLine + longest)
                    {
                        textWithTokens = currentToken;
                        hasGone = true;
                    }
                    else if (hasGone)
                    {
                        textWithTokens = textWithTokens +
                                         System.Environment.NewLine + token;
                    }
                    else
                    {
                        textWithTokens = currentToken +
                                         System.Environment.NewLine;
                    }
                }
                else
                {
                    textWithTokens = currentToken;
                    hasGone = false;
                }
            }

            // Breaks are inserted before the joining space, so lines would otherwise start with a
            // space.
            textWithTokens = textWithTokens.Replace(System.Environment.NewLine + " ",
                                                    System.Environment.NewLine);
            textWithTokens = textWithTokens.Trim();

            textElement.Text = textWithTokens;

            // Non-greedy text is returned without the FillSpace frame; GetElement frames it
            // afterwards.
            if (!Fits(element, textElement.Text, m_height, false))
                throw new PBBGeometryException(DTPEResources.PBBSymbolCellHeightTooGreat);
            return element;
        }

        private int FindMaxLines(IElement element, double height)
        {
            ITextElement textElement = element as ITextElement;
            string originalText = textElement.Text;

            IEnvelope size = GetEnvelope(element);
            int lines = 0;
            // Adds "X" lines until the block exceeds the height, with 0.005 of slack. The
            // element's text is restored afterwards, so the measurement leaves it unchanged.
            while (size.Height < height + 0.005)
            {
                lines += 1;
                textElement.Text = textElement.Text + System.Environment.NewLine
                                                    + "X";
                size = GetEnvelope(element);
            }
            textElement.Text = originalText;
            
            return lines;
        }

        /// <summary>
        /// This function determines exact width and height of the text when it
        /// is placed in the element. It is necessary to do this because
        /// ITextElementCLass doesn't respect the bounds we give it.
        /// </summary>
        private bool Fits(IElement element, string newText, double value, bool checkWidth)
        {
            // The element's text is swapped in only to be measured and is restored before
            // returning. The comparison is strict, so an exact fit counts as not fitting.
            ITextElement textEle = element as ITextElement;
            string originalText = textEle.Text;
            textEle.Text = newText;
            IEnvelope size = GetEnvelope(element);
            bool hasFit = false;

            if (checkWidth)
                hasFit = size.Width < value;
            else
                hasFit = size.Height < value;

            textEle.Text = originalText;
            return hasFit;
        }

        private string TrimTags(string text)
        {
            return m_tagRegex.Replace(text, "");
        }

        private IElement FillSpace(IElement element)
        {
            /*Get Our Envelope*/
            IEnvelope env = GetEnvelope(element);
            env.YMax = m_top;
            env.YMin = m_top - m_height;
            env.XMin = m_left;
            env.XMax = m_left + m_width;

            /*Create a square around it*/
            IElement frame = new RectangleElementClass();
            frame.Geometry = env;

            IFillShapeElement fseRect = (IFillShapeElement)frame;
            ISimpleFillSymbol sfSymbol = new SimpleFillSymbolClass();
            sfSymbol.Style = esriSimpleFillStyle.esriSFSHollow;
            ILineSymbol lnOutLine = new SimpleLineSymbolClass();
            lnOutLine.Width = .72;
            lnOutLine.Color = (IColor)m_noColor;
            sfSymbol.Outline = lnOutLine;
            fseRect.Symbol = sfSymbol;

            IEnvelope seRectBounds = GetEnvelope(element);

            /*Move it to the center of the square*/
            double yAxisMove = env.XMin - m_left + m_buffer;
            double xAxisMove = env.YMax - seRectBounds.YMax - 
                ((m_height - seRectBounds.Height) / 2.0);


            MoveElement(element, yAxisMove, xAxisMove);

            /*Stick them in a group element*/
            IElement group = new GroupElementClass();
            IGroupElement gel = (IGroupElement)group;
            gel.AddElement(frame);
            gel.AddElement(element);
            return group;
        }

        /// <summary>
        /// Length is in characters, not rendered width.
        /// </summary>
        private int FindLongest(string[] tokens)
        {
            int longest = 0;
            foreach (var s in tokens)
            {
                if (s.Length > longest)
                {
                    longest = s.Length;
                }
            }
            return longest;
        }
    }
}
