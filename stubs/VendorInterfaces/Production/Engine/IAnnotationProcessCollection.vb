' Stand-in for the vendor framework's IAnnotationProcessCollection interface (the steps run on annotation after it is created).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("2564676D-914D-463F-A042-FE9B4ED799BD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAnnotationProcessCollection
        ReadOnly Property Count As Integer
        Function Item(ByVal Index As Integer) As IAnnotationPostProcess
    End Interface
End Namespace
