' Stand-in for the host's IUID interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("5CD6F347-697D-4B78-8432-428F0F828146"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IUID
        Property Value As Object
        Property SubType As Integer
        Sub Generate()
        Function Compare(otherID As IUID) As Boolean
    End Interface
End Namespace
