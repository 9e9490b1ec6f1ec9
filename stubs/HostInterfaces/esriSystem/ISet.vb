' Stand-in for the host's ISet interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("82B309F8-3F29-42C4-88A4-8F606890DE91"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISet
        ReadOnly Property Count As Integer
        Sub Add(unk As Object)
        Function Find(unk As Object) As Boolean
        Function [Next]() As Object
        Sub Remove(unk As Object)
        Sub RemoveAll()
        Sub Reset()
    End Interface
End Namespace
