/*
 * Captures a map, layer-mapping collection, creation option and cancel tracker once, so a batch
 * driver can ask for annotation repeatedly while supplying only the features to annotate. Each
 * CreateAnnotation call forwards the stored values plus the caller's IGetFeaturesToAnnotate to
 * AnnotateSelectedMapFeatures.CreateAnnotation and returns its statistics collection as received.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Annotation;

namespace ESRI.Production.Aeronautical.Engine
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("7110739C-F84B-41ef-85AF-F4E79AD32B28")]
    [ProgId("ESRI.Production.Aeronautical.Engine.CreateAnnotationForSelectedFeatures")]
    public sealed class CreateAnnotationForSelectedFeatures : ICreateAnnotationForSelectedFeatures
    {
        private pltsAnnoCreationOption                 m_eAnnoCreationOption;
        private IAnnotationLayerMappingCollection      m_ipAnnotationLayerMappingCollection;
        private ESRI.ArcGIS.Carto.IMap                 m_ipMap;
        private ESRI.ArcGIS.esriSystem.ITrackCancel    m_ipTrackCancel;

        /// <summary>
        /// Arguments are stored without null checks. The same cancel tracker is shared by every
        /// call made through this instance.
        /// </summary>
        public CreateAnnotationForSelectedFeatures(ESRI.ArcGIS.Carto.IMap ipMap, 
                                                   IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollection, 
                                                   pltsAnnoCreationOption eAnnoCreationOption,
                                                   ITrackCancel ipTrackCancel)
        {
            m_ipMap                              = ipMap;
            m_ipAnnotationLayerMappingCollection = ipAnnotationLayerMappingCollection;
            m_eAnnoCreationOption                = eAnnoCreationOption;
            m_ipTrackCancel                      = ipTrackCancel;
        }

        public IAnnotateMapFeatureStatisticsCollection CreateAnnotation(IGetFeaturesToAnnotate ipGetFeaturesToAnnotate)
        {
            // Nothing is updated between calls, so each call depends only on the stored values and
            // the feature source passed in.
            return AnnotateSelectedMapFeatures.CreateAnnotation(
                                                m_ipMap,
                                                m_ipAnnotationLayerMappingCollection,
                                                m_eAnnoCreationOption,
                                                ipGetFeaturesToAnnotate,
                                                m_ipTrackCancel); 
        }
    }
}
