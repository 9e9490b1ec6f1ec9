' Stand-in for the host's IRowSubtypes interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("0442A6C2-DFCA-4488-B43D-9B04A39D830E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRowSubtypes
        Property SubtypeCode As Integer
        Sub InitDefaultValues()
    End Interface
End Namespace
