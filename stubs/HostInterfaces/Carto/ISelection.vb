' Stand-in for the host's ISelection interface (Carto).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Display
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

Namespace ESRI.ArcGIS.Carto
    ''' <summary>
    ''' The ArcObjects ISelection also has Copy, Paste and Delete, which are not declared here.
    ''' </summary>
    <ComImport, Guid("E85B4B78-FC98-44A5-A185-F86C4643BC13"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISelection
        Sub Clear()
        ReadOnly Property CanClear As Boolean
    End Interface
End Namespace
