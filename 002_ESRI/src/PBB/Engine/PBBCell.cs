/*
 * Builds ArcObjects graphic elements for a cell of a laid-out grid of text. Text is anchored at
 * the cell's top-left corner (m_left, m_top), measured on the display, and then shifted so its
 * bounds start exactly at that corner. FrameElement then wraps the element with an outline
 * rectangle inside a group element. Subclasses implement GetElement and must set m_width and
 * m_height before framing, because both start at -1.
 */
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;

namespace PBB.Engine
{
    public abstract class PBBCell
    {
        protected PBBCell[] m_subcells;
        protected string m_data;
        protected PBBStyle m_style;
        protected IDisplay m_display;

        /// <summary>
        /// The constructor sets only top and left; width and height stay -1 until a subclass
        /// assigns them.
        /// </summary>
        protected double m_top = -1;
        protected double m_left = -1;
        protected double m_width = -1;
        protected double m_height = -1;

        /// <summary>
        /// When false, the frame rectangle is still created and grouped, but its outline uses
        /// m_noColor, so nothing is drawn.
        /// </summary>
        protected bool m_isFrameVisible;

        protected IRgbColor m_black;
        protected IRgbColor m_noColor;

        /// <summary>
        /// returns a cell's IElement object containing all of its resources, including styles and data 
        /// </summary>
        public abstract IElement GetElement();

        /// <summary>
        /// Cell constructor
        /// </summary>
        /// <param name="data">a string cell, if null it is assumed that this Cell consists of other cells</param>
        /// <param name="style">a PBBStyle style object cell, used to define the text symbol, offset, justification, etc.</param>
        /// <param name="top">the starting Y of the Cell maps to the top-left vertex of its IEnvelope</param>
        /// <param name="left">the starting X of the Cell maps to the top-left vertex of its IEnvelope</param>
        public PBBCell(string data, PBBStyle style, bool isFrameVisible, IDisplay display, double top, double left)
        {
            m_data = data;
            m_style = style;
            m_display = display;

            m_top = top;
            m_left = left;

            m_isFrameVisible = isFrameVisible;

            m_black = new RgbColorClass();
            m_black.Red = 0;
            m_black.Green = 0;
            m_black.Blue = 0;

            // NullColor makes the outline invisible while keeping the rectangle element in place.
            m_noColor = new RgbColorClass();
            m_noColor.NullColor = true;
        }

        protected IElement GetTextElement(double leading)
        {
            #region Text Step 1a: Create a text element and calculate its IEnvelope

            ITextElement textElement = new TextElementClass();
            textElement.Text = m_data;
            textElement.Symbol = m_style.GetTextSymbol();

            IElement element = textElement as IElement;

            // The symbol's alignment decides where the text falls around this point, so the bounds
            // must be corrected in step 1b.
            IPoint pnt1 = new PointClass();
            pnt1.X = m_left;
            pnt1.Y = m_top;
            element.Geometry = (IGeometry)pnt1;
            
            #endregion

            #region Text Step 1b: Align the text element's bounds to the cell's top-left corner
            
            // Bounds are measured through m_display, so the display must be set and its
            // transformation affects the result.
            IEnvelope env1 = GetEnvelope(element);

            // Example: with left=10, top=50 and bounds XMin=10.2, YMax=49.5, dx=-0.2 and dy=0.5,
            // which moves the bounds' top-left corner onto the cell corner.
            double dx1 = m_left - env1.XMin;
            double dy1 = m_top - env1.YMax;

            MoveElement(element, dx1, dy1);

            #endregion

            return element;
        }

        protected IElement GetTextElement()
        {
            return GetTextElement(0);
        }

        protected IElement FrameElement(IElement element)
        {
            return FrameElement(element, 0);
        }

        protected IElement FrameElement(IElement element, double buffer)
        {
            // The vertical extent comes from the cell (top down to top minus height), not from the
            // content's bounds.
            IEnvelope env1 = GetEnvelope(element);

            env1.YMax = m_top;
            env1.YMin = m_top - m_height;

            // Example: with content bounds X 10..30 and buffer 2, the frame spans 8..32. With a
            // buffer of zero or less, the frame spans the cell's left to left+width.
            if (buffer > 0)
            {
                env1.XMax = env1.XMax + buffer;
                env1.XMin = env1.XMin - buffer;
            }
            else
            {
                env1.XMin = m_left;
                env1.XMax = m_left + m_width;
            }

            IElement rect = new RectangleElementClass();
            rect.Geometry = (IGeometry)env1;
            
            //create rectangle elements
            IFillShapeElement fillElement = rect as IFillShapeElement;

            ISimpleFillSymbol fillSymbol = new SimpleFillSymbolClass();
            fillSymbol.Style = esriSimpleFillStyle.esriSFSNull;

            ILineSymbol lineSymbol = new SimpleLineSymbolClass();
            lineSymbol.Width = 0.72;
            lineSymbol.Color = m_isFrameVisible ? (IColor)m_black : (IColor)m_noColor;

            fillSymbol.Outline = lineSymbol;

            fillElement.Symbol = fillSymbol;

            IElement groupElement = null;

            //add rectangle element to IGroupElement object
            if (element is IGroupElement)
            {
                groupElement = element;

                IGroupElement group = element as IGroupElement;

                group.AddElement(rect);
            }
            else
            {
                groupElement = new GroupElementClass();
                IGroupElement group = groupElement as IGroupElement;
                group.AddElement(rect);
                group.AddElement(element);
            }

            return groupElement;
        }

        protected IEnvelope GetEnvelope(IElement element)
        {
            // A new envelope is returned on each call, so callers such as FrameElement can change
            // it without touching the element.
            IEnvelope env = new EnvelopeClass();
            element.QueryBounds(m_display, env);
            
            return env;
        }

        protected void MoveElement(IElement element, double dx, double dy)
        {
            // The move shifts the element in place, by dx along X and dy along Y.
            ITransform2D trans = element as ITransform2D;
            trans.Move(dx, dy);
        }
    }
}
