// Stand-in for the host's ColorPalette coclass (framework): holds its colour set; the palette menu is not shown
// (no one is there to pick), so tracking ends with no colour chosen.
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

namespace ESRI.ArcGIS.Framework
{
    [System.Runtime.InteropServices.Guid("199CB86B-6251-4CAF-93A8-3116E981D54F")]
    public class ColorPaletteClass : IColorPalette
    {

        public ISet ColorSet { get; set; }
        public IColor Color { get; private set; }
        public bool TrackPopupMenu(ref tagRECT rect, IColor currentColor, bool alignRight, int hWnd) { Color = currentColor; return false; }
    }
}
