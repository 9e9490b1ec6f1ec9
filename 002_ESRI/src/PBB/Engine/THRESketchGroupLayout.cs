using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.Production.Aviation.WelreTo.DTPE;

namespace PBB.Engine
{
    /// <summary>
    /// The THRESketchGroupLayout contains both a standard THRE layout as well
    /// as a THRE sketch frame. The standard THRE layout consists of just 
    /// standard THRE text below a border line with the THFR graphical symbol
    /// below it all in one element.
    /// </summary>
    public class THRESketchGroupLayout : PBBLayout
    {
        private IEnvelope m_ipSketchEnvelope;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data"></param>
        /// <param name="sketchFrame"></param>
        /// <param name="properties"></param>
        /// <param name="display"></param>
        public THRESketchGroupLayout(PBBData data, IMapFrame sketchFrame,
                                    PBBPersistedProperties properties,
                                    IDisplay display) : base(data, properties, display)
        {
            IElement element = (IElement)sketchFrame;
            m_ipSketchEnvelope = new EnvelopeClass();
            // The sketch bounds are read once, here. Moving the sketch frame later does not update
            // this layout.
            element.QueryBounds(display, m_ipSketchEnvelope);
        }

        /// <summary>
        /// This function returns the THRE and a standard THRE element.
        /// It also ensures they are both positioned properly.
        /// </summary>
        /// <param name="top"></param>
        /// <param name="left"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public override IElement GetElement(double top, double left, double width, double height)
        {
            /*Create group element*/
            IGroupElement groupElement = new GroupElementClass();
            /*Create a standard THRE element with the given parameters*/
            THRESketchLayout groupLayout = new THRESketchLayout(m_data, 
                m_properties, m_display);
            // The standard layout is built at the given position and then moved into the sketch
            // area.
            IElement element = groupLayout.GetElement(top, left, width, height);

            /*Envelope must fit within in bufferred sketch frame*/
            IEnvelope ipEnvelope = GetEnvelope(element);
            // The same 0.72 is the column width used below. An element as wide as the column or
            // wider throws.
            double tollerance = .72;
            if (ipEnvelope.Width > tollerance)
                throw new PBBGeometryException(DTPEResources.PBBCellTooWide);


            /*Move/Align The element with the Sketch Cell*/
            double setYPosition = m_ipSketchEnvelope.YMax;
            // The element sits in a 0.72-wide column against the sketch's right edge.
            double setXPosition = m_ipSketchEnvelope.XMax - .72;

            // Centres the element within the column. For example, a width of 0.5 puts its left
            // edge 0.11 past the column start.
            double xAxisMove = setXPosition - ipEnvelope.XMin + ((.72 - ipEnvelope.Width) / 2.0);
            // Aligns the element's top with the sketch top.
            double yAxisMove = setYPosition - ipEnvelope.YMax;
            MoveElement(element, xAxisMove, yAxisMove);

            /*Add to element to group element*/
            groupElement.AddElement(element);

            /*Create a frame around the group*/
            IElement frame = FrameElement((IElement)groupElement, 
                setYPosition, setXPosition, tollerance, height);

            /*Add frame to group element*/
            groupElement.AddElement(frame);
            return (IElement)groupElement;
        }
    }
}
