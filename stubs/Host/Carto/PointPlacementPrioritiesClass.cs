// Stand-in for the host's PointPlacementPriorities coclass (carto): the eight placement priorities around a point held.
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

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("49EA1586-0444-4E4D-BF2A-5CCF815712F7")]
    public class PointPlacementPrioritiesClass : IPointPlacementPriorities, IPersistStream
    {
        public int AboveLeft { get; set; }
        public int BelowCenter { get; set; }
        public int BelowLeft { get; set; }
        public int BelowRight { get; set; }
        public int CenterLeft { get; set; }
        public int CenterRight { get; set; }
        public int AboveRight { get; set; }
        public int AboveCenter { get; set; }

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        /// <summary>
        /// Reports a size of zero; a COM GetSizeMax is meant to give the most bytes Save may write.
        /// </summary>
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
