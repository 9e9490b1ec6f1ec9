' Stand-in for the vendor product catalog's collection of solutions.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("F7205065-5DC5-4978-A587-7337F1F240F6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatSolutionCollection
        ReadOnly Property Count As Integer
        Function Item(ByVal lIndex As Integer) As IPCatSolution
        Function Entry(ByVal lIndex As Integer) As IPCatEntry
    End Interface
End Namespace
