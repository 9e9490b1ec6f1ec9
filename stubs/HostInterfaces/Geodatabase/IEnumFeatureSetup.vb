' Stand-in for the host's IEnumFeatureSetup interface (geodatabase): how a feature enumeration reads its features.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("E8C8A3D5-AA76-4600-9D69-C839ED5F8000"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumFeatureSetup
        Property AllFields As Boolean
        Property Recycling As Boolean
    End Interface
End Namespace
