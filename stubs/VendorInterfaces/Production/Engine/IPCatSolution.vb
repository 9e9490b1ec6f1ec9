' Stand-in for the vendor product catalog's solution (the root of classes).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("7DCD71B1-575F-479B-9641-220D6F1D7CF1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatSolution
        ReadOnly Property PCatID As IPCatID
        ReadOnly Property Name As String
        ReadOnly Property RelatedClasses As IPCatClassCollection
        Function GetClassByName(ByVal sName As String) As IPCatClass
    End Interface
End Namespace
