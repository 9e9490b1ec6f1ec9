using ESRI.Production.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Aeronautical-specific Annotate Map Features. This class gets the Map and go through the layers that need to for annotation and triggers the annotation process.
    /// Annotation Process: 
    //  1. Get the Map's annotation collection from loaded annotatable layers. 
    //  2. Get property sets and configureable label engines.
    //  3. Create placement properties
    //  4. Set each annotation class's properties based on property set above
    //  5. Create annotation collection using draw finish event of tool
    //  6. Perform label engine placement
    //  7. Return Created annotations
    //  8. Set the layer properties back to its actual state.
    /// </summary>
    internal static class AnnotateSelectedMapFeatures
    {
        #region Public Methods

        /// <summary>
        /// function to do the annotation (create, remove, keep) for the given IMap.
        /// </summary>
        /// <param name="ipMap">IMap</param>
        /// <param name="ipAnnotationLayerMappingCollection">IAnnotationLayerMappingCollection</param>
        /// <param name="eAnnoCreationOption">pltsAnnoCreationOption</param>
        /// <returns>IAnnotateMapFeaturesStatisticsCollection</returns>
        public static IAnnotateMapFeatureStatisticsCollection CreateAnnotation(IMap ipMap, IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollection, pltsAnnoCreationOption eAnnoCreationOption, IGetFeaturesToAnnotate ipSelectFeaturesToAnnotate, ITrackCancel ipTrackCancel)
        {
            // A null mapping info result means there is nothing to annotate, so an empty
            // collection is returned rather than null.
            LayerMappingInfoCollection ipLayerMappingInfoCollection = LayerMappingInfoCollection.GetLayerMappingInfoCollection(ipMap, ipAnnotationLayerMappingCollection);

            if (ipLayerMappingInfoCollection == null)
            {
                return new AnnotateMapFeatureStatisticsCollection();
            }

            SourceFeatureLayerHelper ipSourceFeatureLayerHelper = new SourceFeatureLayerHelper(ipMap, ipAnnotationLayerMappingCollection, ipLayerMappingInfoCollection, ipSelectFeaturesToAnnotate);
            // PrepareMap changes the map and returns the mapping copy that the annotation call
            // must use in place of the caller's collection.
            IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollectionClone = ipSourceFeatureLayerHelper.PrepareMap();

            try
            {
                // Only selected features are labelled, which is fixed here whatever the caller's
                // option.
                IAnnotateMapFeatureStatisticsCollection ipAnnotateMapFeaturesCollection = AnnotateMapFeatures.CreateAnnotation(ipMap, ipAnnotationLayerMappingCollectionClone, eAnnoCreationOption, esriLabelWhichFeatures.esriSelectedFeatures, ipTrackCancel, ipSelectFeaturesToAnnotate);
                // Repointing has to happen before RestoreMap runs in the finally block, while the
                // temporarily added layers still exist.
                ipSourceFeatureLayerHelper.RepointTemporarilyAddedSourceFeatureLayers(ipAnnotateMapFeaturesCollection);
                return ipAnnotateMapFeaturesCollection;
            }
            finally
            {
                // Runs even when annotation throws or is cancelled, so the map never stays in its
                // prepared state.
                ipSourceFeatureLayerHelper.RestoreMap();
            }
        }

        #endregion
    }
}
