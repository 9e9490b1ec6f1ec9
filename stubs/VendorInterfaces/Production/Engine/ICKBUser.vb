' Stand-in for the vendor's product library's user.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("273BA07D-1F6B-4049-8BA1-2E3677068F84"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICKBUser
        ReadOnly Property Name As String
    End Interface
End Namespace
