using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// What one annotation layer mapping needs while its source layer is prepared: the mapping, its source
    /// layer, whether the layer is already in the map, and the selection it had before.
    /// </summary>
    internal sealed class LayerMappingInfo
    {
        public IAnnotationLayerMapping Mapping;
        public IGeoFeatureLayer SourceFeatureLayer;
        public bool InMap;
        public ISelectionSet OriginalSelection;
    }

    /// <summary>
    /// The layer mapping infos of a map's annotation layer mappings.
    /// </summary>
    internal sealed class LayerMappingInfoCollection : List<LayerMappingInfo>
    {
        /// <summary>
        /// Collects one info for each mapping that has a source layer. Returns null when there is nothing
        /// to annotate (no map, no mappings, or no mapping with a source layer).
        /// </summary>
        public static LayerMappingInfoCollection GetLayerMappingInfoCollection(IMap ipMap, IAnnotationLayerMappingCollection ipMappings)
        {
            if (ipMap == null || ipMappings == null || ipMappings.Count == 0) return null;

            HashSet<ILayer> inMap = new HashSet<ILayer>();
            for (int i = 0; i < ipMap.LayerCount; i++)
            {
                AddLayers(ipMap.get_Layer(i), inMap);
            }

            LayerMappingInfoCollection result = new LayerMappingInfoCollection();
            for (int i = 0; i < ipMappings.Count; i++)
            {
                IAnnotationLayerMapping mapping = ipMappings.GetItem(i);
                if (mapping == null || mapping.SourceFeatureLayer == null) continue;
                result.Add(new LayerMappingInfo
                {
                    Mapping = mapping,
                    SourceFeatureLayer = mapping.SourceFeatureLayer,
                    InMap = inMap.Contains((ILayer)mapping.SourceFeatureLayer)
                });
            }
            return result.Count == 0 ? null : result;
        }

        private static void AddLayers(ILayer ipLayer, HashSet<ILayer> layers)
        {
            if (ipLayer == null) return;
            layers.Add(ipLayer);
            ICompositeLayer composite = ipLayer as ICompositeLayer;
            if (composite == null) return;
            for (int i = 0; i < composite.Count; i++)
            {
                AddLayers(composite.get_Layer(i), layers);
            }
        }
    }
}
