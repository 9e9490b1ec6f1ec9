namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    /// <summary>
    /// The flight levels of the special use airspaces drawn.
    /// </summary>
    public enum aeroSUAFlightLevel
    {
        Low,
        High,
        Both
    }
}
