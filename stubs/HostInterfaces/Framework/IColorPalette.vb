' Stand-in for the host's IColorPalette interface (Framework).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Framework
    <ComImport, Guid("E52F4EAC-E63D-4E85-BA3C-4DA0A6931227"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IColorPalette
        Property ColorSet As ISet
        ReadOnly Property Color As IColor
        Function TrackPopupMenu(ByRef rect As tagRECT, currentColor As IColor, alignRight As Boolean, hWnd As Integer) As Boolean
    End Interface
End Namespace
