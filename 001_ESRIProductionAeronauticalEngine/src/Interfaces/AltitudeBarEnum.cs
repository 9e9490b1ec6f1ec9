namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    /// The bars drawn with a profile altitude (at or above, at or below, both).
    /// </summary>
    public enum AltitudeBarEnum
    {
        NONE,
        ABOVE,
        BELOW,
        BOTH
    }
}
