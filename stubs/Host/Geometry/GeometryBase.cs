// Stand-in for the host's geometry objects: what every geometry class shares (spatial reference, awareness flags,
// cloning, and the topological, relational and proximity operators handed on to NetTopologySuite).
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;

namespace ESRI.ArcGIS.Geometry
{
    public abstract class GeometryBase : IGeometry4, IClone, IZAware, ITopologicalOperator4,
        IRelationalOperator2, IProximityOperator, ITransform2D, IZ, IPersistStream
    {
        internal ISpatialReference m_spatialReference;
        internal bool m_zAware;
        internal bool m_mAware;
        internal bool m_idAware;
        internal bool m_knownSimple;
        internal NetTopologySuite.Geometries.Geometry m_ntsCache;
        internal long m_ntsKey;
        internal object m_locator;

        /// <summary>A hash of the stored coordinates and curve parameters (to know when cached NTS forms are stale).</summary>
        internal long Fingerprint()
        {
            long h = (long)GeometryType * 1000003;
            ForEachVertex(p =>
            {
                h = h * 31 + p.m_x.GetHashCode();
                h = h * 31 + p.m_y.GetHashCode();
                h = h * 31 + p.m_z.GetHashCode();
            });
            h = h * 31 + CurveKey();
            return h;
        }

        internal virtual long CurveKey()
        {
            return 0;
        }

        public abstract esriGeometryType GeometryType { get; }

        public virtual esriGeometryDimension Dimension
        {
            get { return esriGeometryDimension.esriGeometry1Dimension; }
        }

        public virtual ISpatialReference SpatialReference
        {
            get { return m_spatialReference; }
            set { m_spatialReference = value; }
        }

        public abstract bool IsEmpty { get; }

        public abstract void SetEmpty();

        /// <summary>Bounds in x/y (and z/m where present); false when empty.</summary>
        internal abstract bool Bounds(out double xmin, out double ymin, out double xmax, out double ymax);

        /// <summary>Maps x/y by x' = a x + b y + c, y' = d x + e y + f (curves kept).</summary>
        internal abstract void Affine(double a, double b, double c, double d, double e, double f);

        /// <summary>Maps every vertex through a point function (curves are densified first).</summary>
        internal abstract void MapPoints(Func<double, double, double[]> map);

        internal abstract GeometryBase CopyGeometry();

        internal abstract void AssignFrom(GeometryBase source);

        /// <summary>All vertices with their Z/M/ID, curves densified.</summary>
        internal abstract void CollectDensified(List<PointClass> points);

        internal void CopyBaseTo(GeometryBase target)
        {
            target.m_spatialReference = m_spatialReference;
            target.m_zAware = m_zAware;
            target.m_mAware = m_mAware;
            target.m_idAware = m_idAware;
            target.m_knownSimple = m_knownSimple;
        }

        internal void Touch()
        {
            m_knownSimple = false;
        }

        public void QueryEnvelope(IEnvelope outEnvelope)
        {
            EnvelopeClass env = outEnvelope as EnvelopeClass;
            if (env == null)
                throw new ArgumentNullException("outEnvelope");
            double xmin, ymin, xmax, ymax;
            env.SpatialReference = m_spatialReference;
            if (!Bounds(out xmin, out ymin, out xmax, out ymax))
            {
                env.SetEmpty();
                return;
            }
            env.PutCoords(xmin, ymin, xmax, ymax);
            double zmin, zmax, mmin, mmax;
            ZMBounds(out zmin, out zmax, out mmin, out mmax);
            env.m_zmin = zmin;
            env.m_zmax = zmax;
            env.m_mmin = mmin;
            env.m_mmax = mmax;
        }

        internal virtual void ZMBounds(out double zmin, out double zmax, out double mmin, out double mmax)
        {
            zmin = zmax = mmin = mmax = double.NaN;
            List<PointClass> pts = new List<PointClass>();
            CollectDensified(pts);
            foreach (PointClass p in pts)
            {
                if (!double.IsNaN(p.m_z))
                {
                    zmin = double.IsNaN(zmin) ? p.m_z : Math.Min(zmin, p.m_z);
                    zmax = double.IsNaN(zmax) ? p.m_z : Math.Max(zmax, p.m_z);
                }
                if (!double.IsNaN(p.m_m))
                {
                    mmin = double.IsNaN(mmin) ? p.m_m : Math.Min(mmin, p.m_m);
                    mmax = double.IsNaN(mmax) ? p.m_m : Math.Max(mmax, p.m_m);
                }
            }
        }

        public virtual IEnvelope Envelope
        {
            get
            {
                EnvelopeClass env = new EnvelopeClass();
                QueryEnvelope(env);
                return env;
            }
        }

        public virtual void Project(ISpatialReference newReferenceSystem)
        {
            if (newReferenceSystem == null)
                return;
            ISpatialReference from = m_spatialReference;
            if (from != null && !IsEmpty)
            {
                Func<double, double, double[]> map = SpatialReferences.Transformation(from, newReferenceSystem);
                if (map != null)
                    MapPoints(map);
            }
            SpatialReference = newReferenceSystem;
        }

        public void GeoNormalize()
        {
            // Longitudes brought into [-180, 180] part by part.
            if (!(m_spatialReference is IGeographicCoordinateSystem) || IsEmpty)
                return;
            GeoNormalizeFromLongitude(-180.0);
        }

        private void GeoNormalizeFromLongitude(double Longitude)
        {
            if (IsEmpty)
                return;
            double xmin, ymin, xmax, ymax;
            Bounds(out xmin, out ymin, out xmax, out ymax);
            double shift = 0;
            while (xmin + shift < Longitude)
                shift += 360.0;
            while (xmin + shift >= Longitude + 360.0)
                shift -= 360.0;
            if (shift != 0)
                Affine(1, 0, shift, 0, 1, 0);
        }

        // ---- IPersistStream: the geometry's text (GeometryText) on a host stream (the bytes of a MemoryBlobStream) ----
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void IsDirty() { }
        /// <summary>
        /// Always reports a size of zero, whereas the COM IPersistStream.GetSizeMax contract is to
        /// give an upper bound on the bytes Save will write.
        /// </summary>
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }

