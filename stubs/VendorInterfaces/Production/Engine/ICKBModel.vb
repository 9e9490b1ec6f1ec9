' Stand-in for the vendor framework's ICKBModel interface (a data model of the product library).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("588F0CA8-CF9E-42E7-A7A8-C9AFBBC7F924"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICKBModel
        ReadOnly Property Name As String
    End Interface
End Namespace
