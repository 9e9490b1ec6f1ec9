' Stand-in for the host's WKSEnvelope structure (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <StructLayout(LayoutKind.Sequential)>
    Public Structure WKSEnvelope
        Public XMin As Double
        Public YMin As Double
        Public XMax As Double
        Public YMax As Double
    End Structure
End Namespace
