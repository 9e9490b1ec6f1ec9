using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.Production.Aviation.WelreTo.DTPE;

namespace PBB.Engine
{
    /// <summary>
    /// Symbol cells are used for symbology. By their nature they are very 
    /// restrictive. An example of a symbol cell in a PBB is the airport 
    /// symbol. Due to restrictions of the PBBSpecification these cells don't
    /// have choice in the layout of their element. Instead they are 
    /// required to keep a buffer that is at least the width of that 
    /// symbols label.
    /// </summary>
    public class PBBSymbolCell : PBBCell
    {
        private double m_buffer;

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
        /// <param name="buffer"></param>
        public PBBSymbolCell(string data, PBBStyle style, bool isFrameVisible, IDisplay display, 
                             double top, double left, double height, double buffer) 
                             : base(data, style, isFrameVisible, display, top, left + buffer)
        {
            // The base constructor gets left plus the buffer as its left edge, while the frame in
            // FillSpace starts at m_left.
            m_height = height;
            m_buffer = buffer;
        }

        /// <summary>
        /// Returns the element for this cell. It will create the element and 
        /// move it into position.
        /// </summary>
        public override IElement GetElement()
        {
            return GetElement(true);
        }

        /// <summary>
        /// Returns the element for this cell. It will create the element and 
        /// move it into position. 
        /// </summary>
        /// <param name="centered">
        /// Book layouts apply centering to some cells but not all cells.
        /// </param>
        public IElement GetElement(bool centered)
        {
            /*Create the element*/
            IElement element = GetTextElement();

            /*Get the envelope to make sure we don't go over the 
            alowed height. */
            IEnvelope envelope = GetEnvelope(element);
            // The label must fit the cell height as a single block. A taller label throws rather
            // than being clipped or shrunk.
            if (envelope.Height > m_height)
                throw new PBBGeometryException(DTPEResources.PBBSymbolCellHeightTooGreat);

            // Puts the label's top one buffer below the cell top. For example, with top 10, buffer
            // 0.5 and YMax 3 the move is 6.5.
            double yAxisMove = m_top - m_buffer - envelope.YMax;

            MoveElement(element, 0.0, yAxisMove);

            // Vertical centering in FillSpace runs after this move and overrides it when
            // requested.
            return FillSpace(element, centered);
        }


        private IElement FillSpace(IElement element, bool center)
        {
            /*Get Our Envelope*/
            IEnvelope env = GetEnvelope(element);
            // The frame spans the full cell height, not the text height. Its width is the label
            // width plus one buffer.
            env.YMax = m_top;
            env.YMin = m_top - m_height;
            env.XMin = m_left;
            env.XMax = m_left + env.Width + m_buffer;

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

            // Measures the label after the move in GetElement, so the centering below works from
            // its current position.
            IEnvelope seRectBounds = GetEnvelope(element);

            /*Move it to the center of the square*/
            if (center)
            {
                // Splits the spare height evenly above and below. For example, with cell height 2
                // and label height 1 the label's top ends 0.5 below the frame top.
                double yAxisMove = env.YMax - seRectBounds.YMax - 
                    ((m_height - seRectBounds.Height) / 2.0);
                MoveElement(element, 0.0, yAxisMove);
            }

            // Right-aligns the label to the frame's right edge, so the buffer lies on the left
            // side.
            double xAxisMove = env.XMax - seRectBounds.XMax;
            MoveElement(element, xAxisMove, 0.0);

            /*Stick them in a group element*/
            IElement group = new GroupElementClass();
            IGroupElement gel = (IGroupElement)group;
            // The frame is added before the label, so the group always holds frame first and label
            // second.
            gel.AddElement(frame);
            gel.AddElement(element);
            return group;
        }
    }
}
