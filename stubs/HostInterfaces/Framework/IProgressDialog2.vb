' Stand-in for the host's IProgressDialog2 interface (Framework).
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
    <ComImport, Guid("38DE3530-B300-4A33-8422-478963A9255F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProgressDialog2
        Property CancelEnabled As Boolean
        Sub ShowDialog()
        Property Title As String
        Property Description As String
        Property Animation As esriProgressAnimationTypes
        Sub HideDialog()
    End Interface
End Namespace
