// Stand-in for the host's CmykColor coclass (display): cyan, magenta, yellow and black held (0-100 each... 0-255 as the callers give them), RGB derived from them.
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
    [System.Runtime.InteropServices.Guid("A811B621-E4FD-4722-B146-8F72DEA00293")]
    public class CmykColorClass : ICmykColor, IClone, IPersistStream
    {
        public bool NullColor { get; set; }
        public bool UseWindowsDithering { get; set; }
        /// <summary>The colour's opacity: 255 (opaque) for a new colour, as the host makes them.</summary>
        public byte Transparency { get; set; } = 255;


        public int Cyan { get; set; }
        public int Magenta { get; set; }
        public int Yellow { get; set; }
        public int Black { get; set; }
        public int RGB
        {
            get
            {
                double k = Black / 255.0;
                int r = (int)Math.Round(255 * (1 - Cyan / 255.0) * (1 - k));
                int g = (int)Math.Round(255 * (1 - Magenta / 255.0) * (1 - k));
                int b = (int)Math.Round(255 * (1 - Yellow / 255.0) * (1 - k));
                return (r & 0xFF) | ((g & 0xFF) << 8) | ((b & 0xFF) << 16);
            }
            set
            {
                double r = (value & 0xFF) / 255.0, g = ((value >> 8) & 0xFF) / 255.0, b = ((value >> 16) & 0xFF) / 255.0;
                double k = 1 - Math.Max(r, Math.Max(g, b));
                Black = (int)Math.Round(k * 255);
                if (k >= 1) { Cyan = Magenta = Yellow = 0; return; }
                Cyan = (int)Math.Round((1 - r - k) / (1 - k) * 255);
                Magenta = (int)Math.Round((1 - g - k) / (1 - k) * 255);
                Yellow = (int)Math.Round((1 - b - k) / (1 - k) * 255);
            }
        }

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
