' Stand-in for the host's IVersionedObject3 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("6170A517-25F0-487D-9B19-B5A6D88D6EC0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVersionedObject3
        Inherits IVersionedObject
        Sub RegisterAsVersioned3(moveEditsToBase As Boolean)
        Sub UnRegisterAsVersioned3(compressDefault As Boolean)
        Sub GetVersionRegistrationInfo(<Out> ByRef isRegistered As Boolean, <Out> ByRef isMovingEditsToBase As Boolean)
    End Interface
End Namespace
