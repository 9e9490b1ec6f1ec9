// Stand-in for the host's CircleElement coclass (carto): a polygon shape with its fill symbol; nothing is drawn.
using ESRI.ArcGIS.Display;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("7E45DB6A-D4D9-4534-9112-4B417FD8169A")]
    public class CircleElementClass : ElementBase, IFillShapeElement, ICircleElement
    {
        public CircleElementClass() { Type = "Circle"; }
        public IFillSymbol Symbol { get; set; } = new SimpleFillSymbolClass();
        protected override double SymbolPoints { get { return Symbol == null || Symbol.Outline == null ? 0 : Symbol.Outline.Width; } }
        protected override void CloneParts() { Symbol = CloneOf(Symbol); }
    }
}
