namespace ESRI.Production.Nautical.GeometricEffects.Diagram
{
    /// <summary>
    /// The two diagram effects: A reads its azimuth/speed pairs from the first value on, B skips
    /// the leading values of its attribute text.
    /// </summary>
    public enum DiagramType
    {
        DiagramA = 0,
        DiagramB = 1
    }
}
