' Stand-in for the host's IElementEditVertices interface (Carto).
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
    <ComImport, Guid("14FDAD1F-1EA5-4025-90D4-FA89E46314DC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IElementEditVertices
        Property MovingVertices As Boolean
        Function GetMoveVerticesSelectionTracker() As ISelectionTracker
    End Interface
End Namespace
