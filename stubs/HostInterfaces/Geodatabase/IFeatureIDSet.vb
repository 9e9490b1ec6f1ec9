' Stand-in for the host's IFeatureIDSet interface (geodatabase: a set of feature ids).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("04A4002C-C3CC-4E17-A908-5430AA65C469"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureIDSet
        Sub Add(ID As Integer)
        Sub Remove(ID As Integer)
        Function IsMember(ID As Integer) As Boolean
        Sub Clear()
        ReadOnly Property Count As Integer
    End Interface
End Namespace
