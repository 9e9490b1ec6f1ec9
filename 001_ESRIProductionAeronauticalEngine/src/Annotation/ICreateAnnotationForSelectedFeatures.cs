using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Annotates the features that the given picker chooses, with the map and settings bound
    /// beforehand.
    /// </summary>
    [ComVisible(true)]
    [Guid("2F0478AF-4E54-4282-94F1-A5A617667978")]
    public interface ICreateAnnotationForSelectedFeatures
    {
        IAnnotateMapFeatureStatisticsCollection CreateAnnotation(IGetFeaturesToAnnotate ipGetFeaturesToAnnotate);
    }
}
