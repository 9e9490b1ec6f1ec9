' Stand-in for the host's IAngularUnit interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("c408a9eb-d344-444e-bd93-0fa8beacfdb5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAngularUnit
        Inherits IUnit
        ReadOnly Property RadiansPerUnit As Double
    End Interface
End Namespace
