// Stand-in for the host's EditSelectionCache coclass interface (editor): "new EditSelectionCache()" creates an EditSelectionCacheClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Editor
{
    [ComImport, Guid("94D07E87-F247-4888-971A-1C9FA9CE05ED"), CoClass(typeof(EditSelectionCacheClass))]
    public interface EditSelectionCache : IEditSelectionCache { }
}
