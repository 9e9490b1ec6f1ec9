/*
 * Declares an assembly-internal layer filter: all layers, feature-linked only, or
 * non-feature-linked only.
 */
namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    internal enum pltsMappingOption
    {
        AllLayers = 0,
        FeatureLinkedOnly = 1,
        NonFeatureLinkedOnly = 2
    }
}
