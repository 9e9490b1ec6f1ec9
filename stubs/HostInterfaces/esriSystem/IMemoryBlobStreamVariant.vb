' Stand-in for the host's IMemoryBlobStreamVariant interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("A79E2A59-F52E-4AB1-ABB8-B6A9F56EC546"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMemoryBlobStreamVariant
        Sub ExportToVariant(<Out> ByRef Value As Object)
        Sub ImportFromVariant(Value As Object)
    End Interface
End Namespace
