/*
 * Declares a COM-visible contract that updates one annotation feature for a map scale, with a
 * display, a product instance and the name of a show-it field.
 */
using System.Runtime.InteropServices;
using System;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Reference scales of annotation classes.
    /// </summary>
    [ComVisible(true)]
    [Guid("D884C341-E8D8-4504-94AF-2E6B67E2F996")]
    public interface IAnnoMapScaleHelper
    {
        /// <summary>
        /// The scale here is an int, while IAnnoUpdateHelper takes a double.
        /// </summary>
        void UpdateAnnoForMapScale(IAnnotationFeature2 ipAnnotationFeature, int iMapScale, IDisplay ipDisplay, IPCatInstance ipPCatInstance, string sShowItFieldName);
    }
}

