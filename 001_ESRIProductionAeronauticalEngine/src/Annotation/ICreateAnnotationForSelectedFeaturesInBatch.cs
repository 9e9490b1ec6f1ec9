using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// A source of annotation batches (one a chart) for a map.
    /// </summary>
    [ComVisible(true)]
    [Guid("9D812574-8FC0-4496-A926-1F099110D520")]
    public interface ICreateAnnotationForSelectedFeaturesInBatch
    {
        bool HaveBatchesToCreate { get; }
        IMap Map { get; set; }
        IAnnotateMapBatchStatistics CreateNextBatch(ICreateAnnotationForSelectedFeatures ipCreateAnnotationForSelectedFeatures, ITrackCancel ipTrackCancel);
    }
}
