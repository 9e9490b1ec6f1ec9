// Stand-in for the host's Polygon coclass: rings of segments; clockwise rings are exterior, counterclockwise interior.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
    [System.Runtime.InteropServices.Guid("A0B505E4-CC55-4C5B-880E-D97B0802AA1B")]
    public class PolygonClass : PolycurveBase, IPolygon4, Polygon, IArea
    {
        public override esriGeometryType GeometryType
        {
            get { return esriGeometryType.esriGeometryPolygon; }
        }

        public override esriGeometryDimension Dimension
        {
            get { return esriGeometryDimension.esriGeometry2Dimension; }
        }

        internal override PartBase NewPart()
        {
            return new RingClass();
        }

        internal override PolycurveBase NewEmpty()
        {
            return new PolygonClass();
        }

        internal IEnumerable<RingClass> Rings
        {
            get
            {
                foreach (PartBase p in m_parts)
                    yield return (RingClass)p;
            }
        }

        public void Close()
        {
            foreach (RingClass r in Rings)
                r.Close();
        }

        public override void Simplify()
        {
            Close();
            for (int i = m_parts.Count - 1; i >= 0; i--)
            {
                PartBase p = m_parts[i];
                p.m_segs.RemoveAll(s => s.SegLength == 0);
                if (p.m_segs.Count == 0)
                    m_parts.RemoveAt(i);
            }
            if (m_parts.Count > 0)
            {
                if (GeometryNts.IsValidArea(this))
                    OrientRings();
                else
                {
                    // Self-intersecting or overlapping rings: rebuilt by the overlay engine (curves densified).
                    GeometryBase fixedUp = GeometryNts.FixArea(this);
                    ISpatialReference sr = m_spatialReference;
                    m_parts = ((PolycurveBase)fixedUp).m_parts;
                    SpatialReference = sr;
                }
            }
            m_knownSimple = true;
        }

        /// <summary>
        /// This stub runs the plain Simplify, unlike the host's version, which keeps the from and
        /// to points of each ring.
        /// </summary>
        public void SimplifyPreserveFromTo()
        {
            Simplify();
        }

        public void SimplifySpaghetti()
        {
            Simplify();
        }

        /// <summary>
        /// The three flags are ignored in this stub, which always runs the same plain Simplify,
        /// unlike the host, where these arguments choose whether non-simple rings are split,
        /// coincident rings merged and degenerate rings removed.
        /// </summary>
        public void SimplifyEx(bool splitNonSimpleRings, bool mergeCoincidentRings, bool removeDegeneratedRings)
        {
            Simplify();
        }

        public override bool IsSimple
        {
            get
            {
                foreach (RingClass r in Rings)
                    if (!r.IsClosed)
                        return false;
                if (!GeometryNts.IsValidArea(this))
                    return false;
                // Orientation: exterior clockwise, holes counterclockwise.
                int[] depth = NestingDepths();
                for (int i = 0; i < m_parts.Count; i++)
                    if ((depth[i] % 2 == 0) != ((RingClass)m_parts[i]).IsExterior)
                        return false;
                return true;
            }
        }

        /// <summary>For each ring, how many other rings contain it.</summary>
        internal int[] NestingDepths()
        {
            int n = m_parts.Count;
            int[] depth = new int[n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                    if (i != j && GeometryNts.RingInside((RingClass)m_parts[i], (RingClass)m_parts[j]))
                        depth[i]++;
            return depth;
        }

        /// <summary>Outer rings clockwise, holes counterclockwise, by how deep each ring lies.</summary>
        internal void OrientRings()
        {
            int[] depth = NestingDepths();
            for (int i = 0; i < m_parts.Count; i++)
            {
                RingClass r = (RingClass)m_parts[i];
                if ((depth[i] % 2 == 0) != r.IsExterior)
                    r.ReverseOrientation();
            }
        }

        internal List<RingClass> ExteriorRings()
        {
            List<RingClass> l = new List<RingClass>();
            foreach (RingClass r in Rings)
                if (r.IsExterior)
                    l.Add(r);
            return l;
        }

        public override IGeometry Boundary
        {
            get
            {
                PolylineClass pl = new PolylineClass();
                pl.m_spatialReference = m_spatialReference;
                foreach (RingClass r in Rings)
                {
                    PathClass p = new PathClass();
                    RingClass c = (RingClass)r.CopyPart();
                    c.Close();
                    p.m_segs = c.m_segs;
                    p.m_spatialReference = m_spatialReference;
                    pl.m_parts.Add(p);
                }
                return pl;
            }
        }

        // ---- IPolygon ----
        public int ExteriorRingCount
        {
            get { return ExteriorRings().Count; }
        }

        /// <summary>
        /// Fills the caller's array from the element passed by reference (the host's C-array convention: the caller
        /// passes "ref rings[0]" of an array sized by ExteriorRingCount).
        /// </summary>
        public void QueryExteriorRings(ref IRing exteriorRings)
        {
            List<RingClass> l = ExteriorRings();
            for (int i = 0; i < l.Count; i++)
                System.Runtime.CompilerServices.Unsafe.Add(ref exteriorRings, i) = l[i];
        }

        public void QueryExteriorRingsEx(int numRings, out IRing exteriorRings)
        {
            List<RingClass> l = ExteriorRings();
            exteriorRings = l.Count > 0 ? l[0] : null;
            for (int i = 1; i < Math.Min(numRings, l.Count); i++)
                System.Runtime.CompilerServices.Unsafe.Add(ref exteriorRings, i) = l[i];
        }

        private GeometryBagClass Bag(IEnumerable<RingClass> rings)
        {
            GeometryBagClass bag = new GeometryBagClass();
            bag.m_spatialReference = m_spatialReference;
            foreach (RingClass r in rings)
                bag.m_items.Add(r);
            return bag;
        }

        public IGeometry ExteriorRingBag
        {
            get { return Bag(ExteriorRings()); }
        }

        // ---- IArea ----
        public double Area
        {
            get
            {
                double a = 0;
                foreach (RingClass r in Rings)
                    a += r.SignedArea;
                return a;
            }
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
            GeometryNts.Centroid(this, (PointClass)Center);
            Center.SpatialReference = m_spatialReference;
        }

        public IPoint LabelPoint
        {
            get
            {
                PointClass p = new PointClass();
                QueryLabelPoint(p);
                return p;
            }
        }

        public void QueryLabelPoint(IPoint LabelPoint)
        {
            GeometryNts.LabelPointOf(this, (PointClass)LabelPoint);
            LabelPoint.SpatialReference = m_spatialReference;
        }
    }
}
