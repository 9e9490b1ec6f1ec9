namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    /// <summary>
    /// The size of the special use airspace line symbols.
    /// </summary>
    public enum aeroSymbolSize
    {
        Default,
        Reduced
    }
}
