' Stand-in for the host's ISimpleTextSymbol interface (Display).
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
    <ComImport, Guid("22DE7DC0-C910-49AD-96E4-A3A4116C92A6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISimpleTextSymbol
        Inherits ITextSymbol
        Shadows Property Font As IFontDisp
        Shadows Property Size As Double
        Shadows Property Color As IColor
        Shadows Property Angle As Double
        Shadows Property HorizontalAlignment As esriTextHorizontalAlignment
        Shadows Property VerticalAlignment As esriTextVerticalAlignment
        Shadows Property [Text] As String
        Property XOffset As Double
        Property YOffset As Double
        Property BreakCharacter As Integer
        Property Clip As Boolean
    End Interface
End Namespace
