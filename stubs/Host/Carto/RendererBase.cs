// Part of the host's renderer stand-ins (not a host type): what the simple, unique-value and class-breaks
// renderers share. A renderer picks each feature's symbol; nothing is drawn.
using System;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    public abstract class RendererBase : IFeatureRenderer, ILegendInfo, IPersistStream
    {
        public IFeatureIDSet ExclusionSet { get; set; }
        public bool SymbolsAreGraduated { get; set; }
        public ILegendItem LegendItem { get { return null; } }

        public bool CanRender(IFeatureClass featClass, IDisplay Display) { return featClass != null; }
        public void PrepareFilter(IFeatureClass fc, IQueryFilter queryFilter) { }
        public bool get_RenderPhase(esriDrawPhase DrawPhase) { return DrawPhase == esriDrawPhase.esriDPGeography; }

        /// <summary>Nothing is drawn: the features are read and each one's symbol looked up.</summary>
        public void Draw(IFeatureCursor Cursor, esriDrawPhase DrawPhase, IDisplay Display, ITrackCancel TrackCancel)
        {
            for (IFeature f = Cursor.NextFeature(); f != null; f = Cursor.NextFeature())
            {
                if (ExclusionSet != null && ExclusionSet.IsMember(f.OID)) continue;
                get_SymbolByFeature(f);
            }
        }

        public abstract ISymbol get_SymbolByFeature(IFeature Feature);
        public abstract int LegendGroupCount { get; }
        public abstract ILegendGroup get_LegendGroup(int Index);

        protected static string Text(object v)
        {
            return v == null || v is System.DBNull ? "" : System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
        }

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
