' Stand-in for the host's WKSPoint structure (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <StructLayout(LayoutKind.Sequential)>
    Public Structure WKSPoint
        Public X As Double
        Public Y As Double
    End Structure
End Namespace
