using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The data set identification field (DSID) of an S-57 file.
    /// </summary>
    [Guid("E4F4D6EB-E807-4205-8BD3-B042CED8C4D0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IS57DSID
    {
        /// <summary>The data set name, e.g. "US5MA11M.000".</summary>
        string DSNM { get; }
    }
}
