' Stand-in for the reviewer library's cancel dialog of a long write.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("630ADE3F-5AAD-4DE1-80FB-77BF9E600288"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICancelProcessDialog
        ReadOnly Property Cancelled As Boolean
    End Interface
End Namespace
