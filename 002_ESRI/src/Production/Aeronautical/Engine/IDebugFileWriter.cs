using ESRI.Production.Engine;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Something that writes to a debug log.
    /// </summary>
    [ComVisible(true)]
    [Guid("3B0607E4-FD09-4D28-A4A3-89DEFD34BA96")]
    public interface IDebugFileWriter
    {
        ITraceDebugger Debugger { get; set; }
    }
}
