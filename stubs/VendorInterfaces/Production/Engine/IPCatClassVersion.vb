' Stand-in for the vendor's product catalog's version of a product class.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("CF7F33AB-C798-4D7C-9F66-BDB27FFB7CFB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatClassVersion
        ReadOnly Property Name As String
    End Interface
End Namespace
