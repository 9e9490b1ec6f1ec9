// Stand-in for the host's Envelope coclass: an axis-aligned rectangle (with z and m ranges).
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    [System.Runtime.InteropServices.Guid("93C735B2-8496-40E4-B7EB-0E7D0E0DD579")]
    public class EnvelopeClass : GeometryBase, IEnvelope2, Envelope, IArea
    {
        internal double m_xmin = double.NaN;
        internal double m_ymin = double.NaN;
        internal double m_xmax = double.NaN;
        internal double m_ymax = double.NaN;
        internal double m_zmin = double.NaN;
        internal double m_zmax = double.NaN;
        internal double m_mmin = double.NaN;
        internal double m_mmax = double.NaN;

        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryEnvelope; }
        }

        public override esriGeometryDimension Dimension
        {
            get { return esriGeometryDimension.esriGeometry2Dimension; }
        }

        public override bool IsEmpty
        {
            get { return double.IsNaN(m_xmin) || double.IsNaN(m_ymin) || double.IsNaN(m_xmax) || double.IsNaN(m_ymax); }
        }

        public override void SetEmpty()
        {
            m_xmin = m_ymin = m_xmax = m_ymax = m_zmin = m_zmax = m_mmin = m_mmax = double.NaN;
        }

        internal override bool Bounds(out double xmin, out double ymin, out double xmax, out double ymax)
        {
            xmin = m_xmin;
            ymin = m_ymin;
            xmax = m_xmax;
            ymax = m_ymax;
            return !IsEmpty;
        }

        internal override void ZMBounds(out double zmin, out double zmax, out double mmin, out double mmax)
        {
            zmin = m_zmin;
            zmax = m_zmax;
            mmin = m_mmin;
            mmax = m_mmax;
        }

        internal override void Affine(double a, double b, double c, double d, double e, double f)
        {
            if (IsEmpty)
                return;
            MapPoints((x, y) => new[] { a * x + b * y + c, d * x + e * y + f });
        }

        internal override void MapPoints(Func<double, double, double[]> map)
        {
            if (IsEmpty)
                return;
            // The envelope of the mapped boundary (densified so that curved images are covered).
            double xmin = double.MaxValue, ymin = double.MaxValue, xmax = double.MinValue, ymax = double.MinValue;
            const int n = 16;
            for (int i = 0; i <= n; i++)
            {
                double t = (double)i / n;
                double[][] samples =
                {
                    map(m_xmin + t * (m_xmax - m_xmin), m_ymin), map(m_xmin + t * (m_xmax - m_xmin), m_ymax),
                    map(m_xmin, m_ymin + t * (m_ymax - m_ymin)), map(m_xmax, m_ymin + t * (m_ymax - m_ymin))
                };
                foreach (double[] s in samples)
                {
                    xmin = Math.Min(xmin, s[0]);
                    ymin = Math.Min(ymin, s[1]);
                    xmax = Math.Max(xmax, s[0]);
                    ymax = Math.Max(ymax, s[1]);
                }
            }
            m_xmin = xmin;
            m_ymin = ymin;
            m_xmax = xmax;
            m_ymax = ymax;
        }

        internal override GeometryBase CopyGeometry()
        {
            EnvelopeClass e = new EnvelopeClass();
            e.CopyFrom(this);
            return e;
        }

        internal void CopyFrom(EnvelopeClass e)
        {
            m_xmin = e.m_xmin;
            m_ymin = e.m_ymin;
            m_xmax = e.m_xmax;
            m_ymax = e.m_ymax;
            m_zmin = e.m_zmin;
            m_zmax = e.m_zmax;
            m_mmin = e.m_mmin;
            m_mmax = e.m_mmax;
            e.CopyBaseTo(this);
        }

        internal override void AssignFrom(GeometryBase source)
        {
            EnvelopeClass e = source as EnvelopeClass;
            if (e != null)
            {
                CopyFrom(e);
                return;
            }
            // Another geometry assigned to an envelope: its extent.
            source.QueryEnvelope(this);
        }

        internal override void CollectDensified(List<PointClass> points)
        {
            if (IsEmpty)
                return;
            points.Add(new PointClass(m_xmin, m_ymin));
            points.Add(new PointClass(m_xmin, m_ymax));
            points.Add(new PointClass(m_xmax, m_ymax));
            points.Add(new PointClass(m_xmax, m_ymin));
            points.Add(new PointClass(m_xmin, m_ymin));
        }

        internal override long CurveKey()
        {
            return ((m_xmin.GetHashCode() * 31L + m_ymin.GetHashCode()) * 31 + m_xmax.GetHashCode()) * 31 + m_ymax.GetHashCode();
        }

        internal override void ForEachVertex(Action<PointClass> action)
        {
        }

        public override bool IsSimple
        {
            get { return !IsEmpty; }
        }

        internal PolygonClass ToPolygon()
        {
            PolygonClass p = new PolygonClass();
            p.m_spatialReference = m_spatialReference;
            if (!IsEmpty)
                p.SetRectangle(this);
            return p;
        }

        private void Normalize()
        {
            if (m_xmin > m_xmax)
            {
                double t = m_xmin;
                m_xmin = m_xmax;
                m_xmax = t;
            }
            if (m_ymin > m_ymax)
            {
                double t = m_ymin;
                m_ymin = m_ymax;
                m_ymax = t;
            }
        }

        // ---- IEnvelope ----
        public double Width
        {
            get { return IsEmpty ? 0 : m_xmax - m_xmin; }
            set
            {
                double c = (m_xmin + m_xmax) / 2.0;
                if (double.IsNaN(c))
                    c = 0;
                m_xmin = c - value / 2.0;
                m_xmax = c + value / 2.0;
            }
        }

        public double Height
        {
            get { return IsEmpty ? 0 : m_ymax - m_ymin; }
            set
            {
                double c = (m_ymin + m_ymax) / 2.0;
                if (double.IsNaN(c))
                    c = 0;
                m_ymin = c - value / 2.0;
                m_ymax = c + value / 2.0;
            }
        }

        private IPoint Corner(double x, double y)
        {
            PointClass p = new PointClass(x, y);
            p.m_spatialReference = m_spatialReference;
            return p;
        }

        public IPoint LowerLeft
        {
            get { return Corner(m_xmin, m_ymin); }
            set { MoveCorner(value, true, true); }
        }

        public IPoint UpperLeft
        {
            get { return Corner(m_xmin, m_ymax); }
            set { MoveCorner(value, true, false); }
        }

        public IPoint UpperRight
        {
            get { return Corner(m_xmax, m_ymax); }
            set { MoveCorner(value, false, false); }
        }

        public IPoint LowerRight
        {
            get { return Corner(m_xmax, m_ymin); }
            set { MoveCorner(value, false, true); }
        }

        // Setting a corner moves the envelope, keeping its size.
        private void MoveCorner(IPoint p, bool left, bool lower)
        {
            double w = Width, h = Height;
            double x0 = left ? p.X : p.X - w;
            double y0 = lower ? p.Y : p.Y - h;
            m_xmin = x0;
            m_xmax = x0 + w;
            m_ymin = y0;
            m_ymax = y0 + h;
        }

        public double XMin
        {
            get { return m_xmin; }
            set { m_xmin = value; }
        }

        public double YMin
        {
            get { return m_ymin; }
            set { m_ymin = value; }
        }

        public double XMax
        {
            get { return m_xmax; }
            set { m_xmax = value; }
        }

        public double YMax
        {
            get { return m_ymax; }
            set { m_ymax = value; }
        }

        public void QueryCoords(out double XMin, out double YMin, out double XMax, out double YMax)
        {
            XMin = m_xmin;
            YMin = m_ymin;
            XMax = m_xmax;
            YMax = m_ymax;
        }

        public void PutCoords(double XMin, double YMin, double XMax, double YMax)
        {
            m_xmin = XMin;
            m_ymin = YMin;
            m_xmax = XMax;
            m_ymax = YMax;
            Normalize();
        }

        public void Union(IEnvelope inEnvelope)
        {
            EnvelopeClass e = inEnvelope as EnvelopeClass;
            if (e == null || e.IsEmpty)
                return;
            if (IsEmpty)
            {
                ISpatialReference sr = m_spatialReference;
                CopyFrom(e);
                if (sr != null)
                    m_spatialReference = sr;
                return;
            }
            m_xmin = Math.Min(m_xmin, e.m_xmin);
            m_ymin = Math.Min(m_ymin, e.m_ymin);
            m_xmax = Math.Max(m_xmax, e.m_xmax);
            m_ymax = Math.Max(m_ymax, e.m_ymax);
            m_zmin = MinNaN(m_zmin, e.m_zmin);
            m_zmax = MaxNaN(m_zmax, e.m_zmax);
            m_mmin = MinNaN(m_mmin, e.m_mmin);
            m_mmax = MaxNaN(m_mmax, e.m_mmax);
        }

        private static double MinNaN(double a, double b)
        {
            return double.IsNaN(a) ? b : double.IsNaN(b) ? a : Math.Min(a, b);
        }

        private static double MaxNaN(double a, double b)
        {
            return double.IsNaN(a) ? b : double.IsNaN(b) ? a : Math.Max(a, b);
        }

        public void Intersect(IEnvelope inEnvelope)
        {
            EnvelopeClass e = inEnvelope as EnvelopeClass;
            if (e == null || e.IsEmpty || IsEmpty)
            {
                SetEmpty();
                return;
            }
            double xmin = Math.Max(m_xmin, e.m_xmin), ymin = Math.Max(m_ymin, e.m_ymin);
            double xmax = Math.Min(m_xmax, e.m_xmax), ymax = Math.Min(m_ymax, e.m_ymax);
            if (xmin > xmax || ymin > ymax)
            {
                SetEmpty();
                return;
            }
            m_xmin = xmin;
            m_ymin = ymin;
            m_xmax = xmax;
            m_ymax = ymax;
        }

        public void Offset(double X, double Y)
        {
            m_xmin += X;
            m_xmax += X;
            m_ymin += Y;
            m_ymax += Y;
        }

        public void Expand(double dx, double dy, bool asRatio)
        {
            if (IsEmpty)
                return;
            if (asRatio)
            {
                double w = Width * dx, h = Height * dy;
                Width = w;
                Height = h;
            }
            else
            {
                m_xmin -= dx;
                m_xmax += dx;
                m_ymin -= dy;
                m_ymax += dy;
            }
        }

        public void CenterAt(IPoint p)
        {
            double w = Width, h = Height;
            m_xmin = p.X - w / 2.0;
            m_xmax = p.X + w / 2.0;
            m_ymin = p.Y - h / 2.0;
            m_ymax = p.Y + h / 2.0;
        }

        // ---- IArea ----
        public double Area
        {
            get { return IsEmpty ? 0 : Width * Height; }
        }

        public IPoint Centroid
        {
            get
            {
                PointClass p = new PointClass();
                QueryCentroid(p);
                return p;
            }
        }

        public void QueryCentroid(IPoint Center)
        {
            Center.PutCoords((m_xmin + m_xmax) / 2.0, (m_ymin + m_ymax) / 2.0);
            Center.SpatialReference = m_spatialReference;
        }

        public IPoint LabelPoint
        {
            get { return Centroid; }
        }

        public void QueryLabelPoint(IPoint LabelPoint)
        {
            QueryCentroid(LabelPoint);
        }
    }
}
