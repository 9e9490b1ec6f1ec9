namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// The altitude structure of an enroute chart.
    /// </summary>
    public enum aeroEnumChartType
    {
        Low,
        High,
        Both,
        Unknown
    }
}
