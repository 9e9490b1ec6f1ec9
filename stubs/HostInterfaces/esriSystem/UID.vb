' Stand-in for the host's UID coclass interface (system library). Declared here beside IUID, since the
' interface signatures of this project take and return UID; "new UID()" creates a UIDClass.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("C0E1D51E-415A-4FC5-9F94-2C5E9E9B359E"), CoClass(GetType(UIDClass))>
    Public Interface UID
        Inherits IUID
    End Interface
End Namespace
