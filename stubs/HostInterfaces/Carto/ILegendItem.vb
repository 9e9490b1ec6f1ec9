' Stand-in for the host's ILegendItem interface (Carto).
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
    ''' Declares no members, unlike the ArcObjects ILegendItem, which has ShowHeading, Columns and
    ''' more.
    ''' </summary>
    <ComImport, Guid("40AB65F9-C6C6-46B9-B657-24C2A572B60B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILegendItem
    End Interface
End Namespace
