// Stand-in for the host's NewBezierCurveFeedback coclass (display): collects the points a user gives and
// returns the polyline through them when stopped; nothing is drawn.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Display
{
    [System.Runtime.InteropServices.Guid("E6D82E26-F880-44DA-96A9-BB48E8FDA2D4")]
    public class NewBezierCurveFeedbackClass : INewBezierCurveFeedback
    {
        private readonly List<IPoint> m_points = new List<IPoint>();

        public IScreenDisplay Display { get; set; }
        public void Start(IPoint point) { m_points.Clear(); m_points.Add(point); }
        public void MoveTo(IPoint point) { }
        public void AddPoint(IPoint point) { m_points.Add(point); }

        public IPolyline Stop()
        {
            IPolyline line = new PolylineClass();
            IPointCollection pc = (IPointCollection)line;
            object missing = Type.Missing;
            foreach (IPoint p in m_points) pc.AddPoint(p, ref missing, ref missing);
            if (m_points.Count > 0) line.SpatialReference = m_points[0].SpatialReference;
            m_points.Clear();
            return line;
        }
    }
}
