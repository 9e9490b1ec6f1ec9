namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    /// The kind of text of an ICAO profile text element.
    /// </summary>
    public enum AeroProfileTextElementTypeEnum
    {
        Ident,
        Heading,
        Altitude,
        Distance,
        Title
    }
}
