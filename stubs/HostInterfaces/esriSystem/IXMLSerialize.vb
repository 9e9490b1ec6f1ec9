' Stand-in for the host's IXMLSerialize interface (esriSystem): an object that can be written as XML.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("63518737-5838-480C-AF59-304CE7460DAA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IXMLSerialize
    End Interface
End Namespace
