/*
 * Declares shared aeronautical properties: a settable log directory and production workspace, plus
 * read-only version info, the master-carto feature class pair manager and the carto exception
 * manager.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("2AA1A289-F83D-4560-A448-862D0E7E443A")]
    public interface IAeronauticalProperties
    {
        string LogFileDirectory { get; set; }
        IWorkspace AeronauticalProductionWorkspace { get; set; }
        IAeroPDVersionInfo AeroPDVersionInfo { get; }
        IMasterCartoFCPairManager MasterCartoFCPairManager { get;}
        ICartoExceptionManager CartoExceptionManager { get; }
    }
}
