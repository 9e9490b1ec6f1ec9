' Stand-in for the host's ICompletionNotify interface (SystemUI).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.SystemUI
    <ComImport, Guid("27EC58E5-326D-4D28-9220-5A3617FC7D46"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICompletionNotify
        Sub SetComplete()
    End Interface
End Namespace
