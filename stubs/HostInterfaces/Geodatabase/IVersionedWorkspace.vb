' Stand-in for the host's IVersionedWorkspace interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' No Compress here, unlike the host interface.
    ''' </summary>
    <ComImport, Guid("5C0E0FF2-E310-4A49-9D24-9F32AC5CD2CC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVersionedWorkspace
        ReadOnly Property DefaultVersion As IVersion
        ReadOnly Property Versions As IEnumVersionInfo
        Function FindVersion(Name As String) As IVersion
    End Interface
End Namespace
