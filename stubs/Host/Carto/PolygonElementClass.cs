// Stand-in for the host's PolygonElement coclass (carto): a polygon shape with its fill symbol; nothing is drawn.
using ESRI.ArcGIS.Display;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("F226BE6F-D5A6-4EAF-A4DC-D3BE2511E09A")]
    public class PolygonElementClass : ElementBase, IFillShapeElement, IPolygonElement, PolygonElement
    {
        public PolygonElementClass() { Type = "Polygon"; }
        public IFillSymbol Symbol { get; set; } = new SimpleFillSymbolClass();
        protected override double SymbolPoints { get { return Symbol == null || Symbol.Outline == null ? 0 : Symbol.Outline.Width; } }
        protected override void CloneParts() { Symbol = CloneOf(Symbol); }
    }
}
