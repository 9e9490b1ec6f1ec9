namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// The orientation of a communication row.
    /// </summary>
    public enum AeroCommRowOrientation
    {
        aeroCROHorizontal,
        aeroCROVertical
    }
}
