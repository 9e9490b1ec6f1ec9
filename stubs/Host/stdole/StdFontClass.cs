// Stand-in for the OLE StdFont class: a font's name, size and style held.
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

namespace stdole
{
    [System.Runtime.InteropServices.Guid("0EAB19A7-45F7-44F6-B550-E5743D500EE1")]
    public class StdFontClass : IFontDisp, StdFont, IPersistStream
    {
        public string Name { get; set; } = "Arial";
        public decimal Size { get; set; } = 8m;
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        /// <summary>
        /// This stub reports a size of zero, whereas IPersistStream gives the most bytes Save may
        /// write.
        /// </summary>
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
