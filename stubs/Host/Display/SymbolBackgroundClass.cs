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
    [System.Runtime.InteropServices.Guid("81204150-F1F8-4C0A-953E-DCC0E4C59BE9")]
    public class SymbolBackgroundClass : ISymbolBackground, IBackground, IClone
    {
        public ISimpleFillSymbol FillSymbol { get; set; } = new SimpleFillSymbolClass();

        public IClone Clone() { return DisplayClone.Copy(this); }
        public void Assign(IClone src) { DisplayClone.Assign(this, src); }
        public bool IsEqual(IClone other) { return DisplayClone.Equal(this, other); }
        public bool IsIdentical(IClone other) { return ReferenceEquals(this, other); }
    }
}
