namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Subtype codes of the ATS route segments drawn on Mercator charts.
    /// </summary>
    public enum aeroFeatureSubtype
    {
        aeroATSRouteSegmentIndependentMercator = 10,
        aeroATSRouteSegmentTerminalMercator = 11
    }
}
