' Stand-in for the host's IPersistStream interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("B5DB133E-F14F-434C-A0D1-1EFCDDD69350"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPersistStream
        Inherits IPersist
        Sub IsDirty()
        Sub Load(pstm As IStream)
        Sub Save(pstm As IStream, fClearDirty As Integer)
        Sub GetSizeMax(<Out> ByRef pcbSize As _ULARGE_INTEGER)
    End Interface
End Namespace
