' Stand-in for the host's IRasterLayer interface (Carto).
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
    ''' Lacks members of the ArcObjects IRasterLayer, such as CreateFromRaster and BandCount.
    ''' </summary>
    <ComImport, Guid("B07FAF8E-B4BA-4158-98F6-AD30172A8716"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRasterLayer
        ReadOnly Property Raster As IRaster
        Sub CreateFromFilePath(ByVal FilePath As String)
    End Interface
End Namespace
