' Stand-in for the host's IConstructLine interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("6b76c6d0-20df-43b7-bd91-84a7d3e17edd"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IConstructLine
        Sub ConstructAngleBisector(from As IPoint, through As IPoint, toPoint As IPoint, segmentLength As Double, useAcuteAngle As Boolean)
    End Interface
End Namespace
