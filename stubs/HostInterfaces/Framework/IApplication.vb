' Stand-in for the host's IApplication interface (Framework).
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
    ''' <summary>
    ''' Declares a subset; ArcObjects' IApplication also has members such as Shutdown and
    ''' SaveDocument.
    ''' </summary>
    <ComImport, Guid("36041005-8272-4EB3-821B-8C0A88333E07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IApplication
        ReadOnly Property Document As IDocument
        ReadOnly Property StatusBar As IStatusBar
        ReadOnly Property hWnd As Integer
        ReadOnly Property Caption As String
        ReadOnly Property Name As String
        Property CurrentTool As ICommandItem
        Function FindExtensionByCLSID(extensionCLSID As UID) As IExtension
        Function FindExtensionByName(extensionName As String) As IExtension
        Sub RefreshWindow()
    End Interface
End Namespace
