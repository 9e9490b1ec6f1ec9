using System;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Helper to update the annotation for PCat based geoprocessing or command line execution
    /// </summary>
    class AnnoUpdateHelper : IAnnoUpdateHelper
    {
        /// <summary>
        /// Update the annotation using the PCat Supplemental Data
        /// </summary>
        /// <param name="ipSelectionSet"></param>
        /// <param name="ipTrackCancel"></param>
        /// <param name="ipDisplay"></param>
        /// <param name="ipPCatInstance"></param>
        /// <param name="dMapScale"></param>
        /// <returns></returns>
        public ISelectionSet UpdateAnnotation(ISelectionSet ipSelectionSet, ITrackCancel ipTrackCancel, IDisplay ipDisplay, IPCatInstance ipPCatInstance, double dMapScale)
        {
            try
            {
                IComAnnotationUtilities comUpdateAnnotation= new ComAnnotationUtilitiesClass();
                IToolResultStatistic ipToolResultStatistic = new ToolResultStatisticClass();
                // The tool statistics object is created here and not returned to the caller.
                ipSelectionSet = comUpdateAnnotation.UpdateAnnotation(ipSelectionSet as ISelectionSet2, ipTrackCancel, ipDisplay, ipPCatInstance, dMapScale, ipToolResultStatistic);

                if(ipSelectionSet != null)
                {
                    // The returned selection set is deleted before being returned, so callers
                    // should not rely on using it.
                    comUpdateAnnotation.DeleteSelectionSet(ipSelectionSet);
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

            // If the update throws, the original selection set passed in is returned.
            return ipSelectionSet;
        }
    }
}
