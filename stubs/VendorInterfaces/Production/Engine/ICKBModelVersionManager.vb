' Stand-in for the vendor framework's ICKBModelVersionManager interface (the data model versions of the product library).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("9718CC90-26FD-4533-8CCF-85FFA514C5F8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICKBModelVersionManager
        Function GetModelVersion(ByVal iModelVersionID As Integer) As ICKBModelVersion
    End Interface
End Namespace
