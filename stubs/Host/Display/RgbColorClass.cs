// Stand-in for the host's RgbColor coclass (display): red, green and blue held, RGB packed from them (red lowest byte).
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
    [System.Runtime.InteropServices.Guid("1CACB3FD-914E-4374-9A20-DC98AC7A5C08")]
    public class RgbColorClass : IRgbColor, RgbColor, IClone, IPersistStream
    {
        public bool NullColor { get; set; }
        public bool UseWindowsDithering { get; set; }
        /// <summary>The colour's opacity: 255 (opaque) for a new colour, as the host makes them.</summary>
        public byte Transparency { get; set; } = 255;


        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
        public int RGB
        {
            get { return (Red & 0xFF) | ((Green & 0xFF) << 8) | ((Blue & 0xFF) << 16); }
            set { Red = value & 0xFF; Green = (value >> 8) & 0xFF; Blue = (value >> 16) & 0xFF; }
        }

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
