// Stand-in for the vendor framework's StatusDialog coclass interface: creating it creates StatusDialogClass.
using System.Runtime.InteropServices;

namespace ESRI.Production.Engine
{
    [ComImport, Guid("AEFC7DDA-533F-4174-93B0-D2B9A41588AF"), CoClass(typeof(StatusDialogClass))]
    public interface StatusDialog : IStatusDialog
    {
    }
}
