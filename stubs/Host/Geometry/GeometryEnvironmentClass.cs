// Stand-in for the host's GeometryEnvironment coclass: angle constructions and segment densification.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    public class GeometryEnvironmentClass : IGeometryEnvironment, GeometryEnvironment, IConstructAngle, IGeometryBridge
    {
        public double ConstructThreePoint(IPoint from, IPoint through, IPoint toPoint)
        {
            // The angle at the through point from the first leg to the second, counterclockwise, in (-pi, pi].
            double a1 = Math.Atan2(from.Y - through.Y, from.X - through.X);
            double a2 = Math.Atan2(toPoint.Y - through.Y, toPoint.X - through.X);
            double a = a2 - a1;
            while (a > Math.PI)
                a -= 2 * Math.PI;
            while (a <= -Math.PI)
                a += 2 * Math.PI;
            return a;
        }

        public void Densify(ISegment inSegment, double maxDeviation, ref int pcOutSegments, ref ILine[] segments)
        {
            SegmentBase s = (SegmentBase)inSegment;
            List<PointClass> pts = new List<PointClass>();
            s.AppendDensified(pts, true, maxDeviation);
            int n = pts.Count - 1;
            if (segments == null || segments.Length < n)
                segments = new ILine[n];
            for (int i = 0; i < n; i++)
            {
                LineClass l = LineClass.Create(pts[i], pts[i + 1]);
                l.m_spatialReference = s.m_spatialReference;
                segments[i] = l;
            }
            pcOutSegments = n;
        }
    }
}
