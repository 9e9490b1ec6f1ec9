' Stand-in for the host's IGPUtilities3 interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    <ComImport, Guid("C92F5356-10CF-4C0B-81B2-2AB6B96A4692"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPUtilities3
        Inherits IGPUtilities
        Function UnpackGPValue(Value As Object) As IGPValue
        Function GetEnvironment(environments As IArray, Name As String) As IGPEnvironment
    End Interface
End Namespace
