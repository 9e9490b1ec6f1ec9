/*
 * Builds the takeoff-minimum text element for the layout. The AltMin string from the shared data
 * becomes one symbol cell anchored at the given top and left. It is rendered as multi-line when it
 * contains line breaks, and the result is tagged with a fixed element name.
 */
using System;
using System.Linq;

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
    public class PBBTakeoffMinLayout : PBBLayout
    {

        public PBBTakeoffMinLayout(PBBData data, PBBPersistedProperties properties, IDisplay display)
            : base(data, properties, display)
        {
        }

        public override IElement GetElement(double top, double left, double width, double height)
        {
            try
            {
                string takeOffMin = m_data.AltMin;
                PBBStyle style = new PBBStyle("DTPE_01", 7, -8, 0, esriTextHorizontalAlignment.esriTHALeft);
                PBBSymbolCell text = new PBBSymbolCell(takeOffMin, style, false, m_display, top, left, height, 0.04166);
                bool multiLine = false;
                // Only Environment.NewLine counts as a break, so on Windows a string split by a
                // bare "\n" is still treated as single-line.
                multiLine = takeOffMin.Contains(Environment.NewLine);

                IElement elem = text.GetElement(multiLine);

                NameElement(elem, "Takeoff Min");
                return elem;
            }
            catch (PBBException ex)
            {
                // Only PBBException is caught and rethrown with the takeoff-minimum error prefix;
                // any other exception passes up unchanged.
                throw new PBBException(DTPEResources.TakeoffMinError + ex.Message);
            }

        }
    }
}
