' Stand-in for the host's IStyleGallery interface (Display).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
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

Namespace ESRI.ArcGIS.Display
    <ComImport, Guid("82D12A72-178E-4F7D-90B1-7AC8DCEAADF8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IStyleGallery
        ''' <summary>
        ''' Unlike ArcObjects, this stub declares no AddItem, UpdateItem or RemoveItem.
        ''' </summary>
        Sub AddFile(fileName As String)
        ReadOnly Property Categories(Index As String) As IEnumBSTR
        ReadOnly Property Items(className As String, styleFile As String, categoryName As String) As IEnumStyleGalleryItem
    End Interface
End Namespace
