' Stand-in for the host's IStyleGalleryItem interface (Display).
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
    <ComImport, Guid("44844AA3-0727-4937-AA9C-E921D9D52F95"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IStyleGalleryItem
        ''' <summary>
        ''' Read-only in this stub; in ArcObjects, Name, Item and Category can also be set.
        ''' </summary>
        ReadOnly Property Name As String
        ReadOnly Property Item As Object
        ReadOnly Property Category As String
    End Interface
End Namespace
