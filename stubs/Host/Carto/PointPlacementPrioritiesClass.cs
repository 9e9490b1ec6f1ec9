// Stand-in for the host's PointPlacementPriorities coclass (carto): the eight placement priorities around a point held.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Editor;
using stdole;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("49EA1586-0444-4E4D-BF2A-5CCF815712F7")]
    public class PointPlacementPrioritiesClass : IPointPlacementPriorities
    {
        public int AboveLeft { get; set; }
        public int BelowCenter { get; set; }
        public int BelowLeft { get; set; }
        public int BelowRight { get; set; }
        public int CenterLeft { get; set; }
        public int CenterRight { get; set; }
        public int AboveRight { get; set; }
        public int AboveCenter { get; set; }
    }
}
