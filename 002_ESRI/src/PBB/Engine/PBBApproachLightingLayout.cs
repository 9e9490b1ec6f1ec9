/*
 * Builds the graphic element for the approach lighting block by placing the data's
 * ApproachLighting text in a fixed cell at the given position and size, with a centered text
 * style, then naming the element "Approach Lighting" before returning it.
 */
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Aviation.WelreTo.DTPE;

namespace PBB.Engine
{
    public class PBBApproachLightingLayout : PBBLayout
    {
        public PBBApproachLightingLayout(PBBData data,
                               PBBPersistedProperties properties,
                               IDisplay display)
            : base(data, properties, display)
        {
        }

        public override IElement GetElement(double top, double left, double width, double height)
        {
            try
            {
                string text = m_data.ApproachLighting;
                PBBStyle style = new PBBStyle("DTPE_01", 10, -8, 0, esriTextHorizontalAlignment.esriTHACenter, esriTextVerticalAlignment.esriTVACenter);
                PBBFixedCell cell = new PBBFixedCell(text, style, true, m_display, top, left, width, height);

                IElement elem = cell.GetElement();
                NameElement(elem, "Approach Lighting");
                return elem;
            }
            catch (PBBException exception)
            {
                // Only PBBException is caught here. It is rethrown with the layout-specific
                // resource text placed before the original message, and any other exception type
                // passes through unchanged.
                throw new PBBException(DTPEResources.LayoutApproachLightingError + exception.Message);
            }
        }
    }
}
