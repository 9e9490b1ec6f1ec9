' Stand-in for the host's IFeatureClassLoad interface (geodatabase).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("de32e475-91bf-45dc-a40f-dd2f5db20005"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureClassLoad
        Property LoadOnlyMode As Boolean
    End Interface
End Namespace
