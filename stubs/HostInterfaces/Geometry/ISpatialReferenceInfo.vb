' Stand-in for the host's ISpatialReferenceInfo interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Lacks the Abbreviation property that ArcObjects declares.
    ''' </summary>
    <ComImport, Guid("878f47a3-df32-48c4-8943-0025decc7f92"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISpatialReferenceInfo
        ReadOnly Property Name As String
        ReadOnly Property [Alias] As String
        ReadOnly Property Remarks As String
        ReadOnly Property FactoryCode As Integer
    End Interface
End Namespace
