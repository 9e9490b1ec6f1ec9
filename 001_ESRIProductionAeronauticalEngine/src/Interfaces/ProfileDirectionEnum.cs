namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    /// The direction an ICAO profile view is drawn in.
    /// </summary>
    public enum ProfileDirectionEnum
    {
        LeftToRight,
        RightToLeft
    }
}
