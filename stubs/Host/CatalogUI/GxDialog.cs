// Stand-in for the host's GxDialog coclass interface (catalog UI): "new GxDialog()" creates a GxDialogClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.CatalogUI
{
    [ComImport, Guid("8D0F2A4C-6E7A-4C9B-A1DF-0F2A4C6E8B79"), CoClass(typeof(GxDialogClass))]
    public interface GxDialog : IGxDialog
    {
    }
}
