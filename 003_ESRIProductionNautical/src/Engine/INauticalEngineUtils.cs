using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Facts about nautical products: their solution, whether they are charts or S-57 products, their production database and settings.
    /// </summary>
    [Guid("4C561513-4B28-4661-B4A1-0568FFBABEC5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalEngineUtils
    {
        pltsSolution GetSolutionTypeFromPCatEntry(IPCatEntry ipPCatEntry);
        bool IsChartType(pltsSolution eSolution);
        bool IsS57Type(pltsSolution eSolution);
        bool IsBsbEnabled(IPCatEntry ipPCatEntry);
        IWorkspace GetCDRWorkspace(IPCatEntry ipPCatEntry);
        bool IsUCRRAvailable(IWorkspace ipWorkspace);
        pltsS57DatasetType CreationTypeToS57DatasetType(pltsNauticalCreationType eCreationType);
        Engine.IBandCollection LoadScaleBands();
        IFeatureClass GetAOIFeatureClassForPCatClass(IProductLibrary ipProductLibrary, IPCatClass ipPCatClass);
    }
}
