' Stand-in for the host's IArray interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("0133A806-E208-4715-AFCF-902108139BDB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IArray
        ReadOnly Property Count As Integer
        ReadOnly Property Element(Index As Integer) As Object
        Sub Add(unk As Object)
        Sub Insert(Index As Integer, unk As Object)
        Sub Remove(Index As Integer)
        Sub RemoveAll()
    End Interface
End Namespace
