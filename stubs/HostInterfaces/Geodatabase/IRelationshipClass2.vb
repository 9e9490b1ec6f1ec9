' Stand-in for the host's IRelationshipClass2 interface (geodatabase).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("3D76B71A-30A4-4F54-A9A8-D1550F266A4A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRelationshipClass2
        Inherits IRelationshipClass
    End Interface
End Namespace
