' Stand-in for the host's IWorkspaceEdit2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("D3FC886A-517F-479B-A391-5DA34511765F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IWorkspaceEdit2
        Inherits IWorkspaceEdit
        ReadOnly Property IsInEditOperation As Boolean
    End Interface
End Namespace
