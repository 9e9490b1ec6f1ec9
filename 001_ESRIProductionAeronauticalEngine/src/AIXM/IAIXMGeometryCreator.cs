using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Builds the geometry of a feature container for a table of the given extent.
    /// </summary>
    internal interface IAIXMGeometryCreator
    {
        IGeometry CreateGeometry(AIXMFeatureContainer feature, IEnvelope extent);
    }
}
