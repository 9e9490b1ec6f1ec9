' Stand-in for the host's clone helper interface for VB classes (system library).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("4DA667F0-BC5A-4615-AC76-B40B937BF197"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVBCloneHelper
    End Interface
End Namespace
