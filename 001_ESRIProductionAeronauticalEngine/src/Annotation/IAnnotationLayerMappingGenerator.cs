/*
 * Declares a COM-visible builder of annotation layer mapping collections for a map and a layer
 * collection.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// Builds the annotation layer mappings of a map's layers.
    /// </summary>
    [ComVisible(true)]
    [Guid("AADAAE15-1C3C-454E-930F-C463DB1A23A2")]
    public interface IAnnotationLayerMappingGenerator
    {
        /// <summary>
        /// Feature-linked and non-feature-linked annotation layers are mapped by separate calls,
        /// each taking the same map and layer collection.
        /// </summary>
        IAnnotationLayerMappingCollection GetMappingForFeatureLinkedAnnotationLayers(IMap ipMap, ILayerCollection ipLayerCollection);
        IAnnotationLayerMappingCollection GetMappingForNonFeatureLinkedAnnotationLayers(IMap ipMap, ILayerCollection ipLayerCollection);
    }
}
