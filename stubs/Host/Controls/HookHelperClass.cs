// Stand-in for the host's HookHelper coclass (controls): the application a command was created with, and its active view.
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
using ESRI.ArcGIS.Controls;

namespace ESRI.ArcGIS.Controls
{
    [System.Runtime.InteropServices.Guid("F8A195C2-B6FD-4B67-9261-54D134E1794D")]
    public class HookHelperClass : IHookHelper
    {

        public IApplication Hook { get; set; }
        public IActiveView ActiveView { get { IMxDocument d = Hook == null ? null : Hook.Document as IMxDocument; return d == null ? null : d.ActiveView; } }
    }
}
