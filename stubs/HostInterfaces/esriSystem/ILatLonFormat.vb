' Stand-in for the host's ILatLonFormat interface (system library: a number format for latitudes and longitudes).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("4BC752B3-BD36-48C8-833A-8A9405AD741C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILatLonFormat
        Property IsLatitude As Boolean
        Property ShowDirections As Boolean
    End Interface
End Namespace
