' Stand-in for the host's IEditTask interface (Editor).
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
    ''' <summary>
    ''' Lacks the ArcObjects members Activate and Deactivate, so only these two names can be read.
    ''' </summary>
    <ComImport, Guid("8A54D323-878A-4422-9B61-90B01D9E318C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEditTask
        ReadOnly Property Name As String
        ReadOnly Property UniqueName As String
    End Interface
End Namespace
