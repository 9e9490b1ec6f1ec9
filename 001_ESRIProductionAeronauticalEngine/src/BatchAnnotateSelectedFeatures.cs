/*
 * Creates annotation in batches, then runs post-processes over each batch's new annotation.
 * CreateAnnotation wraps the map, layer mappings, option and cancel tracker in one
 * CreateAnnotationForSelectedFeatures and hands it to the caller's batch object for each batch. It
 * loops while batches remain and the tracker allows continuing, and collects and returns each
 * batch's statistics. PostProcessAnnotation edits each feature's annotation table inside its own
 * edit operation and stores a row only when some process changed it.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Annotation;

namespace ESRI.Production.Aeronautical.Engine
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("D422AB88-E2D3-40f6-BEC5-1522E99406D0")]
    [ProgId("ESRI.Production.Aeronautical.Engine.BatchAnnotateSelectedFeatures")]
    public sealed class BatchAnnotateSelectedFeatures : IBatchAnnotateSelectedFeatures
    {
        public IAnnotateMapBatchStatisticsCollection CreateAnnotation(IMap ipMap,
                                                                      IAnnotationLayerMappingCollection ipAnnotationLayerMappingCollection, 
                                                                      pltsAnnoCreationOption eAnnoCreationOption, 
                                                                      ICreateAnnotationForSelectedFeaturesInBatch ipCreateAnnotationForSelectedFeaturesInBatch,
                                                                      IAnnotationProcessCollection    ipAnnotationPostProcesses,
                                                                      ITrackCancel ipTrackCancel)
        {
            // This single creator is reused for every batch.
            ICreateAnnotationForSelectedFeatures ipCreateAnnotationForSelectedFeatures = new CreateAnnotationForSelectedFeatures(
                                                                                          ipMap, 
                                                                                          ipAnnotationLayerMappingCollection, 
                                                                                          eAnnoCreationOption,
                                                                                          ipTrackCancel);
          
            // The batch object receives the map before its first CreateNextBatch call.
            ipCreateAnnotationForSelectedFeaturesInBatch.Map = ipMap;
            // The cast requires the map to implement IActiveView. Its screen display is passed to
            // every post-process.
            IActiveView ipActiveView    = (IActiveView)ipMap;
            IDisplay ipDisplay          = ipActiveView.ScreenDisplay;

            // Once finished annotating a batch, we gather statistics as part of processing the batch   
            IAnnotateMapBatchStatisticsCollection ipAnnotateMapBatchStatisticsCollection = new AnnotateMapBatchStatisticsCollection();
                      
            // HaveBatchesToCreate is checked first, so Continue is not called once no batches
            // remain, and a null tracker never stops the loop. Cancellation is checked only
            // between batches.
            while( ipCreateAnnotationForSelectedFeaturesInBatch.HaveBatchesToCreate &&
                  (ipTrackCancel == null || (ipTrackCancel != null && ipTrackCancel.Continue()))
                 )
            {
                // Create annotation batch process should return statistics
                IAnnotateMapBatchStatistics ipAnnotateMapBatchStatistics = ipCreateAnnotationForSelectedFeaturesInBatch.CreateNextBatch(
                                                                                ipCreateAnnotationForSelectedFeatures,
                                                                                ipTrackCancel);

                // Statistics are added before post-processing, so a batch whose post-processing
                // throws is still returned.
                ipAnnotateMapBatchStatisticsCollection.Add(ipAnnotateMapBatchStatistics);

                // and process for post processing...
                try
                {
                    // The Count check sits inside the try block, so a null process collection is
                    // caught here and only skips post-processing for that batch.
                    if(ipAnnotationPostProcesses.Count > 0)
                        PostProcessAnnotation(ipAnnotateMapBatchStatistics, ipAnnotationPostProcesses, ipDisplay);
                }
                catch
                {
                }
            }
            return ipAnnotateMapBatchStatisticsCollection;
        }

        private void PostProcessAnnotation(IAnnotateMapBatchStatistics ipAnnotateMapBatchStatistics,
                                           IAnnotationProcessCollection ipAnnotationPostProcesses, 
                                           IDisplay ipDisplay)
        {
            // The count is read once. Each feature's statistics get their own edit session and
            // their own failure handling.
            int iStatisticsCount = ipAnnotateMapBatchStatistics.AnnotateMapFeatureStatisticsCollection.Count;
            for (int index = 0; index < iStatisticsCount; ++index)
            {
                IAnnotateMapFeatureStatistics ipAnnotateMapFeatureStatistics = ipAnnotateMapBatchStatistics.AnnotateMapFeatureStatisticsCollection.GetItem(index);
                
                // Features with no annotation are skipped, so no edit session is opened for them.
                if (ipAnnotateMapFeatureStatistics.AllAnnotation.Count == 0) continue;

                // start edit session on annotation FC
                IDataset ipAnnotationDataset  = (IDataset)ipAnnotateMapFeatureStatistics.AllAnnotation.Target;
                EditSessionHelper             oEditSession = new EditSessionHelper((IWorkspaceEdit)ipAnnotationDataset.Workspace);
                // No undo/redo. If the workspace is already being edited, only an edit operation
                // is opened inside that session.
                oEditSession.StartEditing(false);

                try
                {
                    ICursor ipCursor = null;
                    // A null filter returns every annotation row. A non-recycling cursor returns a
                    // separate row object each time, which the row's Store needs.
                    ipAnnotateMapFeatureStatistics.AllAnnotation.Search(null, false, out ipCursor);
                    IRow ipAnnotationRow = ipCursor.NextRow();
                    while (ipAnnotationRow != null)
                    {
                        Boolean blnAddOrUpdated = false;
                        int iProcessCount = 0;
                        iProcessCount = ipAnnotationPostProcesses.Count;
                        for (int index2 = 0; index2 < iProcessCount; ++index2)
                        {
                            IAnnotationPostProcess ipAnnotationPostProcess = ipAnnotationPostProcesses.Item(index2);
                            // Every process in the list is called for the row; the row counts as
                            // changed if any process reports a change.
                            blnAddOrUpdated = ipAnnotationPostProcess.Process((IAnnotationFeature2)ipAnnotationRow, 
                                                                              ipDisplay) || blnAddOrUpdated;
                        }
                        if (blnAddOrUpdated == true) ipAnnotationRow.Store();
                        ipAnnotationRow = ipCursor.NextRow();
                    }
                    Marshal.FinalReleaseComObject(ipCursor);
                }
                catch (System.Exception)
                {
                   // Any exception ends the row loop for this feature only and records a failure
                   // text in its statistics. The next feature is still processed.
                   ipAnnotateMapFeatureStatistics.Failure = "Running Post Process";
                }
                finally
                {
                    // Edits are saved even after a failure, so rows stored before the exception
                    // are kept when this helper opened the session.
                    oEditSession.StopEditing(true);
                }
           }
      }
    }
}
