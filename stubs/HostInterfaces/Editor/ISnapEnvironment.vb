' Stand-in for the host's ISnapEnvironment interface (Editor).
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
    <ComImport, Guid("3702DCEB-44ED-4ACB-A1AE-47FDAB0E95D3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISnapEnvironment
        ''' <summary>
        ''' Read-only here, while in ArcObjects SnapTolerance can also be set.
        ''' </summary>
        ReadOnly Property SnapTolerance As Double
    End Interface
End Namespace
