namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// The kind of aeronautical production database (its data model).
    /// </summary>
    public enum AeroPDType
    {
        ProductionDB,
        AIS,
        WithAIS,
        CHARTING,
        Commercial,
        EUROCONTROL,
        ZALTELIO,
        UNKNOWN,
        Aixm51
    }
}
