// Stand-in for the host's RepresentationRenderer coclass (carto): draws a layer's features by the rules of a
// representation class; nothing is drawn, no symbol stands for a feature.
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("5C9DC964-89DC-4049-A07B-9DAF8390F5EE")]
    public class RepresentationRendererClass : RendererBase, IRepresentationRenderer
    {
        public IRepresentationClass RepresentationClass { get; set; }

        public override ISymbol get_SymbolByFeature(IFeature Feature) { return null; }
        public override int LegendGroupCount { get { return 0; } }
        public override ILegendGroup get_LegendGroup(int Index) { return null; }
    }
}
