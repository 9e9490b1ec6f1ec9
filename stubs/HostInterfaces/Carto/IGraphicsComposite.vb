' Stand-in for the host's IGraphicsComposite interface (Carto).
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
    <ComImport, Guid("8C0CF2E7-AF27-46C6-B6E6-1F6EF8F7AAB4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGraphicsComposite
        ReadOnly Property Graphics(Display As IDisplay, Data As Object) As IEnumElement
    End Interface
End Namespace
