// Stand-in for the host's Point coclass: x, y and (where aware) z, m and point id, with the point constructions.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    [System.Runtime.InteropServices.Guid("04C6F9ED-8075-4912-92BF-92BADCDF7D49")]
    public class PointClass : GeometryBase, IPoint, Point, IConstructPoint2
    {
        internal double m_x = double.NaN;
        internal double m_y = double.NaN;
        internal double m_z = double.NaN;
        internal double m_m = double.NaN;
        internal int m_id;

        public PointClass()
        {
        }

        internal PointClass(double x, double y)
        {
            m_x = x;
            m_y = y;
        }

        internal PointClass(double x, double y, double z, double m, int id)
        {
            m_x = x;
            m_y = y;
            m_z = z;
            m_m = m;
            m_id = id;
        }

        /// <summary>A detached copy of the coordinates (no spatial reference).</summary>
        internal PointClass Copy()
        {
            return new PointClass(m_x, m_y, m_z, m_m, m_id);
        }

        internal void SetFrom(IPoint p)
        {
            PointClass pc = p as PointClass;
            if (pc != null)
            {
                m_x = pc.m_x;
                m_y = pc.m_y;
                m_z = pc.m_z;
                m_m = pc.m_m;
                m_id = pc.m_id;
            }
            else
            {
                m_x = p.X;
                m_y = p.Y;
                m_z = p.Z;
                m_m = p.M;
                m_id = p.ID;
            }
        }

        internal bool SameXY(PointClass other)
        {
            return m_x == other.m_x && m_y == other.m_y;
        }

        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryPoint; }
        }

        public override esriGeometryDimension Dimension
        {
            get { return esriGeometryDimension.esriGeometry0Dimension; }
        }

        public override bool IsEmpty
        {
            get { return double.IsNaN(m_x) || double.IsNaN(m_y); }
        }

        public override void SetEmpty()
        {
            m_x = m_y = m_z = m_m = double.NaN;
            m_id = 0;
        }

        internal override bool Bounds(out double xmin, out double ymin, out double xmax, out double ymax)
        {
            xmin = xmax = m_x;
            ymin = ymax = m_y;
            return !IsEmpty;
        }

        internal override void ZMBounds(out double zmin, out double zmax, out double mmin, out double mmax)
        {
            zmin = zmax = m_z;
            mmin = mmax = m_m;
        }

        internal override void Affine(double a, double b, double c, double d, double e, double f)
        {
            double x = m_x, y = m_y;
            m_x = a * x + b * y + c;
            m_y = d * x + e * y + f;
        }

        internal override void MapPoints(Func<double, double, double[]> map)
        {
            if (IsEmpty)
                return;
            double[] r = map(m_x, m_y);
            m_x = r[0];
            m_y = r[1];
        }

        internal override GeometryBase CopyGeometry()
        {
            PointClass p = Copy();
            CopyBaseTo(p);
            return p;
        }

        internal override void AssignFrom(GeometryBase source)
        {
            PointClass p = source as PointClass;
            if (p == null)
                throw new ArgumentException("Assign needs a point.");
            SetFrom(p);
            p.CopyBaseTo(this);
        }

        internal override void CollectDensified(List<PointClass> points)
        {
            if (!IsEmpty)
                points.Add(this);
        }

        internal override void ForEachVertex(Action<PointClass> action)
        {
            action(this);
        }

        public override bool IsSimple
        {
            get { return true; }
        }

        // ---- IPoint ----
        public void QueryCoords(out double X, out double Y)
        {
            X = m_x;
            Y = m_y;
        }

        public void PutCoords(double X, double Y)
        {
            m_x = X;
            m_y = Y;
        }

        public double X
        {
            get { return m_x; }
            set { m_x = value; }
        }

        public double Y
        {
            get { return m_y; }
            set { m_y = value; }
        }

        public double Z
        {
            get { return m_z; }
            set { m_z = value; }
        }

        public double M
        {
            get { return m_m; }
            set { m_m = value; }
        }

        public int ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public int Compare(IPoint otherPoint)
        {
            // Orders by x, then y (the host compares the snapped coordinates).
            int c = m_x.CompareTo(otherPoint.X);
            if (c == 0)
                c = m_y.CompareTo(otherPoint.Y);
            return Math.Sign(c);
        }

        // ---- IConstructPoint ----
        public void ConstructAlong(ICurve curve, esriSegmentExtension extension, double distance, bool asRatio)
        {
            curve.QueryPoint(extension, distance, asRatio, this);
        }

        public void ConstructOffset(ICurve curve, esriSegmentExtension extension, double distance, bool asRatio, double Offset)
        {
            PointClass along = new PointClass();
            curve.QueryPoint(extension, distance, asRatio, along);
            LineClass tangent = new LineClass();
            curve.QueryTangent(extension, distance, asRatio, 1.0, tangent);
            double ux = tangent.m_to.m_x - tangent.m_from.m_x, uy = tangent.m_to.m_y - tangent.m_from.m_y;
            double len = Math.Sqrt(ux * ux + uy * uy);
            if (len > 0)
            {
                ux /= len;
                uy /= len;
            }
            // A positive offset lies to the right of the curve.
            m_x = along.m_x + uy * Offset;
            m_y = along.m_y - ux * Offset;
            m_z = along.m_z;
            m_m = along.m_m;
            m_spatialReference = curve.SpatialReference;
        }

        public void ConstructAngleDistance(IPoint p, double inAngle, double distance)
        {
            m_x = p.X + distance * Math.Cos(inAngle);
            m_y = p.Y + distance * Math.Sin(inAngle);
            m_spatialReference = p.SpatialReference;
        }

        public void ConstructAngleBisector(IPoint from, IPoint through, IPoint toPoint, double distance, bool inLeftSide)
        {
            double a1 = Math.Atan2(from.Y - through.Y, from.X - through.X);
            double a2 = Math.Atan2(toPoint.Y - through.Y, toPoint.X - through.X);
            double bis = (a1 + a2) / 2.0;
            // The bisector on the left side of the path from -> through -> to.
            double cx = Math.Cos(bis), cy = Math.Sin(bis);
            double tx = through.X - from.X, ty = through.Y - from.Y;
            bool left = tx * cy - ty * cx > 0;
            if (left != inLeftSide)
            {
                cx = -cx;
                cy = -cy;
            }
            m_x = through.X + cx * distance;
            m_y = through.Y + cy * distance;
            m_spatialReference = through.SpatialReference;
        }

        public void ConstructPerpendicular(ICurve Base, esriSegmentExtension extension, IPoint p, double distance, bool bUseConstructionPointAsFrom)
        {
            PointClass on = new PointClass();
            double along = 0, from = 0;
            bool right = false;
            Base.QueryPointAndDistance(extension, p, false, on, ref along, ref from, ref right);
            LineClass tangent = new LineClass();
            Base.QueryTangent(extension, along, false, 1.0, tangent);
            double ux = tangent.m_to.m_x - tangent.m_from.m_x, uy = tangent.m_to.m_y - tangent.m_from.m_y;
            double len = Math.Sqrt(ux * ux + uy * uy);
            if (len > 0)
            {
                ux /= len;
                uy /= len;
            }
            // The normal toward p (left normal when p lies on the curve).
            double nx = -uy, ny = ux;
            if (from > 0 && right)
            {
                nx = -nx;
                ny = -ny;
            }
            double bx = bUseConstructionPointAsFrom ? p.X : on.m_x;
            double by = bUseConstructionPointAsFrom ? p.Y : on.m_y;
            m_x = bx + nx * distance;
            m_y = by + ny * distance;
            m_spatialReference = Base.SpatialReference;
        }

        public void ConstructDeflectionIntersection(ILine BaseLine, double startAngle, double endAngle, bool OnRightSide)
        {
            double ax = BaseLine.FromPoint.X, ay = BaseLine.FromPoint.Y;
            double bx = BaseLine.ToPoint.X, by = BaseLine.ToPoint.Y;
            double baseAngle = Math.Atan2(by - ay, bx - ax);
            double sign = OnRightSide ? -1.0 : 1.0;
            double a1 = baseAngle + sign * startAngle;
            double a2 = baseAngle + Math.PI - sign * endAngle;
            double d1x = Math.Cos(a1), d1y = Math.Sin(a1), d2x = Math.Cos(a2), d2y = Math.Sin(a2);
            double den = d1x * d2y - d1y * d2x;
            if (Math.Abs(den) < 1e-15)
            {
                SetEmpty();
                return;
            }
            double t = ((bx - ax) * d2y - (by - ay) * d2x) / den;
            m_x = ax + t * d1x;
            m_y = ay + t * d1y;
            m_spatialReference = BaseLine.SpatialReference;
        }
    }
}
