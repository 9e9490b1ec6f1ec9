' Stand-in for the vendor product catalog's collection of series.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("1905FC42-D06F-475A-B93D-771C561DA81E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatSeriesCollection
        ReadOnly Property Count As Integer
        Function Item(ByVal lIndex As Integer) As IPCatSeries
    End Interface
End Namespace
