// Stand-in for the vendor framework's annotation utilities: the annotation class extension and labeling properties
// of an annotation sublayer, and the feature class (and map layer) a feature-linked annotation class is linked to.
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class ComAnnotationUtilitiesClass : IComAnnotationUtilities
    {
        public IAnnotationClassExtension GetAnnotationClassExtensionFromSublayer(IAnnotationSublayer ipAnnotationSublayer)
        {
            IFeatureLayer ipLayer = ipAnnotationSublayer.Parent as IFeatureLayer;
            return ipLayer == null || ipLayer.FeatureClass == null ? null : ipLayer.FeatureClass.Extension as IAnnotationClassExtension;
        }

        /// <summary>The labeling properties of the sublayer's annotation class (at its class id).</summary>
        public IAnnotateLayerProperties GetAnnotateLayerPropertiesForSublayer(IAnnotationSublayer ipAnnotationSublayer)
        {
            IAnnotationClassExtension ipExtension = GetAnnotationClassExtensionFromSublayer(ipAnnotationSublayer);
            IAnnotateLayerPropertiesCollection ipProperties = ipExtension == null ? null : ipExtension.AnnoProperties;
            int iClassID = ipAnnotationSublayer.AnnotationClassID;
            if (ipProperties == null || iClassID < 0 || iClassID >= ipProperties.Count)
                return null;
            IAnnotateLayerProperties ipItem;
            IElementCollection ipPlaced, ipUnplaced;
            ipProperties.QueryItem(iClassID, out ipItem, out ipPlaced, out ipUnplaced);
            return ipItem;
        }

        public IFeatureClass GetSourceFeatureClass(IFeatureClass ipAnnotationFeatureClass)
        {
            IAnnotationClassExtension ipExtension = ipAnnotationFeatureClass == null ? null : ipAnnotationFeatureClass.Extension as IAnnotationClassExtension;
            return ipExtension == null ? null : ipExtension.LinkedFeatureClass;
        }

        public IFeatureClass GetSourceFeatureClassBySublayer(IAnnotationSublayer ipAnnotationSublayer)
        {
            IFeatureLayer ipLayer = ipAnnotationSublayer.Parent as IFeatureLayer;
            return ipLayer == null ? null : GetSourceFeatureClass(ipLayer.FeatureClass);
        }

        /// <summary>The map's feature layer of the feature class an annotation layer is linked to.</summary>
        public IFeatureLayer GetSourceFeatureLayerByLayer(ILayer ipAnnotationLayer, IMap ipMap)
        {
            IFeatureLayer ipAnnoLayer = ipAnnotationLayer as IFeatureLayer;
            IFeatureClass ipSource = ipAnnoLayer == null ? null : GetSourceFeatureClass(ipAnnoLayer.FeatureClass);
            if (ipSource == null || ipMap == null)
                return null;
            for (int i = 0; i < ipMap.LayerCount; i++)
            {
                IFeatureLayer ipLayer = ipMap.get_Layer(i) as IFeatureLayer;
                if (ipLayer != null && ipLayer.FeatureClass == ipSource)
                    return ipLayer;
            }
            return null;
        }
    }
}
