// Stand-in for the host's LineTracker selection tracker (display): the tracked geometry, display and handles held; nothing is drawn.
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

namespace ESRI.ArcGIS.Display
{
    [System.Runtime.InteropServices.Guid("91F97F20-F492-443B-A7F5-757B81E4B43D")]
    public class LineTrackerClass : ISelectionTracker
    {
        public bool Locked { get; set; }
        public bool ShowHandles { get; set; }
        public IGeometry Geometry { get; set; }
        public IScreenDisplay Display { get; set; }
    }
}