        public void Save(IStream pstm, int fClearDirty)
        {
            new System.IO.BinaryWriter(((MemoryBlobStreamClass)pstm).Stream).Write(GeometryText.Write(this));
        }

        public void Load(IStream pstm)
        {
            IGeometry g = GeometryText.Read(new System.IO.BinaryReader(((MemoryBlobStreamClass)pstm).Stream).ReadString());
            if (g != null)
                Assign((IClone)g);
        }

        // ---- IClone ----
        public IClone Clone()
        {
            return CopyGeometry();
        }

        public void Assign(IClone src)
        {
            GeometryBase g = src as GeometryBase;
            if (g == null)
                throw new ArgumentException("Assign needs a geometry.");
            AssignFrom(g);
        }

        public bool IsEqual(IClone other)
        {
            GeometryBase g = other as GeometryBase;
            if (g == null)
                return false;
            if (ReferenceEquals(g, this))
                return true;
            return g.GeometryType == GeometryType && GeometryText.Write(g) == GeometryText.Write(this);
        }

        public bool IsIdentical(IClone other)
        {
            return ReferenceEquals(other, this);
        }

        // ---- IZAware ----
        public virtual bool ZAware
        {
            get { return m_zAware; }
            set { m_zAware = value; }
        }

        public void DropZs()
        {
            ForEachVertex(p => p.m_z = double.NaN);
        }

        public void SetConstantZ(double Z)
        {
            ForEachVertex(p => p.m_z = Z);
        }

        /// <summary>Visits the stored vertices (the live point objects).</summary>
        internal abstract void ForEachVertex(Action<PointClass> action);

        // ---- ITransform2D ----
        public void Move(double dx, double dy)
        {
            Affine(1, 0, dx, 0, 1, dy);
        }

        public void MoveVector(ILine v)
        {
            IPoint f = v.FromPoint, t = v.ToPoint;
            Move(t.X - f.X, t.Y - f.Y);
        }

        public void Rotate(IPoint Origin, double rotationAngle)
        {
            double c = Math.Cos(rotationAngle), s = Math.Sin(rotationAngle);
            double ox = Origin.X, oy = Origin.Y;
            Affine(c, -s, ox - c * ox + s * oy, s, c, oy - s * ox - c * oy);
        }

        public void Scale(IPoint Origin, double sx, double sy)
        {
            double ox = Origin.X, oy = Origin.Y;
            Affine(sx, 0, ox - sx * ox, 0, sy, oy - sy * oy);
        }

        public void Transform(esriTransformDirection direction, ITransformation transformation)
        {
            // No transformation object the code passes here maps coordinates in this stand-in: plain.
        }

        // ---- ITopologicalOperator ----
        public bool IsKnownSimple
        {
            get { return m_knownSimple; }
            set { m_knownSimple = value; }
        }

        public virtual bool IsSimple
        {
            get { return GeometryNts.IsSimple(this); }
        }

        /// <summary>
        /// Only sets the known-simple flag and changes no coordinates, unlike the host's Simplify,
        /// which rewrites the geometry into a topologically correct form; IsSimple is still worked
        /// out from the coordinates, so it can stay false after this call.
        /// </summary>
        public virtual void Simplify()
        {
            m_knownSimple = true;
        }

