namespace ESRI.Production.Aeronautical.Engine.AeroSignage
{
    /// <summary>
    /// What an aero sign text element draws.
    /// </summary>
    public enum eSignType
    {
        BackgroundOnly
    }
}
