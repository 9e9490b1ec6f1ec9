' Stand-in for the host's IDomain interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' Unlike ArcObjects IDomain, there is no MergePolicy or SplitPolicy here.
    ''' </summary>
    <ComImport, Guid("AD72F9B2-4EC7-4B01-BDD7-2D05E9B24DFA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDomain
        Property Name As String
        Property Description As String
        Property FieldType As esriFieldType
        ReadOnly Property Type As esriDomainType
        Property Owner As String
        Property DomainID As Integer
        Function MemberOf(Value As Object) As Boolean
    End Interface
End Namespace
