namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Subtype codes of avoidance areas.
    /// </summary>
    public enum aeroAvoidanceSubtype
    {
        NuclearPowerPlant = 0,
        RadioActiveWasteSite = 1
    }
}
