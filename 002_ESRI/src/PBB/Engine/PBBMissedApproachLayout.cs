using System.Linq;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;

using DTPE = ESRI.Production.Aviation.WelreTo.DTPE;

namespace PBB.Engine
{
    /// <summary>
    /// Lyaout of the Missed Approach text.  Does not accomodate Notes.
    /// Verticle sapce is consumed greedily from the top.
    /// </summary>
    public class PBBMissedApproachLayout : PBBOverflowLayout
    {

        public PBBMissedApproachLayout(PBBData data, PBBPersistedProperties properties, IDisplay display) :
            base(data, properties, display)
        {

        }

        /// <summary>
        /// Returns null when there is no split. Otherwise the overflow text is right-aligned to
        /// left + width, with the continued symbol to its left.
        /// </summary>
        public override IElement GetPlanViewElement(double top, double left, double width)
        {
            try
            {
                if (m_properties.MissedApproachSplit <= 0)
                    return null;

                // The continued-in-plan-view prefix goes in front of the overflow text.
                string overflow = DTPE.DTPEResources.MissedApproachContinuedPlanView + m_data.MissedApproachOverflow;

                PBBStyle overflowStyle = new PBBStyle("Tw Cen MT", 7d, -8d, -2d, esriTextHorizontalAlignment.esriTHALeft);
                PBBPlanViewCell overflowCell = new PBBPlanViewCell(overflow, overflowStyle, false, m_display, top, left, width,
                    0.04166);
                IElement overflowElement = overflowCell.GetElement();

                // move horizontal
                IEnvelope env = GetEnvelope(overflowElement);
                // After the move, XMin is left + width - env.Width, so XMax lands on left + width
                // and the top lands on top.
                double xdis = left - env.XMin + (width - env.Width), ydis = top - env.YMax;
                MoveElement(overflowElement, xdis, ydis);

                IGroupElement group = new GroupElement() as IGroupElement;

                group.AddElement(overflowElement);



                // next, place the continued symbol
                // outside the (left of the) overflow element
                {
                    // symbol is placed to the left of the element, with the same total height
                    env = GetEnvelope(overflowElement);
                    double leftVar = env.XMin, heightVar = env.Height;
                    PBBStyle continuedStyle = new PBBStyle("Tw Cen MT", 7d, -8d, -2d, esriTextHorizontalAlignment.esriTHALeft);

                    PBBSymbolCell cell = new PBBSymbolCell("†",
                        continuedStyle, false, m_display, top, leftVar, heightVar, 1e-05);
                    IElement symbolElement = cell.GetElement(false);

                    env = GetEnvelope(symbolElement);
                    double width2 = env.Width;
                    xdis = -width2;
                    // Shifted left by its full width, so its right edge ends where its left edge
                    // was.
                    MoveElement(symbolElement, xdis, 0);
                    group.AddElement(symbolElement);
                }

                return group as IElement;
            }
            catch (DTPE.PBBException ex)
            {
                // Only PBBException is rewrapped, keeping just its message behind a prefix. Other
                // exceptions pass through unchanged.
                throw new DTPE.PBBException(DTPE.DTPEResources.MissedApproachPlanViewError + ex.Message);
            }
        }

        /// <summary>
        /// Left aligns the single text element.  Only handles MA = inner text box.
        /// Edge text box isn't considered.
        /// Could be generalized to fixed-height rows multiple columns.
        /// Assumes the MAHP symbol is the same height as the largest text size.  Any other character
        /// with a larger size would screw up layout.
        /// </summary>
        /// <param name="top"></param>
        /// <param name="left"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public override IElement GetElement(double top, double left, double width, double height)
        {
            try
            {
                string missedApproachText = m_data.MissedApproach;

                // Split the text for layout.  It is added to the final group element later
                if (m_properties.MissedApproachSplit > 0)
                {
                    missedApproachText =
                        missedApproachText.Substring(0, System.Math.Min(m_properties.MissedApproachSplit, missedApproachText.Length)) +
                        DTPE.DTPEResources.MissedApproachContinued;
                }

                PBBStyle maStyle = new PBBStyle("Tw Cen MT", 7d, -8d, -2d, esriTextHorizontalAlignment.esriTHALeft);

                PBBVariableCell cell = new PBBVariableCell(missedApproachText, maStyle, false, m_display, top, left, height, width,
                    false, 0.04166);
                IElement ma = cell.GetElement();

                IGroupElement group = new GroupElement() as IGroupElement;
                group.AddElement(ma);

                // next, if there is a continued symbol,
                // place it outside the frame.
                double leftBuffer = 0;
                // For symbol or line
                if (m_properties.MissedApproachSplit > 0)
                {
                    // symbol is placed to the left of the element, with the same total height
                    IEnvelope env = GetEnvelope(ma);
                    double left2 = env.XMin;

                    PBBStyle continuedStyle = new PBBStyle("Tw Cen MT", 7d, -8d, -2d, esriTextHorizontalAlignment.esriTHALeft);

                    PBBSymbolCell cell2 = new PBBSymbolCell("†",
                        continuedStyle, false, m_display, top, left2, height, 1e-05);
                    IElement symbolElement = cell2.GetElement(false);

                    env = GetEnvelope(symbolElement);
                    // This is minus half the symbol's width, so a 0.06-wide symbol moves 0.03 to
                    // the left.
                    double width2 = (env.XMin - env.XMax) / 2;
                    MoveElement(symbolElement, width2, 0);
                    // env was read before the move, but moving does not change the width.
                    leftBuffer = env.Width;
                    group.AddElement(symbolElement);
                }

                // The frame reaches leftBuffer beyond the left edge of the group, whose envelope
                // already includes the moved symbol.
                IElement e = FrameElement(group as IElement, leftBuffer);
                group.AddElement(e);

                NameElement(group as IElement, "Missed Approach");

                return (IElement)group;
            }
            catch (DTPE.PBBException ex)
            {
                throw new DTPE.PBBException(DTPE.DTPEResources.MissedApproachError + ex.Message);
            }
        }

        /// <summary>
        /// Frame with a simple rectangle element.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="leftBuffer"></param>
        private IElement FrameElement(IElement element, double leftBuffer)
        {
            IEnvelope env = GetEnvelope(element);
            // Only the left side is widened. With a zero buffer the frame matches the content's
            // envelope.
            env.XMin -= leftBuffer;

            IElement rectangle = new RectangleElement();

            rectangle.Geometry = env as IGeometry;
            IFillShapeElement fse = rectangle as IFillShapeElement;
            ISimpleFillSymbol fill = new SimpleFillSymbol();
            fill.Style = esriSimpleFillStyle.esriSFSHollow;
            ILineSymbol line = new SimpleLineSymbol();
            IColor black = new RgbColor();
            ((IRgbColor)black).Red = 0;
            ((IRgbColor)black).Green = 0;
            ((IRgbColor)black).Blue = 0;
            // ArcObjects line widths are in points.
            line.Width = 0.72;
            line.Color = black;
            fill.Outline = line;
            fse.Symbol = fill;

            return rectangle;
        }

    }
}
