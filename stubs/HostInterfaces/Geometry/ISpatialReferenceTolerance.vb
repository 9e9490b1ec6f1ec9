' Stand-in for the host's ISpatialReferenceTolerance interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Omits ArcObjects' Z and M tolerance members.
    ''' </summary>
    <ComImport, Guid("1e386929-7600-42c5-a14e-06c780615724"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISpatialReferenceTolerance
        Property XYTolerance As Double
        Sub SetDefaultXYTolerance()
    End Interface
End Namespace
