using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Loads the product configuration of a production database, or that of a solution.
    /// </summary>
    [Guid("8D557809-2703-486D-A07C-82D26D33C421")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProductConfigurationManager
    {
        IProductConfiguration LoadProductFromWorkspace(IWorkspace ipWorkspace);
        IProductConfiguration LoadProductFromPMPropertiesXml(pltsSolution eSolution);
    }
}
