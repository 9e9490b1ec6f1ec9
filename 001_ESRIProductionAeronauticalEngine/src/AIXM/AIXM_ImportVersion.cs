namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM version of the message being imported.
    /// </summary>
    internal enum AIXM_ImportVersion
    {
        AIXM45,
        AIXM51
    }
}
