namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    /// The phase of a terminal procedure leg.
    /// </summary>
    public enum ProcedurePhaseEnum
    {
        FINAL,
        APPROACH,
        MISSED,
        MISSED_P,
        MISSED_S
    }
}
