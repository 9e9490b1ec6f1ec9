' Stand-in for the host's IFormattedTextSymbol interface (Display).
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
    <ComImport, Guid("12BB1FEB-AE7B-4030-B886-4FC92A6424E4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFormattedTextSymbol
        Inherits ITextSymbol
        Shadows Property Font As IFontDisp
        Shadows Property Size As Double
        Shadows Property Color As IColor
        Shadows Property Angle As Double
        Shadows Property HorizontalAlignment As esriTextHorizontalAlignment
        Shadows Property VerticalAlignment As esriTextVerticalAlignment
        Shadows Property [Text] As String
        Property Background As ITextBackground
        Property Leading As Double
        Property CharacterSpacing As Double
        Property CharacterWidth As Double
        Property WordSpacing As Double
        Property FlipAngle As Double
        Property Position As esriTextPosition
        Property [Case] As esriTextCase
        Property Direction As esriTextDirection
        Property ShadowColor As IColor
        Property ShadowXOffset As Double
        Property ShadowYOffset As Double
        Property TextPath As ITextPath
    End Interface
End Namespace
