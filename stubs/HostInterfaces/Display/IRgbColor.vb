' Stand-in for the host's IRgbColor interface (Display).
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
    <ComImport, Guid("0DC9D531-724F-4ECD-8F08-5376B3F35048"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRgbColor
        Inherits IColor
        Property Red As Integer
        Property Green As Integer
        Property Blue As Integer
        Shadows Property RGB As Integer
        Shadows Property NullColor As Boolean
        Shadows Property Transparency As Byte
    End Interface
End Namespace
