using ESRI.ArcGIS.Carto;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Desktop
{
    /// <summary>
    /// The aeronautical properties extension's service to the elements: it places on the page
    /// layout the elements rebuilt from older saved ones while a document loads.
    /// </summary>
    public static class PLTSAeronauticalPropertiesExtension
    {
        /// <summary>Adds the element to the page layout of the current document.</summary>
        public static void AddElement(IElement ipElement)
        {
            IGraphicsContainer ipGraphicsContainer = DotNetArcApplicationProperties.PageLayout as IGraphicsContainer;
            if (ipGraphicsContainer != null && ipElement != null)
            {
                ipGraphicsContainer.AddElement(ipElement, 0);
            }
        }
    }
}
