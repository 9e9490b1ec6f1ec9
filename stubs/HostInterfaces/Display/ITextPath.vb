' Stand-in for the host's ITextPath interface (Display).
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
    ''' <summary>
    ''' Empty here, unlike the ArcObjects interface, which declares members.
    ''' </summary>
    <ComImport, Guid("45A5B7D7-560F-4141-9A62-DC7C9C7E3916"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITextPath
    End Interface
End Namespace