        public IGeometry ConvexHull()
        {
            return GeometryNts.FromNts(GeometryNts.ToNts(this).ConvexHull(), m_spatialReference, this);
        }

        public virtual IGeometry Boundary
        {
            get { return GeometryNts.FromNts(GeometryNts.ToNts(this).Boundary, m_spatialReference, this); }
        }

        public bool get_IsSimpleEx(out esriNonSimpleReasonEnum reason)
        {
            bool simple = IsSimple;
            reason = simple ? esriNonSimpleReasonEnum.esriNonSimpleOK : GeometryNts.NonSimpleReason(this);
            return simple;
        }

        public virtual IGeometry Buffer(double distance)
        {
            return GeometryNts.Buffer(this, distance);
        }

        public void ConstructUnion(IEnumGeometry geometries)
        {
            List<GeometryBase> items = new List<GeometryBase>();
            geometries.Reset();
            IGeometry g;
            while ((g = geometries.Next()) != null)
                if (g is GeometryBase)
                    items.Add((GeometryBase)g);
            GeometryBase result = GeometryNts.UnionAll(this, items);
            ISpatialReference sr = m_spatialReference;
            if (sr == null && items.Count > 0)
                sr = items[0].SpatialReference;
            AssignFrom(result);
            SpatialReference = sr;
            m_knownSimple = true;
        }

        public IGeometry Union(IGeometry other)
        {
            return GeometryNts.Overlay(this, other, GeometryNts.OverlayKind.Union, Dimension);
        }

        public IGeometry Intersect(IGeometry other, esriGeometryDimension resultDimension)
        {
            return GeometryNts.Overlay(this, other, GeometryNts.OverlayKind.Intersection, resultDimension);
        }

        public IGeometry Difference(IGeometry other)
        {
            return GeometryNts.Overlay(this, other, GeometryNts.OverlayKind.Difference, Dimension);
        }

        public IGeometry SymmetricDifference(IGeometry other)
        {
            return GeometryNts.Overlay(this, other, GeometryNts.OverlayKind.SymDifference, Dimension);
        }

        public void Cut(IPolyline cutter, out IGeometry leftGeom, out IGeometry rightGeom)
        {
            GeometryNts.Cut(this, (GeometryBase)cutter, out leftGeom, out rightGeom);
        }

        public IGeometryCollection Cut2(IPolyline cutter)
        {
            GeometryBagClass bag = new GeometryBagClass();
            bag.m_spatialReference = m_spatialReference;
            foreach (GeometryBase piece in GeometryNts.CutPieces(this, (GeometryBase)cutter))
                bag.m_items.Add(piece);
            return bag;
        }

        // ---- IRelationalOperator ----
        public bool Contains(IGeometry other)
        {
            return GeometryNts.Relate(this, (GeometryBase)other, GeometryNts.Predicate.Contains);
        }

        public bool Crosses(IGeometry other)
        {
            return GeometryNts.Relate(this, (GeometryBase)other, GeometryNts.Predicate.Crosses);
        }

        public bool Disjoint(IGeometry other)
        {
            return GeometryNts.Relate(this, (GeometryBase)other, GeometryNts.Predicate.Disjoint);
        }

        public bool Equals(IGeometry other)
        {
            return GeometryNts.Relate(this, (GeometryBase)other, GeometryNts.Predicate.Equals);
        }

        public bool Overlaps(IGeometry other)
        {
            return GeometryNts.Relate(this, (GeometryBase)other, GeometryNts.Predicate.Overlaps);
        }

        public bool Touches(IGeometry other)
        {
            return GeometryNts.Relate(this, (GeometryBase)other, GeometryNts.Predicate.Touches);
        }

        public bool Within(IGeometry other)
        {
            return GeometryNts.Relate(this, (GeometryBase)other, GeometryNts.Predicate.Within);
        }

        // ---- IProximityOperator ----
        public void QueryNearestPoint(IPoint inPoint, esriSegmentExtension extension, IPoint nearest)
        {
            IPoint p = ReturnNearestPoint(inPoint, extension);
            nearest.PutCoords(p.X, p.Y);
            nearest.SpatialReference = m_spatialReference;
        }

        public IPoint ReturnNearestPoint(IPoint inPoint, esriSegmentExtension extension)
        {
            return GeometryNts.NearestPoint(this, (PointClass)inPoint, extension);
        }

        public double ReturnDistance(IGeometry other)
        {
            return GeometryNts.Distance(this, (GeometryBase)other);
        }
    }
}
