// Stand-in for the host's AoInitialize coclass interface (system library): "new AoInitialize()" creates an AoInitializeClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComImport, Guid("E4A6C8B0-2F3D-4D19-8A6C-0B2D4F6A8C35"), CoClass(typeof(AoInitializeClass))]
    public interface AoInitialize : IAoInitialize
    {
    }
}
