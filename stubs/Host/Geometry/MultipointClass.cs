// Stand-in for the host's Multipoint coclass: a set of points.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    public class MultipointClass : GeometryBase, IMultipoint, Multipoint, IPointCollection4, IGeometryCollection
    {
        internal List<PointClass> m_points = new List<PointClass>();

        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryMultipoint; }
        }

        public override esriGeometryDimension Dimension
        {
            get { return esriGeometryDimension.esriGeometry0Dimension; }
        }

        public override bool IsEmpty
        {
            get { return m_points.Count == 0; }
        }

        public override void SetEmpty()
        {
            m_points.Clear();
        }

        internal override bool Bounds(out double xmin, out double ymin, out double xmax, out double ymax)
        {
            xmin = ymin = double.MaxValue;
            xmax = ymax = double.MinValue;
            foreach (PointClass p in m_points)
            {
                xmin = Math.Min(xmin, p.m_x);
                ymin = Math.Min(ymin, p.m_y);
                xmax = Math.Max(xmax, p.m_x);
                ymax = Math.Max(ymax, p.m_y);
            }
            if (m_points.Count == 0)
                xmin = ymin = xmax = ymax = double.NaN;
            return m_points.Count > 0;
        }

        internal override void Affine(double a, double b, double c, double d, double e, double f)
        {
            foreach (PointClass p in m_points)
                p.Affine(a, b, c, d, e, f);
        }

        internal override void MapPoints(Func<double, double, double[]> map)
        {
            foreach (PointClass p in m_points)
                p.MapPoints(map);
        }

        internal override GeometryBase CopyGeometry()
        {
            MultipointClass m = new MultipointClass();
            foreach (PointClass p in m_points)
                m.m_points.Add(p.Copy());
            CopyBaseTo(m);
            return m;
        }

        internal override void AssignFrom(GeometryBase source)
        {
            m_points.Clear();
            List<PointClass> pts = new List<PointClass>();
            if (source is MultipointClass)
                pts = ((MultipointClass)source).m_points;
            else if (source is PointClass)
                pts.Add((PointClass)source);
            else
                source.ForEachVertex(p => pts.Add(p));
            foreach (PointClass p in pts)
                m_points.Add(p.Copy());
            source.CopyBaseTo(this);
        }

        internal override void CollectDensified(List<PointClass> points)
        {
            points.AddRange(m_points);
        }

        internal override void ForEachVertex(Action<PointClass> action)
        {
            foreach (PointClass p in m_points)
                action(p);
        }

        public override void Simplify()
        {
            // Duplicate points go.
            List<PointClass> l = new List<PointClass>();
            foreach (PointClass p in m_points)
                if (!l.Exists(q => q.SameXY(p)))
                    l.Add(p);
            m_points = l;
            m_knownSimple = true;
        }

        public override IGeometry Boundary
        {
            get
            {
                MultipointClass m = new MultipointClass();
                m.m_spatialReference = m_spatialReference;
                return m;
            }
        }

        internal PointClass Adopt(IPoint p)
        {
            return PartBase.PointOf(p);
        }

        // ---- IPointCollection ----
        public int PointCount
        {
            get { return m_points.Count; }
        }

        public IPoint get_Point(int i)
        {
            PointClass p = m_points[i].Copy();
            p.m_spatialReference = m_spatialReference;
            return p;
        }

        public void QueryPoint(int Index, IPoint outPoint)
        {
            ((PointClass)outPoint).SetFrom(m_points[Index]);
            outPoint.SpatialReference = m_spatialReference;
        }

        public void AddPoint(IPoint inPoint, ref object before, ref object after)
        {
            int at = PartBase.Index(before, -1);
            if (at < 0)
            {
                int a = PartBase.Index(after, -1);
                at = a < 0 ? m_points.Count : a + 1;
            }
            m_points.Insert(Math.Min(at, m_points.Count), Adopt(inPoint));
            Touch();
        }

        /// <summary>
        /// Count is ignored and only the one point passed is added, at the end, unlike the host,
        /// where AddPoints reads Count points from the array that starts at newPoints.
        /// </summary>
        public void AddPoints(int Count, ref IPoint newPoints)
        {
            m_points.Add(Adopt(newPoints));
            Touch();
        }

        public void RemovePoints(int Index, int Count)
        {
            m_points.RemoveRange(Index, Math.Min(Count, m_points.Count - Index));
            Touch();
        }

        public void AddPointCollection(IPointCollection newPoints)
        {
            m_points.AddRange(PartBase.PointsOf(newPoints));
            Touch();
        }

        // ---- IGeometryCollection (the points as geometries) ----
        public int GeometryCount
        {
            get { return m_points.Count; }
        }

        public IGeometry get_Geometry(int Index)
        {
            m_points[Index].m_spatialReference = m_spatialReference;
            return m_points[Index];
        }

        public void AddGeometry(IGeometry inGeometry, ref object before, ref object after)
        {
            AddPoint((IPoint)inGeometry, ref before, ref after);
        }

        /// <summary>
        /// Count is ignored here too: only the one geometry passed is added, at the end, unlike the
        /// host, where AddGeometries reads Count geometries from the array that starts at
        /// newGeometries.
        /// </summary>
        public void AddGeometries(int Count, ref IGeometry newGeometries)
        {
            object missing = null;
            AddGeometry(newGeometries, ref missing, ref missing);
        }

        public IEnumVertex EnumVertices
        {
            get
            {
                List<List<PointClass>> parts = new List<List<PointClass>>();
                foreach (PointClass p in m_points)
                    parts.Add(new List<PointClass> { p });
                return new VertexEnumerator(parts, m_spatialReference);
            }
        }

        public void AddGeometryCollection(IGeometryCollection newGeometries)
        {
            for (int i = 0; i < newGeometries.GeometryCount; i++)
                m_points.Add(Adopt((IPoint)newGeometries.get_Geometry(i)));
            Touch();
        }

        public void RemoveGeometries(int Index, int Count)
        {
            RemovePoints(Index, Count);
        }
    }
}
