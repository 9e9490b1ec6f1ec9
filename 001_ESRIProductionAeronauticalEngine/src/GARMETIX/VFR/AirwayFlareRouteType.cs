namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    /// <summary>
    /// The kind of airway a corridor flare is drawn for.
    /// </summary>
    public enum AirwayFlareRouteType
    {
        UHF_VHF,
        RNAV,
        LF_MF,
        JetRoutes,
        ForeignRoutes,
        Other
    }
}
