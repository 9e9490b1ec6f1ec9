namespace ESRI.Production.Nautical
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Only pltsVDYes (1) means the database passed the check; zero is pltsVDUnknown, so a
    /// default-initialized value never reads as valid.
    /// </summary>
    [Guid("34BAAD7C-709B-468D-9CAB-2BDB90622522")]
    public enum pltsValidDatabase
    {
        pltsVDInvalidPL = 4,
        pltsVDUnknown = 0,
        pltsVDNoCheckOut = 6,
        pltsVDNoDefinedInstance = 2,
        pltsVDNoPLSet = 5,
        pltsVDNotACDR = 3,
        pltsVDPDOutOfDate = 7,
        pltsVDYes = 1
    }
}
