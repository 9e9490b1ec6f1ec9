// Stand-in for the host's SimpleFillSymbol coclass (display): its properties held; nothing is drawn.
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
    /// Keeps the fill settings and draws nothing. QueryBoundary returns a box around the geometry's
    /// envelope, grown by the outline width, rather than the filled shape's own outline.
    /// </summary>
    [System.Runtime.InteropServices.Guid("9654CDCA-9C49-436B-A5B0-FB5EA781FB5D")]
    public class SimpleFillSymbolClass : ISimpleFillSymbol, ISymbol, SimpleFillSymbol, IClone, IPersistStream
    {
        public IColor Color { get; set; } = new RgbColorClass();
        public ILineSymbol Outline { get; set; } = new SimpleLineSymbolClass();
        public esriSimpleFillStyle Style { get; set; }


        public void SetupDC(int hDC, ITransformation transformation) { m_transformation = transformation; }
        public void ResetDC() { m_transformation = null; }

        /// <summary>Nothing is drawn.</summary>
        public void Draw(IGeometry Geometry) { }

        public void QueryBoundary(int hDC, ITransformation displayTransform, IGeometry Geometry, IPolygon boundary)
        {
            SymbolBoundary.Fill(boundary, Geometry, displayTransform, (Outline == null ? 0 : Outline.Width), (Outline == null ? 0 : Outline.Width), 0);
        }

        private ITransformation m_transformation;
        public esriRasterOpCode ROP2 { get; set; } = esriRasterOpCode.esriROPCopyPen;

        public IClone Clone() { return DisplayClone.Copy(this); }
        public void Assign(IClone src) { DisplayClone.Assign(this, src); }
        public bool IsEqual(IClone other) { return DisplayClone.Equal(this, other); }
        public bool IsIdentical(IClone other) { return ReferenceEquals(this, other); }

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        /// <summary>
        /// Reports zero bytes, where the COM contract asks for an upper bound on the saved size.
        /// </summary>
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
