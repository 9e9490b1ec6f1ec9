' Stand-in for the vendor's graphic table engine's text element of a cell.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("BF55ED4C-8C99-4D90-8BB5-BF0B58406D52"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteCellTextElement
        Property Text As String
        Property TextSymbol As Global.ESRI.ArcGIS.Display.ITextSymbol
    End Interface
End Namespace
