namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    /// <summary>
    /// Which features a process works on.
    /// </summary>
    public enum aeroProcessFeatures
    {
        Selected,
        All
    }
}
