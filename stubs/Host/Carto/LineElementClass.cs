// Stand-in for the host's LineElement coclass (carto): a polyline with its line symbol; nothing is drawn.
using ESRI.ArcGIS.Display;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("B615EB20-13DB-41BE-8736-9D974344BC08")]
    public class LineElementClass : ElementBase, ILineElement
    {
        public LineElementClass() { Type = "Line"; }
        public ILineSymbol Symbol { get; set; } = new SimpleLineSymbolClass();
        protected override double SymbolPoints { get { return Symbol == null ? 0 : Symbol.Width; } }
        protected override void CloneParts() { Symbol = CloneOf(Symbol); }
    }
}
