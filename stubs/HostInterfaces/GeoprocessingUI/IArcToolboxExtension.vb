' Stand-in for the host's IArcToolboxExtension interface (GeoprocessingUI: the ArcToolbox extension).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.GeoprocessingUI
    <ComImport, Guid("27D0C0DA-6C67-4922-B366-12D1E960229B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IArcToolboxExtension
        ReadOnly Property ArcToolbox As IArcToolbox
    End Interface
End Namespace
