// Stand-in for the host's MapFrame coclass (carto): the page-layout element that shows a map; its geometry
// is the frame's rectangle on the page. Surround frames (scale bars...) are made for its map by CLSID/ProgID.
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("C1EB3C02-E928-4196-AB60-CCE101D1938C")]
    public class MapFrameClass : ElementBase, IMapFrame, IFrameElement
    {
        public MapFrameClass() { Type = "Data Frame"; }

        public IMap Map { get; set; }
        public object Object { get { return Map; } }

        /// <summary>A data frame's name is its map's name: naming the frame names the map.</summary>
        public new string Name
        {
            get { return base.Name; }
            set { base.Name = value; if (Map != null) Map.Name = value; }
        }
        public IBorder Border { get; set; }
        public IBackground Background { get; set; }
        public bool DraftMode { get; set; }

        public IMapSurroundFrame CreateSurroundFrame(UID CLSID, object optionalStyle)
        {
            IMapSurround surround = optionalStyle as IMapSurround ?? (IMapSurround)ComponentRegistry.CreateInstance(System.Convert.ToString(CLSID.Value));
            surround.Map = Map;
            return new MapSurroundFrameClass { MapFrame = this, MapSurround = surround };
        }
    }
}
