' Stand-in for the host's IProgressDialogFactory interface (Framework).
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
    <ComImport, Guid("58741B8B-951C-4417-85EE-835A434479B9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProgressDialogFactory
        Function Create(trackCancel As ITrackCancel, hWnd As Integer) As IStepProgressor
    End Interface
End Namespace
