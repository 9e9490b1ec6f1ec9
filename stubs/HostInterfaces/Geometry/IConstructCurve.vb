' Stand-in for the host's IConstructCurve interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("0a4fd2c9-941e-4961-ba01-88925048e7df"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IConstructCurve
        Sub ConstructOffset(inCurve As IPolycurve, Offset As Double, Optional ByRef offsetHow As Object = Nothing, Optional ByRef bevelRatio As Object = Nothing)
    End Interface
End Namespace
