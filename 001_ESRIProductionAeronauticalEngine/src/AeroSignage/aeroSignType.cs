namespace ESRI.Production.Aeronautical.Engine.AeroSignage
{
    /// <summary>
    /// The shape of an aero sign.
    /// </summary>
    public enum aeroSignType
    {
        Callout,
        Circle
    }
}
