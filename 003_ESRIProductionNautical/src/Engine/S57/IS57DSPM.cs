using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The data set parameter field (DSPM) of an S-57 file.
    /// </summary>
    [Guid("AA256610-1FA6-47BE-9AB5-655D1A882498")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IS57DSPM
    {
        /// <summary>The compilation scale of the data.</summary>
        int CSCL { get; }
    }
}
