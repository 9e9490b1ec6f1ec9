// Stand-in for the host's BalloonCallout coclass (display): anchor point, style and fill symbol held.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Editor;
using stdole;

namespace ESRI.ArcGIS.Display
{
    [System.Runtime.InteropServices.Guid("64F762A3-B533-4C83-AD01-CB8B1790C2A8")]
    public class BalloonCalloutClass : IBalloonCallout, ITextBackground, ITextMargins, IClone, IPersistStream
    {
        public IFillSymbol Symbol { get; set; } = new SimpleFillSymbolClass();
        public esriBalloonCalloutStyle Style { get; set; }
        public IPoint AnchorPoint { get; set; }
        public double LeaderTolerance { get; set; }

        // ITextMargins: the space between the text and the balloon's border.
        public double LeftMargin { get; set; }
        public double TopMargin { get; set; }
        public double RightMargin { get; set; }
        public double BottomMargin { get; set; }
        public void PutMargins(double Left, double Top, double Right, double Bottom) { LeftMargin = Left; TopMargin = Top; RightMargin = Right; BottomMargin = Bottom; }
        public void QueryMargins(out double Left, out double Top, out double Right, out double Bottom) { Left = LeftMargin; Top = TopMargin; Right = RightMargin; Bottom = BottomMargin; }

        public IClone Clone() { return DisplayClone.Copy(this); }
        public void Assign(IClone src) { DisplayClone.Assign(this, src); }
        public bool IsEqual(IClone other) { return DisplayClone.Equal(this, other); }
        public bool IsIdentical(IClone other) { return ReferenceEquals(this, other); }

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        /// <summary>
        /// fClearDirty is ignored here; in COM it tells Save whether to clear the dirty state.
        /// </summary>
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        /// <summary>
        /// Always zero here; COM's GetSizeMax reports the most bytes Save could write.
        /// </summary>
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
