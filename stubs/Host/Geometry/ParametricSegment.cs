// Stand-in helper for the host's elliptic arcs and bezier curves: a segment given by a curve function of a
// parameter, measured along by a table of its arc length.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    public abstract class ParametricSegment : SegmentBase
    {
        private const int Samples = 256;

        /// <summary>The curve at a parameter from 0 (from point) to 1 (to point).</summary>
        internal abstract void Eval(double t, out double x, out double y);

        private double[] LengthTable()
        {
            double[] acc = new double[Samples + 1];
            double px, py;
            Eval(0, out px, out py);
            for (int i = 1; i <= Samples; i++)
            {
                double x, y;
                Eval((double)i / Samples, out x, out y);
                acc[i] = acc[i - 1] + Math.Sqrt(Sq(x - px) + Sq(y - py));
                px = x;
                py = y;
            }
            return acc;
        }

        internal double ParamAt(double distance)
        {
            double[] acc = LengthTable();
            if (distance <= 0)
                return 0;
            if (distance >= acc[Samples])
                return 1;
            int i = Array.BinarySearch(acc, distance);
            if (i >= 0)
                return (double)i / Samples;
            i = ~i;
            double f = (distance - acc[i - 1]) / (acc[i] - acc[i - 1]);
            return (i - 1 + f) / Samples;
        }

        internal override double SegLength
        {
            get { return LengthTable()[Samples]; }
        }

        internal override void PointAt(double distance, out double x, out double y)
        {
            double len = SegLength;
            if (distance <= 0)
            {
                x = m_from.m_x;
                y = m_from.m_y;
                return;
            }
            if (distance >= len)
            {
                x = m_to.m_x;
                y = m_to.m_y;
                return;
            }
            Eval(ParamAt(distance), out x, out y);
        }

        internal override void TangentAt(double distance, out double ux, out double uy)
        {
            double t = ParamAt(distance);
            double h = 1e-6;
            double ax, ay, bx, by;
            Eval(Math.Max(0, t - h), out ax, out ay);
            Eval(Math.Min(1, t + h), out bx, out by);
            double l = Math.Sqrt(Sq(bx - ax) + Sq(by - ay));
            ux = l > 0 ? (bx - ax) / l : 1;
            uy = l > 0 ? (by - ay) / l : 0;
        }

        internal override void InteriorPoints(List<double[]> points, double maxDeviation)
        {
            int n = 360;
            if (maxDeviation > 0)
            {
                // Enough pieces for the deviation asked (sagitta of a piece of the curve).
                double len = SegLength;
                n = Math.Max(4, Math.Min(4000, (int)Math.Ceiling(len / Math.Sqrt(8 * maxDeviation * Math.Max(len / 4, maxDeviation)))));
            }
            for (int i = 1; i < n; i++)
            {
                double x, y;
                Eval((double)i / n, out x, out y);
                points.Add(new[] { x, y });
            }
        }
    }
}
