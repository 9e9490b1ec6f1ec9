' Stand-in for the host's IVector3D interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Lacks ArcObjects' Magnitude, Normalize and DotProduct.
    ''' </summary>
    <ComImport, Guid("300ffa0f-4c5b-48ef-80d1-d86577fc8feb"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVector3D
        Inherits IVector
        Property XComponent As Double
        Property YComponent As Double
        Property ZComponent As Double
    End Interface
End Namespace
