' Stand-in for the host's ISymbolCollectionElement interface (Carto).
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
    <ComImport, Guid("A4F2F7A2-35A9-4405-9446-EC2038E76913"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISymbolCollectionElement
        Property AnchorPoint As IPoint
        Property Background As ITextBackground
        Property Bold As Boolean
        Property CharacterSpacing As Double
        Property CharacterWidth As Double
        Property Color As IColor
        Property FlipAngle As Double
        Property FontName As String
        Property HorizontalAlignment As esriTextHorizontalAlignment
        Property Italic As Boolean
        Property Leading As Double
        Property OverriddenProperties As Integer
        Property OverriddenPropertiesExclusionMask As Integer
        Property Size As Double
        Property SymbolID As Integer
        Property [Text] As String
        Property TextPath As ITextPath
        Property Underline As Boolean
        Property VerticalAlignment As esriTextVerticalAlignment
        Property WordSpacing As Double
        Property XOffset As Double
        Property YOffset As Double
        Function GetSharedSymbol() As ISymbol
        Sub ImportFromESRIAnno(stream As IStream, SpatialReference As ISpatialReference, SymbolCollection As ISymbolCollection)
        WriteOnly Property SharedSymbol(SymbolID As Integer) As ISymbol
    End Interface
End Namespace
