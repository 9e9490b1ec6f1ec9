namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// ATS route codes shared by the subtype and the advisory flag fields.
    /// </summary>
    public enum ATSCodes
    {
        AdvCntrl = 1,
        FL180_High = 2
    }
}
