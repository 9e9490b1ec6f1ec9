' Stand-in for the host's IGxObject interface (catalog).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Catalog
    ''' <summary>
    ''' Unlike ArcObjects, this stub lacks Attach, Detach, BrowseName and ClassID.
    ''' </summary>
    <ComImport, Guid("23C75EB0-DEB1-45C6-9EA0-69FCC7DFA211"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGxObject
        ReadOnly Property Name As String
        ReadOnly Property FullName As String
        ReadOnly Property BaseName As String
        ReadOnly Property Category As String
        ReadOnly Property InternalObjectName As IName
        ReadOnly Property Parent As IGxObject
        ReadOnly Property IsValid As Boolean
        Sub Refresh()
    End Interface
End Namespace
