namespace ESRI.Production.Aeronautical.Engine.AeroSignage
{
    /// <summary>
    /// The shape of an aero sign: a callout, a circle, or only its background (the sign text
    /// element also names this type eSignType).
    /// </summary>
    public enum aeroSignType
    {
        Callout,
        Circle,
        BackgroundOnly
    }
}
