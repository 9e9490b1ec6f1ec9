namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The parts built from an ATS route: its two advisory route edges and its airspace polygon.
    /// </summary>
    public enum AirspaceTypes
    {
        AdvRouteSeg1 = 0,
        AdvRouteSeg2 = 1,
        Airspace = 2
    }
}
