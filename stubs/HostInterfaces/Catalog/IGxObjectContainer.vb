' Stand-in for the host's IGxObjectContainer interface (catalog).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Catalog
    ''' <summary>
    ''' Unlike ArcObjects, lacks AddChild and DeleteChild.
    ''' </summary>
    <ComImport, Guid("9DC1B033-A851-435F-ABB8-38409A8933D6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGxObjectContainer
        ReadOnly Property HasChildren As Boolean
        ReadOnly Property Children As IEnumGxObject
    End Interface
End Namespace
