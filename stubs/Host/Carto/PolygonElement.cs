// Stand-in for the host's PolygonElement coclass interface (Carto): "new PolygonElement()" creates a PolygonElementClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Carto
{
    [ComImport, Guid("B0E6D7AD-EE29-4202-AF05-4DDACC88A127"), CoClass(typeof(PolygonElementClass))]
    public interface PolygonElement : IElement, IFillShapeElement { }
}
