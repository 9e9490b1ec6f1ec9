' Stand-in for the host's IEllipticArc interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("d82ade90-a1e4-4fa2-adc6-0e9c2af26226"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEllipticArc
        Inherits ISegment
        ReadOnly Property CenterPoint As IPoint
    End Interface
End Namespace
