' Stand-in for the host's IGraphicsLayer interface (Carto).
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
    ''' Declares only AssociatedLayer, while the ArcObjects IGraphicsLayer also has Activate,
    ''' Deactivate and UseAssociatedLayer.
    ''' </summary>
    <ComImport, Guid("8578EAEA-DF4B-4536-A060-FFCDF309A284"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGraphicsLayer
        ReadOnly Property AssociatedLayer As ILayer
    End Interface
End Namespace
