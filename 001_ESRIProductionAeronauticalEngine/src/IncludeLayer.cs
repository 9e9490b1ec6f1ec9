using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Tells whether a layer of the map belongs in a layer collection (see IncludeLayersMethods).
    /// </summary>
    public delegate bool IncludeLayer(ILayer ipLayer, IMap ipMap);
}
