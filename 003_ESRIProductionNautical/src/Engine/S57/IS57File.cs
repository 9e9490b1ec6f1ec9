using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// An S-57 exchange file read by the nautical engine: its data set identification (DSID) and
    /// data set parameters (DSPM).
    /// </summary>
    [Guid("D7E5E22B-3A49-4D42-B08E-EFEC8DAFCA55")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IS57File
    {
        IS57DSID DSID { get; }
        IS57DSPM DSPM { get; }
    }
}
