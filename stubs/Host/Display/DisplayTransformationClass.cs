// Stand-in for the host's DisplayTransformation (display): converts between map coordinates (the visible
// bounds) and device pixels (the device frame, 96 dpi by default), and between points (1/72 inch on the
// device) and map units through the map's scale.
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
    [System.Runtime.InteropServices.Guid("4840C8F4-FD05-4F56-8CB7-90BB1EC01EF5")]
    public class DisplayTransformationClass : IDisplayTransformation, ITransformation
    {
        public ISpatialReference SpatialReference { get; set; }
        public double Resolution { get; set; } = 96;
        public double ReferenceScale { get; set; }
        /// <summary>
        /// Rotation is only held in this stub and no conversion below applies it, while the host
        /// turns the display through this angle.
        /// </summary>
        public double Rotation { get; set; }
        public esriUnits Units { get; set; } = esriUnits.esriMeters;


        private tagRECT m_frame = new tagRECT { left = 0, top = 0, right = 1024, bottom = 768 };
        private IEnvelope m_visible;
        private IEnvelope m_bounds;

        public IEnvelope VisibleBounds
        {
            get { if (m_visible == null) { m_visible = new EnvelopeClass(); m_visible.PutCoords(0, 0, FrameWidth, FrameHeight); } return m_visible; }
            set { m_visible = value == null ? null : (IEnvelope)((IClone)value).Clone(); }
        }

        public IEnvelope Bounds
        {
            get { return m_bounds ?? VisibleBounds; }
            set { m_bounds = value == null ? null : (IEnvelope)((IClone)value).Clone(); }
        }

        /// <summary>
        /// Here this is simply the visible bounds, while the host widens the fitted bounds to the
        /// device frame's aspect ratio, so the two can differ there when their shapes differ.
        /// </summary>
        public IEnvelope FittedBounds { get { return VisibleBounds; } }

        public tagRECT DeviceFrame { get { return m_frame; } }
        public void SetDeviceFrame(ref tagRECT deviceFrame) { m_frame = deviceFrame; }

        private double FrameWidth { get { return Math.Max(1, m_frame.right - m_frame.left); } }
        private double FrameHeight { get { return Math.Max(1, m_frame.bottom - m_frame.top); } }
        private double MapPerPixel { get { return VisibleBounds.Width / FrameWidth; } }

        public IPoint ToMapPoint(int X, int Y)
        {
            IEnvelope vb = VisibleBounds;
            IPoint p = new PointClass();
            p.PutCoords(vb.XMin + (X - m_frame.left) * vb.Width / FrameWidth, vb.YMax - (Y - m_frame.top) * vb.Height / FrameHeight);
            p.SpatialReference = SpatialReference;
            return p;
        }

        public void FromMapPoint(IPoint mapPoint, out int X, out int Y)
        {
            IEnvelope vb = VisibleBounds;
            X = m_frame.left + (int)Math.Round((mapPoint.X - vb.XMin) * FrameWidth / vb.Width);
            Y = m_frame.top + (int)Math.Round((vb.YMax - mapPoint.Y) * FrameHeight / vb.Height);
        }

        /// <summary>Map units covered by a distance in points on the device.</summary>
        public double FromPoints(double pointDistance) { return pointDistance / 72.0 * Resolution * MapPerPixel; }

        public double ToPoints(double mapDistance) { return mapDistance / MapPerPixel / Resolution * 72.0; }

        /// <summary>The map scale: the visible width on the ground over the device width on paper (both in meters).</summary>
        public double ScaleRatio
        {
            get { return VisibleBounds.Width * MetersPerUnit(Units) / (FrameWidth / Resolution * 0.0254); }
            set
            {
                if (value <= 0) return;
                IEnvelope vb = VisibleBounds;
                double w = value * (FrameWidth / Resolution * 0.0254) / MetersPerUnit(Units);
                double h = w * FrameHeight / FrameWidth;
                double cx = (vb.XMin + vb.XMax) / 2, cy = (vb.YMin + vb.YMax) / 2;
                vb.PutCoords(cx - w / 2, cy - h / 2, cx + w / 2, cy + h / 2);
            }
        }

        /// <summary>Map rectangle to device pixels; with esriTransformToMap (4) in the options, the other way.</summary>
        public void TransformRect(IEnvelope mapRect, ref tagRECT deviceRect, int options)
        {
            if ((options & (int)esriDisplayTransformationEnum.esriTransformToMap) != 0)
            {
                IPoint a = ToMapPoint(deviceRect.left, deviceRect.bottom), b = ToMapPoint(deviceRect.right, deviceRect.top);
                mapRect.PutCoords(a.X, a.Y, b.X, b.Y);
                return;
            }
            IPoint ll = new PointClass(), ur = new PointClass();
            ll.PutCoords(mapRect.XMin, mapRect.YMin); ur.PutCoords(mapRect.XMax, mapRect.YMax);
            int x1, y1, x2, y2;
            FromMapPoint(ll, out x1, out y1); FromMapPoint(ur, out x2, out y2);
            deviceRect.left = Math.Min(x1, x2); deviceRect.right = Math.Max(x1, x2);
            deviceRect.top = Math.Min(y1, y2); deviceRect.bottom = Math.Max(y1, y2);
        }

        /// <summary>One point (or size, with esriTransformSize) between device pixels and map units: to the map with
        /// esriTransformToMap, to the device otherwise.</summary>
        public void TransformCoords(ref WKSPoint mapPoints, ref tagPOINT devPoints, int numPoints, int options)
        {
            // Only the one point passed by reference is converted and numPoints is ignored,
            // whereas the host converts numPoints points in a row.
            bool size = (options & (int)esriDisplayTransformationEnum.esriTransformSize) != 0;
            if ((options & (int)esriDisplayTransformationEnum.esriTransformToMap) != 0)
            {
                if (size) { mapPoints.X = devPoints.x * MapPerPixel; mapPoints.Y = devPoints.y * MapPerPixel; return; }
                IPoint p = ToMapPoint(devPoints.x, devPoints.y);
                mapPoints.X = p.X; mapPoints.Y = p.Y;
                return;
            }
            if (size) { devPoints.x = (int)Math.Round(mapPoints.X / MapPerPixel); devPoints.y = (int)Math.Round(mapPoints.Y / MapPerPixel); return; }
            IPoint m = new PointClass();
            m.PutCoords(mapPoints.X, mapPoints.Y);
            int x, y;
            FromMapPoint(m, out x, out y);
            devPoints.x = x; devPoints.y = y;
        }

        public static double MetersPerUnit(esriUnits units)
        {
            switch (units)
            {
                case esriUnits.esriInches: return 0.0254;
                case esriUnits.esriPoints: return 0.0254 / 72;
                case esriUnits.esriFeet: return 0.3048;
                case esriUnits.esriYards: return 0.9144;
                case esriUnits.esriMiles: return 1609.344;
                case esriUnits.esriNauticalMiles: return 1852;
                case esriUnits.esriMillimeters: return 0.001;
                case esriUnits.esriCentimeters: return 0.01;
                case esriUnits.esriKilometers: return 1000;
                case esriUnits.esriDecimalDegrees: return 111319.49079327357;
                case esriUnits.esriDecimeters: return 0.1;
                default: return 1;
            }
        }
    }
}
