' Stand-in for the host's ILayerFile interface (Carto).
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
    ''' <summary>
    ''' Lacks members of the ArcObjects ILayerFile, such as Save, SaveAs and ReplaceContents.
    ''' </summary>
    <ComImport, Guid("7F1B2888-0785-4FD8-BB8B-4A7F30A71056"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILayerFile
        Sub Open(path As String)
        ReadOnly Property Layer As ILayer
        Sub Close()
    End Interface
End Namespace
