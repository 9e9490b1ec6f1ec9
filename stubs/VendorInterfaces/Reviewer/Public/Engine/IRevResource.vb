' Stand-in for the reviewer library's result resource: the feature (or object) a result is about.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("83867F74-D8D3-495A-AC4F-0A15966B08C8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevResource
        Property Resource As Object
    End Interface
End Namespace
