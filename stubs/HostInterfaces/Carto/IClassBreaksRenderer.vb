' Stand-in for the host's IClassBreaksRenderer interface (Carto).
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
    ''' <summary>
    ''' Declares only part of ArcObjects IClassBreaksRenderer; members such as Description and
    ''' BackgroundSymbol are absent here.
    ''' </summary>
    <ComImport, Guid("401B6336-618C-4A74-BE2B-065DF3A54536"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IClassBreaksRenderer
        Property Field As String
        Property BreakCount As Integer
        Property MinimumBreak As Double
        Property Break(Index As Integer) As Double
        Property Label(Index As Integer) As String
        Property Symbol(Index As Integer) As ISymbol
    End Interface
End Namespace
