// Stand-in for the host's AnnotateMapProperties coclass (carto): the label classes to annotate a map with held.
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
    [System.Runtime.InteropServices.Guid("9CCE9C00-C1B1-4E60-98B5-B14D5958F1FC")]
    public class AnnotateMapPropertiesClass : IAnnotateMapProperties
    {
        public IAnnotateLayerPropertiesCollection AnnotateLayerPropertiesCollection { get; set; }
    }
}
