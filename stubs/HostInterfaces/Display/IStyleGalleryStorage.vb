' Stand-in for the host's IStyleGalleryStorage interface (Display).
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
    <ComImport, Guid("6B9DA016-DDB2-42C8-9316-26AF68D8F8CD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IStyleGalleryStorage
        ReadOnly Property FileCount As Integer
        ReadOnly Property DefaultStylePath As String
        ''' <summary>
        ''' ArcObjects pairs AddFile with RemoveFile, which this stub omits.
        ''' </summary>
        Sub AddFile(fileName As String)
        Property TargetFile As String
        ReadOnly Property File(Index As Integer) As String
    End Interface
End Namespace
