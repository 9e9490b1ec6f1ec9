namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    /// <summary>
    /// The kind of special use airspace.
    /// </summary>
    public enum aeroSUAType
    {
        MOA,
        SUA
    }
}
