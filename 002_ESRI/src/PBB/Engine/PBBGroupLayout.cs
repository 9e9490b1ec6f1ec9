/*
 * Builds one framed group element. The missed approach block is pinned to the top-right corner,
 * optional approach lighting and takeoff minimums blocks are placed to its left, and the minima
 * remark block fills the gap between them. Each piece comes from its own layout class, is measured
 * by its envelope, shifted with MoveElement and added to a GroupElement, with the frame added
 * last.
 */
using System.Collections.Generic;
using System.Linq;

using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;

using DTPE = ESRI.Production.Aviation.WelreTo.DTPE;

namespace PBB.Engine
{
    /// <summary>
    /// Layout of the group element.  Returns the group element, not the frame.
    /// </summary>
    public class PBBGroupLayout : PBBLayout
    {
        public PBBGroupLayout(PBBData data, PBBPersistedProperties properties, IDisplay display) :
            base(data, properties, display)
        {

        }

        public override ESRI.ArcGIS.Carto.IElement GetElement(double top, double left, double width, double height)
        {
            IGroupElement ge = new GroupElement() as IGroupElement;

            // Missed approach text is required; null or empty text throws before any element is
            // built.
            if (string.IsNullOrEmpty(m_data.MissedApproach))
                throw new DTPE.InvalidPBBFieldException(DTPE.DTPEResources.PBBGroupLayoutMissingMissedApproach);

            PBBMissedApproachLayout mal = new PBBMissedApproachLayout(m_data, m_properties, m_display);
            PBBMinimaRemarkLayout minr = new PBBMinimaRemarkLayout(m_data, m_properties, m_display);

            IElement e = mal.GetElement(top, left, width, height);
            IEnvelope env = GetEnvelope(e);
            // The shift puts the block's right edge at left + width and its top at top, so its
            // XMin becomes leftClip, the right bound for everything placed after it.
            double xdis = (left + width) - env.XMax, ydis = top - env.YMax;
            MoveElement(e, xdis, ydis);
            env = GetEnvelope(e);
            double leftClip = env.XMin;

            // For example, with left 0 and leftClip 3, the remaining content may use 3 units of
            // width.
            double rightWidth = leftClip - left;

            IElement approachLighting = null;
            if (!string.IsNullOrEmpty(m_data.ApproachLighting))
            {
                // if approach lighting exists, get its element directly to the left, inside the frame
                PBBApproachLightingLayout pall = new PBBApproachLightingLayout(m_data, m_properties, m_display);
                // Only the x offset is corrected, which right-aligns the lighting block to
                // leftClip; leftClip then moves to its XMin so later blocks sit further left.
                approachLighting = pall.GetElement(top, leftClip - DTPE.PBBMiscConstants.ApproachLightingWidth, DTPE.PBBMiscConstants.ApproachLightingWidth, height);
                env = GetEnvelope(approachLighting);
                xdis = leftClip - env.XMax;
                MoveElement(approachLighting, xdis, 0);
                env = GetEnvelope(approachLighting);
                leftClip = env.XMin;
                rightWidth = leftClip - left;
            }

            IElement takeoffMin = null;
            if (!string.IsNullOrEmpty(m_data.AltMin))
            {
                PBBTakeoffMinLayout tomin = new PBBTakeoffMinLayout(m_data, m_properties, m_display);
                // placed in a small square, .35 x .35, at the far left
                takeoffMin = tomin.GetElement(top, left + 0.04166, .35, height);
                env = GetEnvelope(takeoffMin);
                xdis = left - env.XMin;
                ydis = top - env.YMax;
                MoveElement(takeoffMin, xdis, ydis);
                env = GetEnvelope(takeoffMin);
                // The takeoff block is pinned to the far left, so the remark width shrinks to the
                // gap between its right edge and leftClip.
                rightWidth = leftClip - env.XMax;
            }

            // The remark layout may return null, in which case nothing is added for it.
            IElement minRem = minr.GetElement(top, leftClip - rightWidth, rightWidth, height);
            if (minRem != null)
            {
                env = GetEnvelope(minRem);
                xdis = leftClip - env.XMax;
                ydis = top - env.YMax;
                MoveElement(minRem, xdis, ydis);
                ge.AddElement(minRem);
            }

            if (takeoffMin != null)
                ge.AddElement(takeoffMin);

            if (approachLighting != null)
                ge.AddElement(approachLighting);

            ge.AddElement(e);

            // The frame is computed before it is added, so it bounds only the content elements.
            IElement frame = FrameElement(ge as IElement, top, left, width, height);
            ge.AddElement(frame);

            return ge as IElement;
        }

        public IElement[] GetPlanViewElements(double top, double left, double width)
        {
            List<IElement> rv = new List<IElement>();

            PBBMissedApproachLayout mal = new PBBMissedApproachLayout(m_data, m_properties, m_display);
            PBBMinimaRemarkLayout minr = new PBBMinimaRemarkLayout(m_data, m_properties, m_display);

            IElement e = null;
            // With a split, the missed approach overflow takes the right 40%: for width 10 it
            // starts at left + 6 and is 4 wide.
            if (m_properties.MissedApproachSplit > 0)
            {
                e = mal.GetPlanViewElement(top, left + (width - (width * 0.4)),
                    width * 0.4);
            }

            if (e != null)
                rv.Add(e);


            e = null;
            // The minima remark overflow takes the left 40% only when plan view row indices exist.
            if (m_properties.PlanViewRowIndices != null && m_properties.PlanViewRowIndices.Length > 0)
                e = minr.GetPlanViewElement(top, left, width * 0.4);

            if (e != null)
                rv.Add(e);

            // Null, not an empty array, signals that neither overflow piece was produced.
            if (rv.Count == 0)
                return null;
            else
                return rv.ToArray();

        }

    }
}
