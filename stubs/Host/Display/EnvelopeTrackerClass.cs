// Stand-in for the host's EnvelopeTracker selection tracker (display): the tracked geometry, display and handles held; nothing is drawn.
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
    [System.Runtime.InteropServices.Guid("F0DFF8B7-A6E5-4029-9499-07C1FEB07A46")]
    public class EnvelopeTrackerClass : ISelectionTracker
    {
        public bool Locked { get; set; }
        public bool ShowHandles { get; set; }
        public IGeometry Geometry { get; set; }
        public IScreenDisplay Display { get; set; }
    }
}
