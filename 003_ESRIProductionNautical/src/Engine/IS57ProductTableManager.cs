using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The product table (PLTS_PRODUCT) of a nautical production database: its name and the product type (PRSP) it records.
    /// </summary>
    [Guid("23001D8C-BE47-4D36-8DC5-7A3DBF1B1DDC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IS57ProductTableManager
    {
        string ProductTableName { get; }
        void Initialize(IWorkspace ipWorkspace);
        bool IsProductTablePresent();
        int GetNauticalProductType();
    }
}
