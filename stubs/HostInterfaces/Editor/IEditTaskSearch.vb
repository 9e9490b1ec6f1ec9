' Stand-in for the host's IEditTaskSearch interface (Editor).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Editor
    <ComImport, Guid("4D5AEA42-1DFD-4922-85F3-D040108F987B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEditTaskSearch
        ReadOnly Property TaskByUniqueName(Name As String) As IEditTask
    End Interface
End Namespace
