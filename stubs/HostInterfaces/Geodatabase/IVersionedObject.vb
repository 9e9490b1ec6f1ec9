' Stand-in for the host's IVersionedObject interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("446F4255-398D-480B-961A-095EB50D8461"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVersionedObject
        ReadOnly Property IsRegisteredAsVersioned As Boolean
        ReadOnly Property Version As IVersion
        Sub RegisterAsVersioned(isVersioned As Boolean)
    End Interface
End Namespace
