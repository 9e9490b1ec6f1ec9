' Stand-in for the host's IPoint interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Unlike the host's IPoint, ConstrainAngle and ConstrainDistance are not declared.
    ''' </summary>
    <ComImport, Guid("1575bfb0-a946-4745-8e2d-b9ff01f523e3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPoint
        Inherits IGeometry
        Sub QueryCoords(<Out> ByRef X As Double, <Out> ByRef Y As Double)
        Sub PutCoords(X As Double, Y As Double)
        Property X As Double
        Property Y As Double
        Property Z As Double
        Property M As Double
        Property ID As Integer
        Function Compare(otherPoint As IPoint) As Integer
    End Interface
End Namespace
