// Stand-in for the host's MapSurroundFrame coclass (carto): the page-layout element that holds a map
// surround (scale bar, north arrow...) of a map frame.
using ESRI.ArcGIS.Display;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("25EFC6BC-691C-4B8A-8AB3-AC01EEE343F8")]
    public class MapSurroundFrameClass : ElementBase, IMapSurroundFrame, IFrameElement
    {
        public MapSurroundFrameClass() { Type = "Map Surround Frame"; }

        public IMapFrame MapFrame { get; set; }
        public IMapSurround MapSurround { get; set; }
        public object Object { get { return MapSurround; } }
        public IBorder Border { get; set; }
        public IBackground Background { get; set; }
        public bool DraftMode { get; set; }
    }
}
