// Stand-in for the host's RectangleElement coclass (carto): a polygon shape with its fill symbol; nothing is drawn.
using ESRI.ArcGIS.Display;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("34112EC1-2A62-4313-87CE-98FA89641F62")]
    public class RectangleElementClass : ElementBase, IFillShapeElement, IRectangleElement, RectangleElement
    {
        public RectangleElementClass() { Type = "Rectangle"; }
        public IFillSymbol Symbol { get; set; } = new SimpleFillSymbolClass();
        protected override double SymbolPoints { get { return Symbol == null || Symbol.Outline == null ? 0 : Symbol.Outline.Width; } }
        protected override void CloneParts() { Symbol = CloneOf(Symbol); }
    }
}
