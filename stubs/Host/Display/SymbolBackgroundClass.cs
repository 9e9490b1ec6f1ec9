// Stand-in for the host's SymbolBackground coclass (display): its fill symbol held.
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
    /// <summary>
    /// Keeps only a fill symbol, new by default, and hands cloning, comparing and persisting to the
    /// shared display helpers.
    /// </summary>
    [System.Runtime.InteropServices.Guid("81204150-F1F8-4C0A-953E-DCC0E4C59BE9")]
    public class SymbolBackgroundClass : ISymbolBackground, IBackground, IClone, IPersistStream
    {
        public ISimpleFillSymbol FillSymbol { get; set; } = new SimpleFillSymbolClass();

        public IClone Clone() { return DisplayClone.Copy(this); }
        public void Assign(IClone src) { DisplayClone.Assign(this, src); }
        public bool IsEqual(IClone other) { return DisplayClone.Equal(this, other); }
        public bool IsIdentical(IClone other) { return ReferenceEquals(this, other); }

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
