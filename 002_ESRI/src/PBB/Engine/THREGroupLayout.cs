/*
 * Draws the THRE block as grouped text elements. THRELayout places a three-row label column at the
 * requested top-left corner and a matching value column flush against its right edge.
 * THRESketchLayout uses the same two-column placement, but with one label row (the basis code) and
 * one value row. THREGroupLayout wraps a THRELayout result together with a frame. Each layout
 * reads the data, display and properties held by PBBLayout, and reports failures as a PBBException
 * carrying its own resource prefix.
 */
using System.Linq;
using System.Text;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;

using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aviation.WelreTo.DTPE;

namespace PBB.Engine
{
    public class THREGroupLayout : PBBLayout
    {
        public THREGroupLayout(PBBData data, PBBPersistedProperties properties, IDisplay display)
            : base(data, properties, display)
        {
        }

        public override IElement GetElement(double top, double left, double width, double height)
        {
            IGroupElement grpElement = new GroupElementClass();

            //get the THRE element
            THRELayout threElement = new THRELayout(m_data, m_properties, m_display);
            // The inner layout gets the same bounds, and its element is measured afterwards
            // because the text decides its real width.
            IElement elem = threElement.GetElement(top, left, width, height);
            IEnvelope bounds = GetEnvelope(elem);
            double elemWidth = bounds.Width;
            grpElement.AddElement(elem);

            //framing
            IElement frame = FrameElement(grpElement as IElement, top, left, elemWidth, height);
            grpElement.AddElement(frame);

            return grpElement as IElement;
        }
    }

    public class THRELayout : PBBLayout
    {
        public THRELayout(PBBData data, PBBPersistedProperties properties, IDisplay display)
            : base(data, properties, display)
        {
        }

        public override IElement GetElement(double top, double left, double width, double height)
        {
            try
            {
                //labels cell
                string labels = CreateLabelsString(m_data.BasisCode);
                PBBStyle styleLabels = new PBBStyle("Tw Cen MT", 7, 0.025, -1, esriTextHorizontalAlignment.esriTHALeft, false);
                PBBSymbolCell textLabels = new PBBSymbolCell(labels, styleLabels, false, m_display, top, left, height, 0.02);
                IElement labelElem = textLabels.GetElement();
                IEnvelope bounds = GetEnvelope(labelElem);
                // The cell's envelope need not start at the anchor, so the offsets are the gap
                // from its left and top edges to (left, top); an envelope with XMin 1.03 and left
                // 1.00 gives moveX -0.03.
                double moveX = left - bounds.XMin;
                double moveY = top - bounds.YMax;
                MoveElement(labelElem, moveX, moveY);

                //values cell
                bounds = GetEnvelope(labelElem);
                double labelX = bounds.XMax;
                string values = CreateValueString(m_data.RunwayLanding, m_data.THRE_TDZE, m_data.AirportElevation);
                PBBStyle styleValues = new PBBStyle("Tw Cen MT", 8, 0.025, -2, esriTextHorizontalAlignment.esriTHACenter, true);
                PBBSymbolCell textValues = new PBBSymbolCell(values, styleValues, false, m_display, top, labelX, height, 0.03);
                IElement valueElem = textValues.GetElement();

                bounds = GetEnvelope(valueElem);
                // The value envelope's left edge is brought to labelX and its top to top, so both
                // columns share one top line.
                moveX = labelX - bounds.XMin;
                moveY = top - bounds.YMax;

                MoveElement(valueElem, moveX, moveY);

                IGroupElement grpElement = new GroupElementClass();
                grpElement.AddElement(labelElem);
                grpElement.AddElement(valueElem);

                return grpElement as IElement;
            }
            catch (PBBException ex)
            {
                throw new PBBException(DTPEResources.PBBTHREError + ex.Message);
            }
        }

