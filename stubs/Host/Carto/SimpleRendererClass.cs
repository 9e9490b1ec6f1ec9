// Stand-in for the host's SimpleRenderer coclass (carto): one symbol for every feature.
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("76357B42-940B-424A-9EB6-8D336685F252")]
    public class SimpleRendererClass : RendererBase, ISimpleRenderer
    {
        public ISymbol Symbol { get; set; } = new SimpleFillSymbolClass();
        public string Label { get; set; } = "";
        public string Description { get; set; } = "";

        public override ISymbol get_SymbolByFeature(IFeature Feature) { return Symbol; }
        public override int LegendGroupCount { get { return 1; } }
        public override ILegendGroup get_LegendGroup(int Index)
        {
            LegendGroupClass g = new LegendGroupClass();
            g.AddClass(new LegendClassClass { Symbol = Symbol, Label = Label, Description = Description });
            return g;
        }
    }
}
