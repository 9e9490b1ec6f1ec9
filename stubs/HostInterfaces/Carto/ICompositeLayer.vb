' Stand-in for the host's ICompositeLayer interface (Carto).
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
    <ComImport, Guid("A36E1A22-7545-4D7C-A1F6-18440DF227FE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICompositeLayer
        ReadOnly Property Count As Integer
        ReadOnly Property Layer(Index As Integer) As ILayer
    End Interface
End Namespace
