' Stand-in for the host's ISymbolSelector interface (DisplayUI).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.DisplayUI
    <ComImport, Guid("F7213A4B-C520-4071-9587-632AC5475C35"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISymbolSelector
        Sub AddSymbol(Symbol As ISymbol)
        Function SelectSymbol(hWnd As Integer) As Boolean
        Function GetSymbolAt(Index As Integer) As ISymbol
    End Interface
End Namespace
