// Stand-in for the host's FeatureIdentifyObject coclass (carto): an identified feature; flashing draws nothing.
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
    [System.Runtime.InteropServices.Guid("464D1431-7CD6-476B-8C66-B1A7B4BDAE66")]
    public class FeatureIdentifyObjectClass : IFeatureIdentifyObj, IIdentifyObj
    {

        public IFeature Feature { get; set; }
        public ILayer Layer { get; set; }
        public string Name { get { return Feature == null ? "" : Feature.OID.ToString(); } }
        /// <summary>
        /// Ignores the display; the host's identify object flashes the feature's shape on it.
        /// </summary>
        public void Flash(IScreenDisplay pDisplay) { }
    }
}
