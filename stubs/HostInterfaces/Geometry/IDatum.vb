' Stand-in for the host's IDatum interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("d4d06bb6-3452-4c89-a44c-9bb2f72b8d76"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDatum
        ReadOnly Property Name As String
        ReadOnly Property Spheroid As ISpheroid
    End Interface
End Namespace
