/*
 * Abstract base for layouts that turn PBBData into ArcGIS graphic elements. A subclass implements
 * GetElement for a box given by top, left, width and height. Its shared helpers measure an
 * element's bounds on the stored display, shift it, name it, or build a frame rectangle. The data,
 * persisted properties and display arrive through the constructor and are used by every helper
 * call.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;

namespace PBB.Engine
{
    public abstract class PBBLayout
    {
        /// <summary>
        /// The four box fields are declared for subclasses; nothing in this class assigns them.
        /// </summary>
        protected double m_width;
        protected double m_height;
        protected double m_top;
        protected double m_left;
        protected PBBData m_data;
        protected PBBPersistedProperties m_properties;
        protected IDisplay m_display;

        public abstract IElement GetElement(double top, double left, double width, double height);

        public PBBLayout(PBBData data, PBBPersistedProperties properties, IDisplay display)
        {
            m_data = data;
            m_properties = properties;
            m_display = display;
        }
        /// <summary>
        /// Bounds come from QueryBounds against m_display, so they reflect how the element renders
        /// on that display. A new envelope is made on each call.
        /// </summary>
        protected IEnvelope GetEnvelope(IElement element)
        {
            IEnvelope envelope = new EnvelopeClass();
            element.QueryBounds(m_display, envelope);
            return envelope;
        }

        protected void MoveElement(IElement element, double dx, double dy)
        {
            // The element must implement ITransform2D; the move is relative, by dx and dy.
            ITransform2D transform = element as ITransform2D;
            transform.Move(dx, dy);
        }

        protected void NameElement(IElement element, string name)
        {
            IElementProperties elementProperties = element as IElementProperties;
            elementProperties.Name = name;
        }

        protected IElement FrameElement(IElement element, double top, double left, double width, double height)
        {
            // Only the envelope object is reused: all four sides are overwritten, so the frame
            // depends solely on the box arguments and the element itself is not part of the
            // result. Y grows upward, so top 10 with height 2 gives YMax 10 and YMin 8.
            IEnvelope envelope = GetEnvelope(element);

            envelope.YMax = top;
            envelope.YMin = top - height;
            envelope.XMin = left;
            envelope.XMax = left + width;

            // The frame is a hollow rectangle with a black 0.72 point outline.
            IElement overallFrame = new RectangleElementClass();
            overallFrame.Geometry = envelope;
            IFillShapeElement fill = overallFrame as IFillShapeElement;
            ISimpleFillSymbol fillSymbol = new SimpleFillSymbolClass();
            fillSymbol.Style = esriSimpleFillStyle.esriSFSHollow;
            ILineSymbol line = new SimpleLineSymbolClass();
            IRgbColor col = new RgbColorClass();
            col.Red = 0;
            col.Green = 0;
            col.Blue = 0;
            line.Width = 0.72;
            line.Color = col;
            fillSymbol.Outline = line;
            fill.Symbol = fillSymbol;
            return overallFrame;
        }
    }
}
