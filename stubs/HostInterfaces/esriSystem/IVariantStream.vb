' Stand-in for the host's IVariantStream interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("3AC01CD4-0F5A-4BA9-BFEB-9FC88D07B3A6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVariantStream
        Function Read() As Object
        Sub Write(Value As Object)
    End Interface
End Namespace
