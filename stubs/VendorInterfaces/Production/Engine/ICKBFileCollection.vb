' Stand-in for the vendor framework's ICKBFileCollection interface (files of the product library).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("76079282-0CA3-437A-8661-86F180231221"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICKBFileCollection
        ReadOnly Property Count As Integer
        Function Item(ByVal lIndex As Integer) As ICKBFile
    End Interface
End Namespace