        private string CreateLabelsString(string thre_tdze)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Rwy ldg");
            sb.AppendLine();
            sb.Append(thre_tdze);
            sb.AppendLine();
            sb.Append("Arpt Elev");
            return sb.ToString();
        }

        /// <summary>
        /// Builds three value rows joined by Environment.NewLine. Values of 10000 or more use "n0",
        /// which adds culture group separators (12500 becomes "12,500" under en-US), while smaller
        /// ones print plain (9800 stays "9800"). The second and third values show "N/A" when below
        /// -5000; the first has no such check and always prints its number.
        /// </summary>
        private string CreateValueString(long lRunwayLanding, long lTHRE_TDZE, long lAirportElevation)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(lRunwayLanding >= 10000 ? lRunwayLanding.ToString("n0") : lRunwayLanding.ToString());
            sb.AppendLine();
            if (lTHRE_TDZE < -5000)
            {
                sb.Append("N/A");
            }
            else
            {
                sb.Append(lTHRE_TDZE >= 10000 ? lTHRE_TDZE.ToString("n0") : lTHRE_TDZE.ToString());
            }
            sb.AppendLine();
            if (lAirportElevation < -5000)
            {
                sb.Append("N/A");
            }
            else
            {
                sb.Append(lAirportElevation >= 10000 ? lAirportElevation.ToString("n0") : lAirportElevation.ToString());
            }
            return sb.ToString();
        }

    }

    public class THRESketchLayout : PBBLayout
    {
        public THRESketchLayout(PBBData data, PBBPersistedProperties properties, IDisplay display)
            : base(data, properties, display)
        {
        }

        public override IElement GetElement(double top, double left, double width, double height)
        {
            try
            {
                //labels cell
                string labels = m_data.BasisCode;
                PBBStyle styleLabels = new PBBStyle("Tw Cen MT", 7, 0.025, -1, esriTextHorizontalAlignment.esriTHALeft, false);
                PBBSymbolCell textLabels = new PBBSymbolCell(labels, styleLabels, false, m_display, top, left, height, 0.02);
                IElement labelElem = textLabels.GetElement();
                IEnvelope bounds = GetEnvelope(labelElem);
                double moveX = left - bounds.XMin;
                double moveY = top - bounds.YMax;
                MoveElement(labelElem, moveX, moveY);

                //values cell
                bounds = GetEnvelope(labelElem);
                double labelX = bounds.XMax;
                string values = CreateValueString(m_data.THRE_TDZE);
                PBBStyle styleValues = new PBBStyle("Tw Cen MT", 8, 0.025, -2, esriTextHorizontalAlignment.esriTHACenter, false);
                PBBSymbolCell textValues = new PBBSymbolCell(values, styleValues, false, m_display, top, labelX, height, 0.03);
                IElement valueElem = textValues.GetElement();

                bounds = GetEnvelope(valueElem);
                moveX = labelX - bounds.XMin;
                moveY = top - bounds.YMax;

                MoveElement(valueElem, moveX, moveY);

                IGroupElement grpElement = new GroupElementClass();
                grpElement.AddElement(labelElem);
                grpElement.AddElement(valueElem);

                return grpElement as IElement;
            }
            catch (PBBException ex)
            {
                throw new PBBException(DTPEResources.PBBTHRESketchError + ex.Message);
            }
        }

        /// <summary>
        /// Returns "N/A" for null. Otherwise 10000 or more uses "n0" (12345.7 gives "12,346" under
        /// en-US), and smaller values use "f0", which rounds to a whole number with no separators
        /// (123.6 gives "124").
        /// </summary>
        private string CreateValueString(double? dTHRE_TDZE)
        {
            string values = "";
            if (dTHRE_TDZE == null)
            {
                values = "N/A";
            }
            else
            {
                values = dTHRE_TDZE >= 10000 ? dTHRE_TDZE.Value.ToString("n0") : dTHRE_TDZE.Value.ToString("f0");
            }
            return values;
        }
    }
}
