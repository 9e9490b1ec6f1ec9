' Stand-in for the host's IPolygon interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Lacks ArcObjects IPolygon's InteriorRingCount and QueryInteriorRings.
    ''' </summary>
    <ComImport, Guid("b500d5fe-04a3-4724-b675-eb0b31e87821"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPolygon
        Inherits IPolycurve
        ReadOnly Property ExteriorRingCount As Integer
        Sub Close()
        Sub QueryExteriorRings(ByRef exteriorRings As IRing)
        Sub SimplifyPreserveFromTo()
    End Interface
End Namespace
