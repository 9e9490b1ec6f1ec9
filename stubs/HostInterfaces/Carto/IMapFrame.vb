' Stand-in for the host's IMapFrame interface (Carto).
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
    ''' Lacks members of the ArcObjects IMapFrame, such as ExtentType and MapScale.
    ''' </summary>
    <ComImport, Guid("511AAA0B-FFAC-4A6A-AF7D-C2CB9BE15BD6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMapFrame
        Property Map As IMap
        Function CreateSurroundFrame(CLSID As UID, optionalStyle As Object) As IMapSurroundFrame
    End Interface
End Namespace
