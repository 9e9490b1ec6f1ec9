' Stand-in for the host's IGroupSymbolElement interface (Carto).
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
    <ComImport, Guid("6985D5A5-72C0-45BD-A7FE-DA0F78952DAA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGroupSymbolElement
        Property AnchorPoint As IPoint
        Property Color As IColor
        Sub DrawESRIAnno(stream As IStream, SymbolCollection As ISymbolCollection, spatialRef As ISpatialReference, Display As IDisplay)
        Sub ExportToESRIAnno(stream As IStream)
        Property FlipAngle As Double
        Property HorizontalAlignment As esriTextHorizontalAlignment
        Sub ImportFromESRIAnno(stream As IStream, SpatialReference As ISpatialReference)
        Property Size As Double
        Property SymbolID As Integer
        Property TextPath As ITextPath
        Property VerticalAlignment As esriTextVerticalAlignment
        Property XOffset As Double
        Property YOffset As Double
        WriteOnly Property GroupSymbol(SymbolID As Integer) As ISymbol
    End Interface
End Namespace
