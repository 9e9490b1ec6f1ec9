// Stand-in for the host's RgbColor coclass interface (Display): "new RgbColor()" creates a RgbColorClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Display
{
    [ComImport, Guid("AE50480E-DEB7-4941-8FB4-4B7B033C5B88"), CoClass(typeof(RgbColorClass))]
    public interface RgbColor : IRgbColor { }
}
