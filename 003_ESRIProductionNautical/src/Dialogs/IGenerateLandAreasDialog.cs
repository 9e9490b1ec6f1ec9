using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// Collects the inputs of land area generation for a product configuration.
    /// </summary>
    [Guid("C76F71C2-DEF9-4683-AECD-9876122F48E1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGenerateLandAreasDialog
    {
        void Initialize(IProductConfiguration ipProductConfiguration);
    }
}
