' Stand-in for the host's IWorkspaceDomains interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("E28CEAD6-9B42-4E45-B54B-252FE4B9297D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IWorkspaceDomains
        ReadOnly Property Domains As IEnumDomain
        ReadOnly Property DomainsByFieldType(FieldType As esriFieldType) As IEnumDomain
        ReadOnly Property DomainByName(DomainName As String) As IDomain
        Function AddDomain(Domain As IDomain) As Integer
        Sub DeleteDomain(DomainName As String)
        Function CanDeleteDomain(DomainName As String) As Boolean
    End Interface
End Namespace
