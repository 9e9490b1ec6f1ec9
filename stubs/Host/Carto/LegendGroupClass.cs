// Stand-in for the host's LegendGroup coclass (carto): a heading and its legend classes.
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
    [System.Runtime.InteropServices.Guid("EAC8C092-B587-4969-A17F-AA8F3195A04A")]
    public class LegendGroupClass : ILegendGroup, IPersistStream
    {
        public string Heading { get; set; }
        public bool Visible { get; set; } = true;
        public bool Editable { get; set; } = true;


        private readonly List<ILegendClass> m_classes = new List<ILegendClass>();
        public int ClassCount { get { return m_classes.Count; } }
        public ILegendClass get_Class(int Index) { return m_classes[Index]; }
        public void AddClass(ILegendClass LegendClass) { m_classes.Add(LegendClass); }
        public void ClearClasses() { m_classes.Clear(); }

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        /// <summary>
        /// Always reports zero bytes here, whereas a COM IPersistStream reports an upper bound on
        /// what Save will write.
        /// </summary>
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
