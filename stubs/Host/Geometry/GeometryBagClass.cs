// Stand-in for the host's GeometryBag coclass: an ordered collection of any geometries, also enumerable.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    public class GeometryBagClass : GeometryBase, IGeometryBag, GeometryBag, IGeometryCollection, IEnumGeometry
    {
        internal List<GeometryBase> m_items = new List<GeometryBase>();
        private int m_cursor;

        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryBag; }
        }

        public override esriGeometryDimension Dimension
        {
            get
            {
                esriGeometryDimension d = esriGeometryDimension.esriGeometryNoDimension;
                foreach (GeometryBase g in m_items)
                    if ((int)g.Dimension > (int)d)
                        d = g.Dimension;
                return d;
            }
        }

        public override ISpatialReference SpatialReference
        {
            get { return m_spatialReference; }
            set
            {
                m_spatialReference = value;
                foreach (GeometryBase g in m_items)
                    g.SpatialReference = value;
            }
        }

        public override bool IsEmpty
        {
            get
            {
                foreach (GeometryBase g in m_items)
                    if (!g.IsEmpty)
                        return false;
                return true;
            }
        }

        public override void SetEmpty()
        {
            m_items.Clear();
        }

        internal override bool Bounds(out double xmin, out double ymin, out double xmax, out double ymax)
        {
            xmin = ymin = double.MaxValue;
            xmax = ymax = double.MinValue;
            bool any = false;
            foreach (GeometryBase g in m_items)
            {
                double a, b, c, d;
                if (!g.Bounds(out a, out b, out c, out d))
                    continue;
                any = true;
                xmin = Math.Min(xmin, a);
                ymin = Math.Min(ymin, b);
                xmax = Math.Max(xmax, c);
                ymax = Math.Max(ymax, d);
            }
            if (!any)
                xmin = ymin = xmax = ymax = double.NaN;
            return any;
        }

        internal override void Affine(double a, double b, double c, double d, double e, double f)
        {
            foreach (GeometryBase g in m_items)
                g.Affine(a, b, c, d, e, f);
        }

        internal override void MapPoints(Func<double, double, double[]> map)
        {
            foreach (GeometryBase g in m_items)
                g.MapPoints(map);
        }

        public override void Project(ISpatialReference newReferenceSystem)
        {
            foreach (GeometryBase g in m_items)
            {
                if (g.SpatialReference == null)
                    g.SpatialReference = m_spatialReference;
                g.Project(newReferenceSystem);
            }
            m_spatialReference = newReferenceSystem;
        }

        internal override GeometryBase CopyGeometry()
        {
            GeometryBagClass b = new GeometryBagClass();
            foreach (GeometryBase g in m_items)
                b.m_items.Add(g.CopyGeometry());
            CopyBaseTo(b);
            return b;
        }

        internal override void AssignFrom(GeometryBase source)
        {
            GeometryBagClass b = source as GeometryBagClass;
            m_items.Clear();
            if (b != null)
                foreach (GeometryBase g in b.m_items)
                    m_items.Add(g.CopyGeometry());
            else
                m_items.Add(source.CopyGeometry());
            source.CopyBaseTo(this);
        }

        internal override void CollectDensified(List<PointClass> points)
        {
            foreach (GeometryBase g in m_items)
                g.CollectDensified(points);
        }

        internal override long CurveKey()
        {
            long h = m_items.Count;
            foreach (GeometryBase g in m_items)
                h = h * 31 + g.Fingerprint();
            return h;
        }

        internal override void ForEachVertex(Action<PointClass> action)
        {
            foreach (GeometryBase g in m_items)
                g.ForEachVertex(action);
        }

        // ---- IGeometryCollection ----
        public int GeometryCount
        {
            get { return m_items.Count; }
        }

        public IGeometry get_Geometry(int Index)
        {
            return m_items[Index];
        }

        public void AddGeometry(IGeometry inGeometry, ref object before, ref object after)
        {
            int at = PartBase.Index(before, -1);
            if (at < 0)
            {
                int a = PartBase.Index(after, -1);
                at = a < 0 ? m_items.Count : a + 1;
            }
            // The bag holds the geometry itself (a reference, as the host does).
            m_items.Insert(Math.Min(at, m_items.Count), (GeometryBase)inGeometry);
        }

        public void AddGeometries(int Count, ref IGeometry newGeometries)
        {
            // Count is ignored in this stub: only the one geometry passed by reference is added,
            // to the end of the bag. The host's method instead takes Count geometries from the
            // array that this reference starts.
            m_items.Add((GeometryBase)newGeometries);
        }

        public void AddGeometryCollection(IGeometryCollection newGeometries)
        {
            for (int i = 0; i < newGeometries.GeometryCount; i++)
                m_items.Add((GeometryBase)newGeometries.get_Geometry(i));
        }

        public void RemoveGeometries(int Index, int Count)
        {
            m_items.RemoveRange(Index, Math.Min(Count, m_items.Count - Index));
        }

        // ---- IEnumGeometry ----
        public int Count
        {
            get { return m_items.Count; }
        }

        public IGeometry Next()
        {
            return m_cursor < m_items.Count ? m_items[m_cursor++] : null;
        }

        public void Reset()
        {
            m_cursor = 0;
        }
    }
}
