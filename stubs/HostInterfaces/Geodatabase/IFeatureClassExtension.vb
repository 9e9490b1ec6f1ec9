' Stand-in for the host's IFeatureClassExtension interface (geodatabase): marks a feature class extension.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("DAEA7A10-101E-4686-B4A0-EBB32714F103"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureClassExtension

    End Interface
End Namespace
