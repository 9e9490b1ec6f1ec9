// Part of the host's layer stand-ins (not a host type): what every layer shares (name, visibility, scale
// range, spatial reference). Nothing is drawn.
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    public abstract class LayerBase : ILayer
    {
        public string Name { get; set; } = "";
        public bool Visible { get; set; } = true;
        public virtual bool Valid { get { return true; } }
        public virtual IEnvelope AreaOfInterest { get; set; }
        public virtual ISpatialReference SpatialReference { get; set; }
        public double MinimumScale { get; set; }
        public double MaximumScale { get; set; }
        public bool ShowTips { get; set; }
        public bool Cached { get; set; }

        /// <summary>Nothing is drawn.</summary>
        public virtual void Draw(esriDrawPhase DrawPhase, IDisplay Display, ITrackCancel TrackCancel) { }
    }
}
