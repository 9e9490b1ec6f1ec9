' Stand-in for the host's IGxFile interface (catalog).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Catalog
    ''' <summary>
    ''' Unlike ArcObjects, lacks Open and Save.
    ''' </summary>
    <ComImport, Guid("1BCED08C-4A5E-49FA-936F-6CFF2A4EB905"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGxFile
        Property Path As String
    End Interface
End Namespace
