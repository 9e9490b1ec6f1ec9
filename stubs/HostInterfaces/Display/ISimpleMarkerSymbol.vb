' Stand-in for the host's ISimpleMarkerSymbol interface (Display).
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
    <ComImport, Guid("F7F9D72F-15F6-436E-9FF4-6E0A576B15CC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISimpleMarkerSymbol
        Inherits IMarkerSymbol
        Shadows Property Size As Double
        Shadows Property Color As IColor
        Shadows Property Angle As Double
        Shadows Property XOffset As Double
        Shadows Property YOffset As Double
        Property Style As esriSimpleMarkerStyle
        Property Outline As Boolean
        Property OutlineColor As IColor
        Property OutlineSize As Double
    End Interface
End Namespace
