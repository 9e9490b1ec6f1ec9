// Stand-in for the host's ScreenDisplay (display): a display with its transformation; nothing is drawn.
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
    [System.Runtime.InteropServices.Guid("65DD375E-B3F2-4028-860D-37B42BB0BE55")]
    public class ScreenDisplayClass : IScreenDisplay2, IScreenDisplay, IDisplay, ScreenDisplay
    {
        public object Filter { get; set; }


        private readonly DisplayTransformationClass m_transformation = new DisplayTransformationClass();

        /// <summary>The points (map units) of the drag a user makes on this display, given by the host example;
        /// rubber-band trackers read them.</summary>
        public List<IPoint> TrackPoints { get; } = new List<IPoint>();
        public IDisplayTransformation DisplayTransformation { get { return m_transformation; } }
        public int hDC { get { return 0; } }
        public int hWnd { get { return 0; } }
        public int WindowDC { get { return 0; } }
        public bool ScaleContents { get { return false; } }

        // Nothing is drawn: drawing calls keep the symbol and do nothing more.
        private ISymbol m_symbol;
        public void StartDrawing(int hDC, short cacheID) { }
        public void FinishDrawing() { }
        public void SetSymbol(ISymbol sym) { m_symbol = sym; }
        public void DrawPoint(IGeometry Point) { }
        public void DrawMultipoint(IGeometry Multipoint) { }
        public void DrawPolyline(IGeometry Polyline) { }
        public void DrawPolygon(IGeometry Polygon) { }
        public void DrawRectangle(IEnvelope rectangle) { }
        public void DrawText(IGeometry Shape, string Text) { }
        public void Invalidate(IEnvelope rect, bool erase, short cacheIndex) { }
        public void UpdateWindow() { }
        public void Validate(short cacheIndex) { }
        public void RotateStart(double angle, IPoint centerPt) { m_transformation.Rotation = angle; }
    }
}
