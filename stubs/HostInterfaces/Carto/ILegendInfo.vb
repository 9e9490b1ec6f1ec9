' Stand-in for the host's ILegendInfo interface (Carto).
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
    <ComImport, Guid("E7534E4D-E3C2-4FF0-B08A-91C5AA8E07BC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILegendInfo
        ReadOnly Property LegendGroupCount As Integer
        ReadOnly Property LegendItem As ILegendItem
        Property SymbolsAreGraduated As Boolean
        ReadOnly Property LegendGroup(Index As Integer) As ILegendGroup
    End Interface
End Namespace
