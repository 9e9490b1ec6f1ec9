' Stand-in for the host's ICmykColor interface (Display).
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
    <ComImport, Guid("343AD02F-75FE-48D9-ADCB-E6B999922959"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICmykColor
        Inherits IColor
        Property Cyan As Integer
        Property Magenta As Integer
        Property Yellow As Integer
        Property Black As Integer
        Shadows Property NullColor As Boolean
        Shadows Property RGB As Integer
    End Interface
End Namespace
