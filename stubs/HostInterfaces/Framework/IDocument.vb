' Stand-in for the host's IDocument interface (Framework).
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
    <ComImport, Guid("149AE2D6-BB61-4510-B83A-8C2CF4F3D395"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDocument
        ReadOnly Property Title As String
        ReadOnly Property Parent As IApplication
        ReadOnly Property CommandBars As ICommandBars
        ReadOnly Property Accelerators As Object
    End Interface
End Namespace
