' Stand-in for the host's IEnvelope2 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("9124c096-e2a0-4067-ad56-40c720bdb9fd"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnvelope2
        Inherits IEnvelope
    End Interface
End Namespace
