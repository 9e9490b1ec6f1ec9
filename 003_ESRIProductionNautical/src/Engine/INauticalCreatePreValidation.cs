using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Checks made before the products and instances a wizard defines are created.
    /// </summary>
    [Guid("32A5F848-CA72-4715-8CD5-22D5C36FDDA8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalCreatePreValidation
    {
        void Initialize(IPropertyManager ipPropertyManager, IProductLibrary ipProductLibrary);
        bool DoesReplicaAlreadyExist(string sReplicaName, IWorkspace ipWorkspace);
    }
}
