/*
 * Declares a COM-visible contract that annotates a map's features batch by batch and returns the
 * statistics of each batch.
 */
using System.Runtime.InteropServices;
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Annotation;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Annotates the features of a map batch by batch.
    /// </summary>
    [ComVisible(true)]
    [Guid("C022CC25-3189-4233-B2BE-782351423A2E")]
    public interface IBatchAnnotateSelectedFeatures
    {
        /// <summary>
        /// The batch source exposes HaveBatchesToCreate and CreateNextBatch, and each
        /// CreateNextBatch call returns one IAnnotateMapBatchStatistics, the item type of the
        /// returned collection; the creation option, post-processes and cancel tracker are passed
        /// in with it.
        /// </summary>
        IAnnotateMapBatchStatisticsCollection CreateAnnotation(IMap ipMap, IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollection, pltsAnnoCreationOption eAnnoCreationOption, ICreateAnnotationForSelectedFeaturesInBatch ipCreateAnnotationForSelectedFeaturesInBatch, IAnnotationProcessCollection    ipAnnotationPostProcesses, ITrackCancel ipTrackCancel);
    }
}

