// Stand-in for the host's BasicOverposterLayerProperties coclass (carto): a label class's placement settings held.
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
    [System.Runtime.InteropServices.Guid("D2C44177-F6DC-46B9-9DFB-DF3A75FF916D")]
    public class BasicOverposterLayerPropertiesClass : IBasicOverposterLayerProperties3, IPersistStream
    {
        public esriBasicOverposterWeight FeatureWeight { get; set; }
        public esriBasicOverposterFeatureType FeatureType { get; set; }
        public esriBasicOverposterWeight LabelWeight { get; set; }
        public bool GenerateUnplacedLabels { get; set; }
        public esriBasicNumLabelsOption NumLabelsOption { get; set; } = esriBasicNumLabelsOption.esriOneLabelPerShape;
        public esriOverposterPointPlacementMethod PointPlacementMethod { get; set; }
        public bool PointPlacementOnTop { get; set; }
        public IPointPlacementPriorities PointPlacementPriorities { get; set; } = new PointPlacementPrioritiesClass();

        // IPersistStream: the object's state on a host stream (ESRI.ArcGIS.Display.PersistSupport).
        public void IsDirty() { }
        public void Load(IStream pstm) { ESRI.ArcGIS.Display.PersistSupport.Load(this, pstm); }
        public void Save(IStream pstm, int fClearDirty) { ESRI.ArcGIS.Display.PersistSupport.Save(this, pstm); }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void GetSizeMax(out _ULARGE_INTEGER pcbSize) { pcbSize = new _ULARGE_INTEGER(); }
    }
}
