' Stand-in for the host's clone helper interface (system library): compares, copies and clones objects through
' their persistence.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("D3B5F3EB-FB30-4779-9A2F-23B5689CD5A8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICloneHelper
        Function IsEqual(ByVal pObject As IPersist, ByVal pOther As IPersist) As Boolean
        Function IsIdentical(ByVal pObject As IPersist, ByVal pOther As IPersist) As Boolean
        Sub Assign(ByVal pSource As IPersist, ByVal pTarget As IPersist)
        Function Clone(ByVal pObject As IPersist) As Object
    End Interface
End Namespace
