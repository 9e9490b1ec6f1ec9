namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Subtype codes of aerial refuelling features.
    /// </summary>
    public enum aeroRefuelingSubtype
    {
        ARTTrack = 0,
        ARCAP = 1,
        ARBE = 2
    }
}
