' Stand-in for the host's GraphicsContainerEvents interface (carto): the events of a graphics container (none is raised).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Carto
    <ComImport, Guid("B6572202-F755-497E-9F00-1EA3BD46A97E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface GraphicsContainerEvents

    End Interface
End Namespace
