namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Special exclusion codes of chart features, by the chart class that excludes them (same codes as aeroSpecialExclusions).
    /// </summary>
    public enum SpecialExclusionValues
    {
        None = 0,
        Enroute = 1,
        AdAndDay = 2,
        Area = 3,
        TermPROC = 4,
        ASM = 5,
        CFMU = 6,
        CRCO = 7
    }
}
