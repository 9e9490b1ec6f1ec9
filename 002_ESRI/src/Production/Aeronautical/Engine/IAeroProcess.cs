using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// A batch aeronautical process run on the selected charts: the runner calls Init with the
    /// charts, then Validate, and Execute when validation passes.
    /// </summary>
    [ComVisible(true)]
    [Guid("65F1C12E-51F5-4DEE-8726-58CB33442B73")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAeroProcess
    {
        /// <summary>
        /// Gets the name of the process.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the description of the process.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Hands the process the charts to work on, the parent window and the cancel tracker.
        /// </summary>
        void Init(IPCatInstanceList pPCatInstanceList, int lHWnd, ITrackCancel pTrackCancel);

        /// <summary>
        /// Checks that the process can run on what Init handed it.
        /// </summary>
        aeroProcessValidateResult Validate();

        /// <summary>
        /// Runs the process.
        /// </summary>
        aeroProcessExecuteResult Execute();
    }
}
