' Stand-in for the vendor framework's enumeration of the class IDs (Guid) registered in a component category.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("C3F21514-6831-409B-90B4-929904C91CA3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IComponentCategoryEnum
        ReadOnly Property Current As System.Guid
        Function MoveNext() As Boolean
        Sub Reset()
    End Interface
End Namespace
