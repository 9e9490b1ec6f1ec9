' Stand-in for the host's IAdvancedCallout interface (Display).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Display
    <ComImport, Guid("B51561CC-2FDC-4C46-A8F6-8DE384C55DA7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAdvancedCallout
        Inherits ICallout
    End Interface
End Namespace
