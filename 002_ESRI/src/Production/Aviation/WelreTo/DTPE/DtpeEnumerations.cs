namespace ESRI.Production.Aviation.WelreTo.DTPE
{
    /// <summary>
    /// Defines the valid types of Procedure Route Climb Definitions in DTPE.
    /// </summary>
    public enum SubTypeCode
    {
        /// <summary>
        /// IAP
        /// </summary>
        IAP = 0,
        /// <summary>
        /// SID
        /// </summary>
        SID = 1,
        /// <summary>
        /// STAR
        /// </summary>
        STAR = 2
    }

    /// <summary>
    /// Defines the valid clime rate types in the DTPE Terminal Procedures.
    /// </summary>
    public enum ClimbRateTypeCode
    {
        /// <summary>
        /// Other
        /// </summary>
        Other = 0,
        /// <summary>
        /// Minimum
        /// </summary>
        Minimum = 1,
        /// <summary>
        /// ATC
        /// </summary>
        ATC = 2
    }

    /// <summary>
    /// Defines the valid chart types in the DTPE Terminal Procedures.
    /// </summary>
    public enum ChartType
    {
        /// <summary>
        /// High
        /// </summary>
        High = 0,
        /// <summary>
        /// Low
        /// </summary>
        Low = 1,
        /// <summary>
        /// Both
        /// </summary>
        Both = 2
    }
}
