// Stand-in for the host's SelectionEnvironment coclass (carto): how interactive selections combine and search.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("57937EAB-5000-44E7-957C-E40CBD7E86C4")]
    public class SelectionEnvironmentClass : ISelectionEnvironment
    {
        public esriSelectionResultEnum CombinationMethod { get; set; } = esriSelectionResultEnum.esriSelectionResultNew;
        public int SearchTolerance { get; set; } = 3;
        public esriSpatialRelEnum AreaSelectionMethod { get; set; } = esriSpatialRelEnum.esriSpatialRelIntersects;
        public esriSpatialRelEnum LinearSelectionMethod { get; set; } = esriSpatialRelEnum.esriSpatialRelIntersects;
        public esriSpatialRelEnum PointSelectionMethod { get; set; } = esriSpatialRelEnum.esriSpatialRelIntersects;
    }
}
