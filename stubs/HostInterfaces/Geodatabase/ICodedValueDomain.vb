' Stand-in for the host's ICodedValueDomain interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("C0496E03-F1BD-46D0-ABE1-D718D8CD727A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICodedValueDomain
        ReadOnly Property CodeCount As Integer
        ReadOnly Property Name(Index As Integer) As String
        ReadOnly Property Value(Index As Integer) As Object
        Sub AddCode(Value As Object, Name As String)
        Sub DeleteCode(Value As Object)
    End Interface
End Namespace
