// Stand-in for the host's MarkerElement coclass (carto): a point with its marker symbol; nothing is drawn.
using ESRI.ArcGIS.Display;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("BD50EB6C-4C6D-4E0F-A6C4-B59F9BB97D16")]
    public class MarkerElementClass : ElementBase, IMarkerElement
    {
        public MarkerElementClass() { Type = "Marker"; }
        public IMarkerSymbol Symbol { get; set; } = new SimpleMarkerSymbolClass();
        protected override double SymbolPoints { get { return Symbol == null ? 0 : Symbol.Size; } }
        protected override void CloneParts() { Symbol = CloneOf(Symbol); }
    }
}
