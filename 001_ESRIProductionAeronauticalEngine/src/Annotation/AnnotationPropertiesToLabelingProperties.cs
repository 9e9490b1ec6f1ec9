using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// This holds the original labeling properties. Copy the annotation properties into the layer Labeling properties.
    /// </summary>
    class AnnotationPropertiesToLabelingProperties
    {
        /// <summary>
        /// Restore depends on this being called before Copy changes anything, since originals are
        /// captured from the live layers.
        /// </summary>
        IAnnotationLayerMappingCollection m_ipAnnotationLayerMappingCollection;
        IDictionary<IGeoFeatureLayer, IAnnotateLayerPropertiesCollection>
            m_ipOriginalLabelingProperties = new Dictionary<IGeoFeatureLayer, IAnnotateLayerPropertiesCollection>();

        public AnnotationPropertiesToLabelingProperties(IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollection)
        {
            m_ipAnnotationLayerMappingCollection = ipAnnotationLayerMappingCollection;
        }

        public void CopyAnnotationPropertiesToSourceFeatureLayers()
        {
            try
            {
                //hold labeling properties
                //literally copying what is on the Label Classes into the Labeling Properties
                int iCount = m_ipAnnotationLayerMappingCollection.Count;
                for(int i = 0; i < iCount; i++)
                {
                    IAnnotationLayerMapping ipAnnotationLayerMapping = m_ipAnnotationLayerMappingCollection.GetItem(i);

                    // Only the first mapping for a source layer is copied and its original saved,
                    // so later mappings sharing the layer neither overwrite the saved original nor
                    // the copied properties.
                    if(!m_ipOriginalLabelingProperties.ContainsKey(ipAnnotationLayerMapping.SourceFeatureLayer))
                    {
                        // Saves the layer's current collection reference so
                        // RestoreFeatureLayerLabelingProperties can put it back.
                        m_ipOriginalLabelingProperties.Add(ipAnnotationLayerMapping.SourceFeatureLayer, ipAnnotationLayerMapping.SourceFeatureLayer.AnnotationProperties);

                        IAnnotateLayerPropertiesCollection ipNewAnnotateLayerPropertiesCollection = new
                            AnnotateLayerPropertiesCollectionClass();

                        IComAnnotationUtilities comAnnotationUtilities = new ComAnnotationUtilitiesClass();
                        IClone ipAnnoClone = ((IClone)comAnnotationUtilities.GetAnnotateLayerPropertiesForSublayer(ipAnnotationLayerMapping.AnnoSubLayer)).Clone();
                        // A clone goes into the new collection and takes the sublayer's class id
                        // below; the sublayer's own properties are left as they are.
                        ipNewAnnotateLayerPropertiesCollection.Add((IAnnotateLayerProperties)ipAnnoClone);
                        ILabelEngineLayerProperties2 ipLabelEngineLayerProperties = (ILabelEngineLayerProperties2)ipAnnoClone;
                        ipLabelEngineLayerProperties.AnnotationClassID = ipAnnotationLayerMapping.AnnoSubLayer.AnnotationClassID;

                        ipAnnotationLayerMapping.SourceFeatureLayer.AnnotationProperties = ipNewAnnotateLayerPropertiesCollection;
                    }
                    m_ipAnnotationLayerMappingCollection.SetItem(ipAnnotationLayerMapping, i);
                }
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Restores every layer captured by Copy, even if Copy stopped early on an error.
        /// </summary>
        public void RestoreFeatureLayerLabelingProperties()
        {
            foreach(var item in m_ipOriginalLabelingProperties)
            {
                //save annotation properties back into the source feature layer before updating
                item.Key.AnnotationProperties = item.Value;
            }
        }
    }
}
