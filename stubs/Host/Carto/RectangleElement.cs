// Stand-in for the host's RectangleElement coclass interface (Carto): "new RectangleElement()" creates a RectangleElementClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Carto
{
    [ComImport, Guid("F09F0E99-4AED-45E2-BBBD-7C7B10BBDBA0"), CoClass(typeof(RectangleElementClass))]
    public interface RectangleElement : IElement, IFillShapeElement { }
}
