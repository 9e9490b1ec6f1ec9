' Stand-in for the host's ISpatialReference interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Lacks ArcObjects' GetDomain and SetDomain.
    ''' </summary>
    <ComImport, Guid("fcf50733-7150-46a8-8061-a1b5dcbfb89d"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISpatialReference
        Inherits ISpatialReferenceInfo
        Sub Changed()
        ReadOnly Property ZCoordinateUnit As ILinearUnit
    End Interface
End Namespace
