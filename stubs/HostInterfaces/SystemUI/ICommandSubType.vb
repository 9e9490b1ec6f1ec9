' Stand-in for the host's ICommandSubType interface (SystemUI).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.SystemUI
    <ComImport, Guid("C514AC1F-8E35-438F-B149-1DBE20B9BBB9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICommandSubType
        Sub SetSubType(SubType As Integer)
        Function GetCount() As Integer
    End Interface
End Namespace
