' Stand-in for the reviewer library's reviewer table.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("60A4389A-786D-46CE-BE03-3CD700C9E633"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevTable

    End Interface
End Namespace
