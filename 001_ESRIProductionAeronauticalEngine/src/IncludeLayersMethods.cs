/*
 * Four predicates decide whether a map layer counts as a particular kind of annotation layer. Each
 * takes a layer and its map and returns a bool, the form LayerCollection.Initialize calls once per
 * layer. Each accepts either an FDO graphics layer or an annotation sublayer. A sublayer is
 * resolved to its parent, and the result is treated as a feature layer whose feature class must
 * have an extension. The two feature-linked checks share one implementation that differs only in
 * whether a source layer must also be found in the map.
 */
using System;

using ESRI.ArcGIS.Carto;

using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Includes methods used to filter layer lists
    /// </summary>
    internal static class IncludeLayersMethods
    {
        /// <summary>
        /// Returns true if the supplied layer is an anno layer with a feature layer parent
        /// which is feature linked and has a source
        /// </summary>
        public static bool IncludeSourcedFeatureLinkedAnnotationLayers(ILayer ipLayer, IMap ipMap)
        {
            // Also requires a source layer in the map. For example, a layer that passes the
            // extension and source-class tests but for which GetSourceFeatureLayerByLayer returns
            // null fails here, yet passes the no-source-check variant below.
            return IncludeSourcedFLAnnoLayersImpl(ipLayer, ipMap, true);
        }

        public static bool IncludeFeatureLinkedAnnotationLayersNoSourceCheck(ILayer ipLayer, IMap ipMap)
        {
            return IncludeSourcedFLAnnoLayersImpl(ipLayer, ipMap, false);
        }

        public static bool IncludeSourcedAnnotationLayers(ILayer ipLayer, IMap ipMap)
        {
            if (ipLayer == null)
                return false;

            // Accepts the layer as soon as its feature class has any extension; unlike the other
            // three predicates, it does not examine the extension's type or any linked class.
            if (ipLayer is IFDOGraphicsLayer || ipLayer is IAnnotationSublayer)
            {
                IFeatureLayer ipFeatureLayer = null;
                if (ipLayer is IAnnotationSublayer)
                    ipFeatureLayer = (IFeatureLayer)((IAnnotationSublayer)ipLayer).Parent;
                else
                    ipFeatureLayer = (IFeatureLayer)ipLayer;
                if (ipFeatureLayer.FeatureClass == null)
                    return false;
                if (ipFeatureLayer.FeatureClass.Extension == null)
                    return false;
                return true;
            }
            else
                return false;
        }

        public static bool IncludeSourcedNonFeatureLinkedAnnotationLayers(ILayer ipLayer, IMap ipMap)
        {
            if (ipLayer == null)
                return false;

            if (ipLayer is IFDOGraphicsLayer || ipLayer is IAnnotationSublayer)
            {
                IFeatureLayer ipFeatureLayer = null;
                if (ipLayer is IAnnotationSublayer)
                    ipFeatureLayer = (IFeatureLayer)((IAnnotationSublayer)ipLayer).Parent;
                else
                    ipFeatureLayer = (IFeatureLayer)ipLayer;
                if (ipFeatureLayer.FeatureClass == null)
                    return false;
                if (ipFeatureLayer.FeatureClass.Extension == null)
                    return false;
                IAnnotationClassExtension ipAnnotationClassExtension = ipFeatureLayer.FeatureClass.Extension as IAnnotationClassExtension;

                if (ipAnnotationClassExtension == null)
                    return false;
                // Only annotation classes with no linked feature class pass; a linked class makes
                // this return false.
                return ipAnnotationClassExtension.LinkedFeatureClass == null;
            }
            else
                return false;
        }

        private static bool IncludeSourcedFLAnnoLayersImpl(ILayer ipLayer, IMap ipMap, bool blnCheckSourceLayer)
        {
            try
            {
                if (ipLayer == null)
                    return false;

                if (ipLayer is IFDOGraphicsLayer || ipLayer is IAnnotationSublayer)
                {
                    IFeatureLayer ipFeatureLayer = null;
                    if (ipLayer is IAnnotationSublayer)
                        ipFeatureLayer = (IFeatureLayer)((IAnnotationSublayer)ipLayer).Parent;
                    else
                        ipFeatureLayer = (IFeatureLayer)ipLayer;

                    if (ipFeatureLayer.FeatureClass == null)
                        return false;
                    if (ipFeatureLayer.FeatureClass.Extension == null)
                        return false;

                    IComAnnotationUtilities ipComAnnotationUtilities = new ComAnnotationUtilitiesClass();
                    IAnnotationClassExtension ipAnnotationClassExtension = ipFeatureLayer.FeatureClass.Extension as IAnnotationClassExtension;
                    // When the flag is false, the map lookup is skipped and the source is taken as
                    // present. The lookup is given the original sublayer or graphics layer, not
                    // its parent, and runs before the extension type is checked.
                    bool blnHasSource = blnCheckSourceLayer ? ipComAnnotationUtilities.GetSourceFeatureLayerByLayer(ipLayer, ipMap) != null : true;
                    // Tests run in order: annotation extension, then source feature class, then
                    // source layer; the first failure yields false.
                    return ipAnnotationClassExtension != null && ipComAnnotationUtilities.GetSourceFeatureClass(ipFeatureLayer.FeatureClass) != null && blnHasSource;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                // Any failure, such as a parent that is not a feature layer, goes to the shared
                // handler and comes back as false, so a filtering loop keeps going.
                ExceptionHandler.HandleException(typeof(IncludeLayersMethods).Namespace, ex);
                return false;
            }
        }
    }
}
