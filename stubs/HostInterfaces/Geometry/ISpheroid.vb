' Stand-in for the host's ISpheroid interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("e8030780-1bb3-4c0c-a481-89e3c67082b5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISpheroid
        ReadOnly Property Name As String
        ReadOnly Property SemiMajorAxis As Double
        ReadOnly Property SemiMinorAxis As Double
        ReadOnly Property Flattening As Double
    End Interface
End Namespace
