using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Chooses the features of a source layer that an annotation class is to annotate.
    /// </summary>
    [ComVisible(true)]
    [Guid("FFBBF0D5-8208-4241-B025-527BD621E88C")]
    public interface IGetFeaturesToAnnotate
    {
        ISelectionSet GetFeaturesToAnnotate(IGeoFeatureLayer ipSourceFeatureLayer, IAnnotationSublayer ipAnnotationSubLayer);
    }
}
