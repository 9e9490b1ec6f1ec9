' Stand-in for the host's IJSONConverterGeometry interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("cc139a97-bae8-483a-97df-3ac56724cb44"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IJSONConverterGeometry
        Sub QueryJSONSpatialReference(SpatialReference As ISpatialReference, pJSONObject As ESRI.ArcGIS.esriSystem.IJSONObject)
    End Interface
End Namespace
