' Stand-in for the host's IContentsView interface (ArcMapUI).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.ArcMapUI
    ''' <summary>
    ''' Lacks members of the ArcObjects interface, such as Activate and Deactivate.
    ''' </summary>
    <ComImport, Guid("C0470665-3FED-45A1-9EDB-6C9F878AE0CE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IContentsView
        ReadOnly Property Name As String
        Property SelectedItem As Object
        Sub Refresh(Item As Object)
    End Interface
End Namespace
