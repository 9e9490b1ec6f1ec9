' Stand-in for the host's IRepresentationRules interface (geodatabase): the rules of a representation class, by ID.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Display

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("9F19F4B1-88FF-4EDB-A526-FD90B174103C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRepresentationRules
        Sub Reset()
        Sub [Next](<Out> ByRef ID As Integer, <Out> ByRef Rule As IRepresentationRule)
        Property Name(ID As Integer) As String
        Function Add(Rule As IRepresentationRule) As Integer
    End Interface
End Namespace
