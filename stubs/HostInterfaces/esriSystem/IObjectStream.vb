' Stand-in for the host's IObjectStream interface (system library): persists objects to and from a stream.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("8BDC30E5-A928-45C8-B64A-58B8FE197068"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IObjectStream
        Property Stream As IStream
        Function LoadObject(ByRef riid As Guid, pUnkOuter As Object) As Object
        Sub SaveObject(pUnk As Object)
    End Interface
End Namespace
