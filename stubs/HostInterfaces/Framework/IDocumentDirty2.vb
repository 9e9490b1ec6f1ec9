' Stand-in for the host's IDocumentDirty2 interface (Framework).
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
    ''' This stub declares no members, unlike ArcObjects IDocumentDirty2, which offers SetDirty,
    ''' SetClean and IsDirty.
    ''' </summary>
    <ComImport, Guid("625089B4-82CB-4413-8473-E9121FADF47D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDocumentDirty2
    End Interface
End Namespace
