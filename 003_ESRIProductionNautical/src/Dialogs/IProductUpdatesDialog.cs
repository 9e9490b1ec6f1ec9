/*
 * COM interface of a dialog that is first given a replication history collection through
 * Initialize, then shown with DoModal2, which returns the chosen update type.
 */
using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// Asks which pending product updates to apply.
    /// </summary>
    [Guid("611BDF06-8D7C-40AE-8195-6FF3EB0A4089")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProductUpdatesDialog
    {
        pltsProductUpdateType DoModal2(int hWndParent);
        void Initialize(IPNReplicationHistoryCollection pPNReplicationHistoryCollection);
    }
}
