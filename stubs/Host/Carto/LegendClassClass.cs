// Stand-in for the host's LegendClass coclass (carto): a symbol and its label held.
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
    [System.Runtime.InteropServices.Guid("FE49316D-BC50-4DF7-BC41-3BD080FCD4C1")]
    public class LegendClassClass : ILegendClass
    {
        public ISymbol Symbol { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
    }
}
