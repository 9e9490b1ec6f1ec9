' Stand-in for the host's IColor interface (Display).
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
    ''' Unlike ArcObjects, this stub lacks CMYK, GetCIELAB and SetCIELAB.
    ''' </summary>
    <ComImport, Guid("61F61FC3-6DEB-4CDA-9503-FF0C7C9E8454"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IColor
        Property RGB As Integer
        Property Transparency As Byte
        Property NullColor As Boolean
        Property UseWindowsDithering As Boolean
    End Interface
End Namespace
