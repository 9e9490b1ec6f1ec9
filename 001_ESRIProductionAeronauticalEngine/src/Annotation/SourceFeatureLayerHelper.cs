using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Prepares a map for annotating selected features: source layers missing from the map are added for the
    /// time of the run, and each source layer's selection is set to the features to annotate. RestoreMap undoes
    /// both (selections back, added layers removed).
    /// </summary>
    internal sealed class SourceFeatureLayerHelper
    {
        private readonly IMap m_ipMap;
        private readonly IAnnotationLayerMappingCollection m_ipMappings;
        private readonly LayerMappingInfoCollection m_infos;
        private readonly IGetFeaturesToAnnotate m_ipSelector;
        private readonly List<ILayer> m_addedLayers = new List<ILayer>();
        private readonly Dictionary<IGeoFeatureLayer, IGeoFeatureLayer> m_repoint = new Dictionary<IGeoFeatureLayer, IGeoFeatureLayer>();

        public SourceFeatureLayerHelper(IMap ipMap, IAnnotationLayerMappingCollection ipMappings, LayerMappingInfoCollection infos, IGetFeaturesToAnnotate ipSelector)
        {
            m_ipMap = ipMap;
            m_ipMappings = ipMappings;
            m_infos = infos ?? new LayerMappingInfoCollection();
            m_ipSelector = ipSelector;
        }

        /// <summary>
        /// Adds the missing source layers, selects the features to annotate, and returns a copy of the
        /// mappings for the annotation run (the caller's mappings are left as they are).
        /// </summary>
        public IAnnotationLayerMappingCollection PrepareMap()
        {
            foreach (LayerMappingInfo info in m_infos)
            {
                if (!info.InMap && !m_addedLayers.Contains((ILayer)info.SourceFeatureLayer))
                {
                    m_ipMap.AddLayer((ILayer)info.SourceFeatureLayer);
                    m_addedLayers.Add((ILayer)info.SourceFeatureLayer);
                }

                IFeatureSelection ipSelection = info.SourceFeatureLayer as IFeatureSelection;
                if (ipSelection != null)
                {
                    info.OriginalSelection = ipSelection.SelectionSet;
                    if (m_ipSelector != null)
                    {
                        ISelectionSet ipToAnnotate = m_ipSelector.GetFeaturesToAnnotate(info.SourceFeatureLayer, info.Mapping.AnnoSubLayer);
                        if (ipToAnnotate != null) ipSelection.SelectionSet = ipToAnnotate;
                    }
                }
            }

            IClone ipClone = m_ipMappings as IClone;
            IAnnotationLayerMappingCollection ipCopy = ipClone != null ? (IAnnotationLayerMappingCollection)ipClone.Clone() : m_ipMappings;
            for (int i = 0; i < ipCopy.Count; i++)
            {
                IAnnotationLayerMapping ipMapping = ipCopy.GetItem(i);
                IAnnotationLayerMapping ipOriginal = i < m_ipMappings.Count ? m_ipMappings.GetItem(i) : null;
                if (ipMapping == null || ipOriginal == null || ipMapping.SourceFeatureLayer == null) continue;
                ipMapping.LayerLoaded = true;
                if (ipMapping.SourceFeatureLayer != ipOriginal.SourceFeatureLayer)
                {
                    m_repoint[ipMapping.SourceFeatureLayer] = ipOriginal.SourceFeatureLayer;
                }
            }
            return ipCopy;
        }

        /// <summary>
        /// Points the statistics that name a layer of the copied mappings back at the caller's source layer.
        /// </summary>
        public void RepointTemporarilyAddedSourceFeatureLayers(IAnnotateMapFeatureStatisticsCollection ipStatistics)
        {
            if (ipStatistics == null || m_repoint.Count == 0) return;
            for (int i = 0; i < ipStatistics.Count; i++)
            {
                IAnnotateMapFeatureStatistics ipItem = ipStatistics.GetItem(i);
                IGeoFeatureLayer ipOriginal;
                if (ipItem == null || ipItem.SourceFeatureLayer == null || !m_repoint.TryGetValue(ipItem.SourceFeatureLayer, out ipOriginal)) continue;
                AnnotateMapFeatureStatistics ipRepointed = new AnnotateMapFeatureStatistics(ipOriginal, ipItem.AnnotationSublayer, ipItem.PlacedAnnotation, ipItem.UnplacedAnnotation, ipItem.AllAnnotation, ipItem.LinkedAnnotationInfoCollection);
                ipRepointed.Failure = ipItem.Failure;
                ipStatistics.SetItem(i, ipRepointed);
            }
        }

        /// <summary>Puts the selections back and removes the layers PrepareMap added.</summary>
        public void RestoreMap()
        {
            foreach (LayerMappingInfo info in m_infos)
            {
                IFeatureSelection ipSelection = info.SourceFeatureLayer as IFeatureSelection;
                if (ipSelection != null && info.OriginalSelection != null)
                {
                    ipSelection.SelectionSet = info.OriginalSelection;
                }
            }
            foreach (ILayer ipLayer in m_addedLayers)
            {
                m_ipMap.DeleteLayer(ipLayer);
            }
            m_addedLayers.Clear();
        }
    }
}
