' Stand-in for the host's ISpatialReferenceResolution interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("8361eeb9-73dd-4ce6-81e6-66e541052e11"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISpatialReferenceResolution
        Sub ConstructFromHorizon()
    End Interface
End Namespace
