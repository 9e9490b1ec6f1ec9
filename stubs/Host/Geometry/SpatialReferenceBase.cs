// Stand-in for the host's spatial references: what geographic, projected and unknown coordinate systems share
// (name, factory code, the coordinate system's definition as WKT for ProjNET, xy/z/m domains, resolution, tolerance),
// persisted on a host stream as the geometry stand-in's spatial-reference text (GeometryText).
using System;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geometry
{
    public abstract class SpatialReferenceBase : ISpatialReference, ISpatialReferenceResolution, ISpatialReferenceTolerance, IClone,
        IPersistStream
    {
        internal string m_name = "Unknown";
        internal string m_alias = "";
        internal string m_abbreviation = "";
        internal string m_remarks = "";
        internal int m_factoryCode;
        internal string m_wkt;
        internal double m_xmin = double.NaN, m_xmax = double.NaN, m_ymin = double.NaN, m_ymax = double.NaN;
        internal double m_zmin = -100000, m_zmax = 900719825474.0991, m_mmin = -100000, m_mmax = 900719825474.0991;
        internal double m_xyResolution = double.NaN;
        internal double m_xyTolerance = double.NaN;
        internal double m_zResolution = 0.0001, m_zTolerance = 0.001, m_mResolution = 0.0001, m_mTolerance = 0.001;

        /// <summary>Default xy resolution in the system's own units.</summary>
        internal abstract double DefaultResolution { get; }

        /// <summary>The domain a new system gets (around its horizon).</summary>
        internal abstract void DefaultDomain(out double xmin, out double xmax, out double ymin, out double ymax);

        internal abstract SpatialReferenceBase NewEmpty();

        /// <summary>The system's definition (well-known text).</summary>
        internal abstract string Wkt { get; }

        /// <summary>The system as ProjNET builds it, for transformations.</summary>
        internal abstract ProjNet.CoordinateSystems.CoordinateSystem ProjNetSystem { get; }

        internal double Resolution
        {
            get { return double.IsNaN(m_xyResolution) ? DefaultResolution : m_xyResolution; }
        }

        internal virtual double DefaultTolerance
        {
            get { return Resolution * 10; }
        }

        internal double Tolerance
        {
            get { return double.IsNaN(m_xyTolerance) ? DefaultTolerance : m_xyTolerance; }
        }

        internal virtual void CopyTo(SpatialReferenceBase sr)
        {
            sr.m_name = m_name;
            sr.m_alias = m_alias;
            sr.m_abbreviation = m_abbreviation;
            sr.m_remarks = m_remarks;
            sr.m_factoryCode = m_factoryCode;
            sr.m_wkt = m_wkt;
            sr.m_xmin = m_xmin;
            sr.m_xmax = m_xmax;
            sr.m_ymin = m_ymin;
            sr.m_ymax = m_ymax;
            sr.m_zmin = m_zmin;
            sr.m_zmax = m_zmax;
            sr.m_mmin = m_mmin;
            sr.m_mmax = m_mmax;
            sr.m_xyResolution = m_xyResolution;
            sr.m_xyTolerance = m_xyTolerance;
            sr.m_zResolution = m_zResolution;
            sr.m_zTolerance = m_zTolerance;
            sr.m_mResolution = m_mResolution;
            sr.m_mTolerance = m_mTolerance;
        }

        // ---- ISpatialReferenceInfo ----
        public string Name
        {
            get { return m_name; }
        }

        public string Alias
        {
            get { return m_alias; }
        }

        public string Remarks
        {
            get { return m_remarks; }
        }

        public int FactoryCode
        {
            get { return m_factoryCode; }
        }

        // ---- ISpatialReference ----

        public void Changed()
        {
        }

        public ILinearUnit ZCoordinateUnit
        {
            // No vertical coordinate system is held.
            get { return null; }
        }

        // ---- ISpatialReferenceResolution ----
        public void ConstructFromHorizon()
        {
            DefaultDomain(out m_xmin, out m_xmax, out m_ymin, out m_ymax);
            m_xyResolution = DefaultResolution;
        }

        // ---- ISpatialReferenceTolerance ----
        public double XYTolerance
        {
            get { return Tolerance; }
            set { m_xyTolerance = value; }
        }

        public void SetDefaultXYTolerance()
        {
            m_xyTolerance = DefaultTolerance;
        }

        // ---- IPersistStream: the spatial-reference text (GeometryText) on a host stream (the bytes of a MemoryBlobStream) ----
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void IsDirty() { }
        /// <summary>
        /// Always reports zero bytes here, whereas IPersistStream.GetSizeMax gives an upper bound
        /// on the bytes that Save will write.
        /// </summary>
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }

        public void Save(IStream pstm, int fClearDirty)
        {
            new System.IO.BinaryWriter(((MemoryBlobStreamClass)pstm).Stream).Write(GeometryText.WriteSpatialReference(this));
        }

        /// <summary>
        /// Also takes only a MemoryBlobStreamClass. It reads back the single string that Save wrote
        /// and copies the parsed reference into this object through Assign.
        /// </summary>
        public void Load(IStream pstm)
        {
            Assign((IClone)GeometryText.ReadSpatialReference(new System.IO.BinaryReader(((MemoryBlobStreamClass)pstm).Stream).ReadString()));
        }

        // ---- IClone ----
        public IClone Clone()
        {
            SpatialReferenceBase sr = NewEmpty();
            CopyTo(sr);
            return sr;
        }

        public void Assign(IClone src)
        {
            ((SpatialReferenceBase)src).CopyTo(this);
        }

        public bool IsEqual(IClone other)
        {
            SpatialReferenceBase o = other as SpatialReferenceBase;
            return o != null && SpatialReferences.SameSystem(this, o);
        }

        public bool IsIdentical(IClone other)
        {
            return ReferenceEquals(this, other);
        }
    }
}
