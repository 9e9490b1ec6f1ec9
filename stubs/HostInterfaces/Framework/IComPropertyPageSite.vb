' Stand-in for the host's IComPropertyPageSite interface (Framework).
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
    <ComImport, Guid("C2E9154E-6D6A-4E95-A1F5-C22DAFEBD8D8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IComPropertyPageSite
        Sub PageChanged()
    End Interface
End Namespace
