' Stand-in for the host's IPath interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("a319b775-0a68-456d-9de0-4e19403f2829"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPath
        Inherits ICurve
        Sub Generalize(maxAllowableOffset As Double)
    End Interface
End Namespace
