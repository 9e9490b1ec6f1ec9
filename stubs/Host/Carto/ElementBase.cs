// Part of the host's element stand-ins (not a host type): what every graphic element shares. An element
// holds its geometry, name, type, custom property, anchor and lock; its bounds are its geometry's extent
// grown by what its symbol covers (in points, through the display transformation); nothing is drawn.
using System;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    public abstract class ElementBase : IElement, IElementProperties3, IGraphicElement, ITransform2D, IBoundsProperties, IClone, IPersistStream
    {
        protected IGeometry m_geometry;
        protected IDisplay m_display;

        public virtual IGeometry Geometry
        {
            get { return m_geometry; }
            set { m_geometry = value; }
        }

        public bool Locked { get; set; }
        public string Name { get; set; } = "";
        public string Type { get; set; }
        public object CustomProperty { get; set; }
        public bool AutoTransform { get; set; } = true;
        public double ReferenceScale { get; set; }
        public esriAnchorPointEnum AnchorPoint { get; set; } = esriAnchorPointEnum.esriBottomLeftCorner;
        public bool FixedAspectRatio { get; set; }
        public virtual bool FixedSize { get { return false; } }
        public bool CanRotate() { return true; }

        public ISpatialReference SpatialReference
        {
            get { return m_geometry == null ? null : m_geometry.SpatialReference; }
            set { if (m_geometry != null) m_geometry.SpatialReference = value; }
        }

        public ISelectionTracker SelectionTracker
        {
            get
            {
                IEnvelope env = new EnvelopeClass();
                QueryBounds(m_display, env);
                return new EnvelopeTrackerClass { Geometry = env, Display = m_display as IScreenDisplay };
            }
        }

        public void Activate(IDisplay Display) { m_display = Display; }
        public void Deactivate() { m_display = null; }

        /// <summary>Nothing is drawn.</summary>
        public virtual void Draw(IDisplay Display, ITrackCancel TrackCancel) { }

        /// <summary>The points the symbol adds around the geometry (half each side).</summary>
        protected virtual double SymbolPoints { get { return 0; } }

        public virtual void QueryBounds(IDisplay Display, IEnvelope Bounds)
        {
            if (Bounds == null) return;
            if (m_geometry == null || m_geometry.IsEmpty) { Bounds.SetEmpty(); return; }
            IEnvelope env = m_geometry.Envelope;
            double grow = SymbolBoundary.PointsToMap(Display == null ? null : Display.DisplayTransformation as ITransformation, SymbolPoints) / 2;
            Bounds.PutCoords(env.XMin - grow, env.YMin - grow, env.XMax + grow, env.YMax + grow);
            Bounds.SpatialReference = m_geometry.SpatialReference;
        }

        public virtual void QueryOutline(IDisplay Display, IPolygon Outline)
        {
            if (Outline == null) return;
            IEnvelope env = new EnvelopeClass();
            QueryBounds(Display, env);
            if (env.IsEmpty) { Outline.SetEmpty(); return; }
            SymbolBoundary.Fill(Outline, env, null, 0, 0, 0);
        }

        /// <summary>
        /// Bounds, outline and hit test all use the grown envelope, so a point near a circle's
        /// corner still hits, whereas the host tests the element's drawn shape.
        /// </summary>
        public virtual bool HitTest(double x, double y, double Tolerance)
        {
            IEnvelope env = new EnvelopeClass();
            QueryBounds(m_display, env);
            return !env.IsEmpty && x >= env.XMin - Tolerance && x <= env.XMax + Tolerance && y >= env.YMin - Tolerance && y <= env.YMax + Tolerance;
        }

        public virtual void Move(double dx, double dy) { if (m_geometry != null) ((ITransform2D)m_geometry).Move(dx, dy); }
        public virtual void MoveVector(ILine v) { if (m_geometry != null) ((ITransform2D)m_geometry).MoveVector(v); }
        public virtual void Rotate(IPoint Origin, double rotationAngle) { if (m_geometry != null) ((ITransform2D)m_geometry).Rotate(Origin, rotationAngle); }
        public virtual void Scale(IPoint Origin, double sx, double sy) { if (m_geometry != null) ((ITransform2D)m_geometry).Scale(Origin, sx, sy); }
        public virtual void Transform(esriTransformDirection direction, ITransformation transformation) { if (m_geometry != null) ((ITransform2D)m_geometry).Transform(direction, transformation); }

        /// <summary>A copy with its own geometry and symbol (CloneParts copies what a derived element holds).</summary>
        public virtual IClone Clone()
        {
            ElementBase copy = (ElementBase)MemberwiseClone();
            copy.m_geometry = CloneOf(m_geometry);
            copy.CloneParts();
            return copy;
        }

        protected virtual void CloneParts() { }

        protected static T CloneOf<T>(T o) where T : class
        {
            IClone c = o as IClone;
            return c == null ? o : (T)(object)c.Clone();
        }

        /// <summary>
        /// Only the base fields are copied, not a derived element's symbol or FixedAspectRatio,
        /// unlike the host's Assign, which copies the element's whole state.
        /// </summary>
        public void Assign(IClone src)
        {
            ElementBase e = src as ElementBase;
            if (e == null) return;
            m_geometry = CloneOf(e.m_geometry); Name = e.Name; Type = e.Type; CustomProperty = e.CustomProperty;
            Locked = e.Locked; AutoTransform = e.AutoTransform; ReferenceScale = e.ReferenceScale; AnchorPoint = e.AnchorPoint;
        }

        /// <summary>
        /// Only the same object counts as equal here, whereas the host compares the two elements'
        /// properties.
        /// </summary>
        public bool IsEqual(IClone other) { return ReferenceEquals(this, other); }
        public bool IsIdentical(IClone other) { return ReferenceEquals(this, other); }

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
