namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// How a dimension of a chart element is sized: fixed, or fitted to its content.
    /// </summary>
    public enum AeroSizeType
    {
        Fixed,
        Fit
    }
}
